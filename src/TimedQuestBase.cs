/*
 * Defines a timed quest as data: localisation keys, icon, unlock level, rewards, repeat rules and
 * the IDs of its activities in order. The text properties look up their keys through Localization
 * on each read. IsPlayable asks TimedQuestManager for each activity and needs every one of them to
 * be playable. IsRepeatable lets the story quest type override the repeatable flag.
 */
using UnityEngine;
using System.Collections.Generic;
using WelteTix;


/// <summary>
/// Base info always the same, this class is a description for the challenge and it's rewards
/// </summary>
[System.Serializable]
public class TimedQuestBase
{
    public int id; // id used for saving

    public string nameStrID = "EMPTY";
    public string descriptionStrID = "EMPTY";
    public string completedStrID = "UI_TIMED_QUEST_COMPLETED";

    public UIAtlas atlas;
    public string iconName;
    public int unlockLevel;

    public RewardBonusType goldRewardBonusType;
    public int goldBoost;

    public RewardBonusType xpRewardBonusType;
    public int XPBoost;

    public int rewardItemID16;
    public int rewardItemQuantity;

    public bool repeatable = true;
    public int dependancyQuestID = -1;

    public QuestType questType;
    /// <summary>
    /// Order matters, because TimedQuest builds its activity list in this order and picks the
    /// current activity by its progress.
    /// </summary>
    public List<int> activityIDs = new List<int>();


    public bool onCompleteUnlockNextQuests;

    public string Name
    {
        get
        {
            return Localization.Get( this.nameStrID );
        }
    }

    public string Description
    {
        get
        {
            return Localization.Get( this.descriptionStrID );
        }
    }

    public string CompleteDesc
    {
        get
        {
            return Localization.Get( this.completedStrID );
        }
    }

    public bool IsPlayable()
    {
        foreach ( int activityID in this.activityIDs )
        {
            TimedQuestActivity activity = TimedQuestManager.Instance.GetActivityByID( activityID );
            // Stops at the first unplayable activity; an empty ID list counts as playable.
            if (!activity.IsPlayable() )
            {
                return false;
            }
        } 
        return true;
    }


    public bool IsRepeatable
    {
        get
        {
            // Story quests are never repeatable, whatever the repeatable flag says.
            if ( this.questType == QuestType.Story )
            {
                return false;
            }
            return this.repeatable;
        }
    }

}
