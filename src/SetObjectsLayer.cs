/*
 * Gives each listed GameObject the layer named next to it. Run it by hand from the component's
 * context menu, which resolves each name to a layer index through LayerMask.NameToLayer.
 */
using UnityEngine;
using System.Collections.Generic;

//
// Sets layers of the objects contained in the groups
//
public class SetObjectsLayer : MonoBehaviour {
    [System.Serializable]
    public class LayerObject
    {
        public GameObject gameObject;
        public string layer;
    }

    public List<LayerObject> objects = new List<LayerObject>();

    [ContextMenu("Apply Layers")]
    void ApplyLayers()
    {
        Debug.Log("Applying Layers");
        foreach (var o in objects)
        {
            o.gameObject.layer = LayerMask.NameToLayer(o.layer);
        }
    }
}
