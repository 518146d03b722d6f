/*
 * Holds one ad location's serialized settings and decides, from the player's level and a running
 * display counter, whether an ad should show there. Each counted call saves the counter to
 * PlayerPrefs under a key built from Location. Enumerating the object yields the ad providers for
 * its listed sources.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class AdvertConfigData : IEnumerable
{
    public AdvertLocation Location;
    public AdvertType AdvertType;
    public int TimeFrequency;
    public int rewardAmount;
    public List<AdvertSource> AdvertSources = new List<AdvertSource>();

    public static int NumDisplayFrequencies = 7;
    public int[] DisplayFrequency = new int[NumDisplayFrequencies];

    public int displayCount = -1;

    /// <summary>
    /// Buckets levels by fives and clamps to the last slot: level 12 gives index 2, and level 40
    /// gives 8, clamped to 6.
    /// </summary>
    private int GetDisplayFrequency(int level)
    {
        int num = level / 5;
        num = Mathf.Min(num, NumDisplayFrequencies - 1);
        return DisplayFrequency[num];
    }

    /// <summary>
    /// A frequency of 0 returns false without counting. Otherwise the counter starts at -1, so with
    /// frequency 3, counted calls show, skip, skip, show.
    /// </summary>
    public bool GetShouldDisplay(int level, bool incrementCount)
    {
        int displayFrequency = GetDisplayFrequency(level);
        if (displayFrequency == 0)
        {
            return false;
        }

        if (incrementCount)
        {
            displayCount++;
            PlayerPrefs.SetInt(PlayerPrefName, displayCount);
            PlayerPrefs.Save();
        }

        return displayCount % displayFrequency == 0;
    }

    public string PlayerPrefName
    {
        get
        {
            return string.Format("AdConfigData_{0}", Location.ToString());
        }
    }

    #region IEnumarator

    public IEnumerator GetEnumerator()
    {
        foreach (AdvertSource adSource in AdvertSources)
        {
            if (adSource == AdvertSource.None)
            {
                continue;
            }

            yield return AdManager.Instance.GetAdBase(adSource);
        }
    }

    #endregion
}
