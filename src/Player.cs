/*
 * Holds the player's progression and economy as a persistent singleton: level, XP within the
 * level, gold, gems, unlocked characters, in-app purchase flags, tutorial flags, item use counts
 * and mini-game high scores. AddXP converts raw XP through the multipliers into a fraction of the
 * current level's requirement. It queues the award while a non-hub screen is showing, and Update
 * releases queued awards once the hub is active again. Purchases go through PurchaseItem, which
 * checks lock state, cost and currency before granting the item and then charging for it. Save and
 * Load mirror each other by key, and PostLoad must run after Load to push the loaded level and
 * character into GameModule and re-apply level-based unlocks. Most outward effects go through
 * MessageManager messages rather than direct calls.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityEngine;
using WelteTix;
using WelteTix.Asserts;
using WelteTix.Extensions;
using WelteTixCloud;


public class Player : Singleton<Player>, SaveGameEntity
{
    public string FirstName = string.Empty;
    public GameItems gameItems;
    /// <summary>
    /// Progress toward the next level as a fraction of LevelXP, not as an XP count; for example 0.4
    /// means 40% of the way there.
    /// </summary>
    public float _XPThisLevel;

    public int StartGold;
    public int StartGems;
    /// <summary>
    /// This starting value is replaced by StartGold in InitDefault and by the saved value in Load.
    /// </summary>
    public int _Gold = 50;
    public int _Gems;

    /// <summary>
    /// Running totals of currency spent on successful purchases, kept separately from the current
    /// balances.
    /// </summary>
    public int spentGold;
    public int spentGems;

    public Dictionary<CharacterMiniGameScreen.CharacterGameType, bool> characterGameTutorialCompletedDict =
        new Dictionary<CharacterMiniGameScreen.CharacterGameType, bool>();
    /// <summary>
    /// Keyed by item id; values are how many times each item has been used.
    /// </summary>
    public Dictionary<int, int> itemUsedCount = new Dictionary<int, int>();
    public Dictionary<BookTutorialType, bool> bookTutorialCompletedDict = new Dictionary<BookTutorialType, bool>();

    private int _Level = 1;

    private int _XPBoost = 0;
    private bool _stickerTutorialCompleted = false;

    /// <summary>
    /// Starts with one element holding the default value of CharacterType, so a fresh instance
    /// reports one available character before InitDefault or Load replaces the list.
    /// </summary>
    private List<CharacterType> AvailableCharacters = new List<CharacterType>(new CharacterType[1]);

    /// <summary>
    /// Character index read from the save; InitDefault and PostLoad pass it to GameModule as the
    /// start character.
    /// </summary>
    private int _characterTypeIndex;

    //In app purchases
    private bool noAdsUnlocked = false;
    private bool shrekXPBoostUnlocked = false;
    private bool doubleCoinReward = false;
    private bool fairyGodMotherFactoryUnlocked = false;    
    private bool toyWorkshopUnlocked = false;    

    /// <summary>
    /// Save keys shared by Save and Load; renaming them makes existing saves load with default
    /// values.
    /// </summary>
    public static string PlayerLevelSaveID = "PlayerLevel";
    public static string PlayerXPThisLevelSaveID = "PlayerXPThisLevel";
    public static string StickerTutorialCompletedID = "StickerTutorialCompleted";

    public AudioClip purchaseFailUnsucessful;
    public AudioClip purchaseSucessful;

    /// <summary>
    /// Copied into AvailableCharacters by InitDefault; defaults to one element holding
    /// CharacterType's default value.
    /// </summary>
    public List<CharacterType> StartCharacters = new List<CharacterType>(new CharacterType[1]);

    /// <summary>
    /// Wall-clock start of the current level, reset on each level up; SendLevelUpMetric reports the
    /// real time elapsed since then.
    /// </summary>
    private DateTime levelUpUtcTime;
    private float timePlayedThisLevel;
    private int numIAPs;
    private int numIAPsThisLevel;
    

    /// <summary>
    /// Hides the base singleton accessor and reads the same static slot cast to Player.
    /// </summary>
    public static Player Instance
    {
        get { return Singleton<Player>.mInstance as Player; }
        set { Singleton<Player>.mInstance = value; }
    }

    public string LevelString
    {
        get
        {
            return Level.ToString();
        }
    }

    public bool NoAdsUnlocked
    {
        get
        {
            return noAdsUnlocked;
        }
    }

    public void UnlockNoAd()
    {
        // On a device flagged as jailbroken the flag is forced off and no unlock metric is sent.
        if (!SystemModule.Instance.IsJailBrokenDevice)
        {
            MetricsManager.Instance.TrackEvent(MetricsManager.TrackingEvent.ItemUnlock, "NoAds;");
            noAdsUnlocked = true;
        }
        else
        {
            noAdsUnlocked = false;
        }
    }

    public bool ShrekXPBoostUnlock
    {
        get
        {
            return shrekXPBoostUnlocked;
        }
    }

    public void UnlockShrekXPBoost()
    {
        MetricsManager.Instance.TrackEvent(MetricsManager.TrackingEvent.ItemUnlock, "ShrekXPBoost;");
        shrekXPBoostUnlocked = true;
    }

    public bool DoubleCoinReward
    {
        get
        {
            return doubleCoinReward;
        }
    }

    public void UnlockDoubleCoinReward()
    {
        MetricsManager.Instance.TrackEvent(MetricsManager.TrackingEvent.ItemUnlock, "DoubleCoinReward;");
        doubleCoinReward = true;
    }

    public bool FairyGodMotherFactoryUnlocked
    {
        get
        {
            return fairyGodMotherFactoryUnlocked;
        }
    }

    public void UnlockFairyGodMotherFactory()
    {
        MetricsManager.Instance.TrackEvent(MetricsManager.TrackingEvent.ItemUnlock, "FairyGodMotherFactory;");
        fairyGodMotherFactoryUnlocked = true;
    }

    public bool ToyWorkshopUnlocked
    {
        get
        {
            return toyWorkshopUnlocked;
        }
    }

    public void UnlockToyWorkshop()
    {
        MetricsManager.Instance.TrackEvent(MetricsManager.TrackingEvent.ItemUnlock, "ToyWorkshop;");
        toyWorkshopUnlocked = true;
    }

    /// <summary>
    /// Additive rather than multiplicative: base 1 plus the percentage boost plus the IAP boost
    /// when unlocked. With _XPBoost 25 and the IAP boost owned, this gives 1 + 0.25 + 1 = 2.25.
    /// </summary>
    public float XPMultiplier
    {
        get
        {
            float multiplier = BaseXPMultiplier;
            multiplier += BoostMultiplier;
            if (shrekXPBoostUnlocked)
            {
                multiplier += IAPXPBoostMultiplier;
            }            
            return multiplier;
        }
    }
    float baseXPMultiplier = 1f;
    public float BaseXPMultiplier
    {
        get { return baseXPMultiplier; }
    }

    public float BoostMultiplier
    {
        get
        {
            // _XPBoost is a whole percentage, so 15 becomes 0.15.
            return (float)_XPBoost / 100;
        }
    }
    float iapXPBoostMultiplier = 1f;
    public float IAPXPBoostMultiplier
    {
        get { return iapXPBoostMultiplier; }
    }

    public string CurrentBaseBoost
    {
        get
        {
            return "+" + _XPBoost.ToString() + "%";
        }
    }

    public string CurrentTotalBoost
    {
        get
        {
            // Shows the total bonus above the base: a multiplier of 2.25 gives (2.25 - 1) * 100 =
            // 125, shown as "+125%".
            return "+" + Mathf.RoundToInt((XPMultiplier - 1.0f) * 100).ToString() + "%";
        }
    }

    public void AddXPBoost(int xpBoost)
    {
        // Boosts stack; the total stays until ResetBonusXP clears it.
        _XPBoost += xpBoost;
    }

    public int GetCurrentBoost()
    {
        return Mathf.RoundToInt((XPMultiplier - 1.0f) * 100);
    }

    /// <summary>
    /// Looks only at the percentage boost, not at the IAP boost flag.
    /// </summary>
    public bool HasXpBoost()
    {
        return _XPBoost > 0 ? true : false;
    }

    public void ResetBonusXP()
    {
        _XPBoost = 0;
    }

    /// <summary>
    /// An XP award held back until the hub screen is active, with its timed quest multiplier kept
    /// for the later AddXP call.
    /// </summary>
    public struct PendingXP
    {
        public PendingXP(int xp, int timedQuestMulitplier)
        {
            amount = xp;
            timedQuestMultiplier = timedQuestMulitplier;
        }

        public int amount;
        public int timedQuestMultiplier;
    };

    List<PendingXP> pendingXP = new List<PendingXP>();

    /// <summary>
    /// Adds the xp and returns true if the player leveled up
    /// </summary>
    /// <param name="xp">Xp.</param>
    /// <returns></returns>
    public bool AddXP(int xp, int timedQuestMultiplier = 1)
    {
        // Non-positive XP and a capped level both return false without changing anything.
        if (xp <= 0 || _Level >= GameModule.Instance.LevelCap)
        {
            DebugLog.Info("LEVEL CAP REACHED. No XP added", DebugType.Game);

            return false;
        }

        if (TutorialManager.Instance != null && TutorialManager.Instance.IsPlayingTutorial)
        {
            DebugLog.Info("PLAYING TUTORIAL. No XP added", DebugType.Game);
            return false;
        }

        // Away from the hub the award is queued for Update and true is returned, so true here
        // means accepted, not leveled up.
        if (ScreenManager.Instance.ActiveScreen._ScreenType != ScreenTypes.Hub)
        {
            pendingXP.Add(new PendingXP(xp, timedQuestMultiplier));

            return true;
        }

        // Prevent from reducing the final XP amount
        timedQuestMultiplier = Mathf.Max(1, timedQuestMultiplier);

        float fXP = xp;
        // The timed quest bonus adds (multiplier - 1) to XPMultiplier. With 100 XP, XPMultiplier
        // 2.25 and a timed multiplier of 3, fXP = 100 * (2.25 + 2) = 425.
        fXP *= XPMultiplier + (timedQuestMultiplier - 1);

        DebugLog.Info("XP added: " + fXP 
            + ", (Base XP: " + xp 
            + ", Onion Boost: " + (((float)_XPBoost * (float)xp) / 100)
            + ", Booster XP: " + ((ShrekXPBoostUnlock) ? xp.ToString() : "0")
            + ", Timed Quest Multiplier XP: " + ((timedQuestMultiplier - 1) * xp)
            + ")", DebugType.Game);

        // Dividing by LevelXP turns the award into a fraction of this level; 425 XP against a
        // requirement of 500 adds 0.85.
        float fPercentage = fXP / LevelXP;

        _XPThisLevel += fPercentage;

        // Level Up
        if (_XPThisLevel > 1.0f)
        {            
            // Keeps only the fractional part; with _XPThisLevel at 1.3 the leftover is 0.3.
            float leftOver = _XPThisLevel - (float)Math.Floor(_XPThisLevel);

            // LevelXP depends on _Level, so the old level's requirement must be read before _Level
            // changes.
            float levelXP = LevelXP;

            // Adds the whole part of the fraction, so a large award can skip several levels in one
            // call.
            _Level += (int)Math.Floor(_XPThisLevel);

            // Rescales the leftover from old-level XP to new-level XP. A leftover of 0.3 with
            // requirements 500 and then 1000 becomes 0.3 * 500 / 1000 = 0.15.
            _XPThisLevel = leftOver * (levelXP / LevelXP);

            // The sticker pool depends on the level, so it is rebuilt as soon as the level
            // changes.
            BuildRandomStickerPool();

            // The level-up message goes out before the HardSave below, so listeners see the new
            // level first.
            MessageManager.SendToListeners(new Message(this.gameObject, MessageID.OnLevelUp));

            SendLevelUpMetric();

            // Grants every feature whose unlock level has now been reached.
            RestoreUnlockFeatures();

            //Saving the current level value but not the _XPThisLevel to prevent an exploit on the XP
            MessageManager.SendToListeners(new Message(this.gameObject, MessageID.HardSave, string.Empty)); 
        }

        // The effect is sent with fXP truncated to an int.
        MessageManager.SendToListeners(new Message(this.gameObject, MessageID.OnShowXPEffect, (int)fXP));

        return true;
    }

    /// <summary>
    /// Runs when the level-up screen closes, registered by name in Awake, and also from
    /// SetTutorialLevel; rewards come from the current _Level.
    /// </summary>
    private void GiftLevelUpItems()
    {
        LevelUpRewards.SetupRewards(_Level);
        LevelUpRewards.AddItemsToInventory();
    }

    /// <summary>
    /// Reports time and spending for the level just finished, then resets the per-level counters so
    /// the next level starts from zero.
    /// </summary>
    void SendLevelUpMetric()
    {
        Dictionary<string, string> metricData = new Dictionary<string, string>();
        // timePlayedThisLevel is in seconds; 150.7 seconds is truncated to 150 and reported as 2
        // minutes.
        metricData.Add("LevelUpTime (min)", ((int)timePlayedThisLevel / 60).ToString());
        TimeSpan rtlevelUp = DateTime.UtcNow - levelUpUtcTime;
        metricData.Add("LevelUpRealTime (s)", ((int)rtlevelUp.TotalSeconds).ToString());
        metricData.Add("IAPsPurchasesCurrentLevel", numIAPsThisLevel.ToString());
        metricData.Add("PlayerGold", _Gold.ToString());
        metricData.Add("PlayerGems", _Gems.ToString());
        MetricsManager.Instance.TrackEvent(MetricsManager.TrackingEvent.LevelUp, metricData, true);
        timePlayedThisLevel = 0;
        numIAPsThisLevel = 0;
        levelUpUtcTime = DateTime.UtcNow;
    }

    /// <summary>
    /// A negative amount deducts; PurchaseItem charges this way. With 30 gold and a multiplier of
    /// 2, 60 is added.
    /// </summary>
    public void AddGold(int gold, int timedQuestGoldMultiplier = 1)
    {
        gold *= timedQuestGoldMultiplier;

        WelteTix.DebugLog.Info(gold + " of GOLD added", DebugType.Game);
        _Gold += gold;

        // The balance is clamped at zero, so an overdraw leaves 0 rather than a negative balance.
        _Gold = Mathf.Max(0, _Gold);
    }

    /// <summary>
    /// Same pattern as AddGold without a multiplier; negative amounts deduct and the balance never
    /// goes below zero.
    /// </summary>
    public void AddGems(int gems)
    {
        WelteTix.DebugLog.Info(gems + " of GEMS added", DebugType.Game);
        _Gems += gems;

        _Gems = Mathf.Max(0, _Gems);
    }

    /// <summary>
    /// Puss guitar tracks the player can pick from; no track is ever locked.
    /// </summary>
    public List<GuitarTrackType> AvailablePussGuitarTracks
    {
        get { return new List<GuitarTrackType>((GuitarTrackType[])Enum.GetValues(typeof(GuitarTrackType))); }
    }

    public int MaxLevel
    {
        get { return GameModule.Instance.LevelCap; }
    }

    public int Level
    {
        get
        {
            return _Level;
        }
    }

    /// <summary>
    /// Each sticker rebuilds the pool and picks independently; when nothing is available the
    /// remaining iterations do nothing.
    /// </summary>
    public void AddRandomStickers(int numStickers)
    {

        for (int i = 0; i < numStickers; ++i)
        {
            AddRandomSticker();
        }
    }

    List<StickerData> randomStickerPool = new List<StickerData>();

    /// <summary>
    /// Public tuning values set on the component; nothing in this class reads them.
    /// </summary>
    public int DuplicateStickerGoldReward = 20;
    public int MinigameStickerRewardMaxDaily = 100;

    /// <summary>
    /// Builds the pool with the current level's duplicate rule, and falls back to allowing
    /// duplicates when no sticker is still needed, so the pool is empty only if no eligible page
    /// has an image.
    /// </summary>
    void BuildRandomStickerPool()
    {
        bool duplicatesAllowed = GameModule.Instance.LevelXPTable.GetDuplicateStickersAllowed(Level);

        BuildRandomStickerPool(duplicatesAllowed);

        // if you cant get a sticker, you must be maxed. Let's try again with duplicates!
        if (randomStickerPool.Count == 0)
        {
            duplicatesAllowed = true;
            BuildRandomStickerPool(duplicatesAllowed);
        }
    }

    /// <summary>
    /// Collects candidate page and slot pairs from page 0 through maxPage inclusive, taking only
    /// pages that have an image. Each page has six slots, so with maxPage 2 and images on pages 0
    /// and 2 the pool holds at most 12 entries.
    /// </summary>
    void BuildRandomStickerPool(bool allowDuplicates)
    {
        randomStickerPool.Clear();

        int maxPage = GameModule.Instance.LevelXPTable.GetMaxStickerPage(Level);

        List<int> activePageIndices = new List<int>();
        for(int page=0;page <= maxPage; ++page)
        {
            StoryBookLevelData pageData = StoryBookDataManager.Instance.GetPageData(page);
            if(pageData != null && pageData.HasImage())
            {
                activePageIndices.Add(page);
            }
        }

        var manager = StoryBookDataManager.Instance;
        foreach (int page in activePageIndices)
        {
            for (int index = 0; index < 6; ++index)
            {
                // Without duplicates, only slots the book still needs are included; with
                // duplicates, every slot of every active page is included.
                if (!allowDuplicates)
                {
                    if (manager.NeedsSticker(page, index))
                    {
                        randomStickerPool.Add(new StickerData(page, index));
                    }
                }
                else
                {
                    randomStickerPool.Add(new StickerData(page, index));
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the pool before every pick, so the choice reflects the current level and book
    /// state.
    /// </summary>
    void AddRandomSticker()
    {
        BuildRandomStickerPool();
        if (randomStickerPool.Count == 0)
        {
            // An empty pool is reported as an error only from level 3 upward; lower levels return
            // quietly.
            if(Level >= 3)
            {
                DebugLog.Error("No stickers available", DebugType.General);
            }
            return;
        }

        // Range with int arguments excludes the upper bound, so the index is always within the
        // pool.
        int chosenIndex = UnityEngine.Random.Range(0, randomStickerPool.Count);
        StickerData data = randomStickerPool[chosenIndex];

        // This call takes the slot index first and the page second, the reverse of the message
        // payload below.
        StoryBookDataManager.Instance.AddStickerForUnlockInTheBookAndRevealSequence(data.Index, data.Page);
        // Send a message to the rest of the game, such as to put a yellow arrow or something on that button.
        MessageManager.SendToListeners(new Message(this.gameObject, MessageID.OnPlayerReceivedSticker,
            data.Page.ToString() + "," + data.Index.ToString()));        
        ScreenManager.Instance.ShowRevealTileOverlay();
    }

    /// <summary>
    /// Debug builds only: puts the player at the top table level with 0.99 progress, so any further
    /// XP award crosses 1.0.
    /// </summary>
    public void DebugSetLevelMax()
    {
        if (GameModule.DebugBuild)
        {
            _Level = GameModule.Instance.LevelXPTable.NumLevels - 1;
            _XPThisLevel = 0.99f;
        }
    }

    /// <summary>
    /// Debug builds only: adds levels without touching _XPThisLevel, capped at the table's last
    /// level.
    /// </summary>
    public void DebugAddLevels(int levels)
    {
        if (GameModule.DebugBuild)
        {
            int maxLevel = GameModule.Instance.LevelXPTable.NumLevels - 1;
            _Level = Mathf.Min(_Level + levels, maxLevel);
        }
    }

    /// <summary>
    /// XP required to get to _Level + 1
    /// </summary>
    int LevelXP
    {
        get
        {
            return GameModule.Instance.LevelXPTable.GetXP(_Level);
        }
    }

    void Awake()
    {
        levelUpUtcTime = DateTime.UtcNow;
        DontDestroyOnLoad(transform.gameObject);

        // Listeners name their handler methods as strings, so renaming OnSocialHasUserDetails,
        // OnPurchaseComplete or GiftLevelUpItems silently stops these messages from arriving.
        MessageManager.RegisterListener(new Listener(MessageID.OnSocialFetchedUserDetails, this.gameObject, "OnSocialHasUserDetails"));
        MessageManager.RegisterListener(new Listener(MessageID.PurchaseCompleteEvent, this.gameObject, "OnPurchaseComplete"));
        MessageManager.RegisterListener(new Listener(MessageID.ExitLevelUpScreen, this.gameObject, "GiftLevelUpItems"));
    }

    /// <summary>
    /// Reapplies every level-reached feature unlock. UnlockCharacter ignores characters already
    /// owned, so calling this repeatedly after load and on each level up has no further effect.
    /// </summary>
    void RestoreUnlockFeatures()
    {
        List<BaseItem> unlockItems = GameItemDatabase.GetItemsByType(BaseItem.ItemType.UnlocksFeature);
        foreach (BaseItem item in unlockItems)
        {
            if (item.unlockLevel > Level)
            {
                continue;
            }

            UnlockFeature(item);
        }
    }

    /// <summary>
    /// The outcome of a purchase attempt; PurchaseItem logs any value other than Success as the
    /// failure reason.
    /// </summary>
    public enum PurchaseResult
    {
        Success,
        FailStackLimitReached,
        FailNotEnoughGold,
        FailNotEnoughGems,
        ItemLocked,
        ComingSoon,
        WrongType,
        FailedHackedCopy
    }

    public PurchaseResult PurchaseUnlockItemEarly(string unlockFeature)
    {
        // Jailbroken devices are refused unless this is a Unity debug build.
        if (SystemModule.Instance.IsJailBrokenDevice && !UnityEngine.Debug.isDebugBuild)
        {
            WelteTix.DebugLog.Info("Can't unlock item early", DebugType.Game);
            return PurchaseResult.FailedHackedCopy;
        }

        BaseItem unlockItem = GetUnlockItem(unlockFeature);
        // Passes purchaseEarly as false. UnlocksFeature items skip the level check anyway, so the
        // normal or discounted cost is charged.
        return PurchaseItem(unlockItem, false);
    }

    public int GetUnlockItemLevel(string unlockFeature)
    {
        BaseItem unlockItem = GetUnlockItem(unlockFeature);
        if (unlockItem != null)
        {
            return unlockItem.unlockLevel;
        }
        // int.MaxValue means the item was not found, so level comparisons against it fail and the
        // cost can never be met.
        return int.MaxValue;
    }

    public int GetUnlockItemEarlyCost(string unlockFeature)
    {
        BaseItem unlockItem = GetUnlockItem(unlockFeature);
        if (unlockItem != null)
        {
            return unlockItem.purchaseCost;
        }
        return int.MaxValue;
    }

    BaseItem GetUnlockItem(string unlockFeature)
    {
        // Returns the first UnlocksFeature item whose name matches exactly, with case counted, or
        // null after logging a warning.
        List<BaseItem> items = GameItemDatabase.GetItemsByType(BaseItem.ItemType.UnlocksFeature);
        foreach (BaseItem item in items)
        {
            if (String.Compare(item.unlockFeature, unlockFeature) == 0)
            {
                return item;
            }
        }
        DebugLog.Warning("Couldn't find unlock item: " + unlockFeature, DebugType.General);
        return null;
    }

    public void PlayPuchaseFailAudio()
    {
        NGUITools.PlaySound(purchaseFailUnsucessful);
    }

    public void PlayPuchaseSuccessAudio()
    {
        NGUITools.PlaySound(purchaseSucessful);
    }

    /// <summary>
    /// Items consumed on acquire hand out their rewards and destroy their object at once. Others go
    /// into the inventory; false means the inventory refused the item, and the fail sound is
    /// played.
    /// </summary>
    public bool AddItem(int id)
    {
        GameItem g = GameItemFactory.Instance.CreateNewGameItem(null, id);

        if (g.baseItem.consumeOnAquire)
        {
            g.baseItem.GivePlayerRewards();
            Destroy(g.gameObject);
            return true;
        }
        else
        {
            if (!gameItems.AddItem(g))
            {
                Destroy(g);
                PlayPuchaseFailAudio();
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Calls AddItem once per unit and ignores its result, so some units may be added and others
    /// refused.
    /// </summary>
    public void AddItems(BaseItem baseItem, int num)
    {
        for (int i = 0; i < num; ++i)
        {
            AddItem(baseItem.id16);
        }
    }

    public bool HasItem(BaseItem item)
    {
        return gameItems.IsOwnedItem(item);
    }

    /// <summary>
    /// Wraps the core purchase with metric tracking: on success it records cost and currency, on
    /// failure it records the reason.
    /// </summary>
    public PurchaseResult PurchaseItem(BaseItem item, bool purchaseEarly = false)
    {
        GameItem gi = null;
        PurchaseResult result = PurchaseItem(item, out gi, purchaseEarly);

        var metricData = new Dictionary<string, string>();
        metricData.Add("ItemID", item.id16.ToString());
        metricData.Add("ItemName", item.nameStrID);

        if (result == PurchaseResult.Success)
        {
            metricData.Add("PurchaseCost", item.purchaseCost.ToString());
            metricData.Add("CurrencyType", item.purchaseCurrency.ToString());
            MetricsManager.Instance.TrackEvent(MetricsManager.TrackingEvent.GameItemPurchases, metricData, true);
        }
        else
        {
            metricData.Add("FailReason", result.ToString());
            MetricsManager.Instance.TrackEvent(MetricsManager.TrackingEvent.GameItemPurchaseFail, metricData, true);
        }
        return result;
    }

    /// <summary>
    /// Checks run in order: in-app item type, level lock, coming soon, then affordability. Only
    /// after the item is granted is the currency deducted, so a stack-limit failure returns before
    /// any charge. itemBought is non-null only for items that go into the inventory.
    /// </summary>
    public PurchaseResult PurchaseItem(BaseItem item, out GameItem itemBought, bool purchaseEarly = false)
    {
        itemBought = null;

        if (item.isInAppPurchase)
        {
            UnityEngine.Debug.LogError("Wrong item type");
            return PurchaseResult.WrongType;
        }

        // The level lock is skipped for feature unlocks and for early purchases.
        if (Level < item.unlockLevel && item.itemType != BaseItem.ItemType.UnlocksFeature && !purchaseEarly)
        {
            PlayPuchaseFailAudio();
            return PurchaseResult.ItemLocked;
        }

        if (item.comingSoon)
        {
            PlayPuchaseFailAudio();
            return PurchaseResult.ComingSoon;
        }

        // A free vendor discount can make this 0; an early purchase replaces it with
        // purchaseEarlyCost, discount or not.
        int purchaseCost = GetPurchaseCost(item);

        if (purchaseEarly)
        {
            purchaseCost = item.purchaseEarlyCost;
        }

        // With 150 gold and a cost of 200 the purchase fails here and nothing is granted.
        if (item.purchaseCurrency == CurrencyTypes.Gold && purchaseCost > _Gold)
        {
            PlayPuchaseFailAudio();
            return PurchaseResult.FailNotEnoughGold;
        }

        if (item.purchaseCurrency == CurrencyTypes.Gems && purchaseCost > _Gems)
        {
            PlayPuchaseFailAudio();
            return PurchaseResult.FailNotEnoughGems;
        }

        if (item.itemType == BaseItem.ItemType.UnlocksFeature)
        {
            UnlockFeature(item);
        }
        else if (item.itemType == BaseItem.ItemType.PurchaseCurrency)
        {
            AddGold(item.rewardGold);
            AddGems(item.rewardGems);
        }
        else if (item.consumeOnAquire)
        {
            item.GivePlayerRewards();
        }
        else
        {
            itemBought = GameItemFactory.Instance.CreateNewGameItem(null, item.id16);

            if (!gameItems.AddItem(itemBought))
            {
                Destroy(itemBought);
                itemBought = null;
                PlayPuchaseFailAudio();
                return PurchaseResult.FailStackLimitReached;
            }
        }
        // Currencies other than gold and gems skip the affordability checks above and are logged
        // here without any charge.
        if (item.purchaseCurrency == CurrencyTypes.Gold)
        {
            AddGold(-purchaseCost);
            spentGold += purchaseCost;
        }
        else if (item.purchaseCurrency == CurrencyTypes.Gems)
        {
            AddGems(-purchaseCost);
            spentGems += purchaseCost;
        }
        else
            UnityEngine.Debug.LogError("Unhandle game item currency type");

        PlayPuchaseSuccessAudio();

        MessageManager.SendToListeners(new Message(this.gameObject, MessageID.GameItemsChanged));
        MessageManager.SendToListeners(new Message(this.gameObject, MessageID.OnItemBought, item.id16));

        return PurchaseResult.Success;
    }

    /// <summary>
    /// Only the two character unlock strings are recognised; any other feature name is logged as an
    /// error and nothing is unlocked.
    /// </summary>
    void UnlockFeature(BaseItem item)
    {
        if (item.unlockFeature.CompareTo("Character.Donkey") == 0)
        {
            UnlockCharacter(CharacterType.Donkey);
        }
        else if (item.unlockFeature.CompareTo("Character.Puss") == 0)
        {
            UnlockCharacter(CharacterType.Puss);
        }
        else
        {
            DebugLog.Error("Unhandled unlock feature", DebugType.Game);
        }
    }

    /// <summary>
    /// The discounted price applies only when IsDiscounted is true.
    /// </summary>
    int GetPurchaseCost(BaseItem item)
    {
        if (IsDiscounted(item))
        {
            return GetDiscountedPurchaseCost(item);
        }
        return item.purchaseCost;
    }

    void Start()
    {
        iTween.Init(gameObject);

        MessageManager.RegisterListener(new Listener(MessageID.SocialReward, this.gameObject, "OnSocialReward"));

        // Clears these two dictionaries at start; InitDefault and Load fill them again.
        characterGameTutorialCompletedDict.Clear();
        itemUsedCount.Clear();
    }

    /// <summary>
    /// Expects entries such as "gold:100;gems:5". Only lower-case and capitalised gold and gems are
    /// recognised; other keys are logged and skipped.
    /// </summary>
    public void OnSocialReward(Message message)
    {
        var rewards = message.MessageValue != null ? message.MessageValue.Split(';') : null;
        if (rewards != null)
        {
            foreach (var reward in rewards)
            {
                var details = reward.Split(':');
                if (details.Length != 2)
                {
                    UnityEngine.Debug.LogWarning("Unexpected string format, expected \"key:value\" format, got: " + reward);
                    // A malformed entry ends processing, so entries after it are ignored while
                    // earlier ones are already applied.
                    return;
                }
                if (details[0] == "gold" || details[0] == "Gold")
                {
                    // int.Parse throws on a value that is not a whole number, which also stops the
                    // remaining entries.
                    AddGold(int.Parse(details[1]));
                }
                else if (details[0] == "gems" || details[0] == "Gems")
                {
                    AddGems(int.Parse(details[1]));
                }
                else
                {
                    UnityEngine.Debug.LogWarning("Unhandled reward type: " + details[0]);
                }
            }
        }
    }

    void OnSocialHasUserDetails()
    {
        FirstName = FacebookUtility.Instance.userFirstName;
    }
    

    /// <summary>
    /// Resets every field to a new-game state and sends OnGameRestart.
    /// </summary>
    public void InitDefault()
    {
        _Level = 1;
        _XPThisLevel = 0.0f;

        GameModule.Instance.CurrentPage = _Level;

        AvailableCharacters = new List<CharacterType>(StartCharacters);

        _Gold = StartGold;
        _Gems = StartGems;
        spentGold = 0;
        spentGems = 0;
        // Uses whatever _characterTypeIndex holds, which is 0 unless a Load has run.
        GameModule.Instance.StartCharacter = (CharacterType)_characterTypeIndex;

        noAdsUnlocked = false;
        shrekXPBoostUnlocked = false;
        doubleCoinReward = false;
        fairyGodMotherFactoryUnlocked = false;
        toyWorkshopUnlocked = false;
        _stickerTutorialCompleted = false;

        // Every tutorial key is present and set to false afterward, so lookups after a reset
        // always find an entry.
        foreach (CharacterMiniGameScreen.CharacterGameType characterGame in Enum.GetValues(typeof(CharacterMiniGameScreen.CharacterGameType)))
        {
            if (!characterGameTutorialCompletedDict.ContainsKey(characterGame))
            {
                characterGameTutorialCompletedDict.Add(characterGame, false);
            }
            else
            {                
                characterGameTutorialCompletedDict[characterGame] = false;
            }
        }

        foreach (BookTutorialType tutorial in Enum.GetValues(typeof(BookTutorialType)))
        {
            if (!bookTutorialCompletedDict.ContainsKey(tutorial))
            {
                bookTutorialCompletedDict.Add(tutorial, false);
            }
            else
            {
                bookTutorialCompletedDict[tutorial] = false;
            }
        }

        // Counts are zeroed for each id in the local item database; ids added later start at 0
        // through the lazy getters.
        for (int id = 0; id < GameItemDatabase.GetDatabaseItemCount(ItemDatabaseType.Local); ++id)
        {
            if (!itemUsedCount.ContainsKey(id))
            {
                itemUsedCount.Add(id, 0);
            }
            else
            {
                itemUsedCount[id] = 0;
            }
        }

        // Existing high scores are kept; only missing mini-game entries are added as 0.
        for (Actions action = Actions.MiniGameBegin; action < Actions.MiniGameEnd; action++)
        {
            if (!miniGameHighScores.ContainsKey(action))
            {
                miniGameHighScores.Add(action, 0);
            }
        }
        MessageManager.SendToListeners(new Message(this.gameObject, MessageID.OnGameRestart));
        levelUpUtcTime = DateTime.UtcNow;
    }

    public void PreSave()
    {
    }

    /// <summary>
    /// Every key written here is read back by Load with the same name; the two lists must change
    /// together.
    /// </summary>
    public void Save(Serialiser serialiser)
    {
        serialiser.SetString("PlayerFirstName", FirstName);
        serialiser.SetInt(PlayerLevelSaveID, Level);
        serialiser.SetFloat(PlayerXPThisLevelSaveID, _XPThisLevel);
        serialiser.SetInt("PlayerGems", _Gems);
        serialiser.SetInt("PlayerGold", _Gold);
        serialiser.SetInt("PlayerXPBoost", _XPBoost);
        serialiser.SetInt("PlayerSpentGold", spentGold);
        serialiser.SetInt("PlayerSpentGems", spentGems);

        // The current character is written only when one exists; otherwise Load falls back to 0.
        if (GameModule.Instance.CurrentCharacter != null)
        {
            serialiser.SetInt("PlayerCurrentCharacter", (int)GameModule.Instance.CurrentCharacter.GetCharacterType());
        }

        List<int> chararters = new List<int>();
        for (int iCharacter = 0; iCharacter < AvailableCharacters.Count; ++iCharacter)
        {
            chararters.Add((int)AvailableCharacters[iCharacter]);
        }
        serialiser.SetIntArray("PlayerAvailableCharacters", chararters.ToArray());

        //IAPs
        serialiser.SetBool("NoAdsUnlocked", noAdsUnlocked);
        serialiser.SetBool("ShrekXPBoostUnlocked", shrekXPBoostUnlocked);
        serialiser.SetBool("DoubleCoinReward", doubleCoinReward);
        serialiser.SetBool("FairyGodMotherFactoryUnlocked", fairyGodMotherFactoryUnlocked);
        serialiser.SetBool("ToyWorkshopUnlocked", toyWorkshopUnlocked);

        serialiser.SetFloat("TimePlayedThisLevel", timePlayedThisLevel);
        serialiser.SetDateTime("UtcDateTimeStartLevel", levelUpUtcTime);

        serialiser.SetInt("IAPCounter", numIAPs);
        serialiser.SetInt("IAPThisLevelCounter", numIAPsThisLevel);

        serialiser.SetBool(StickerTutorialCompletedID, _stickerTutorialCompleted);

        // Dictionary entries are saved one key each, made from a prefix plus the enum name or item
        // id.
        foreach (KeyValuePair<CharacterMiniGameScreen.CharacterGameType, bool> pair in characterGameTutorialCompletedDict)
        {
            serialiser.SetBool(CharacterGameTutorialCompletedPrefix + pair.Key.ToString(), pair.Value);
        }

        foreach (KeyValuePair<BookTutorialType, bool> pair in bookTutorialCompletedDict)
        {
            serialiser.SetBool(BookTutorialCompletedPrefix + pair.Key.ToString(), pair.Value);
        }

        foreach (KeyValuePair<int, int> pair in itemUsedCount)
        {
            serialiser.SetInt(itemUsedCountPrefix + pair.Key.ToString(), pair.Value);
        }

        foreach (KeyValuePair<Actions, int> pair in miniGameHighScores)
        {
            Actions game = pair.Key;
            int score = pair.Value;
            DebugLog.Info("Saving highscore: " + GetMiniGameHighScoreTag(game) + ": " + score.ToString(), DebugType.General);
            serialiser.SetInt(GetMiniGameHighScoreTag(game), score);
        }

    }

    /// <summary>
    /// Builds the save key from the prefix and the action name; a non-mini-game action logs an
    /// error and returns an empty string.
    /// </summary>
    public static string GetMiniGameHighScoreTag(Actions action)
    {
        if (IsMiniGameAction(action))
        {
            return miniGameHighScorePrefix + action.ToString();
        }
        DebugLog.Error("No a vaid action type for a mini game: " + action.ToString(), DebugType.Game);
        return string.Empty;
    }
        
    /// <summary>
    /// Save key prefixes; changing one means values saved under the old prefix are no longer found.
    /// </summary>
    public static string CharacterGameTutorialCompletedPrefix = "Character_Tutorial_";
    public static string BookTutorialCompletedPrefix = "Book_Tutorial_";
    public static string itemUsedCountPrefix = "Action_TimesCalled_";
    public static string miniGameHighScorePrefix = "MiniGameHighScore_";
    public static string characterGameHighScorePrefix = "CharacterGameHighScore_";
    public void Load(Serialiser serialiser)
    {
        string firstName;
        serialiser.GetString("PlayerFirstName", out firstName);
        // A missing or empty saved name leaves the current FirstName unchanged.
        if (!string.IsNullOrEmpty(firstName))
        {
            FirstName = firstName;
        }
        // The level defaults to its current value, while currencies, boost and spent totals
        // default to 0.
        serialiser.GetInt(PlayerLevelSaveID, out _Level, _Level);
        serialiser.GetFloat(PlayerXPThisLevelSaveID, out _XPThisLevel);
        serialiser.GetInt("PlayerGems", out _Gems, 0);
        serialiser.GetInt("PlayerGold", out _Gold, 0);
        serialiser.GetInt("PlayerXPBoost", out _XPBoost, 0);
        serialiser.GetInt("PlayerSpentGold", out spentGold, 0);
        serialiser.GetInt("PlayerSpentGems", out spentGems, 0);
        serialiser.GetInt("PlayerCurrentCharacter", out _characterTypeIndex, 0);

        // Rebuilt from the saved array; if the array is absent the list stays empty apart from the
        // entry added below.
        AvailableCharacters = new List<CharacterType>();
        int[] chars;
        if (serialiser.GetIntArray("PlayerAvailableCharacters", out chars))
        {
            for (int i = 0; i < chars.Length; ++i)
            {
                AvailableCharacters.Add((CharacterType)chars[i]);
                DebugLog.Info((CharacterType)chars[i] + " UNLOCKED", DebugType.Game);
            }
        }

        // The default character type checked here is always made available, even if the save
        // omitted it.
        if (!IsCharacterAvailable(CharacterType.Shrek))
        {
            AvailableCharacters.Add(CharacterType.Shrek);
        }

        //IAPs
        serialiser.GetBool("NoAdsUnlocked", out noAdsUnlocked);
        serialiser.GetBool("ShrekXPBoostUnlocked", out shrekXPBoostUnlocked);
        serialiser.GetBool("DoubleCoinReward", out doubleCoinReward);
        serialiser.GetBool("FairyGodMotherFactoryUnlocked", out fairyGodMotherFactoryUnlocked);
        serialiser.GetBool("ToyWorkshopUnlocked", out toyWorkshopUnlocked);
        serialiser.GetFloat("TimePlayedThisLevel", out timePlayedThisLevel);

        // A missing start time restarts the real-time level clock from now.
        if (!serialiser.GetDateTime("UtcDateTimeStartLevel", out levelUpUtcTime))
        {
            levelUpUtcTime = DateTime.UtcNow;
        }

        serialiser.GetInt("IAPCounter", out numIAPs, 0);
        serialiser.GetInt("IAPThisLevelCounter", out numIAPsThisLevel, 0);

        serialiser.GetBool(StickerTutorialCompletedID, out _stickerTutorialCompleted);

        // Covers character game types from 0 up to MaxCount, not including MaxCount.
        for (int i = 0; i < (int)CharacterMiniGameScreen.CharacterGameType.MaxCount; ++i)
        {
            bool hasCompleted = false;
            serialiser.GetBool(CharacterGameTutorialCompletedPrefix + ((CharacterMiniGameScreen.CharacterGameType)i).ToString(), out hasCompleted);
            characterGameTutorialCompletedDict[(CharacterMiniGameScreen.CharacterGameType)i] = hasCompleted;
        }

        // Reads only the first three book tutorial types.
        for (int i = 0; i < 3; ++i)
        {
            bool hasCompleted = false;
            serialiser.GetBool(BookTutorialCompletedPrefix + ((BookTutorialType)i).ToString(), out hasCompleted);
            bookTutorialCompletedDict[(BookTutorialType)i] = hasCompleted;
        }

        for (int id = 0; id < GameItemDatabase.GetDatabaseItemCount(ItemDatabaseType.Local); ++id)
        {
            int count = 0;
            // The key is built from the numeric id, matching the id keys Save writes.
            serialiser.GetInt(itemUsedCountPrefix + id, out count, 0);
            SetItemUsedCount(id, count);
        }

        for (Actions action = Actions.MiniGameBegin; action < Actions.MiniGameEnd; action++)
        {
            int score = 0;
            serialiser.GetInt(GetMiniGameHighScoreTag(action), out score, 0);
            DebugLog.Info("Loading highscore: " + GetMiniGameHighScoreTag(action) + ": " + score.ToString(), DebugType.General);
            SetMiniGameHighScore(action, score);
        }
    }

    /// <summary>
    /// Must run after Load: it pushes the loaded character and level into GameModule, reapplies
    /// level-based unlocks and rebuilds the sticker pool for the loaded level.
    /// </summary>
    public void PostLoad()
    {
        GameModule.Instance.StartCharacter = (CharacterType)_characterTypeIndex;
        GameModule.Instance.CurrentPage = _Level;

        RestoreUnlockFeatures();
        BuildRandomStickerPool();
    }

    public bool IsCharacterAvailable(CharacterType typeofCharacter)
    {
        return AvailableCharacters.Contains(typeofCharacter);
    }

    public int GetNumberOfCharactersAvaiable()
    {
        return AvailableCharacters.Count;
    }

    /// <summary>
    /// Does nothing if the character is already available, so the reset, message and metric happen
    /// only on the first unlock.
    /// </summary>
    public void UnlockCharacter(CharacterType typeofCharacter)
    {
        if (!IsCharacterAvailable(typeofCharacter))
        {
            AvailableCharacters.Add(typeofCharacter);
            
            CharacterDataManager.Instance.ResetCharacterData(typeofCharacter);
            MessageManager.SendToListeners(new Message(this.gameObject, MessageID.OnNewCharacterUnlocked, typeofCharacter.ToString()));
            MetricsManager.Instance.TrackEvent(MetricsManager.TrackingEvent.ItemUnlock, typeofCharacter.ToString());
        }
    }

    public bool HasCompletedTutorial()
    {
        // True only after the game has been run more than once.
        return GameModule.Instance.Runs > 1;
    }

    /// <summary>
    /// The two vendor rules here must match GetDiscountedPurchaseCost, since GetPurchaseCost calls
    /// that method only when this returns true.
    /// </summary>
    public bool IsDiscounted(BaseItem item)
    {
        if (item.vendorType == VendorType.SpellFactory && FairyGodMotherFactoryUnlocked)
        {
            return true;
        }

        if (item.vendorType == VendorType.Workshop && ToyWorkshopUnlocked)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Both discounts make the item free; any other case logs a warning and returns the full price.
    /// </summary>
    public int GetDiscountedPurchaseCost(BaseItem item)
    {
        if (item.vendorType == VendorType.SpellFactory && FairyGodMotherFactoryUnlocked)
        {
            return 0;
        }

        if (item.vendorType == VendorType.Workshop && ToyWorkshopUnlocked)
        {
            return 0;
        }

        UnityEngine.Debug.LogWarning("Requesting the discounted price on an item that isn't discounted");
        return item.purchaseCost;
    }

    void Update()
    {
        // Releases at most one queued award per frame while the hub is active, each after its own
        // delay.
        if (pendingXP.Count > 0 && ScreenManager.Instance.ActiveScreen._ScreenType == ScreenTypes.Hub)
        {
            PendingXP xp = pendingXP[0];
            pendingXP.RemoveAt(0);
            StartCoroutine(AddXP(xp, 0.8f));
        }
    }

    IEnumerator AddXP(PendingXP XP, float delay)
    {
        yield return new WaitForSeconds(delay);

        // Goes back through the full AddXP checks, so an award made during a tutorial or after
        // reaching the cap still adds nothing.
        AddXP(XP.amount, XP.timedQuestMultiplier);
    }

    /// <summary>
    /// Applies only while a tutorial is playing: it sets the level directly, clears progress and
    /// gives the new level's rewards if the level changed.
    /// </summary>
    public void SetTutorialLevel(int level)
    {
        if (TutorialManager.Instance != null && TutorialManager.Instance.IsPlayingTutorial)
        {
            bool leveledUp = (_Level != level);
            _Level = level;
            _XPThisLevel = 0;
            // Can't add xp without leveling up, so just give all level ups rewards.
            if (leveledUp)
            {
                GiftLevelUpItems();
            }
        }
    }

    /// <summary>
    /// An unknown tutorial type counts as not completed.
    /// </summary>
    public bool IsBookTutorialCompleted(BookTutorialType bookTutorialType)
    {
        if (bookTutorialCompletedDict.ContainsKey(bookTutorialType))
        {
            return bookTutorialCompletedDict[bookTutorialType];
        }
        return false;
    }

    /// <summary>
    /// Adds the entry when it is missing, so marking works before InitDefault or Load has filled
    /// the dictionary.
    /// </summary>
    public void MarkBookTutorialAsCompleted(BookTutorialType bookTutorialType)
    {
        if (bookTutorialCompletedDict.ContainsKey(bookTutorialType))
        {
            bookTutorialCompletedDict[bookTutorialType] = true;
        }
        else
        {
            bookTutorialCompletedDict.Add(bookTutorialType, true);
        }
    }

    public bool IsStickerTutorialCompleted()
    {
        return _stickerTutorialCompleted;
    }

    public void MarkStickerTutorialAsCompleted()
    {
        _stickerTutorialCompleted = true;
    }

    void FixedUpdate()
    {
        // Adds one fixed timestep per physics step; the total is saved and reported in minutes on
        // level up.
        timePlayedThisLevel += Time.fixedDeltaTime;
    }

    public int IAPCounter
    {
        get
        {
            return numIAPs;
        }
    }

    /// <summary>
    /// Called by name on PurchaseCompleteEvent; the per-level count is reset by SendLevelUpMetric.
    /// </summary>
    void OnPurchaseComplete()
    {
        numIAPs++;
        numIAPsThisLevel++;
    }

    /// <summary>
    /// Reading an unknown id inserts a zero entry, which Save then writes out.
    /// </summary>
    public int GetNumTimesItemUsed(int itemID)
    {
        if (!itemUsedCount.ContainsKey(itemID))
        {
            itemUsedCount.Add(itemID, 0);
        }
        return itemUsedCount[itemID];
    }

    public void SetItemAsUsed(int itemID)
    {
        if (!itemUsedCount.ContainsKey(itemID))
        {
            itemUsedCount.Add(itemID, 0);
        }
        itemUsedCount[itemID]++;
    }

    void SetItemUsedCount(int id, int count)
    {
        if (!itemUsedCount.ContainsKey(id))
        {
            itemUsedCount.Add(id, count);
        }
        else
        {
            itemUsedCount[id] = count;
        }
    }

    /// <summary>
    /// Returns -1 for actions outside the mini-game range, and inserts a 0 entry for a mini-game
    /// action not yet recorded.
    /// </summary>
    public int GetMiniGameHighScore(Actions game)
    {
        if (IsMiniGameAction(game))
        {
            if (miniGameHighScores.ContainsKey(game))
            {
                return miniGameHighScores[game];
            }
            else
            {
                miniGameHighScores.Add(game, 0);
                return 0;
            }
        }
        UnityEngine.Debug.LogError("Not  a minigame action: " + game.ToString());
        return -1;
    }
    public static bool IsMiniGameAction(Actions game)
    {
        // The range is half-open: MiniGameBegin counts as a mini-game and MiniGameEnd does not.
        return game >= Actions.MiniGameBegin && game < Actions.MiniGameEnd;
    }
    /// <summary>
    /// Stores the score and returns true only when it beats the current best; ties are not stored.
    /// </summary>
    public bool SetNewMiniGameHighScore(Actions game, int score)
    {
        if (score > GetMiniGameHighScore(game))
        {
            SetMiniGameHighScore(game, score);
            return true;
        }

        return false;
    }

    void SetMiniGameHighScore(Actions game, int score)
    {
        if (IsMiniGameAction(game))
        {
            if (miniGameHighScores.ContainsKey(game))
            {
                miniGameHighScores[game] = score;
            } 
            else
            {
                miniGameHighScores.Add(game, score);
            }
        } 
        else
        {
            DebugLog.Error("Not a mini game item", DebugType.Game);
        }
    }

    private Dictionary<Actions, int> miniGameHighScores = new Dictionary<Actions, int>();

    /// <summary>
    /// Built on first use from the background items, keyed by each item's onUseCustom1 cast to
    /// Backgrounds.
    /// </summary>
    Dictionary<Backgrounds, BaseItem> backgroundsDict;
    
    /// <summary>
    /// The default background is always unlocked; any other is unlocked when the matching item is
    /// owned.
    /// </summary>
    public bool IsUnlocked(Backgrounds background)
    {
        if (background == Backgrounds.Default)
        {
            return true;
        }

        if (backgroundsDict == null)
        {
            backgroundsDict = new Dictionary<Backgrounds, BaseItem>();
            List<BaseItem> backgroundItems = GameItemDatabase.GetItemsByType(BaseItem.ItemType.Background);
            foreach (BaseItem item in backgroundItems)
            {
                // Dictionary.Add throws if two background items share the same onUseCustom1 value.
                backgroundsDict.Add((Backgrounds)item.onUseCustom1, item);
            }
        }
        // The indexer throws KeyNotFoundException if no background item maps to the requested
        // value.
        return HasItem(backgroundsDict[background]);
    }
}
