/*
 * When the object wakes, swaps the sibling UITexture's texture for the one LoadTextureUtility
 * chooses as best.
 */
using UnityEngine;

[RequireComponent(typeof(UITexture))]
public class LoadTexture : MonoBehaviour {
    void Awake() {
        UITexture tex = GetComponent<UITexture>();
        tex.mainTexture = LoadTextureUtility.Instance.GetBestTexture(tex.mainTexture);
    }
}
