// Stand-in for the community PlayerPrefsX (ArrayPrefs2) script: DateTime and int/float/string arrays kept in PlayerPrefs as strings (binary date, base64 of the bytes).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class PlayerPrefsX
{
	public static void SetDateTime(string key, DateTime value)
	{
		PlayerPrefs.SetString(key, value.ToBinary().ToString(CultureInfo.InvariantCulture));
	}

	public static bool GetDateTime(string key, out DateTime value)
	{
		long binary;
		if (PlayerPrefs.HasKey(key) && long.TryParse(PlayerPrefs.GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out binary))
		{
			value = DateTime.FromBinary(binary);
			return true;
		}
		value = default(DateTime);
		return false;
	}

	public static bool SetIntArray(string key, int[] intArray) { return SetBytes(key, intArray); }
	public static int[] GetIntArray(string key) { return GetArray<int>(key); }
	public static bool SetFloatArray(string key, float[] floatArray) { return SetBytes(key, floatArray); }
	public static float[] GetFloatArray(string key) { return GetArray<float>(key); }

	/// <summary>Each element is base64 of its UTF-8 bytes, joined by '|' ("~" marks a null element).</summary>
	public static bool SetStringArray(string key, string[] stringArray)
	{
		string[] parts = new string[stringArray.Length];
		for (int i = 0; i < stringArray.Length; i++)
			parts[i] = stringArray[i] == null ? "~" : Convert.ToBase64String(Encoding.UTF8.GetBytes(stringArray[i]));
		PlayerPrefs.SetString(key, stringArray.Length + ":" + string.Join("|", parts));
		return true;
	}

	public static string[] GetStringArray(string key)
	{
		string stored = PlayerPrefs.GetString(key, "");
		int colon = stored.IndexOf(':');
		int count;
		if (colon < 0 || !int.TryParse(stored.Substring(0, colon), out count) || count == 0)
			return new string[0];
		string[] parts = stored.Substring(colon + 1).Split('|');
		List<string> result = new List<string>(count);
		foreach (string part in parts)
			result.Add(part == "~" ? null : Encoding.UTF8.GetString(Convert.FromBase64String(part)));
		return result.ToArray();
	}

	static bool SetBytes(string key, Array values)
	{
		byte[] bytes = new byte[Buffer.ByteLength(values)];
		Buffer.BlockCopy(values, 0, bytes, 0, bytes.Length);
		PlayerPrefs.SetString(key, Convert.ToBase64String(bytes));
		return true;
	}

	static T[] GetArray<T>(string key) where T : struct
	{
		string stored = PlayerPrefs.GetString(key, "");
		byte[] bytes = stored.Length == 0 ? new byte[0] : Convert.FromBase64String(stored);
		T[] result = new T[bytes.Length / 4];
		Buffer.BlockCopy(bytes, 0, result, 0, result.Length * 4);
		return result;
	}
}
