/*
 * Shows the daily reward streak. On each enable it clears the tutorial's daily block, notes
 * whether the player came from settings, reads the streak and today's status, claims the reward,
 * and fills the five cells and the labels. A timer then refreshes the countdown to local midnight
 * every second until OnDisable cancels it.
 */
using System;
using WelteTix;
using UnityEngine;

public class DailyRewardScreen : ScreenBase
{
    /// <summary>
    /// Labels
    /// </summary>
    [Header("Labels")]
    public UILabel firstLineLabel;
    public UILabel todayRewardLabel;
    public UILabel secondLineLabel;
    public UILabel thirdLineLabel;
    public UILabel tomorrowRewardLabel;
    /// <summary>
    /// Set when the screen was entered from settings; SetupLabel then hides today's reward lines.
    /// </summary>
    bool acessFromSettings = false;

    /// <summary>
    /// Cell i shows day i + 1 and the reward for day index i.
    /// </summary>
    public DailyRewardWidget[] RewardCells = new DailyRewardWidget[5];

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OnEnable()
    {
        if (TutorialManager.Instance != null)
        {
            TutorialManager.Instance.IsDailyChallengeBlocked = false;
        }

        // Reset on every enable so an earlier settings entry does not carry over.
        acessFromSettings = false;
        if (setupData == (int)ScreenEntryType.Settings)
        {
            acessFromSettings = true;
            if(SignPostManager.Instance)
            {
                SignPostManager.Instance.EnterDailyViaSettings();
            }
        }
        Setup(DailyRewardManager.Instance.GetDailyRewardStreak(), DailyRewardManager.Instance.HasReceivedTodaysReward());
    }
    
    public void OnDisable()
    {
        // Stops the repeating timer, so re-enabling starts a single fresh one instead of stacking
        // another.
        CancelInvoke("UpdateTimer");
    }

    public UILabel TimeLabel;
    public UILabel TimeLeftLabel;
    bool _todayChallengeComplted = false;

    public void OnClick()
    {
        ScreenManager.Instance.SetScreen(ScreenType.CharacterScreen);
    }

    /// <summary>
    /// Builds "&lt;amount&gt; &lt;currency&gt;" for the given day and the day after. For example,
    /// 50 Coins becomes "50 " followed by the localized gold text.
    /// </summary>
    void SetupLabel(int challengesStreak)
    {
        firstLineLabel.enabled = true;
        todayRewardLabel.enabled = true;

        string rewardString;
        DailyRewardData rewardData = DailyRewardManager.Instance.GetRewardForDay(challengesStreak);
        rewardString = rewardData.Amount.ToString();
        rewardString += " " + GetRewardCurrencyString(rewardData);
        todayRewardLabel.text = rewardString;

        rewardData = DailyRewardManager.Instance.GetRewardForNextDay(challengesStreak);
        rewardString = rewardData.Amount.ToString();
        rewardString += " " + GetRewardCurrencyString(rewardData);
        tomorrowRewardLabel.text = rewardString;

        if (acessFromSettings)
        {
            firstLineLabel.enabled = false;
            todayRewardLabel.enabled = false;
        }
    }

    string GetRewardCurrencyString(DailyRewardData data)
    {
        switch (data.Reward)
        {
        case DailyRewardType.Coins:
            return Localization.Get("DAILY_REWARD_TEXT_GOLD");
        case DailyRewardType.Gems:
            return Localization.Get("DAILY_REWARD_TEXT_GEMS");
        default:
            DebugLog.Error("No localizatin string defined",DebugType.General);
            // An unknown reward type leaves the label as the amount followed by a space.
            return string.Empty;
        }
    }

    void Setup(int challengesStreak, bool todayCompleted)
    {
        _todayChallengeComplted = todayCompleted;

        // NOTE: Claim the reward after calculating it otherwise we will be off
        // by one

        DailyRewardManager.Instance.ClaimDailyReward();
        InvokeRepeating("UpdateTimer", 0, 1);
        // A cell counts as reached when its index is below the streak. The highlighted cell is the
        // streak index, or the one before when today is done. For example, streak 3 with today
        // claimed marks cells 0 to 2 and highlights cell 2 (day 3).
        for (int i = 0; i < RewardCells.Length; i++)
        {
            bool fadeToWhite = (challengesStreak == i);

            if (_todayChallengeComplted) 
            {
                fadeToWhite = (challengesStreak - 1 == i);
            }

            RewardCells[i].Setup(DailyRewardManager.Instance.GetRewardForDay(i), challengesStreak > i, fadeToWhite, i + 1);
        }

        int shownStreak = challengesStreak;

        // With today already claimed the labels step back one day, so "today" names the reward
        // just received.
        if (todayCompleted) 
        {
            shownStreak--;
        }


        SetupLabel(shownStreak);
    }

    /// <summary>
    /// Counts down to 23:59:59 of the current local day. For example, at 22:15:30 it shows
    /// 01:44:29.
    /// </summary>
    void UpdateTimer()
    {
        DateTime now = DateTime.Now;
        DateTime nextUpdateDateTime = new DateTime(now.Year, now.Month, now.Day, 23, 59, 59);

        TimeSpan remainder = nextUpdateDateTime - now;

        TimeLeftLabel.text = string.Format("{0:D2}:{1:D2}:{2:D2}", remainder.Hours, remainder.Minutes, remainder.Seconds);
    }
}
