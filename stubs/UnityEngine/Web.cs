// Stand-in for Unity's WWW, WWWForm, AssetBundle and Caching (Unity 4.6): there is no network; file:// addresses are read
// from disk. A request is done one frame after it starts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		readonly List<string> fields = new List<string>();
		public Dictionary<string, string> headers { get; } = new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } };
		public void AddField(string fieldName, string value) { fields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value ?? "")); }
		public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", fields));
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		public const string NoNetwork = "no network in the stand-in";
		static readonly HashSet<string> cache = new HashSet<string>();
		readonly int startFrame = Time.frameCount;
		readonly bool isBundle;
		byte[] data;
		string err;
		AssetBundle bundle;

		public WWW(string url) : this(url, false) { }
		public WWW(string url, WWWForm form) : this(url, false) { }
		public WWW(string url, byte[] postData) : this(url, false) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url, false) { }
		WWW(string url, bool bundle)
		{
			this.url = url; isBundle = bundle;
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
			var w = new WWW(url, true);
			if (w.err == null) { cache.Add(url + "#" + version); w.bundle = new AssetBundle { name = Path.GetFileNameWithoutExtension(url) }; }
			return w;
		}
		internal static bool Cached(string url, int version) => cache.Contains(url + "#" + version);
		internal static void ClearCache() => cache.Clear();

		public string url { get; }
		public bool isDone => Time.frameCount > startFrame;
		public float progress => isDone ? 1f : 0f;
		public override bool keepWaiting => !isDone;
		public string error => isDone ? err : null;
		public byte[] bytes => isDone && data != null ? data : new byte[0];
		public string text => isDone && data != null ? Encoding.UTF8.GetString(data) : "";
		public AssetBundle assetBundle
		{
			get
			{
				if (!isDone) return null;
				if (isBundle) return bundle;
				if (err != null) return null;
				return bundle ?? (bundle = new AssetBundle { name = Path.GetFileNameWithoutExtension(url) });
			}
		}
		public Texture2D texture { get { var t = new Texture2D(2, 2); if (isDone && data != null) t.LoadImage(data); return t; } }
		public Texture2D textureNonReadable => texture;
		public void Dispose() { }
	}

	public class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	// No bundle holds assets in the stand-in: loads find nothing.
	public class AssetBundle : Object
	{
		public Object mainAsset => null;
		public Object Load(string name) => null;
		public Object Load(string name, Type type) => null;
		public AssetBundleRequest LoadAsync(string name, Type type) { var r = new AssetBundleRequest(); r.done = true; return r; }
		public void Unload(bool unloadAllLoadedObjects) { destroyed = true; }
	}

	public static class Caching
	{
		public static bool ready => true;
		public static bool CleanCache() { WWW.ClearCache(); return true; }
		public static bool IsVersionCached(string url, int version) => WWW.Cached(url, version);
	}
}
