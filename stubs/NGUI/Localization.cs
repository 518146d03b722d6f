// Stand-in for NGUI's Localization (Tasharen NGUI 3.x): reads Resources "Localization" CSV (KEY,English,...); a missing key returns the key.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
	static Dictionary<string, string[]> mDictionary;
	static string[] mLanguages = new string[0];
	static int mLanguageIndex = -1;
	static string mLanguage;

	public static string language
	{
		get
		{
			if (string.IsNullOrEmpty(mLanguage)) Select(PlayerPrefs.GetString("Language", "English"));
			return mLanguage;
		}
		// Setting the language here only picks the column and saves the name to PlayerPrefs; NGUI
		// also broadcasts OnLocalize so localized labels refresh, which this stub never does.
		set { if (mLanguage != value) Select(value); }
	}

	static void Select(string value)
	{
		Load();
		mLanguage = value;
		mLanguageIndex = System.Array.IndexOf(mLanguages, value);
		if (mLanguageIndex < 0 && mLanguages.Length > 0) mLanguageIndex = 0;
		PlayerPrefs.SetString("Language", value);
	}

	static void Load()
	{
		if (mDictionary != null) return;
		mDictionary = new Dictionary<string, string[]>();
		TextAsset asset = Resources.Load("Localization", typeof(TextAsset)) as TextAsset;
		if (asset == null || asset.bytes == null) return;
		List<List<string>> rows = ReadCsv(asset.text);
		if (rows.Count == 0) return;
		mLanguages = rows[0].GetRange(1, rows[0].Count - 1).ToArray();
		for (int i = 1; i < rows.Count; ++i)
		{
			List<string> r = rows[i];
			if (r.Count < 2 || string.IsNullOrEmpty(r[0])) continue;
			mDictionary[r[0]] = r.GetRange(1, r.Count - 1).ToArray();
		}
	}

	static List<List<string>> ReadCsv(string text)
	{
		List<List<string>> rows = new List<List<string>>();
		List<string> row = new List<string>();
		StringBuilder cell = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < text.Length; ++i)
		{
			char c = text[i];
			if (quoted)
			{
				if (c != '"') cell.Append(c);
				else if (i + 1 < text.Length && text[i + 1] == '"') { cell.Append('"'); ++i; }
				else quoted = false;
			}
			else if (c == '"') quoted = true;
			else if (c == ',') { row.Add(cell.ToString().Replace("\\n", "\n")); cell.Length = 0; }
			else if (c == '\n' || c == '\r')
			{
				if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') ++i;
				row.Add(cell.ToString().Replace("\\n", "\n")); cell.Length = 0;
				if (row.Count > 1 || row[0].Length > 0) rows.Add(row);
				row = new List<string>();
			}
			else cell.Append(c);
		}
		row.Add(cell.ToString().Replace("\\n", "\n"));
		if (row.Count > 1 || row[0].Length > 0) rows.Add(row);
		return rows;
	}

	public static string Get(string key)
	{
		if (key == null) return null;
		string lang = language;
		string[] vals;
		if (lang != null && mLanguageIndex >= 0 && mDictionary.TryGetValue(key, out vals))
		{
			if (mLanguageIndex < vals.Length && !string.IsNullOrEmpty(vals[mLanguageIndex])) return vals[mLanguageIndex];
			if (vals.Length > 0) return vals[0];
		}
		return key;
	}

	public static bool Exists(string key)
	{
		Load();
		return key != null && mDictionary.ContainsKey(key);
	}
}
