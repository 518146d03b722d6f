// Stand-in for the Google Play OBB Downloader plugin: a device whose expansion file (kept under Application.persistentDataPath) is missing until FetchOBB downloads it, at once.
using System.IO;
using UnityEngine;

public static class GooglePlayDownloader
{
	const string MainObbName = "main.obb";

	public static bool RunningOnAndroid()
	{
		return Application.platform == RuntimePlatform.Android;
	}

	public static string GetExpansionFilePath()
	{
		return Path.Combine(Application.persistentDataPath, "obb");
	}

	public static string GetMainOBBPath(string expansionFilePath)
	{
		string main = Path.Combine(expansionFilePath, MainObbName);
		return File.Exists(main) ? main : null;
	}

	public static void FetchOBB()
	{
		string path = Path.Combine(Application.persistentDataPath, "obb");
		Directory.CreateDirectory(path);
		File.WriteAllBytes(Path.Combine(path, MainObbName), new byte[0]);
	}
}
