using UnityEngine;

/// <summary>
/// Scene singleton that hands out the loaded config files by type.
/// </summary>
public class ConfigFileManager : Singleton<ConfigFileManager>
{
	public static ConfigFileManager Instance
	{
		get { return mInstance as ConfigFileManager; }
	}

	/// <summary>
	/// The loaded file of that type, or null while none has loaded.
	/// </summary>
	public ConfigFile GetConfigFile(ConfigFileType type)
	{
		foreach (Object found in FindObjectsOfType(typeof(ConfigFile)))
		{
			ConfigFile file = (ConfigFile)found;
			if (file.ConfigType == type && file.CsvData != null)
				return file;
		}
		return null;
	}

	/// <summary>
	/// True once every config file in the scene has loaded.
	/// </summary>
	public bool AllFilesLoaded
	{
		get
		{
			foreach (Object found in FindObjectsOfType(typeof(ConfigFile)))
			{
				if (((ConfigFile)found).CsvData == null)
					return false;
			}
			return true;
		}
	}
}

