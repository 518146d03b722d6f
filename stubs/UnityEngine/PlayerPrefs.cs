// Stand-in for UnityEngine.PlayerPrefs (Unity 4.6): typed keys kept in a file under Application.persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> data;
		static bool dirty;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }
		static Dictionary<string, object> D { get { if (data == null) Load(); return data; } }

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return D.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return D.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return D.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
		public static bool HasKey(string key) { return D.ContainsKey(key); }
		public static void DeleteKey(string key) { if (D.Remove(key)) dirty = true; }
		public static void DeleteAll() { D.Clear(); dirty = true; }
		static void Set(string key, object value) { D[key] = value; dirty = true; }

		public static void Save()
		{
			if (!dirty || data == null) return;
			var sb = new StringBuilder();
			foreach (var kv in data)
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string val = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : kv.Value is int n ? n.ToString(CultureInfo.InvariantCulture) : (string)kv.Value;
				// Unity keeps prefs in its own platform store. Here each entry is one line holding
				// a type letter (i, f or s), the key and the value, separated by tabs. Backslash,
				// tab, newline and carriage return are escaped so that Load can split each line on
				// tabs again.
				sb.Append(type).Append('\t').Append(Esc(kv.Key)).Append('\t').Append(Esc(val)).Append('\n');
			}
			File.WriteAllText(FilePath, sb.ToString());
			dirty = false;
		}
		internal static void ClearCache() { data = null; dirty = false; }

		static void Load()
		{
			data = new Dictionary<string, object>();
			if (!File.Exists(FilePath)) return;
			foreach (var line in File.ReadAllLines(FilePath))
			{
				var p = line.Split('\t');
				if (p.Length != 3) continue;
				string key = Unesc(p[1]), val = Unesc(p[2]);
				if (p[0] == "i") data[key] = int.Parse(val, CultureInfo.InvariantCulture);
				else if (p[0] == "f") data[key] = float.Parse(val, CultureInfo.InvariantCulture);
				else data[key] = val;
			}
		}
		static string Esc(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unesc(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}
	}
}
