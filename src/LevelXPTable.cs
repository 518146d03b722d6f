/*
 * Loads a per-level progression table from CSV config, one row per level, and answers lookups by
 * 1-based level. SetConfig rebuilds the list from scratch, reading XP, reward item ids and counts,
 * coins, gems, max sticker page and the duplicate-sticker flag, then marks the data loaded. Each
 * getter maps level n to row n-1, and for levels outside 1..NumLevels it logs an error and returns
 * a fallback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WelteTix;

/// <summary>
/// One CSV row: what the level requires and what reaching it grants.
/// </summary>
public class LevelUpData
{
    public class RewardItem
    {
        public BaseItem baseItem;
        public int numItems;

        public RewardItem(BaseItem item, int count)
        {
            numItems = count;
            baseItem = item;
        }
    }

    public int XPRequired;
    public int RewardCoins;
    public int RewardGems;
    public int MaxStickerPage; // the max sticker page number

    public bool DuplicateStickersAllowed;
    /// <summary>
    /// GetRewards hands out this list itself, so a caller that modifies it changes the table.
    /// </summary>
    public List<RewardItem> RewardItems = new List<RewardItem>();
}

public class LevelXPTable : ConfigMonoBehaviour
{
    private bool _levelDataLoaded = false;
	private List<LevelUpData> LevelUpDataList = new List<LevelUpData>();

    /// <summary>
    /// False until SetConfig has run at least once.
    /// </summary>
    public bool LevelDataLoaded { get { return _levelDataLoaded; } }
    public int NumLevels { get { return LevelUpDataList.Count; } } 

	public int GetXP(int level)
	{
		if (level <= 0 || level > NumLevels)
		{
			Debug.LogError("Invalid level");
			return 0;
		}
        // Level 1 reads row 0; with 10 rows, level 10 reads row 9 and level 11 is caught by the
        // guard.
        return LevelUpDataList[level - 1].XPRequired;
	}

    public int GetGemsReward(int level)
    {
        if (level <= 0 || level > NumLevels)
        {
            Debug.LogError("Invalid level");
            return 0;
        }
        return LevelUpDataList[level - 1].RewardGems;
    }

    public int GetCoinsReward(int level)
    {
        if (level <= 0 || level > NumLevels)
        {
            Debug.LogError("Invalid level");
            return 0;
        }
        return LevelUpDataList[level - 1].RewardCoins;
    }

    public int GetMaxStickerPage(int level)
    {
        if (level <= 0 || level > NumLevels)
        {
            Debug.LogError("Invalid level");
            return 0;
        }
        return LevelUpDataList[level - 1].MaxStickerPage;
    }

    public bool GetDuplicateStickersAllowed(int level)
    {
        if (level <= 0 || level > NumLevels)
        {
            Debug.LogError("Invalid level");
            // The fallback here is true, unlike the zero returned by the numeric getters.
            return true;
        }
        return LevelUpDataList[level - 1].DuplicateStickersAllowed;
    }

	public List<LevelUpData.RewardItem> GetRewards(int level)
    {
        if (level <= 0 || level > NumLevels)
        {
            Debug.LogError("Invalid level");
            // A fresh empty list is returned so callers can iterate without a null check.
            return new List<LevelUpData.RewardItem>();
        }
        return LevelUpDataList[level - 1].RewardItems;
    }

	protected override void Awake()
	{
		base.Awake();
	}

	protected override void SetConfig(ConfigFile.CSVData data)
	{
        LevelUpDataList.Clear();
        // Column layout: 0 XP, 1 item ids, 2 item counts, 3 coins, 4 gems, 5 max sticker page, 6
        // duplicate stickers allowed.
        for (int rowNum = 0, numRows = data.numRows; rowNum < numRows; rowNum++)
        {
            var levelData = new LevelUpData();
            data.GetIntValue(0, rowNum, out levelData.XPRequired);

            List<int> itemIDs = new List<int>();
            List<int> itemCounts = new List<int>();
            data.GetIntListValue(1, rowNum, ref itemIDs);		// IDs
            data.GetIntListValue(2, rowNum, ref itemCounts);    // Counts

            // Ids and counts pair up by position. On a length mismatch the row gets no reward
            // items but its other columns are still read; for example, two ids with one count logs
            // both raw strings and grants no items.
            if (itemIDs.Count != itemCounts.Count)
            {
                string itemIDString; data.GetStringValue(1, rowNum, out itemIDString);
                string numItemsString; data.GetStringValue(2, rowNum, out numItemsString);
                DebugLog.Error("Num items ids does not match num item count: " + itemIDString + " && " + numItemsString, DebugType.General);
            }
            else
            {
                for (int j = 0; j < itemIDs.Count; ++j)
                {
                    // A count of zero or less drops that reward.
                    if (itemCounts[j] > 0)
                    {
                        BaseItem item = GameModule.Instance.GameItemDatabase.GetItem(itemIDs[j]);

                        // Missing or deprecated items are only logged; the reward entry is still
                        // added below with the looked-up value.
                        if (item == null)
                        {
                            DebugLog.Error("LevelXPTable: Coudn't find game item in database, check ID: " + itemIDs[j], DebugType.General);
                        }

                        if(item != null && item.deprecated)
                        {
                            DebugLog.Error("LevelXPTable: Reward item has been deprecated: check ID: " + itemIDs[j] + ":" + item.Name, DebugType.General);
                        }

                        levelData.RewardItems.Add(new LevelUpData.RewardItem(item, itemCounts[j]));
                    }
                }
            }
            data.GetIntValue(3, rowNum, out levelData.RewardCoins);
            data.GetIntValue(4, rowNum, out levelData.RewardGems);
            data.GetIntValue(5, rowNum, out levelData.MaxStickerPage);
            data.GetBoolValue(6, rowNum, out levelData.DuplicateStickersAllowed);
           
            LevelUpDataList.Add(levelData);
        }
        

        _levelDataLoaded = true;
        DebugLog.Info("Level data loaded", DebugType.Game);
	}    
}
