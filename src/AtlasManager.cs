/*
 * Builds runtime replacement atlases for a list of reference atlases, choosing HD or SD data by
 * quality. SetRefAtlases is a coroutine that destroys this object's children, then walks
 * referenceAtlases one entry per frame and, where needed, runs GetAtlas, which creates a child
 * UIAtlas, imports its texture into a new material and sets it as the reference atlas's
 * replacement. LoadedAtlases feeds LoadProgress, and the two flags report the load's state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AtlasManager : MonoBehaviour {
	public List<AtlasData> referenceAtlases;
	public AppQualitySettings.Quality currentQuality;

	bool finishedLoading;
	bool isLoading;

	int LoadedAtlases;

	void Awake()
	{

	}

	public float LoadProgress{
		get{
			// Fraction of entries processed: 3 of 4 gives 0.75; an empty list gives NaN from 0/0.
			return (float)LoadedAtlases/(float)referenceAtlases.Count;
		}	
	}

	public bool FinishedLoading{
		get{
			return finishedLoading;
		}
	}

	public bool IsLoading{
			get{
				return isLoading;
			}
	}

	public IEnumerator SetRefAtlases(AppQualitySettings.Quality quality, bool forceCreate = false){
				 isLoading = true;
				// Auto resolves currentQuality from the app settings; any other argument is
				// stored as given.
				if(quality == AppQualitySettings.Quality.Auto){
					currentQuality = AppQualitySettings.Auto;
				} else {
					currentQuality = quality;
				}
				Clear ();

				foreach (AtlasData atlasData in referenceAtlases) {
						if (atlasData != null) {
							if (currentQuality == AppQualitySettings.Quality.HD && atlasData.dynamicAtlasHD != null) {
										// A replacement is built only if none exists or
										// forceCreate is set.
										if (atlasData.refAtlas.replacement == null || forceCreate) {
												yield return StartCoroutine (GetAtlas (gameObject, atlasData.dynamicAtlasHD, atlasData.refAtlas));
										} 
										
							} else if (atlasData.dynamicAtlasSD != null) {
								if(atlasData.refAtlas.replacement == null || forceCreate){
									yield return StartCoroutine(GetAtlas (gameObject, atlasData.dynamicAtlasSD, atlasData.refAtlas));
									if(currentQuality == AppQualitySettings.Quality.HD)
									{
										Debug.LogWarning ("HD atlas unavailable, falling back on SD quality atlas");
									}
								}
							} else {
								Debug.LogError ("No atlas found");
							}
							System.GC.Collect ();
						}
						// Counted even for null entries, so LoadProgress can reach 1.
						LoadedAtlases++;
						yield return null;
				}
		
				// finishedLoading is only set after the unload finishes.
				AsyncOperation asyncOp = Resources.UnloadUnusedAssets ();
				while (!asyncOp.isDone) {
					yield return null;
				}
				finishedLoading = true;
				isLoading = false;
		
		}
		

	private void Clear()
	{		
		gameObject.transform.DestroyChildren();
	}
	void Update () {
		
	}
	
	public IEnumerator GetAtlas(GameObject parent, DynamicAtlas atlasData, UIAtlas atlas){
		GameObject goAtlas = NGUITools.AddChild (parent);
		UIAtlas replacement = goAtlas.AddComponent<UIAtlas> ();
		Shader shader = Shader.Find (atlasData.premultipliedAlpha ? "Unlit/Premultiplied Colored" : "Unlit/Transparent Colored");
		     
        //Create a material and assign this shader
		Material mat = new Material (shader);
		
		// The material's texture is imported before it is handed to the replacement.
		yield return StartCoroutine(ImportTexture.Instance.Import (atlasData.atlasName, atlasData.CreateTimeStamp, mat));

        replacement.spriteMaterial = mat;
		replacement.spriteList = atlasData.spriteList;
		replacement.pixelSize = atlasData.pixelSize;
		goAtlas.name = atlasData.atlasName;
		atlas.replacement = replacement;
		
	}
	
}
