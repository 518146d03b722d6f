// Stand-in for the Google Play OBB Downloader plugin: a device whose expansion file is in place (kept under Application.persistentDataPath); fetching only writes it again.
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
		string path = Path.Combine(Application.persistentDataPath, "obb");
		if (!File.Exists(Path.Combine(path, MainObbName)))
			FetchOBB();
		return path;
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
