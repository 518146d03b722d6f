using System.Globalization;
using System.IO;
using UnityEngine;

namespace WelteTix
{
	/// <summary>
	/// Device and platform helpers.
	/// </summary>
	public static class SystemUtility
	{
		/// <summary>
		/// Files that only exist on a rooted Android device or a jailbroken iOS device.
		/// </summary>
		static readonly string[] jailbreakFiles = {
			"/system/bin/su",
			"/system/xbin/su",
			"/sbin/su",
			"/system/sd/xbin/su",
			"/system/bin/failsafe/su",
			"/data/local/su",
			"/data/local/bin/su",
			"/data/local/xbin/su",
			"/su/bin/su",
			"/system/app/Superuser.apk",
			"/Applications/Cydia.app",
			"/Library/MobileSubstrate/MobileSubstrate.dylib",
			"/private/var/lib/cydia"
		};

		/// <summary>
		/// Folder for files the game can rebuild, such as cached textures.
		/// </summary>
		public static string CacheFolder
		{
			get { return Application.persistentDataPath; }
		}

		/// <summary>
		/// ISO 4217 code of the device region's currency, e.g. "GBP".
		/// </summary>
		public static string GetCurrencyCode()
		{
			return RegionInfo.CurrentRegion.ISOCurrencySymbol;
		}

		public static bool GetIsJailbroken()
		{
			foreach (string path in jailbreakFiles)
			{
				if (File.Exists(path) || Directory.Exists(path))
				{
					DebugLog.Warning("Jailbreak/root file found: " + path, DebugType.System);
					return true;
				}
			}
			return false;
		}
	}
}
