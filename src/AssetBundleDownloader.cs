/*
 * Downloads and caches character asset bundles, and loads scene bundles on request. The bundle
 * list is parsed lazily from the buildStates JSON. Awake turns the version string into an integer
 * that becomes part of every bundle URL, and registers message listeners that restart caching.
 * CacheAssetBundles walks the list and downloads, one at a time, each bundle that
 * ShouldCacheBundle accepts. It writes per-bundle progress into downloadProgress, which
 * GetDownloadProgress reads. PreLoadScene keeps the loaded bundle in currentBundle until
 * PostLoadScene releases it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using LitJson;
using UnityEngine;
using WelteTix;

public class AssetBundleDownloader : Singleton<AssetBundleDownloader>
{
    public	TextAsset	 	 buildStates;
	private List<BundleBuildState> 	bundles;

	public static AssetBundleDownloader Instance
	{
		// Casts the instance stored by the Singleton base to this type.
		get	{ return (AssetBundleDownloader)mInstance;			}
		set	{ mInstance = value;								}
	}

	public List<BundleBuildState>		Bundles	
	{	
		get
		{
			// Parsed once on first access and reused after that, so buildStates must be assigned
			// before any caller touches Bundles.
			if(bundles == null)
			{
				bundles = JsonMapper.ToObject<List<BundleBuildState>>(buildStates.text);
			}
			return bundles;
		}
	}
	
	void Awake()
	{
		// All three events rerun the same caching pass, so newly unlocked or newly reachable
		// characters get downloaded.
		MessageManager.RegisterListener( new Listener(MessageID.OnNewCharacterUnlocked, gameObject, "TryBundleLoad"));
		MessageManager.RegisterListener( new Listener(MessageID.OnLevelUp, 	gameObject, "TryBundleLoad"));
		MessageManager.RegisterListener( new Listener(MessageID.OnTestInternetConnectivitySuccess, gameObject, "TryBundleLoad"));
		float newbundleVersion = float.Parse(CurrentBundleVersion.version, CultureInfo.InvariantCulture);
		// Rounding protects against float error: a version of "1.05" parses to about 104.9999, and
		// RoundToInt gives 105, which becomes the URL segment.
		currentBundleVersion = Mathf.RoundToInt(newbundleVersion*100);
	}

	public void	CleanCache()
	{
		WelteTix.DebugLog.Info("Cleaning download cache", WelteTix.DebugType.AssetBundles);
		Caching.CleanCache();

		// Only bundles that already have an entry are reset, so the dictionary never gains keys
		// here.
		foreach(BundleBuildState buildState in Bundles)
		{
			if(downloadProgress.ContainsKey(buildState.bundleName))
			{
				downloadProgress[buildState.bundleName]	= 0.0f;
			}
		}
	}

	private	IEnumerator Start()
	{
		// Without the JSON, Bundles would fail on access, so the first caching pass is skipped.
		if(buildStates == null)
		{
			WelteTix.DebugLog.Error("Build stats txt missing from the AssetBundleDownloader", WelteTix.DebugType.General);
			yield break;
		}
		yield return StartCoroutine(CacheAssetBundles());
	}

	public void TryBundleLoad(Message message)
	{
		StartCoroutine(CacheAssetBundles());
	}

	private IEnumerator CacheAssetBundles()
	{
		// A trigger that arrives while a pass is running is dropped rather than queued, so only
		// one pass downloads at a time.
		if(isCachingCacheAssetBundles)
		{
			yield break;
		}

		isCachingCacheAssetBundles	= true;
		WelteTix.DebugLog.Warning("Caching asset bundles", WelteTix.DebugType.AssetBundles);
		while (!Caching.ready)
		{
			yield return null;
		}

		// Every bundle gets a progress entry, including ones that will not be cached, so
		// GetDownloadProgress finds a key instead of logging an error.
		foreach(BundleBuildState buildState in Bundles)
		{
			if(!downloadProgress.ContainsKey(buildState.bundleName))
			{
				downloadProgress.Add(buildState.bundleName, 0.0f);
			}
		}

		foreach(BundleBuildState buildState in Bundles)
		{
			if(ShouldCacheBundle(buildState.bundleName))
			{
				// Waiting on each bundle makes the downloads run one after another, not in
				// parallel.
				yield return StartCoroutine(CacheAssetBundle(buildState.bundleName, buildState.version, buildState.crc));
			}
		}
		isCachingCacheAssetBundles	= false;
	}

	//	Public Asset Bundle Interface

	public	bool		IsAnAssetBundle(CharacterType characterType)
	{
		return IsAnAssetBundle(CharacterToBundleName(characterType));
	}

	public	static	bool	GetShouldUseAssetBundles()
	{
		// Asset bundles are used only when a marker file exists at dataPath +
		// "/Resources/LoadFromAssetBundle".
		return File.Exists(Application.dataPath+enableAssetBundlesFile);
	}

	public	bool	IsAnAssetBundle(string name)
	{
		if(!GetShouldUseAssetBundles())
		{
			return false;
		}

		foreach(BundleBuildState buildState in Bundles)
		{
			// Needs an exact name match; CompareTo returns 0 only for equal strings.
			if(buildState.bundleName.CompareTo(name) == 0)
			{
				return true;
			}
		}
		
		return false;
	}

	public	BundleBuildState	GetBundleBuildState(string name)
	{
		foreach(BundleBuildState buildState in Bundles)
		{
			if(buildState.bundleName.CompareTo(name) == 0)
			{
				return buildState;
			}
		}
		return null;
	}

	//	Specialized methods
	private string	CharacterToBundleName(CharacterType character)
	{
		// For example, CharacterType.Donkey maps to "SwampDonkey", which
		// GetCharacterFromBundleName maps back through Contains.
		return "Swamp"+character.ToString();			
	}

	//	Download status
	
	public	float				GetDownloadProgress(CharacterType character)
	{
		return GetDownloadProgress(CharacterToBundleName(character));
	}
	
	public	float				GetDownloadProgress(string bundleName)
	{
		// When this flag is set, every bundle reports as complete.
		if(loadFromResources)
		{
			return 1.0f;
		}

		if(downloadProgress.ContainsKey(bundleName))
		{
			return downloadProgress[bundleName];
		}
		else
		{
			WelteTix.DebugLog.Error("Bundle progress not found: "+bundleName, WelteTix.DebugType.General);
			return 0;
		}
	}
	
	private	void	SetProgress(string bundleName, float progress)
	{
		downloadProgress[bundleName]	= progress;
	}
	
	private IEnumerator CacheAssetBundle (string bundleName, int version, uint crc)
	{
		string BundleURL	= GetBundleURL()+bundleName+".assetBundle";
		WelteTix.DebugLog.Info("CacheAssetBundle: " + currentBundleVersion, WelteTix.DebugType.AssetBundles);
		// A version that is already cached skips the network and is marked complete at once.
		if (Caching.IsVersionCached(BundleURL, version))
		{
			WelteTix.DebugLog.Warning("Asset bundle is already cached", WelteTix.DebugType.AssetBundles); 
			downloadProgress[bundleName] = 1.0f;
			yield break;
		}
		Debug.Log("Download asset bundle: " + BundleURL+" v."+version+" crc."+crc);
		// Start a download of the given URL
		using (WWW www = WWW.LoadFromCacheOrDownload (BundleURL, version, crc))
		{
			// Progress is polled once per frame until the request finishes or reports an error.
			while(!www.isDone && string.IsNullOrEmpty(www.error))
			{
				downloadProgress[bundleName]	= www.progress;
				WelteTix.DebugLog.Info("downloading asset bundle: "+bundleName +" progress: "+www.progress, WelteTix.DebugType.AssetBundles);
				yield return null;	
			}
			if (!string.IsNullOrEmpty (www.error))
			{
				WelteTix.DebugLog.Warning("Couldn't download asset bundle: " + BundleURL+" ("+www.error+")", WelteTix.DebugType.AssetBundles);
				// On failure, CleanCache empties the whole Unity cache and resets every bundle's
				// progress to 0, not just this one's.
				CleanCache();
				yield break;
			}
			downloadProgress[bundleName]	= 1.0f;
		}
	}

	//	scene loading

	private IEnumerator UnloadBundles ()
	{
		if(currentBundle != null)
		{
			WelteTix.DebugLog.Info("Unloading current bundle", WelteTix.DebugType.AssetBundles);
			currentBundle.Unload(true);
		}
		yield break;
	}

	public IEnumerator PreLoadScene (string sceneName)
	{
		// sceneName must equal a bundle name from the build states, and the marker file must
		// exist.
		if(!IsAnAssetBundle(sceneName))
		{
			WelteTix.DebugLog.Error("Trying to load asset that not an asset bundle list: "+sceneName, WelteTix.DebugType.AssetBundles);
			yield break;
		}
		BundleBuildState bundleBuildState	= GetBundleBuildState(sceneName);
		// Download or load asset bundle.
		{
			// Download the asset from our server and cache it.
			string BundleURL	= GetBundleURL()+bundleBuildState.bundleName+".assetBundle";
			
			Debug.Log("Download asset bundle: "+BundleURL+" v."+ bundleBuildState.version + " crc." + bundleBuildState.crc);
			// Start a download of the given URL
			using (WWW www = WWW.LoadFromCacheOrDownload (BundleURL, bundleBuildState.version, bundleBuildState.crc))
			{      
				while (!www.isDone)
				{
					yield return null;
				}
				// The bundle stays loaded in currentBundle so the scene can load from it, and
				// PostLoadScene releases it afterwards.
				currentBundle = www.assetBundle;
			}
		}
	}

	public void PostLoadScene()
	{
		if (currentBundle != null)
		{
			// Unload(false) frees the bundle's data but keeps objects already loaded from it alive
			// in the scene.
			currentBundle.Unload(false);
		}
	}

	private	string	platformName 	{	get	{	return GetBuildPatform();	}	}

	public	string GetBundleURL()
	{
		// Yields, for example, "{GameDownloadURL}/AssetBundles/105/Android/"; it depends on Awake
		// having set currentBundleVersion.
		return string.Format("{0}/AssetBundles/{1}/{2}/", SystemModule.Instance.GameDownloadURL, currentBundleVersion.ToString(), platformName);
	}

    public static string GetBuildPatform()
    {
        // The platform folder is the fixed string "Android".
        return "Android";
    }

	//	static loader methods

	static	T	loadObjectFromJsonFile<T>(string from)
	{
		T ret					= JsonMapper.ToObject<T>(from);
		return ret;
	}

	//	check match3 character load logic

	//	instead of overcomplicating this with more if / else hardcoded
	//	logic. just do it in the loops and return if easy to see
	//	that you don't need to continue with any more code.
	private	bool		ShouldCacheBundle(string bundleName)
	{
		CharacterType bundleName2CharacterType	= GetCharacterFromBundleName(bundleName);
		
		//	if we have it unlocked already, cache it
		if(Player.Instance.IsCharacterAvailable(bundleName2CharacterType))
		{
			return true;
		}

		//	if it is the next to be unlocked
		int characterUnlockLevel	= Player.Instance.GetUnlockItemLevel("Character."+bundleName2CharacterType);
		// A character is cached one level early: with an unlock level of 5, a player at level 4
		// passes (4 <= 4), and a player at level 3 does not.
		if( (characterUnlockLevel-1) <= Player.Instance.Level)
		{
			return true;
		}

		//	else this character shouldn't be cached
		return false;
	}

	private	CharacterType	GetCharacterFromBundleName(string bundleName)
	{
		if(bundleName.Contains("Donkey"))
		{
			return CharacterType.Donkey;
		}
		if(bundleName.Contains("Puss"))
		{
			return CharacterType.Puss;
		}
		WelteTix.DebugLog.Error("Unknown character type", WelteTix.DebugType.AssetBundles);
		// Bundle names matching neither character fall back to AnyCharacter after logging an
		// error.
		return CharacterType.AnyCharacter;
	}

	private	static string	enableAssetBundlesFile			= "/Resources/LoadFromAssetBundle";

	private Dictionary<string, float>	downloadProgress	= new Dictionary<string, float>();
	private	int						currentBundleVersion;
	private	bool					isCachingCacheAssetBundles		= false;

	private bool 					loadFromResources	= false;
	private AssetBundle 			currentBundle;
}
