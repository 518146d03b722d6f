/*
 * Loads per-level story book pages from CSV config rows into a dictionary keyed by level number.
 * Each row gives the level, a minigame asset name, a magic mirror flag and two parallel lists of
 * item IDs and counts, and the page text comes from localization. Items whose count is zero or
 * less are dropped, which keeps MysteryBoxItems and MysteryBoxItemCounts aligned for
 * GetRandomItem.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoryBookLevelData {
    public int      Level = 0;
    public string       MinigameAsset = null;
    public string       BookText = null;
    public bool         CanUseInMagicMirrorGame = false;
    public List<BaseItem>  MysteryBoxItems = new List<BaseItem>();
    public List<int>       MysteryBoxItemCounts = new List<int>();

	/// <summary>
	/// Returns true if story page has Flash Asset image to load.
	/// </summary>
	public bool HasImage()
	{
		return !string.IsNullOrEmpty(MinigameAsset);
	}

    /// <summary>
    /// Picks uniformly among the entries; an empty list gives a null item and a count of 0.
    /// </summary>
    public void GetRandomItem(out BaseItem item, out int count) {
        if (MysteryBoxItems.Count > 0) {
            int index = UnityEngine.Random.Range(0, MysteryBoxItems.Count);
            item = MysteryBoxItems[index];
            // Relies on both lists sharing indices; entries with a count of 0 or less are left
            // out of both lists.
            count = MysteryBoxItemCounts[index];
        } else {
            item = null;
            count = 0;
        }
    }
}

public class StoryBookData : ConfigMonoBehaviour {
    public Dictionary<int, StoryBookLevelData> MapDataDict = new Dictionary<int, StoryBookLevelData>();

    protected override void Awake() {
        base.Awake();
    }

    protected override void SetConfig(ConfigFile.CSVData data) {
        // A fresh dictionary is made each time, so a reload keeps no entries from an earlier
        // config.
        MapDataDict = new Dictionary<int, StoryBookLevelData>();

        for (int row = 0; row < data.numRows; row++) {
            StoryBookLevelData item = new StoryBookLevelData();
            item.Level = 1;
            data.GetIntValue(0, row, out item.Level);
            data.GetStringValue(1, row, out item.MinigameAsset);
            // The localization key is built from the parsed level, so this line must come after
            // column 0 is read.
            item.BookText = Localization.Get("BOOK_PAGE_" + item.Level);
            data.GetBoolValue(2, row, out item.CanUseInMagicMirrorGame);
            List<int> itemIDs = new List<int>();
            data.GetIntListValue(3, row, ref itemIDs);
            data.GetIntListValue(4, row, ref item.MysteryBoxItemCounts);
            // A length mismatch is only logged; the loop below pairs entries up to the shorter
            // list and ignores the extra ones.
            if (itemIDs.Count != item.MysteryBoxItemCounts.Count) {
                WelteTix.DebugLog.Error("Number of mystery box items doesn't match the number of items counts, line: " + row, WelteTix.DebugType.Game);
            }
            List<int> keptCounts = new List<int>();
            for (int i = 0; i < itemIDs.Count && i < item.MysteryBoxItemCounts.Count; i++) {
                if (item.MysteryBoxItemCounts[i] > 0) { // skip if the count is <= 0 
                    item.MysteryBoxItems.Add(GameModule.Instance.GameItemDatabase.GetItem(itemIDs[i]));
                    keptCounts.Add(item.MysteryBoxItemCounts[i]);
                }
            }
            item.MysteryBoxItemCounts = keptCounts;
            // A later row that reuses a level is reported and skipped, so the first row with that
            // level wins.
            if (!MapDataDict.ContainsKey(item.Level))
                MapDataDict.Add(item.Level, item);
            else
                Debug.LogError("Duplicate level key " + item.Level + " in map data config file!");
        }
    }
}
