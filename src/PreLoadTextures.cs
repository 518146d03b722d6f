/*
 * Hands each listed texture to LoadTextureUtility one per frame, counting as it goes so callers
 * can poll Progress and FinishedLoading; Load must be run as a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PreLoadTextures : MonoBehaviour {

    private int loaded = 0;
    public bool FinishedLoading = false;
    public bool StartedLoad = false;

	void Start () {
	
	}

    public List<Texture> textures = new List<Texture>();

    int NumTextures { get { return textures.Count; } }

    public float Progress
    {
        get
        {
            // With four textures and two processed this gives 0.5.
            return (float)loaded / (float)NumTextures;
        }
    }

    public IEnumerator Load()
    {
        StartedLoad = true;

        foreach (var t in textures)
        {
            if (t != null)
            {
                WelteTix.DebugLog.Info("Pre loading texture: " + t.name, WelteTix.DebugType.System);
                LoadTextureUtility.Instance.GetBestTexture(t, true);
            }

            // Null entries are counted too, so Progress still reaches 1.
            loaded++;
            yield return null;
        }

        FinishedLoading = true;
    }


	
}
