using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using System;

/// <summary>
/// Information needed for the daily reward for a specific day
/// </summary>
public class DailyRewardData
{

    public int Day;
    public int Amount;
    public DailyRewardType Reward;

    public DailyRewardData()
    {

    }

    public DailyRewardData(int _day, int _amount, DailyRewardType _reward)
    {
        Day = _day;
        Amount = _amount;
        Reward = _reward;
    }
}

/// <summary>
/// Manages the daily reward system. Controls the information needed about the daily reward(s) and logic such as when to give next reward and
/// the amount of rewards reward streaking for number of days using the app.
/// </summary>
public class DailyRewardManager : Singleton<DailyRewardManager>, SaveGameEntity
{

    /// <summary>
    /// Only the date is compared; callers store DateTime.Today, so the time of day is always
    /// midnight.
    /// </summary>
    private System.DateTime lastReceivedDailyRewardDay;

    //Keeps track of how many day in a row the user has opened the app in order to determine the next reward and retaining rewards
    private int dailyRewardStreak;

    //Data structure to hold daily reward classes for the user for every day
    private List<DailyRewardData> dayRewards = new List<DailyRewardData>();

    /// <summary>
    /// Gold and gem rewards for each of the five days.
    /// </summary>
    public int Day1GoldReward;
    public int Day1GemsReward;
    public int Day2GoldReward;
    public int Day2GemsReward;
    public int Day3GoldReward;
    public int Day3GemsReward;
    public int Day4GoldReward;
    public int Day4GemsReward;
    public int Day5GoldReward;
    public int Day5GemsReward;

    /// <summary>
    /// The chest version: one row of four prizes per day of the streak, filled by DailyRewardConfig.
    /// </summary>
    public List<DailyPrizes> dailyPrizes = new List<DailyPrizes>();

    public static DailyRewardManager Instance
    {
        get { return mInstance as DailyRewardManager; }
        set { Singleton<DailyRewardManager>.mInstance = value; }
    }

    /// <summary>
    /// Setup method to set each days parameters based on the config files
    /// </summary>
    public void Setup()
    {
        //Clears the data structure before setup 
        dayRewards.Clear();

        //Adds a new data for day 0 - day 4 (5 days) with parameters
        dayRewards.Add(new DailyRewardData(0, Day1GemsReward > 0 ? Day1GemsReward : Day1GoldReward, Day1GemsReward > 0 ? DailyRewardType.Gems : DailyRewardType.Coins));
        dayRewards.Add(new DailyRewardData(1, Day2GemsReward > 0 ? Day2GemsReward : Day2GoldReward, Day2GemsReward > 0 ? DailyRewardType.Gems : DailyRewardType.Coins));
        dayRewards.Add(new DailyRewardData(2, Day3GemsReward > 0 ? Day3GemsReward : Day3GoldReward, Day3GemsReward > 0 ? DailyRewardType.Gems : DailyRewardType.Coins));
        dayRewards.Add(new DailyRewardData(3, Day4GemsReward > 0 ? Day4GemsReward : Day4GoldReward, Day4GemsReward > 0 ? DailyRewardType.Gems : DailyRewardType.Coins));
        dayRewards.Add(new DailyRewardData(4, Day5GemsReward > 0 ? Day5GemsReward : Day5GoldReward, Day5GemsReward > 0 ? DailyRewardType.Gems : DailyRewardType.Coins));
    }

    /// <summary>
    /// Get the daily reward streak : to determine the days the user has been using the game on
    /// </summary>
    public int GetDailyRewardStreak()
    {
        //if the daily reward streak is the same as the number of days in the streak
        if (dailyRewardStreak == dayRewards.Count && !HasReceivedTodaysReward())
        {
            //resets the daily reward streak
            dailyRewardStreak = 0;
        }
        // Wraps to day 0 after the last day; the reset happens only when this getter is called.
        return dailyRewardStreak;
    }

    /// <summary>
    /// Claims daily rewards.
    /// </summary>
    public void ClaimDailyReward()
    {
        //if the user has not yet claimed a reward for the day
        if (!HasReceivedTodaysReward())
        {
            //gets the reward for the day
            DailyRewardData reward = GetRewardForDay(dailyRewardStreak);
            switch (reward.Reward)
            {
                //if the reward is in the form of coins
                case DailyRewardType.Coins:
                    // The second argument to AddGold is 1.
                    Player.Instance.AddGold(reward.Amount, 1);
                    break;
                //if reward is in form of gems
                case DailyRewardType.Gems:
                    Player.Instance.AddGems(reward.Amount);
                    break;
                default:
                    break;
            }
            Debug.Log("AWARDED: " + reward.Amount);
            //sets the last daily reward claimed as this days date
            lastReceivedDailyRewardDay = System.DateTime.Today;
            //increments the daily reward streak
            dailyRewardStreak++;
        }
    }

