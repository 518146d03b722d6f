// Stand-in for UnityEngine.Resources and TextAsset (Unity 4.6): text assets from the Resources folder, other assets from the host.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] data;
		public string text { get { return data == null ? "" : Encoding.UTF8.GetString(data); } }
		public byte[] bytes { get { return data; } }
		internal static TextAsset FromFile(string path)
		{
			string root = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			foreach (var ext in new[] { ".txt", ".csv", ".bytes", ".json", ".xml", ".html", ".htm", ".yaml" })
				if (File.Exists(root + ext))
				{
					var b = File.ReadAllBytes(root + ext);
					int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF && ext != ".bytes" ? 3 : 0;
					var d = new byte[b.Length - skip];
					Array.Copy(b, skip, d, 0, d.Length);
					return new TextAsset { data = d, name = Path.GetFileName(path) };
				}
			return null;
		}
	}

	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type systemTypeInstance)
		{
			var type = systemTypeInstance;
			if (Engine.resources.TryGetValue(path, out var r) && Object.Alive(r) && type.IsInstanceOfType(r)) return r;
			if (type.IsAssignableFrom(typeof(TextAsset)))
			{
				var ta = TextAsset.FromFile(path);
				if (ta != null) { Engine.resources[path] = ta; return ta; }
			}
			if (type == typeof(TextAsset) || type.IsAbstract || type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) return null;
			// For any other type with nothing registered, this makes a blank object named after
			// the path and caches it, whereas Unity returns null when no such asset exists.
			var blank = Object.New(type) as Object;
			if (blank != null) { blank.name = Path.GetFileName(path); Engine.resources[path] = blank; }
			return blank;
		}
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { done = true }; }
	}
}
