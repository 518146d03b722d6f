/*
 * Rebuilds DailyRewardManager's dailyPrizes list from the daily rewards CSV. Each row becomes one
 * DailyPrizes holding four prizes, read from column pairs of item ID and count.
 */
using System.Collections.Generic;

public class DailyRewardConfig : ConfigMonoBehaviour
{

    public override ConfigFileType GetConfigFileType()
    {
        return ConfigFileType.DailyRewards;
    }

    protected override void SetConfig(ConfigFile.CSVData data)
    {
        List<DailyPrizes> dailyPrizes = DailyRewardManager.Instance.dailyPrizes;

        // Clearing first makes a reload replace the list rather than append to it.
        dailyPrizes.Clear();

        for (int row = 0; row < data.numRows; row++)
        {
            DailyPrizes daily = new DailyPrizes();
            dailyPrizes.Add(daily);
            for (int i = 0; i < 4; i++)
            {

                Prize p = new Prize();

                // Prize i reads its item ID from column 2i and its count from column 2i+1, so
                // prize 2 uses columns 4 and 5.
                int startIndex = i * 2;

                int itemID = -1;

                data.GetIntValue(startIndex, row, out itemID);
                data.GetIntValue(startIndex+1, row, out p.num );

                p.item = GameModule.Instance.GameItemDatabase.GetItem(itemID);

                daily.prizes[i] = p;
            }
        }
    }   
}
