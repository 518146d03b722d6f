/*
 * Builds an RGBA texture for a material from separate RGB and alpha source assets, keeping a PNG
 * copy on disk named after the texture. Import first tries the disk copy, which is used only if
 * the timestamp stored in player prefs under "CacheTimeStamp:" plus the name equals the caller's
 * timestamp. On a miss, it merges the two sources pixel by pixel, writes the result and its
 * timestamp, then reloads the file so the material ends up with the disk-loaded texture. The work
 * runs as coroutines started on this auto-created singleton.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using WelteTix;

public class ImportTexture : AutoCreateSingleton<ImportTexture> {
	private bool compress = false;
	
	/// <summary>
	/// Reads and writes the shared singleton field directly, cast to this type.
	/// </summary>
	public static new ImportTexture Instance {
		get {
			return AutoCreateSingleton<ImportTexture>.mInstance as ImportTexture;
		}		
		set {
			AutoCreateSingleton<ImportTexture>.mInstance = value;
		}
    }
	
	string GetCacheFilePath( string textureName ) {
		string cacheFolder = SystemUtility.CacheFolder + "/CachedTextures/";
        if (!Directory.Exists(cacheFolder))
            Directory.CreateDirectory(cacheFolder);
		return cacheFolder + "/" +  textureName + ".png";
	}
	
    public IEnumerator Import(string textureName, System.DateTime cacheTimeStamp, Material mat) {
        yield return StartCoroutine( LoadFromCache( textureName, cacheTimeStamp, mat ) );
		// A stale or missing timestamp clears mainTexture, which sends control on to the rebuild
		// below.
		if( mat.mainTexture != null ) {
			 DebugLog.Info( "Texture loaded from cache: " + textureName, DebugType.System );
			yield break;
		}
		mat.mainTexture = Combine (LoadRGB (textureName), LoadAlpha (textureName));
		mat.mainTexture.name = textureName;
		// When the write succeeds, the texture is reloaded from the PNG, replacing the combined
		// texture on the material.
		if( SaveToCache( (Texture2D)mat.mainTexture, cacheTimeStamp ) ) {
			yield return StartCoroutine( LoadFromCache( textureName, cacheTimeStamp, mat ) );			
		} else {
			DebugLog.Info( "Texture failed to save cache: " + textureName, DebugType.System );
		}		
		
		if( compress ) {
			Texture2D tex = mat.mainTexture as Texture2D;
		
			TextureFormat formatBeforeCompress = tex.format;
			tex.Compress(true);
			
			DebugLog.Info ("ImportAtlas: " + textureName + " Format before compress: " + formatBeforeCompress.ToString() + " Format after compress: " + tex.format.ToString() +
				" W:" + tex.width + " H:" + tex.height, DebugType.System); 		
		}
    }
	
	IEnumerator LoadFromCache( string textureName, System.DateTime dateTimeStamp, Material mat ) {
        DebugLog.Info( "ImportTexture: Load from Cache: " + textureName + " " + dateTimeStamp.ToString(), DebugType.System );
        
        System.DateTime cachedTextureTimeStamp;
		bool hasTimeStamp = PlayerPrefsX.GetDateTime( "CacheTimeStamp:" + textureName, out cachedTextureTimeStamp );
		// The timestamps must match exactly, so any difference, older or newer, forces a rebuild.
		if( !hasTimeStamp || cachedTextureTimeStamp != dateTimeStamp ) {
            DebugLog.Info( "ImportTexture: Load from Cache: " + textureName + " invalid time stamp, force rebuild", DebugType.System );
			mat.mainTexture = null;
			yield break;
		}
		string cachedFilePath = GetCacheFilePath( textureName );
        if (File.Exists(cachedFilePath)) {
	        WWW texLoader = new WWW("file://" + cachedFilePath);
	        yield return texLoader;
	        mat.mainTexture = texLoader.textureNonReadable;
			mat.mainTexture.name = textureName;
	        texLoader.Dispose();
        } else {
			DebugLog.Info( "File did not exist" + cachedFilePath, DebugType.System );
		}
    }
	
	
	bool SaveToCache( Texture2D texture, System.DateTime cacheTimeStamp ) {
		if( string.IsNullOrEmpty( texture.name ) ) {
			DebugLog.Error("ImportTexture:SaveToTexture: texture is missing a name", DebugType.System );
			return false;
		}
		
        // Records the timestamp that LoadFromCache later compares against, keyed by texture name.
        PlayerPrefsX.SetDateTime( "CacheTimeStamp:" + texture.name, cacheTimeStamp );
        PlayerPrefs.Save();
        try {
            File.WriteAllBytes(GetCacheFilePath(texture.name), texture.EncodeToPNG());
        } catch {
            DebugLog.Error ("Exception thrown saving texture:" + GetCacheFilePath(texture.name) + " Check disk space/permissions", DebugType.System );
            return false;
        }
        return true;
    }
	
	/// <summary>
	/// Colour comes from texRGB and only the alpha channel from texA; the output takes texRGB's
	/// size, and a size mismatch is logged but does not stop the merge.
	/// </summary>
	Texture2D Combine(Texture2D texRGB, Texture2D texA) {
		if (texRGB.width != texA.width || texRGB.height != texA.height)
			Debug.LogError("Texture dimensions don't match");

		// Uncompressed RGBA32 with no mip chain, created in linear colour space.
		Texture2D dest = new Texture2D(texRGB.width, texRGB.height, TextureFormat.RGBA32, false, true); 
		for (int y = 0; y < dest.height; y++) 
		{
			for (int x = 0; x < dest.width; x++) 
			{
				Color rgb = texRGB.GetPixel(x, y);
				rgb.a = texA.GetPixel(x, y).a;
				dest.SetPixel(x, y, rgb);
			}
		}
		dest.Apply();
		return dest;
	}
	
	/// <summary>
	/// The alpha and RGB sources share a name and differ only by the .a or .rgb suffix under
	/// CompressedAtlasTextures.
	/// </summary>
	Texture2D LoadAlpha(string name){
		string atlasPath = "CompressedAtlasTextures/" + name + ".a";	
		return TextureUtility.LoadTextureFromTextAsset(atlasPath);
	}
	
	Texture2D LoadRGB(string name){
		string atlasPath = "CompressedAtlasTextures/" + name + ".rgb";
		return TextureUtility.LoadTextureFromTextAsset(atlasPath);
	}
}
