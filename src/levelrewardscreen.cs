/*
 * Shows what a player level grants: a lock or radial state, a gem bonus, and a table of items tied
 * to that level. Awake builds a fixed pool of six table entries and caches every item from five
 * unlockable item types. Each time the screen is enabled, Setup rebuilds the view for setupData.
 * It hides all entries, then activates one entry per item that unlocks at that level and one per
 * gifted reward.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelRewardScreen : ScreenBase {

    public GameObject tableEntryPrefab;
    public UITable unlockTable;

    public GameObject lockIcon;

    public UILabel levelLabel;
    public UILabel numGemsLabel;

    public GameObject radial;

    List<ItemUnlockTableEntry> itemUnlockTableEntries = new List<ItemUnlockTableEntry>();

    List<BaseItem> allUnlockItems = new List<BaseItem>();

    public override void Awake()
    {
        base.Awake();

        // The pool is fixed at six and never grows, so any items beyond six in a level are skipped
        // after an error is logged.
        for(int i = 0; i < 6; ++i)
        {
            itemUnlockTableEntries.Add(NGUITools.AddChild(unlockTable.gameObject, tableEntryPrefab).GetComponent<ItemUnlockTableEntry>());
        }

        ClearTable();
        CreateUnlockList();
    }

    void ClearTable()
    {
        foreach(ItemUnlockTableEntry itemUnlockTableEntry in itemUnlockTableEntries)
        {
            NGUITools.SetActive(itemUnlockTableEntry.gameObject, false);
        }
    }

    /// <summary>
    /// Returns the first hidden entry and shows it at once, so repeated calls hand out distinct
    /// entries until ClearTable hides them again. It returns null when all six are in use.
    /// </summary>
    ItemUnlockTableEntry GetUnusedTableEntry()
    {
        foreach(ItemUnlockTableEntry itemUnlockTableEntry in itemUnlockTableEntries)
        {
            if (!NGUITools.GetActive(itemUnlockTableEntry.gameObject))
            {
                NGUITools.SetActive(itemUnlockTableEntry.gameObject, true);
                return itemUnlockTableEntry;
            }
        }
        WelteTix.DebugLog.Error("Out of table entries", WelteTix.DebugType.General);
        return null;    
    }

    void OnEnable()
    {
        // The view is rebuilt on every enable, so it matches setupData each time the screen is
        // shown.
        Setup(setupData);
    }

    void Setup(int level)
    {
        // Levels at or below the player's level count as unlocked: a player at level 5 sees level
        // 5 unlocked and level 6 locked.
        bool isLevelUnlocked = level <= Player.Instance.Level;
        lockIcon.SetActive(!isLevelUnlocked);
        radial.SetActive(isLevelUnlocked);

        numGemsLabel.text = "+" + GameModule.Instance.LevelXPTable.GetGemsReward(level).ToString();
        levelLabel.text = level.ToString();

        // Clearing is required because GetUnusedTableEntry picks entries by active state, so
        // entries from the previous level would otherwise stay visible and use up slots.
        ClearTable();
        SetTable(level);        
    }

    void SetTable(int level)
    {
        // Unlock items are placed before gifts, so they take the slots first. They pass false and
        // a count of 0, while gifts pass true and their item count.
        foreach(BaseItem baseItem in allUnlockItems)
        {
            if(baseItem.unlockLevel == level)
            {
                ItemUnlockTableEntry tableEntry = GetUnusedTableEntry();
                if (tableEntry != null)
                    tableEntry.SetItem(baseItem, false, 0);
            }
        }

        List<LevelUpData.RewardItem> gifts = GameModule.Instance.LevelXPTable.GetRewards(level);
        foreach (LevelUpData.RewardItem gift in gifts)
        {
            ItemUnlockTableEntry tableEntry = GetUnusedTableEntry();
            if (tableEntry != null)
                tableEntry.SetItem(gift.baseItem, true, gift.numItems);
        }

        unlockTable.Reposition();
    }

    public void OnExit()
    {
        ScreenManager.Instance.SetScreen(ScreenType.LevelMapScreen, 0, false);
    }
    
    /// <summary>
    /// We need to cross reference all the items to figure out which ones 
    /// have unlocks.
    /// </summary>
    void CreateUnlockList()
    {
        // This runs once from Awake; a second call would add every item again and list it twice.
        allUnlockItems.AddRange(GameItemDatabase.GetItemsByType(BaseItem.ItemType.UnlocksFeature));
        allUnlockItems.AddRange(GameItemDatabase.GetItemsByType(BaseItem.ItemType.Background));
        allUnlockItems.AddRange(GameItemDatabase.GetItemsByType(BaseItem.ItemType.MiniGameObjects));
        allUnlockItems.AddRange(GameItemDatabase.GetItemsByType(BaseItem.ItemType.Potions));
        allUnlockItems.AddRange(GameItemDatabase.GetItemsByType(BaseItem.ItemType.Food));
    }

    void CreateGiftedList()
    {
    }

    protected override void OnBackButtonPressed()
    {
        // The back button behaves like exit and returns to the level map.
        OnExit();
    }

	// Update is called once per frame
	protected override void Update ()
    {
        base.Update();
	}
}