    /// <summary>
    /// Claims one of today's prize chests; like ClaimDailyReward it pays once a day and advances
    /// the streak.
    /// </summary>
    public void ClaimDailyReward(int chestIndex)
    {
        if (!HasReceivedTodaysReward())
        {
            BaseItem item = null;
            int count = 0;
            GetPrize(chestIndex, ref item, ref count);
            if (item != null)
            {
                Player.Instance.AddItems(item, count);
            }
            lastReceivedDailyRewardDay = System.DateTime.Today;
            dailyRewardStreak++;
        }
    }

    public bool CanClaimReward()
    {
        return !HasReceivedTodaysReward();
    }

    public TimeSpan TimeLeftToNextPrize
    {
        get { return System.DateTime.Today.AddDays(1) - System.DateTime.Now; }
    }

    /// <summary>
    /// Today's prize in the given chest; days past the last row repeat the last row. Leaves item and
    /// count unchanged when there is no prize table.
    /// </summary>
    public void GetPrize(int chestIndex, ref BaseItem item, ref int count)
    {
        if (dailyPrizes.Count == 0)
        {
            return;
        }
        Prize prize = dailyPrizes[Mathf.Min(dailyRewardStreak, dailyPrizes.Count - 1)].prizes[chestIndex];
        item = prize.item;
        count = prize.num;
    }

    /// <summary>
    /// Determines wether the user has received their daily reward
    /// </summary>
    public bool HasReceivedTodaysReward()
    {
        return (lastReceivedDailyRewardDay == System.DateTime.Today);
    }

    /// <summary>
    /// Retrieves the reward for day when given the day;
    /// </summary>
    public DailyRewardData GetRewardForDay(int day)
    {
        //if the day is less than zer (all possible anomalies)
        if (day < 0)
        {
            //set it at the first day
            day = 0;
        }

        //if the day(int) provided is within the range of number of days provided 
        if (day < dayRewards.Count)
        {
            // Days past the end repeat the last day's reward rather than wrapping.
            return dayRewards[day];
        }
        //else gets the reward for the last day
        return dayRewards[dayRewards.Count - 1];
    }

    public DailyRewardData GetRewardForNextDay(int today)
    {
        // Unlike GetRewardForDay, this wraps to day 0 after the last day.
        if (today < dayRewards.Count-1)
        {
            return dayRewards[today+1];
        }
        // Throws if Setup has not filled the list.
        return dayRewards[0];
    }

    /// <summary>
    /// Initializes the defaults for daily reward manager
    /// </summary>
    public void InitDefault()
    {
        //last day received daily reward is set as two days before today
        lastReceivedDailyRewardDay = System.DateTime.Today.AddDays(-2);

        //daily reward streak is set as zero
        dailyRewardStreak = 0;
    }

    /// <summary>
    /// Presave method
    /// </summary>
    public void PreSave() { }

    /// <summary>
    /// Save the daily reward manager parameters into memory
    /// </summary>
    public void Save(Serialiser serialiser)
    {
        // The date is saved as ddMMyyyy; Load parses with the same format, so both must change
        // together.
        serialiser.SetString("LastCompletedDailyChallange", lastReceivedDailyRewardDay.ToString("ddMMyyyy"));
        serialiser.SetInt("DailyRewardStreak", dailyRewardStreak);
    }

    /// <summary>
    /// Loads the parameters of daily reward manager from memory
    /// </summary>
    public void Load(Serialiser serialiser)
    {
        string lastDateReceivedDailyReward = "";

        //Get the last date the user has received the daily reward and store in lastDateReceivedDailyReward variable
        if (serialiser.GetString("LastCompletedDailyChallange", out lastDateReceivedDailyReward))
        {
            //parses the date to the last received daily reward day
            lastReceivedDailyRewardDay = DateTime.ParseExact(lastDateReceivedDailyReward, "ddMMyyyy", CultureInfo.InvariantCulture);
        }
        else
        {
            //when the game is on for the first time, the date received is set as past, to create the sequential work
            lastReceivedDailyRewardDay = System.DateTime.Today.AddDays(-2);
        }

        //load the saved daily reward streak value or set it a zero 
        serialiser.GetInt("DailyRewardStreak", out dailyRewardStreak, 0);
    }

    /// <summary>
    /// PostLoad method : to be called after the daily reward manager is loaded from memory
    /// </summary>
    public void PostLoad()
    {
        //if the difference of time from today and the last receieved daily reward day is more than 1 (more than one day)
        if ((System.DateTime.Today - lastReceivedDailyRewardDay).Days > 1)
        {
            //reset the streak as the user has ignored to reveice the daily reward on at least one day
            dailyRewardStreak = 0;        
        }
    }

    /// <summary>
    /// Method for debugging purposes
    /// </summary>
    public void DEBUG_NextReward()
    {
        // Sets the last claim to yesterday so a new reward can be claimed today without breaking
        // the streak.
        lastReceivedDailyRewardDay = System.DateTime.Today.AddDays(-1);
    }
}
