/*
 * Holds one run of a timed quest: a TimedQuestBase definition plus progress, a per-activity
 * counter and a start time. Setup turns the base's activity IDs into activity objects and their
 * actions through TimedQuestManager and looks up the reward item, so questBase must be set before
 * it runs. The constructor calls Setup when it gets a base, and Load calls it after reading the
 * base ID back. Progress counts finished activities and picks the current one, and a start time of
 * zero ticks means the quest has not started. Save and Load use four keys, each ending with an ID
 * the caller passes in.
 */
using System.Linq;
using System.Collections.Generic;
using WelteTix;
using System;
using UnityEngine;


public class TimedQuest  {

    /// <summary>
    /// Private so every instance goes through the constructor that sets startTime to the
    /// not-started value.
    /// </summary>
    private TimedQuest()
    {
    }


    public TimedQuest(TimedQuestBase questbase ) 
    {
        this.questBase = questbase;
        this.startTime = notStartedTime;

        // A null base leaves the activity lists empty until Load supplies a base and runs Setup.
        if (questbase != null )
        {
            Setup();
        }
    }


    /// <summary>
    /// Setup adds to the lists without clearing them, so each call adds another copy of every
    /// activity and action.
    /// </summary>
    private void Setup()
    {
        // store all description strings for the timed quest activities
        foreach( int activityID in questBase.activityIDs )
        {
            TimedQuestActivity activity = TimedQuestManager.Instance.GetActivityByID( activityID );
            this.timedQuestActivities.Add( activity );
            this.AllActivityActions.Add( activity.ActionNeeded );
        }

        this.rewardItem = GameItemDatabase.FindByID( questBase.rewardItemID16 );
    }


    public bool IsSimilar( TimedQuest quest )
    {
        // True when the two quests share at least one action, for example both having a Feed step,
        // whatever their other steps are.
        return quest.AllActivityActions.Intersect( this.AllActivityActions ).Any();
    }

    /// <summary>
    /// returns true this quest is complete 
    /// </summary>
    /// <value><c>true</c> if this instance is complete; otherwise, <c>false</c>.</value>
    public bool IsComplete
    {
        get
        {
            // Progress equal to the activity count means every step is done, for example 3 of 3.
            return ( this.progress >= this.questBase.activityIDs.Count );
        }
    }


    public bool Started
    {
        get
        {
            return ( this.startTime != notStartedTime );
        }
    }


    public TimedQuestActivity CurrentActivity
    {
        get
        {
            // Clamped so a finished quest still returns its last activity, for example progress 3
            // with three activities gives index 2.
            return timedQuestActivities[ Mathf.Clamp( this.progress, 0, timedQuestActivities.Count - 1 ) ];
        }
    }


    public bool HasDisplayedCompleteDialog
    {
        get
        {
            return hasDisplayedCompleteDialog;
        }

        set
        {
            hasDisplayedCompleteDialog = value;
        }
    }


    public BaseItem RewardItem
    {
        get
        {
            return this.rewardItem;
        }
    }


    public int RewardItemQuantity
    {
        get
        {
            return this.QuestBase.rewardItemQuantity;
        }

    }


    public List<TimedQuestActivityAction> AllActivityActions
    {
        get
        {
            return allActivityActions;
        }
    }


    public TimedQuestBase QuestBase
    {
        get
        {
            return questBase;
        }
    }


    public void Save(  Serialiser serialiser, string uniqueID )
    {
        serialiser.SetInt( "TimedQuestBaseID" + uniqueID, this.QuestBase.id );
        serialiser.SetInt( "TimedQuestProgress" + uniqueID, this.progress );
        serialiser.SetInt( "TimedQuestActivityCounter" + uniqueID, this.currentActivityCounter );
        serialiser.SetDateTime( "TimedQuestStartTime" + uniqueID, this.startTime );

    }

    
    public void Load( Serialiser serialiser, string uniqueID )
    {
        int baseID = 0;
        // Each integer falls back to 0 when its key is missing.
        serialiser.GetInt( "TimedQuestBaseID" + uniqueID, out baseID, 0 );
        this.questBase =  TimedQuestManager.Instance.GetBaseQuest( baseID );

        serialiser.GetInt( "TimedQuestProgress" + uniqueID, out this.progress, 0 );
        serialiser.GetInt( "TimedQuestActivityCounter" + uniqueID, out this.currentActivityCounter, 0 );
        serialiser.GetDateTime( "TimedQuestStartTime" + uniqueID, out this.startTime );

        // Runs after questBase is restored, because Setup reads the base's activity IDs and reward
        // ID.
        Setup();
    }


    public int currentActivityCounter = 0;
    /// <summary>
    /// the index to the last accomplished activity
    /// </summary>
    public int progress = 0;
    /// <summary>
    /// Start Time - to know when to say quest is complete
    /// </summary>
    public DateTime startTime;

    
    private bool hasDisplayedCompleteDialog = false;
    private BaseItem rewardItem;

    /// <summary>
    /// A DateTime of zero ticks; Started compares startTime against it, and a new quest keeps this
    /// value until startTime is set.
    /// </summary>
    private static System.DateTime notStartedTime = new DateTime( 0 );
    private TimedQuestBase questBase;
    private List<TimedQuestActivity> timedQuestActivities = new List<TimedQuestActivity>();
    private List<TimedQuestActivityAction> allActivityActions = new List<TimedQuestActivityAction>();
}
