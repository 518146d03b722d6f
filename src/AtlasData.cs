/*
 * Serializable holder pairing one UIAtlas with its HD and SD dynamic atlases.
 */
using UnityEngine;

[System.Serializable]
public class AtlasData {
    public UIAtlas refAtlas;
    public DynamicAtlas dynamicAtlasHD;
    public DynamicAtlas dynamicAtlasSD;
}
