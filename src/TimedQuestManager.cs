/*
 * Runs the timed quest system: it picks quests from a database, keeps a few active at once,
 * advances them from game event messages and saves their state. Handlers registered in Awake feed
 * CheckIfTimedQuestActivityIsComplete, which counts matching actions on each current quest and, on
 * completion, records the quest and shows its panel. Update calls CheckForNewQuests every frame to
 * drop dismissed completed quests, pick a next quest and start it once the refill timer allows.
 * That timer is the single restoredFullQuestPoolTime, pushed later by each start and read by
 * CanStartNewQuest. Rewards are paid only when SetCompletedQuestDismissed is called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using WelteTix;

public class TimedQuestManager : Singleton<TimedQuestManager>, SaveGameEntity {

    public TimedQuestActivityConfig timedQuestConfig;

    public GameObject timedQuestDatabasePrefab;
    private TimedQuestDatabase questDatabase; //we don't need to save this, so have just made it a member variable

    /// <summary>
    /// Sliding window of the last eight completed quest IDs, oldest first. SetupNextQuest redraws a
    /// random pick that lands in it, and it is saved as RecentlyCompletedQuests.
    /// </summary>
    private List<int> recentlyCompletedQuestIDs = new List<int>();

    /// <summary>
    /// IDs of completed non-repeatable quests. RebuildAvailableQuests excludes them from the pool
    /// and also uses them to satisfy other quests' dependancyQuestID.
    /// </summary>
    private List<int> completedQuestIDs = new List<int>();
    /// <summary>
    /// Cache of quests eligible to become the next quest. It is only valid after
    /// RebuildAvailableQuests and starts empty, so CheckForNewQuests picks nothing until a rebuild
    /// has run, from PostLoad or a level-up or unlock message.
    /// </summary>
    private List<TimedQuestBase> availableQuests = new List<TimedQuestBase>();

    /// <summary>
    /// Active quests, capped by maxCurrentAvailable in CheckForNewQuests and trimmed to it in
    /// PostLoad.
    /// </summary>
    private List<TimedQuest> CurrentQuests = new List<TimedQuest>();
    /// <summary>
    /// Quest already chosen but not yet started; it waits here until CanStartNewQuest lets it into
    /// CurrentQuests, and its base stays out of availableQuests meanwhile.
    /// </summary>
    private TimedQuest nextQuest;

    private int maxCurrentAvailable = 3;
    public int maxCompletedQuestIDs = 8;

    public int timedQuestUnlockLevel = 3;

    /// <summary>
    /// Length in seconds of one refill slot: each started quest moves the full-pool time this much
    /// later.
    /// </summary>
    public int secondsToReplenishQuest;

    static public TimedQuestManager Instance {
        get { return mInstance as TimedQuestManager; }
        set { mInstance = value; }
    }
    /// <summary>
    /// Moment at which every quest slot counts as refilled. ClampRestoreFullQuestTime keeps it
    /// between now and now plus maxCurrentAvailable * secondsToReplenishQuest; with 3 slots of 600
    /// s it never sits more than 1800 s ahead.
    /// </summary>
    private DateTime restoredFullQuestPoolTime;

    // Use this for initialization
    void Awake() {
        RegisterListeners();

        // The database is instantiated from the prefab as a child of this object and lives only in
        // memory; quest definitions come from it, never from the save.
        this.questDatabase = NGUITools.AddChild(this.gameObject, this.timedQuestDatabasePrefab).GetComponent<TimedQuestDatabase>();

    }

    /// <summary>
    /// A quest qualifies when it is playable, the player level reaches its unlockLevel, it is
    /// repeatable or not yet completed, its prerequisite (if any) is completed, and it is not
    /// already active or queued as next.
    /// </summary>
    void RebuildAvailableQuests() {
        availableQuests.Clear();

        // Collects IDs of the active and queued quests so the same base quest is not offered twice
        // at once.
        List<int> currentQuestsQuestIDs = new List<int>();
        foreach (TimedQuest quest in CurrentQuests) {
            currentQuestsQuestIDs.Add(quest.QuestBase.id);
        }
        if (nextQuest != null) {
            currentQuestsQuestIDs.Add(nextQuest.QuestBase.id);
        }

        foreach (TimedQuestBase quest in this.questDatabase.Quests) {
            bool currentlyUsed = currentQuestsQuestIDs.Contains(quest.id);
            if (quest.IsPlayable() ) {
                if (Player.Instance.Level >= quest.unlockLevel) {
                    if (!IsAlreadyCompleted(quest)) {
                        if (!IsDependancyConstrained(quest)) {
                            if (!currentlyUsed) {

                                availableQuests.Add(quest);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Repeatable quests never count as completed here, so they stay eligible after any number of
    /// completions.
    /// </summary>
    private bool IsAlreadyCompleted(TimedQuestBase quest) {
        if (!quest.IsRepeatable) {
            return completedQuestIDs.Contains(quest.id);
        }
        return false;
    }

    private bool IsDependancyConstrained(TimedQuestBase quest) {
        // A negative dependancyQuestID means the quest has no prerequisite.
        if (quest.dependancyQuestID < 0) {
            return false;
        }

        // Stays constrained until the prerequisite's ID is in completedQuestIDs, which only ever
        // receives non-repeatable quests.
        return !completedQuestIDs.Contains(quest.dependancyQuestID);
    }

    /// <summary>
    /// Only the permanent completion list is cleared; recentlyCompletedQuestIDs is kept, so the
    /// redraw filter in SetupNextQuest still applies.
    /// </summary>
    public void Debug_ClearCompletedQuest() {
        this.completedQuestIDs.Clear();
        this.RebuildAvailableQuests();
    }

    public TimedQuestBase GetBaseQuest(int id) {
        return questDatabase.GetItem(id);
    }

    /// <summary>
    /// Returns the live list rather than a copy, so a caller that changes it changes the manager's
    /// active quests.
    /// </summary>
    public List<TimedQuest> GetCurrentQuests() {
        return this.CurrentQuests;
    }

    public TimedQuest NextQuest {
        get { return this.nextQuest; }
    }
   
    public List<TimedQuestActivity> rewardsList {
        get { return this.timedQuestConfig.timedQuestActivities; }
    }

    /// <summary>
    /// Linear search over the config's activities; an unknown ID logs an error and yields null, so
    /// callers must check the result.
    /// </summary>
    public TimedQuestActivity GetActivityByID(int id) {
        foreach (TimedQuestActivity activity in this.timedQuestConfig.timedQuestActivities) {
            if (activity.ID == id) {
                return activity;
            }
        }

        DebugLog.Error ("Couldn't find TimedQuestActivity with id: " + id, DebugType.Game);
        return null;
    }

    /// <summary>
    /// Each Listener names its handler as a string, so renaming a handler method needs the matching
    /// string changed here. Level-ups and unlocks rebuild the pool because they can make more
    /// quests eligible; OnNewCharacterUnlocked is registered twice, reaching both the rebuild and
    /// OnCharacterUnlocked.
    /// </summary>
    void RegisterListeners() {
        MessageManager.RegisterListener(new Listener(MessageID.OnLevelUp, this.gameObject, "RebuildAvailableQuests"));
        MessageManager.RegisterListener(new Listener(MessageID.OnNewCharacterUnlocked, this.gameObject, "RebuildAvailableQuests"));
        MessageManager.RegisterListener(new Listener(MessageID.OnUnlockBackground, this.gameObject, "RebuildAvailableQuests"));


        MessageManager.RegisterListener(new Listener(MessageID.GameItemObjectUsed, this.gameObject, "OnGameItemObjectUsed"));
        MessageManager.RegisterListener(new Listener(MessageID.OnFinishCharacterGame, this.gameObject, "OnFinishMiniGame"));
        MessageManager.RegisterListener(new Listener(MessageID.OnConsumeItemDoAction, this.gameObject, "OnConsumeItem"));
        MessageManager.RegisterListener(new Listener(MessageID.GameItemsChanged, this.gameObject, "OnGameItemsChanged"));
        MessageManager.RegisterListener(new Listener(MessageID.CharacterWakeUp, this.gameObject, "OnCharacterWakeUp"));
        MessageManager.RegisterListener(new Listener(MessageID.CharacterFallAsleep, this.gameObject, "OnCharacterFallAsleep"));
        MessageManager.RegisterListener(new Listener(MessageID.OnCharacterSwitch, this.gameObject, "OnNewCharacter"));
        MessageManager.RegisterListener(new Listener(MessageID.OnNewCharacterUnlocked, this.gameObject, "OnCharacterUnlocked"));

        MessageManager.RegisterListener(new Listener(MessageID.OnCharacterFart, this.gameObject, "OnCharacterFart"));
        MessageManager.RegisterListener(new Listener(MessageID.OnCharacterBelch, this.gameObject, "OnCharacterBelch"));
        MessageManager.RegisterListener(new Listener(MessageID.OnCharacterReleaseBoredom, this.gameObject, "OnCharacterReleaseBoredom"));
        MessageManager.RegisterListener(new Listener(MessageID.OnCharacterPoke, this.gameObject, "OnCharacterPoke"));
        MessageManager.RegisterListener(new Listener(MessageID.OnCharacterTickle, this.gameObject, "OnCharacterTickle"));
    }

    void OnDestroy() {
        // Unregisters by game object, removing every listener added in RegisterListeners at once.
        MessageManager.UnregisterListeners(this.gameObject);
    }

    void OnCharacterFart(Message message) {
        // MessageValue must be the name of a FartTypes member, since Enum.Parse throws otherwise;
        // the enum's integer is what activities list in RequiredData1.
        FartTypes fartType = (FartTypes)System.Enum.Parse(typeof(FartTypes), message.MessageValue);
        CheckIfTimedQuestActivityIsComplete(TimedQuestActivityAction.Fart, (int)fartType);
    }

    void OnCharacterBelch(Message message) {
        BelchTypes belchType = (BelchTypes)System.Enum.Parse(typeof(BelchTypes), message.MessageValue);
        CheckIfTimedQuestActivityIsComplete(TimedQuestActivityAction.Belch, (int)belchType);
    }

    void OnCharacterReleaseBoredom(Message message) {
        // TryParse leaves seconds at 0 when the value is not a number, so the check still runs,
        // with 0.
        int seconds = 0;
        if (Int32.TryParse(message.MessageValue, out seconds)){
        }

        CheckIfTimedQuestActivityIsComplete(TimedQuestActivityAction.Boredom, seconds);
    }

    void OnCharacterPoke(Message message) {
        BodyParts bodyPart = (BodyParts)System.Enum.Parse(typeof(BodyParts), message.MessageValue);
        CheckIfTimedQuestActivityIsComplete(TimedQuestActivityAction.Poke, (int)bodyPart);
    }

    void OnCharacterTickle(Message message) {
        // The tick count is passed through as is; the Tickle rule compares it with a threshold
        // instead of counting events.
        int ticks = message.intMessageValue;
        CheckIfTimedQuestActivityIsComplete(TimedQuestActivityAction.Tickle, ticks);
    }

    void OnCharacterUnlocked(Message message) {

    }

    void OnNewCharacter(Message message) {
    }
    
    void OnGameItemObjectUsed(Message message) {
        // The sender must carry a GameItem component. Food items count toward Feed activities and
        // every other item type toward UseItem, both keyed by id16.
        GameItem gameItem = message.Source.GetComponent<GameItem>();
        if (gameItem != null) {

            if (gameItem.baseItem.itemType == BaseItem.ItemType.Food) {

                //feeding quest
                CheckIfTimedQuestActivityIsComplete(TimedQuestActivityAction.Feed, gameItem.baseItem.id16);
            } else {
                CheckIfTimedQuestActivityIsComplete(TimedQuestActivityAction.UseItem, gameItem.baseItem.id16);
            }
        } else {
            Debug.LogError("Couldn't cast game object to GameItem object");
        }
    }

    void OnFinishMiniGame(Message message) {

        // intMessageValue is looked up as an item ID, and only items of type MiniGameObjects
        // advance PlayMiniGame activities.
        BaseItem baseItem = GameModule.Instance.GameItemDatabase.GetItem(message.intMessageValue);
        if (baseItem != null && baseItem.itemType == BaseItem.ItemType.MiniGameObjects) {
            CheckIfTimedQuestActivityIsComplete(TimedQuestActivityAction.PlayMiniGame, baseItem.id16);

        } else {
            Debug.LogError("Unexpected null item or wrong item type");
        }
    }


    void OnConsumeItem(Message message) {
        

    }

    void OnEquipGameItem(Message message) {


    }

    void OnGameItemsChanged(Message message) {


    }

    void OnCharacterWakeUp(Message message) {

    }

    void OnCharacterFallAsleep(Message message) {

    }

    void CheckIfTimedQuestActivityIsComplete(TimedQuestActivityAction actionReqiredForReward, int dataRequired1) {

        // No progress is counted while a tutorial plays or daily challenges are blocked; with no
        // TutorialManager present, checks go ahead.
        if (TutorialManager.Instance != null) {
            if (TutorialManager.Instance.IsPlayingTutorial || TutorialManager.Instance.IsDailyChallengeBlocked) {
                return;
            }
        }

        // Every active quest sees every event, so one action can advance several quests at once.
        foreach (TimedQuest quest in CurrentQuests) {
            this.CheckIfTimedQuestActivityIsComplete(quest, actionReqiredForReward, dataRequired1);
        }
    }

    public bool TimedQuestsEnabled { get { return Player.Instance.Level >= timedQuestUnlockLevel; } }

    /// <summary>
    /// Filters in order: quests must be enabled for the player's level, the current activity must
    /// want this action, the current background must be listed or Any must be listed, and the
    /// current character must match or AnyCharacter must be set.
    /// </summary>
    private void CheckIfTimedQuestActivityIsComplete(TimedQuest quest, TimedQuestActivityAction actionReqiredForReward, int data1) {
        bool isComplete = false;
        if (!this.TimedQuestsEnabled) {
            return;
        }
        TimedQuestActivity activity = quest.CurrentActivity;

        if (activity.ActionNeeded != actionReqiredForReward) {
            return;
        }

        if (!activity.Locations.Contains(Backgrounds.Any) && !activity.Locations.Contains(CustomizationManager.Instance.CurrentBackgroundType)) {
            return;
        }

        if (activity.TypeOfCharacter != CharacterType.AnyCharacter && activity.TypeOfCharacter != GameModule.Instance.CurrentCharacter.GetCharacterType()) {
            return;
        }

        // Counted actions: each event whose data is in RequiredData1 adds one, and the activity is
        // done once the counter reaches RequiredData2. Example: RequiredData1 {2} and
        // RequiredData2 3 need three events carrying 2.
        if (activity.ActionNeeded == TimedQuestActivityAction.None ||
                activity.ActionNeeded == TimedQuestActivityAction.Feed ||
                activity.ActionNeeded == TimedQuestActivityAction.UseItem ||
                activity.ActionNeeded == TimedQuestActivityAction.PlayMiniGame ||
                activity.ActionNeeded == TimedQuestActivityAction.Poke ||
                activity.ActionNeeded == TimedQuestActivityAction.Fart ||
                activity.ActionNeeded == TimedQuestActivityAction.Belch ||
                activity.ActionNeeded == TimedQuestActivityAction.Boredom) {

            if (activity.RequiredData1.Contains(data1)) {
                quest.currentActivityCounter++;
            }

            //hard coded exception for quest to do 
            if (activity.ActionNeeded == TimedQuestActivityAction.Fart && activity.RequiredData1.Contains((int)FartTypes.FartAnyType)) {
                quest.currentActivityCounter++;
            }
            //hard coded exception for quest to do 
            if (activity.ActionNeeded == TimedQuestActivityAction.Belch && activity.RequiredData1.Contains((int)BelchTypes.BelchAnyType)) {
                quest.currentActivityCounter++;
            }

            if (quest.currentActivityCounter >= activity.RequiredData2) {
                isComplete = true;
            }
        }

        // Tickle is a threshold: one event whose tick count reaches RequiredData1[0] completes the
        // activity, so that list needs at least one entry.
        if (activity.ActionNeeded == TimedQuestActivityAction.Tickle) {
            if (data1 >= activity.RequiredData1[0]) {
                isComplete = true;
            }

        }

        if (isComplete) {
            // A quest that is already complete gains nothing more; each finished activity adds one
            // progress point and resets the counter for the next activity.
            if (!quest.IsComplete) {
                quest.progress++;

                //2019-05-11 new quest logic: only show one 1 point. then dont increase counter till user selects new task in the case of multiple quest
                quest.currentActivityCounter = 0;

                // Runs only on the step that makes the quest complete, so bookkeeping, the message
                // and the metric happen once per quest.
                if (quest.IsComplete) {
                    this.OnCompleted(quest.QuestBase);
                    Message msg = new Message(this.gameObject, MessageID.OnTimedQuestComplete);
                    MessageManager.SendToListeners(msg);

                    //TRACK METRIC: CompleteTimedQuest
                    Dictionary<string, string> parameters = new Dictionary<string, string>();
                    parameters.Add("QuestID", quest.QuestBase.id.ToString());

                    // "EMPTY" marks a quest with no description of its own, so the current
                    // activity's key is reported instead.
                    if (quest.QuestBase.descriptionStrID != "EMPTY") {
                        parameters.Add("QuestDescStrID", quest.QuestBase.descriptionStrID);
                    } else {
                        parameters.Add("QuestDescStrID", quest.CurrentActivity.DescriptionLocalizationKey);
                    }

                    MetricsManager.Instance.TrackEvent(MetricsManager.TrackingEvent.CompleteTimedQuest, parameters, true);

                    // No reward is given here; it waits for SetCompletedQuestDismissed once the
                    // player closes this panel.
                    ScreenManager.Instance.ShowTimedQuestPanel(quest);
                }
            }
        }
    }

    /// <summary>
    /// Grants the reward item if there is one. XPBoost and goldBoost are paid as flat completion
    /// rewards only when their bonus type is UnlockRewardCompletion; with MiniGameMultiplier they
    /// act as multipliers in the two bonus methods below instead.
    /// </summary>
    void RewardPlayer(TimedQuest quest) {
        if (quest.RewardItem != null) {
            Player.Instance.AddItems(quest.RewardItem, quest.RewardItemQuantity);
        }

        if (quest.QuestBase.xpRewardBonusType == RewardBonusType.UnlockRewardCompletion) {
            Player.Instance.AddXP(quest.QuestBase.XPBoost, 1);
        }

        if (quest.QuestBase.goldRewardBonusType == RewardBonusType.UnlockRewardCompletion) {
            Player.Instance.AddGold(quest.QuestBase.goldBoost, 1);
        }
    }

    /// <summary>
    /// Counts the recent completions, so it stops at 8.
    /// </summary>
    public int NumberOfCompletedQuests() {
        return this.recentlyCompletedQuestIDs.Count;
    }

    void OnCompleted(TimedQuestBase quest) {

        //When quest gets completed, we need to do the following
        //1. store the quest ID in the completed Unlocked quest
        //2. add this quest ID to our list of recently completed quest. this will the next quest generator from reselecting these
        //      quests even though they may still qualify because the player may still have these activities on background for 
        //      example. An Extreme dance quest may generate after a regular dance quest and because player is still dancing, 
        //      next quest will be Extreme Dance again...so we keep track of the W most recent done quests so the generator doesn't use them

        //recentlyCompletedQuestIDs
        this.recentlyCompletedQuestIDs.Add(quest.id);

        // Keeps the window at eight by dropping the oldest IDs from the front. Example: a ninth
        // completion removes index 0, leaving the eight newest.
        while (this.recentlyCompletedQuestIDs.Count > 8) {
            this.recentlyCompletedQuestIDs.RemoveAt(0);
        }


        // Only non-repeatable quests are recorded, which removes them from future pools and can
        // release quests that depend on them.
        if (!quest.IsRepeatable) {
            //3. remove from available unlocked quests
            this.completedQuestIDs.Add(quest.id);
        } 


    }

    #region "Saving"
    /// <summary>
    /// A new game sets the full-pool time to now, so quests can start immediately.
    /// </summary>
    public void InitDefault() {

        this.UnlockAllQuest();

}

    public void PreSave() {

    }

    /// <summary>
    /// After the count, each active quest is stored under its index as prefix ("0", "1", ...) and
    /// the queued quest under "NextQuest" behind a flag; Load reads the same keys.
    /// </summary>
    public void Save(Serialiser serialiser)
    {
        serialiser.SetDateTime("RestoredFullQuestPoolTime", this.restoredFullQuestPoolTime);
        serialiser.SetInt("NumCurrentTimedQuest", this.CurrentQuests.Count);
        serialiser.SetIntArray("RecentlyCompletedQuests", this.recentlyCompletedQuestIDs.ToArray());
        serialiser.SetIntArray("CompletedStoryQuests", this.completedQuestIDs.ToArray());

        int prefix = 0;
        foreach (TimedQuest quest in CurrentQuests) {
            quest.Save(serialiser, prefix.ToString());
            prefix++;
        }

        serialiser.SetBool("TimedQuests.NextQuest", nextQuest != null);
        if (nextQuest != null) {
            nextQuest.Save(serialiser, "NextQuest");
        }
    }

    public void Load(Serialiser serialiser) {
        this.CurrentQuests.Clear();

        serialiser.GetDateTime("RestoredFullQuestPoolTime", out this.restoredFullQuestPoolTime);
        int[] tmp;

        serialiser.GetIntArray("RecentlyCompletedQuests", out tmp);
        // Load clears the lists first, so loading twice does not duplicate the IDs.
        recentlyCompletedQuestIDs.Clear();
        recentlyCompletedQuestIDs.AddRange(tmp);

        serialiser.GetIntArray("CompletedStoryQuests", out tmp);
        completedQuestIDs.Clear();
        completedQuestIDs.AddRange(tmp);
        
        int count = 0;
        // Defaults to 0 when the key is absent, so no active quests are created.
        serialiser.GetInt("NumCurrentTimedQuest", out count, 0);
        for (int i = 0; i < count; i++) {
            // Quests are created without a base and filled in by Load using the same index prefix
            // Save wrote.
            TimedQuest quest = new TimedQuest(null);
            quest.Load(serialiser, i.ToString());

            this.CurrentQuests.Add(quest);
        }

        bool hasNextQuest = false;
        serialiser.GetBool("TimedQuests.NextQuest", out hasNextQuest);
        if (hasNextQuest == true) {
            this.nextQuest = new TimedQuest(null);
            nextQuest.Load(serialiser, "NextQuest");
        }



    }

    /// <summary>
    /// Runs after Load: it clamps the timer into range, rebuilds the pool with the loaded active
    /// and queued quests excluded, and drops active quests beyond maxCurrentAvailable from the end
    /// of the list.
    /// </summary>
    public void PostLoad() {

        this.ClampRestoreFullQuestTime();

        this.RebuildAvailableQuests();

        while (CurrentQuests.Count > maxCurrentAvailable) {
            CurrentQuests.RemoveAt(CurrentQuests.Count - 1);
        }


    }
    #endregion

    // Update is called once per frame
    void Update() {
        // Polling every frame means starts follow wall-clock time rather than any event.
        this.CheckForNewQuests();
    }

    /// <summary>
    /// Forces completion by raising counter and progress; unlike the event path it sends no metric,
    /// and rewards still wait for dismissal.
    /// </summary>
    void Debug_CompleteQuest(TimedQuest quest) {
        if (quest.IsComplete) {
            return;
        }
        quest.currentActivityCounter = quest.AllActivityActions.Count;
        quest.progress += 1000;
        if (quest.IsComplete) {
            this.OnCompleted(quest.QuestBase);
            Message msg = new Message(this.gameObject, MessageID.OnTimedQuestComplete);
            MessageManager.SendToListeners(msg);
            ScreenManager.Instance.ShowTimedQuestPanel(quest);
        }
    }

    public int MaxCurrentAvailable {
        get { return this.maxCurrentAvailable; }
    }

    public System.DateTime RestoredFullQuestPoolTime {
        get { return this.restoredFullQuestPoolTime; }
    }

    /// <summary>
    /// Seconds shown until the next slot refills. With no dismissed completed quest and every slot
    /// full it reports one whole period; otherwise the time left to a full pool modulo one period.
    /// Example, 600 s periods and 1300 s left: 1300 % 600 = 100.
    /// </summary>
    private float SecondsTillNextQuestPoolRefill {
        get {
            if (this.NumCurrentCompletedQuests == 0 && this.CurrentQuests.Count == this.MaxCurrentAvailable) {
                return secondsToReplenishQuest;
            }
            if (System.DateTime.Now > restoredFullQuestPoolTime) {
                return 0;
            } else {
                return (int) (restoredFullQuestPoolTime - System.DateTime.Now).TotalSeconds % (float) secondsToReplenishQuest;
            }
        }
    }

    /// <summary>
    /// Moves the queued quest out, stamps its start time and charges one refill period to the
    /// timer; the caller adds the result to CurrentQuests.
    /// </summary>
    TimedQuest StartNextQuest() {
        if (this.nextQuest == null) {
            DebugLog.Warning("No available next quest", DebugType.Game);
            return null;
        }


        TimedQuest ret = this.nextQuest;

        this.nextQuest = null;

        ret.startTime = System.DateTime.Now;

        // Adding to a past time and then clamping means a start after a full pool costs one period
        // from now. Example, 600 s periods and the time 1200 s in the past: it becomes 600 s in
        // the past, then is clamped to now.
        restoredFullQuestPoolTime = restoredFullQuestPoolTime.AddSeconds(this.secondsToReplenishQuest);
        ClampRestoreFullQuestTime();

        MessageManager.SendToListeners(new Message(this.gameObject, MessageID.OnTimedQuestStared));

        return ret;
    }

    void ResetNextQuestTimer() {
        this.restoredFullQuestPoolTime = System.DateTime.Now.AddSeconds(this.secondsToReplenishQuest);
    }

    public TimeSpan GetNextTimedQuestTime() {
        float secondsToWait = this.SecondsTillNextQuestPoolRefill;
        return new TimeSpan(0, 0, (int) secondsToWait);
    }

    /// <summary>
    /// Shows H:MM:SS when at least an hour remains, MM:SS otherwise, and "00:00" when no time
    /// remains.
    /// </summary>
    public string GetNextTimedQuestTimeStr() {        
        TimeSpan ts = this.GetNextTimedQuestTime();
        if (ts.Hours > 0) {
            return string.Format("{0:D1}:{1:D2}:{2:D2}", ts.Hours, ts.Minutes, ts.Seconds);
        } else if (ts.TotalSeconds > 0) {
            return string.Format("{1:D2}:{2:D2}", ts.Hours, ts.Minutes, ts.Seconds);
        }
        return "00:00";        
    }

    /// <summary>
    /// Returns only quests that are complete and dismissed, so a completed quest stays active until
    /// the player closes its panel.
    /// </summary>
    TimedQuest GetFirstCompletedQuest() {

        foreach (TimedQuest quest in this.CurrentQuests) {
            if (quest.IsComplete && quest.HasDisplayedCompleteDialog) {
                return quest;
            }
        }
        return null;
    }

    /// <summary>
    /// True when any active quest IsSimilar to the candidate.
    /// </summary>
    bool GetAreCurrentQuestsSimilar(TimedQuest quest) {
        bool tooSimilar = false;

        foreach (TimedQuest q in this.CurrentQuests) {
            if (q.IsSimilar(quest)) {
                tooSimilar = true;
            }
        }

        return tooSimilar;
    }

    /// <summary>
    /// Story quests take priority, lowest unlockLevel first; OrderBy is stable, so ties keep
    /// database order.
    /// </summary>
    TimedQuestBase GetFirstStoryQuests() {
        List<TimedQuestBase> storyQuests = this.availableQuests.Where(quest => quest.questType == QuestType.Story).ToList();

        if (storyQuests.Count > 0) {
            storyQuests = storyQuests.OrderBy(quest => quest.unlockLevel).ToList();

            return storyQuests[0];
        }

        return null;

    }

    /// <summary>
    /// Chooses nextQuest: nothing when the pool is empty, the lowest-level story quest if one is
    /// eligible, otherwise a random pick from the pool.
    /// </summary>
    void SetupNextQuest() {
        RebuildAvailableQuests();

        if (availableQuests.Count == 0) {
            // Below level 3 an empty pool is not logged.
            if (Player.Instance.Level > 2) {
                DebugLog.Error("Out of repeatable quests!", DebugType.Game);
            }
            nextQuest = null;
            return;
        }

        TimedQuestBase storyQuest = GetFirstStoryQuests();

        if (storyQuest != null) {
            nextQuest = new TimedQuest(storyQuest);
            return; 
        } 

        nextQuest = new TimedQuest(availableQuests[UnityEngine.Random.Range(0, availableQuests.Count)]);

        int tryCount = 0;
        // Redraws while the pick is among the eight recent completions or similar to an active
        // quest; after 21 redraws the last pick is kept even if it still fails.
        while (recentlyCompletedQuestIDs.Contains(nextQuest.QuestBase.id) || GetAreCurrentQuestsSimilar(nextQuest)) {
            Debug.Log("SetupNextQuest: Quest completed recently: [try count]" + tryCount + ":" + nextQuest.CurrentActivity.GetDescription());
            tryCount++;
            nextQuest = new TimedQuest(availableQuests[UnityEngine.Random.Range(0, availableQuests.Count)]);
            if (tryCount>20) {
                Debug.Log("SetupNextQuest: Couldn't find quest not recently done - give up");
                break;
            }
        }

    }

    /// <summary>
    /// On resume, checks at once so time spent away can start quests.
    /// </summary>
    void OnApplicationPause(bool paused) {
        if (!paused) {
            this.CheckForNewQuests();
        }
    }

    /// <summary>
    /// Uses the same complete-and-dismissed test as GetFirstCompletedQuest, so the removal loop in
    /// CheckForNewQuests finds a quest each pass and ends.
    /// </summary>
    public int NumCurrentCompletedQuests {
        get {
            int count = 0;
            foreach (TimedQuest quest in this.CurrentQuests) {
                if (quest.IsComplete) {
                    if (quest.HasDisplayedCompleteDialog) {
                        count++;
                    }

                }
            }
            return count;
        }
    }

    /// <summary>
    /// Derives free slots from the time left until a full pool. Example, 3 slots of 600 s: 0 s left
    /// gives 3 - 0 - 1 = 2, 700 s gives 3 - 1 - 1 = 1, and 1300 s gives 0, so a start is allowed
    /// while fewer than two whole periods remain.
    /// </summary>
    bool CanStartNewQuest() {
        float secondsWaited = (float)(restoredFullQuestPoolTime - System.DateTime.Now).TotalSeconds;

        secondsWaited = Mathf.Clamp(secondsWaited, 0, this.MaxCurrentAvailable * this.secondsToReplenishQuest);

        int numQuestAllowed = this.MaxCurrentAvailable - (int)(secondsWaited / this.secondsToReplenishQuest) - 1;
        return numQuestAllowed > 0;
    }

    void CheckForNewQuests() {

        // Removes each dismissed completed quest, rebuilding the pool after each removal so its
        // base can be offered again.
        while (this.NumCurrentCompletedQuests > 0) {
            TimedQuest completedQuest = this.GetFirstCompletedQuest();

            if (completedQuest != null) {
                CurrentQuests.Remove(completedQuest);
                RebuildAvailableQuests ();
            }
        }
        bool changed = false;

        // Picks a next quest only when none is queued and the pool has entries.
        if (nextQuest == null && availableQuests.Count > 0) {
            this.SetupNextQuest();
            changed = true;
        }

        // StartNextQuest clears nextQuest, so this loop starts at most one quest per call; further
        // slots fill on later frames.
        while (nextQuest != null  &&  this.CurrentQuests.Count < this.MaxCurrentAvailable && this.CanStartNewQuest()) {
            changed = true;
            TimedQuest timedQuest = this.StartNextQuest();
            if (timedQuest != null) {
                CurrentQuests.Add(timedQuest);
            }

        }

        // Listeners hear OnTimedQuestChanged only when a pick or a start happened in this call.
        if (changed) {
            MessageManager.SendToListeners(new Message(this.gameObject, MessageID.OnTimedQuestChanged));
        }
    }

    /// <summary>
    /// Returns XPBoost of the first incomplete active quest whose current PlayMiniGame activity
    /// lists this item, uses the MiniGameMultiplier bonus type and matches the current background;
    /// otherwise 1, which leaves XP unchanged.
    /// </summary>
    public int GetTimedQuestXPBonusMultiplier(BaseItem item) {

        // Task:
        // Instrument Bonus: Play the Synth to get 5x bonus.
        // Judge if the activity will give xp multiplier

        // 1. Loop through all current quest 
        // 2. Find quest with the mini game task.
        // 3. Find if mini game task is in the same location as user
        // 4. Return quest multiplier

        foreach (TimedQuest quest in this.CurrentQuests) {

            if (quest.IsComplete) {
                continue;
            }

            if (quest.CurrentActivity.ActionNeeded == TimedQuestActivityAction.PlayMiniGame)
            {
                bool isSameLocation = quest.CurrentActivity.Locations.Contains(Backgrounds.Any) || quest.CurrentActivity.Locations.Contains(CustomizationManager.Instance.CurrentBackgroundType);


                if (quest.CurrentActivity.RequiredData1.Contains(item.id16)
                            && quest.QuestBase.xpRewardBonusType == RewardBonusType.MiniGameMultiplier 
                            && isSameLocation) {
                    return quest.QuestBase.XPBoost;
                }
            }
        }


        return 1;
    }

    /// <summary>
    /// Same search as the XP multiplier but on goldRewardBonusType, returning goldBoost, or 1 when
    /// nothing matches.
    /// </summary>
    public int GetTimedQuestGoldBonusMultiplier(BaseItem item) {

        // Task:
        // Instrument Bonus: Play the Synth to get 5x bonus.
        // Judge if the activity will give gold multiplier

        // 1. Loop through all current quest 
        // 2. Find quest with the mini game task.
        // 3. Find if mini game task is in the same location as user
        // 4. Return quest multiplier

        foreach (TimedQuest quest in this.CurrentQuests) {

            if (quest.IsComplete) {
                continue;
            }

            if (quest.CurrentActivity.ActionNeeded == TimedQuestActivityAction.PlayMiniGame) {

                bool isSameLocation = quest.CurrentActivity.Locations.Contains(Backgrounds.Any) || quest.CurrentActivity.Locations.Contains(CustomizationManager.Instance.CurrentBackgroundType);


                if (quest.CurrentActivity.RequiredData1.Contains(item.id16)
                            && quest.QuestBase.goldRewardBonusType == RewardBonusType.MiniGameMultiplier
                            && isSameLocation) {
                    return quest.QuestBase.goldBoost;
                }
            }
        }

        return 1;
    }

    /* below firends for cheat*/
    public void UnlockNextQuest() {
        // Moves the timer back by the seconds until the next refill plus one, freeing one more
        // slot. Example, 600 s periods and 1300 s left: refill is 100, 1199 s remain, 1199 / 600 =
        // 1, so CanStartNewQuest allows a start.
        this.ClampRestoreFullQuestTime();
        restoredFullQuestPoolTime = restoredFullQuestPoolTime.AddSeconds(-(this.SecondsTillNextQuestPoolRefill + 1));
    }

    public void UnlockAllQuest() {
        // With the timer at now, CanStartNewQuest treats the pool as full.
        restoredFullQuestPoolTime = System.DateTime.Now;
    }

    /// <summary>
    /// Keeps the timer at most maxCurrentAvailable periods ahead and never in the past.
    /// </summary>
    void ClampRestoreFullQuestTime() {
        if (restoredFullQuestPoolTime > System.DateTime.Now.AddSeconds(this.MaxCurrentAvailable * this.secondsToReplenishQuest)) {
            restoredFullQuestPoolTime = System.DateTime.Now.AddSeconds(this.MaxCurrentAvailable * this.secondsToReplenishQuest);
        }

        if (restoredFullQuestPoolTime < System.DateTime.Now) {
            restoredFullQuestPoolTime = System.DateTime.Now;
        }
    }

    public void SetCompletedQuestDismissed(TimedQuest quest) {
        // Marking the dialog as shown lets CheckForNewQuests remove the quest on the next Update;
        // rewards are paid here, once the player dismisses the panel.
        quest.HasDisplayedCompleteDialog = true;
        this.RewardPlayer(quest);
        if (quest.QuestBase.onCompleteUnlockNextQuests == true) {            
            // Sets the timer maxCurrentAvailable - 1 periods in the past, so the pool counts as
            // full and queued quests can start at once; the next start clamps it back to now.
            restoredFullQuestPoolTime = System.DateTime.Now.AddSeconds(-(this.MaxCurrentAvailable-1) * this.secondsToReplenishQuest);
        }

        MessageManager.SendToListeners(new Message(this.gameObject, MessageID.OnTimedQuestUserDismissed));
    }

}
