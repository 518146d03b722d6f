// Stand-in for UnityEngine.Application (Unity 4.6) on an Android build: levels come from the host's scene builders.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		/// <summary>
		/// Always Android in this stub, whatever the host runs on; Unity reports the platform
		/// actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string loadedLevelName { get { return Engine.levelName; } }
		public static bool isLoadingLevel { get { return Engine.loadingLevel; } }
		public static void LoadLevel(string name) { Engine.RequestLoad(name, false); }
		public static void LoadLevel(int index) { Engine.RequestLoad(Engine.SceneName(index), false); }
		public static AsyncOperation LoadLevelAsync(string levelName) { return Engine.RequestLoad(levelName, true); }
		public static void OpenURL(string url) { Engine.Write("OpenURL", url); }
		public static void Quit() { Engine.Write("Log", "Application.Quit"); Engine.RequestQuit(); }
		public static void CancelQuit() { Engine.quitCancelled = true; }
		/// <summary>
		/// Always English here, unlike Unity, which reports the device's language.
		/// </summary>
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static string persistentDataPath { get { Directory.CreateDirectory(Engine.PersistentDataPath); return Engine.PersistentDataPath; } }
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
		public static int targetFrameRate { get { return Engine.targetFrameRate; } set { Engine.targetFrameRate = value; } }
	}
}
