/*
 * Copies a CSV config table into game singletons: starting currency, starting characters, five
 * days of daily gold and gem rewards, timed quest settings and sticker reward values. The out
 * parameters write straight into fields of Player, DailyRewardManager and TimedQuestManager.
 * DailyRewardManager.Setup then runs on the filled reward values, and the character flags become
 * entries in the player's starting character list.
 */
using UnityEngine;

/// <summary>
/// Reads the 'PlayerConfig' config files and sets up values from it
/// once parsing is complete
/// </summary>
public class PlayerConfig : ConfigMonoBehaviour
{
    /// <summary>
    /// Awake this instance.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update()
    {

    }

    /// <summary>
    /// Sets the config.
    /// </summary>
    /// <param name="data">All the parsed CSV data.</param>
    protected override void SetConfig(ConfigFile.CSVData data)
    {
        // The flags start false, so a table with zero rows adds no starting characters, while
        // Setup still runs.
        bool charShrek = false;
        bool charDonkey = false;
        bool charFiona = false;
        bool charPuss = false;
        bool charGingy = false;
        bool charPinoccio = false;

        Player player = Player.Instance;
        DailyRewardManager dailyRewardManager = DailyRewardManager.Instance;
        // Every row writes the same fields, so with several rows the last row's values are the
        // ones kept.
        for (int i = 0; i < data.numRows; i++)
        {
            // Columns 0 and 1 are start gold and gems; columns 2 to 7 hold one flag per character,
            // in the order they are added below.
            data.GetIntValue(0, i, out player.StartGold);
            data.GetIntValue(1, i, out player.StartGems);
            data.GetBoolValue(2, i, out charShrek);
            data.GetBoolValue(3, i, out charDonkey);
            data.GetBoolValue(4, i, out charFiona);
            data.GetBoolValue(5, i, out charPuss);
            data.GetBoolValue(6, i, out charGingy);
            data.GetBoolValue(7, i, out charPinoccio);

            // Columns 8 to 17 pair gold then gems for days 1 to 5, e.g. column 12 is day 3 gold
            // and column 13 is day 3 gems.
            data.GetIntValue(8, i, out dailyRewardManager.Day1GoldReward);
            data.GetIntValue(9, i, out dailyRewardManager.Day1GemsReward);
            data.GetIntValue(10, i, out dailyRewardManager.Day2GoldReward);
            data.GetIntValue(11, i, out dailyRewardManager.Day2GemsReward);
            data.GetIntValue(12, i, out dailyRewardManager.Day3GoldReward);
            data.GetIntValue(13, i, out dailyRewardManager.Day3GemsReward);
            data.GetIntValue(14, i, out dailyRewardManager.Day4GoldReward);
            data.GetIntValue(15, i, out dailyRewardManager.Day4GemsReward);
            data.GetIntValue(16, i, out dailyRewardManager.Day5GoldReward);
            data.GetIntValue(17, i, out dailyRewardManager.Day5GemsReward);
            data.GetIntValue(18, i, out TimedQuestManager.Instance.secondsToReplenishQuest);
                
            data.GetIntValue(19, i, out TimedQuestManager.Instance.timedQuestUnlockLevel);

            data.GetIntValue(20, i, out Player.Instance.DuplicateStickerGoldReward);

            data.GetIntValue(21, i, out Player.Instance.MinigameStickerRewardMaxDaily);
        }

        // Runs only after the loop, so it sees all ten reward values already set.
        dailyRewardManager.Setup();

        if (charShrek)
            player.StartCharacters.Add(CharacterType.Shrek);
        if (charDonkey)
            player.StartCharacters.Add(CharacterType.Donkey);
        if (charFiona)
            player.StartCharacters.Add(CharacterType.Fiona);
        if (charPuss)
            player.StartCharacters.Add(CharacterType.Puss);
        if (charGingy)
            player.StartCharacters.Add(CharacterType.Gingy);
        if (charPinoccio)
            player.StartCharacters.Add(CharacterType.Pinoccio);
    }
}
