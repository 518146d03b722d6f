using UnityEngine;
using System.Collections.Generic;
using WelteTix;

/// <summary>
/// Picks the texture for the current quality: in HD, a copy named with HDSuffix is used when
/// Resources holds one; otherwise the given (SD) texture is kept.
/// </summary>
public class LoadTextureUtility
{
	public const string HDSuffix = "_HD";

	static LoadTextureUtility instance;
	static AppQualitySettings.Quality quality = AppQualitySettings.Quality.Auto;

	Dictionary<string, Texture> keptTextures = new Dictionary<string, Texture>();

	public static LoadTextureUtility Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new LoadTextureUtility();
			}
			return instance;
		}
	}

	static bool UseHD
	{
		get { return (quality == AppQualitySettings.Quality.Auto ? AppQualitySettings.Auto : quality) == AppQualitySettings.Quality.HD; }
	}

	/// <summary>
	/// Textures already picked are dropped, so later calls pick again for the new quality.
	/// </summary>
	public static void SetQuality(AppQualitySettings.Quality newQuality)
	{
		quality = newQuality;
		Instance.keptTextures.Clear();
	}

	/// <summary>
	/// keepLoaded holds on to the result so later calls for the same texture reuse it (preloading).
	/// </summary>
	public Texture GetBestTexture(Texture tex, bool keepLoaded = false)
	{
		if (tex == null)
		{
			return null;
		}

		Texture best;
		if (keptTextures.TryGetValue(tex.name, out best))
		{
			return best;
		}

		best = UseHD ? Resources.Load(tex.name + HDSuffix) as Texture : null;
		if (best == null)
		{
			best = tex;
		}
		if (keepLoaded)
		{
			keptTextures[tex.name] = best;
		}
		return best;
	}

	/// <summary>
	/// Loads the image stored in a TextAsset into tex (null when there is none). Unless forceReload
	/// is set, a tex that already holds that image is kept.
	/// </summary>
	public static void LoadBestTextureFromTextAsset(string assetName, ref Texture2D tex, bool forceReload)
	{
		if (!forceReload && tex != null && (tex.name == assetName || (UseHD && tex.name == assetName + HDSuffix)))
		{
			return;
		}

		Texture2D loaded = UseHD ? TextureUtility.LoadTextureFromTextAsset(assetName + HDSuffix) : null;
		if (loaded == null)
		{
			loaded = TextureUtility.LoadTextureFromTextAsset(assetName);
		}
		tex = loaded;
	}
}
