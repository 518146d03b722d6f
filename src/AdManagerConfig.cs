using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Data about all the ads the game can show: one AdvertConfigData per location. The display
/// counters that AdvertConfigData saves are read back from PlayerPrefs on first use.
/// </summary>
public class AdManagerConfig : MonoBehaviour
{
	public List<AdvertConfigData> advertConfigs = new List<AdvertConfigData>();

	private bool countersLoaded = false;

	/// <summary>
	/// The first entry for the location, or null (logged) when none is set up.
	/// </summary>
	public AdvertConfigData GetConfigData(AdvertLocation location)
	{
		if (!countersLoaded)
		{
			countersLoaded = true;
			foreach (AdvertConfigData config in advertConfigs)
			{
				config.displayCount = PlayerPrefs.GetInt(config.PlayerPrefName, config.displayCount);
			}
		}

		foreach (AdvertConfigData config in advertConfigs)
		{
			if (config.Location == location)
			{
				return config;
			}
		}

		WelteTix.DebugLog.Error("No advert config for location: " + location.ToString(), WelteTix.DebugType.Advertising);
		return null;
	}
}
