/*
 * Holds level-up rewards in static fields, cached per level. The rewards are loaded from the level
 * XP table and item database only when the level changes, and then granted to the player: gems,
 * gold, counted reward items, and unlocked items flagged to be gifted. A reward message is
 * broadcast afterwards so listeners can refresh.
 */
using UnityEngine;
using System.Collections.Generic;

public static class LevelUpRewards {
    public static int gems = 0;
    public static int gold = 0;
    public static List<LevelUpData.RewardItem> rewardItems = new List<LevelUpData.RewardItem>();
    public static List<BaseItem> unlockedItems = new List<BaseItem>();

    /// <summary>
    /// -1 matches no real level, so the first SetupRewards call always loads data.
    /// </summary>
    private static int lastLevel = -1;
    public static bool HasNoRewards {
        // Unlocked items are not counted here, so a level that only unlocks items still reports no
        // rewards.
        get { return (gems == 0 && gold == 0 && rewardItems.Count == 0); }
    }

    public static void SetupRewards(int level) {
        // Calling again for the same level keeps the cached lists and makes no lookups.
        if (lastLevel != level) {
            lastLevel = level;
            gems = GameModule.Instance.LevelXPTable.GetGemsReward(level);
            gold = GameModule.Instance.LevelXPTable.GetCoinsReward(level);
            rewardItems = GameModule.Instance.LevelXPTable.GetRewards(level);
            unlockedItems = GameItemDatabase.FindNewItemsForLevel(level);
        }
    }

    public static void AddItemsToInventory() {
        // This ensures the granted rewards belong to the player's current level even if
        // SetupRewards was never called, or was called for another level.
        if (Player.Instance.Level != lastLevel) {
            SetupRewards(Player.Instance.Level);
        }

        SignPostManager.Instance.SetNewUnlockedItems(unlockedItems);

        Player.Instance.AddGems(gems);
        Player.Instance.AddGold(gold);
        foreach (LevelUpData.RewardItem rewardItem in rewardItems) {
            if (rewardItem.baseItem != null && rewardItem.numItems > 0) {
                // Each unit is added with its own AddItem call; for example, numItems 3 gives
                // three calls with the same id16.
                for (int i = 0; i < rewardItem.numItems; ++i) {
                    Player.Instance.AddItem(rewardItem.baseItem.id16);
                }
            }
        }

        foreach (BaseItem unlocked in unlockedItems) {
            bool onLevelUpItemGifted = unlocked.GiftItemOnUnlock;
            // An item is gifted only when its flag is set and the player does not already own it,
            // so repeating this never duplicates it.
            if (onLevelUpItemGifted && !Player.Instance.HasItem(unlocked)) {
                Player.Instance.AddItem(unlocked.id16);
            }
        }

        Message message = new Message(null, MessageID.OnRewardItem);
        MessageManager.SendToListeners(message);
    }
}
