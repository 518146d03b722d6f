// Stand-in for Unity's WWW, AssetBundle and Caching (Unity 4.6): there is no network; file:// addresses are read
// from disk. A request is done one frame after it starts.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		public const string NoNetwork = "no network in the stand-in";
		static readonly HashSet<string> cache = new HashSet<string>();
		readonly int startFrame = Time.frameCount;
		byte[] data;
		string err;
		AssetBundle bundle;

		public WWW(string url)
		{
			if (url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				string path = url.Substring(7);
				try { data = File.ReadAllBytes(path); } catch (Exception) { err = "Couldn't open file " + path; }
			}
			else err = NoNetwork;
		}
		public static WWW LoadFromCacheOrDownload(string url, int version) { return LoadFromCacheOrDownload(url, version, 0u); }
		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc)
		{
			var w = new WWW(url);
			if (w.err == null) { cache.Add(url + "#" + version); w.bundle = new AssetBundle { name = Path.GetFileNameWithoutExtension(url) }; }
			return w;
		}
		internal static bool Cached(string url, int version) => cache.Contains(url + "#" + version);
		internal static void ClearCache() => cache.Clear();

		public bool isDone => Time.frameCount > startFrame;
		public float progress => isDone ? 1f : 0f;
		public override bool keepWaiting => !isDone;
		public string error => isDone ? err : null;
		public AssetBundle assetBundle => isDone ? bundle : null;
		public Texture2D texture { get { var t = new Texture2D(2, 2); if (isDone && data != null) t.LoadImage(data); return t; } }
		public Texture2D textureNonReadable => texture;
		public void Dispose() { }
	}

	public class AssetBundle : Object
	{
		public void Unload(bool unloadAllLoadedObjects) { destroyed = true; }
	}

	public static class Caching
	{
		public static bool ready => true;
		public static bool CleanCache() { WWW.ClearCache(); return true; }
		public static bool IsVersionCached(string url, int version) => WWW.Cached(url, version);
	}
}
