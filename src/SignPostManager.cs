/*
 * Keeps the set of enabled signpost types, stores it in PlayerPrefs under the SIGNPOST_MANAGER_
 * prefix, and broadcasts OnSignPostChange so listeners such as SignPostToggle can refresh. Start
 * restores the saved signs and the unlocked-item list, registers message handlers, then decides
 * whether today's daily challenge sign is due. Handlers for screen changes, rewards, stickers,
 * taps and consumed items recompute single signs from the story book, the unlocked-item list and
 * the player's mini-game items. It also holds predefined tween templates whose settings are copied
 * onto signpost tweens, and it plays a short glow on a character-screen gauge when a hungry or
 * tired tap arrives.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Object = UnityEngine.Object;

public class SignPostManager : Singleton<SignPostManager>
{

    public enum SignPostType
    {
        DailyChallenge,
        ItemShop,
        StoryBook,
        Chest,
        MapButton,
    }

    #region Signpost list and time
    /// <summary>
    /// isEnabled reports membership in this list. Persisted entries use the key prefPrefix plus the
    /// enum name, with 1 for on and 0 for off.
    /// </summary>
    public List<SignPostType> enabledSigns = new List<SignPostType>();
    DateTime lastDaySignAppeared;
    /// <summary>
    /// Prefix for every PlayerPrefs key this class reads or writes, e.g.
    /// SIGNPOST_MANAGER_StoryBook, or SIGNPOST_MANAGER__ITEM with two underscores because the item
    /// key itself begins with one.
    /// </summary>
    private string prefPrefix = "SIGNPOST_MANAGER_";
    #endregion

    #region Start and instance
    // Use this for initialization
    void Start()
    {
        defaultTweenScale = gameObject.GetComponent<TweenScale>();
        // Restoring comes first so that enabledSigns and unlockedItems hold the saved state before
        // the daily check adds to them and UpdateSigns broadcasts them.
        RestoreFromPlayerPrefs();

        // Each handler is invoked by method name on this GameObject. The three character-tap
        // messages share ProcessTapMessage, which tells them apart by Message.ID.
        MessageManager.RegisterListener(new Listener(MessageID.OnScreenChanged, gameObject, "OnScreenChanged"));
        MessageManager.RegisterListener(new Listener(MessageID.OnRewardItem, gameObject, "OnNewItemRewarded"));
        MessageManager.RegisterListener(new Listener(MessageID.OnPlayerReceivedSticker, gameObject, "OnTileUnlocked"));
        MessageManager.RegisterListener(new Listener(MessageID.OnTimedQuestComplete, gameObject, "SetDailyAsSeen"));
        MessageManager.RegisterListener(new Listener(MessageID.OncharacterTapHungry, gameObject, "ProcessTapMessage"));
        MessageManager.RegisterListener(new Listener(MessageID.OnCharacterTapTired, gameObject, "ProcessTapMessage"));
        MessageManager.RegisterListener(new Listener(MessageID.OnCharacterTapSleeping, gameObject, "ProcessTapMessage"));
        MessageManager.RegisterListener(new Listener(MessageID.OnItemBought, gameObject, "ProcessItemBought"));
        MessageManager.RegisterListener(new Listener(MessageID.ItemsGaugeToggle, gameObject, "ItemsGaugeOpened"));
        MessageManager.RegisterListener(new Listener(MessageID.OnConsumeItemDoAction, gameObject, "GameItemConsumed"));

        // UpdateSigns then broadcasts the restored set even if the daily check changed nothing.
        CheckDailyChallange();
        UpdateSigns();
    }

    public static SignPostManager Instance
    {
        // Casts the singleton base's stored instance, which gives null if that field holds a
        // different type.
        get { return mInstance as SignPostManager; }
        set { mInstance = value; }
    }
    #endregion

    public bool isEnabled(SignPostType type)
    {
        return enabledSigns.Contains(type);
    }

    #region events
    // Message manager Events
    public void OnTileUnlocked()
    {
        // Recounts unopened boxes when a sticker is received, which can turn the StoryBook sign on
        // or off.
        UpdateCompletePages();
    }

    public void OnNewDailyChallange()
    {
        // The add is guarded, so repeated calls leave a single entry. The broadcast happens either
        // way.
        if (!enabledSigns.Contains(SignPostType.DailyChallenge))
        {
            enabledSigns.Add(SignPostType.DailyChallenge);
            TogglePlayerPref(SignPostType.DailyChallenge, true);
        }
        UpdateSigns();
    }

    public void OnNewItemRewarded()
    {
        // Each unlocked item's type picks the sign: a Background item turns on MapButton and any
        // other type turns on ItemShop. Only ItemShop gets a pref write here. With an empty list,
        // only the broadcast runs.
        if (unlockedItems.Count > 0)
        {
            for (int i = 0; i < unlockedItems.Count; i++)
            {
                BaseItem bi = GameModule.Instance.GameItemDatabase.GetItem(unlockedItems[i].id);

                if (bi.itemType == BaseItem.ItemType.Background)
                {
                    if (!enabledSigns.Contains(SignPostType.MapButton))
                        enabledSigns.Add(SignPostType.MapButton);
                }
                else
                {
                    if (!enabledSigns.Contains(SignPostType.ItemShop))
                    {
                        enabledSigns.Add(SignPostType.ItemShop);
                        TogglePlayerPref(SignPostType.ItemShop, true);
                    }
                }
            }
        }
        UpdateSigns();
    }

    public void EnterDailyViaSettings()
    {
        // SetDailyAsSeen, which records today as seen, runs only if the sign was still on.
        // Otherwise nothing is saved or broadcast.
        if (enabledSigns.Contains(SignPostType.DailyChallenge))
        {
            enabledSigns.Remove(SignPostType.DailyChallenge);
            TogglePlayerPref(SignPostType.DailyChallenge, false);
            SetDailyAsSeen();
        }
    }

    public void OnScreenChanged(Message message)
    {
        // A screen change clears any gauge glow. The flag lets ProcessTapMessage start a new glow,
        // and ResetAllGauges zeroes the glow alpha on the active character screen.
        isAnimating = false;
        ResetAllGauges();

        ScreenType newType = (ScreenType)message.intMessageValue;
        // Book boxes and new mini-games are rechecked only when entering the character screen.
        if (newType == ScreenType.CharacterScreen)
        {
            UpdateCompletePages();
            CheckForNewGames();
        }

        // Re-derives ItemShop and MapButton from unlockedItems. When that list is empty, ItemShop
        // is switched off and its pref cleared, but MapButton is left as it is.
        OnNewItemRewarded();
        if (unlockedItems.Count == 0)
        {
            if (enabledSigns.Contains(SignPostType.ItemShop))
                enabledSigns.Remove(SignPostType.ItemShop);

            TogglePlayerPref(SignPostType.ItemShop, false);
        }
        UpdateSigns();
    }

    void UpdateCompletePages()
    {
        // Counts completed pages whose mystery box is still unopened. firstPageWithUnponedBox ends
        // as the highest such page, because each match overwrites it.
        unonpenedBoxes = 0;

        // ignore first page for unopened boxes
        for (int i = 1; i <= StoryBookDataManager.Instance.GetHighestPageNumber(); i++)
        {
            var existingProgress = StoryBookDataManager.Instance.GetPageProgress(i);

            if (existingProgress.IsComplete() && !existingProgress.openedMysteryBox)
            {
                unonpenedBoxes++;
                firstPageWithUnponedBox = i;
            }
        }

        // The sign follows changes in the count, not the count itself. E.g. a stored 2 and a new 3
        // turns StoryBook on, a new 1 turns it off, and an unchanged 2 leaves it alone. With no
        // stored count, nothing changes and the count becomes the baseline. Only the enabling
        // branch broadcasts, so a removal shows at the next UpdateSigns call.
        if (PlayerPrefs.HasKey(prefPrefix + "BOOKDATA_unopenedBoxes"))
        {
            var oldBoxes = PlayerPrefs.GetInt(prefPrefix + "BOOKDATA_unopenedBoxes");
            if ((unonpenedBoxes > oldBoxes) && (!enabledSigns.Contains(SignPostType.StoryBook)))
            {
                enabledSigns.Add(SignPostType.StoryBook);
                TogglePlayerPref(SignPostType.StoryBook, true);
                UpdateSigns();
            }

            if ((unonpenedBoxes < oldBoxes) && (enabledSigns.Contains(SignPostType.StoryBook)))
            {
                enabledSigns.Remove(SignPostType.StoryBook);
                TogglePlayerPref(SignPostType.StoryBook, false);
            }
        }

        // Written on every call so the next call compares against this count.
        PlayerPrefs.SetInt(prefPrefix + "BOOKDATA_unopenedBoxes", unonpenedBoxes);
    }
    #endregion

    #region Update and save methods
    void UpdateSigns()
    {
        // Broadcasts with no payload. Listeners re-query isEnabled themselves.
        Message m = new Message(gameObject, MessageID.OnSignPostChange);
        MessageManager.SendToListeners(m);
    }

    void TogglePlayerPref(SignPostType type, bool flag)
    {
        // Stores 1 or 0 under prefPrefix plus the enum name, the form RestoreFromPlayerPrefs
        // reads. It never deletes the key.
        if (!flag)
            PlayerPrefs.SetInt(prefPrefix + type.ToString(), 0);
        else
            PlayerPrefs.SetInt(prefPrefix + type.ToString(), 1);
    }

    void RestoreFromPlayerPrefs()
    {
        // A type is added only if its key exists with value 1. A value of 0 or a missing key
        // leaves it off.
        foreach (var name in System.Enum.GetValues(typeof(SignPostType)))
        {
            if (PlayerPrefs.HasKey(prefPrefix + name.ToString()) && PlayerPrefs.GetInt(prefPrefix + name.ToString()) == 1)
            {
                enabledSigns.Add((SignPostType)name);
            }
        }
        // Unlocked items are stored as one string of id_VendorType entries, each followed by a
        // comma, as SaveUnlockedToPrefs writes them. "12_WishShop," splits into "12_WishShop" and
        // a trailing empty piece, which is skipped. The vendor name is parsed ignoring case.
        if (PlayerPrefs.HasKey(prefPrefix + "_ITEM"))
        {
            string list = PlayerPrefs.GetString(prefPrefix + "_ITEM");
            var split = list.Split(new char[] { ',' });
            foreach (var s in split)
            {
                if (s == string.Empty)
                    continue;

                var seconSplit = s.Split(new char[] { '_' });
                var id = int.Parse(seconSplit[0]);
                VendorType type = (VendorType)System.Enum.Parse(typeof(VendorType), seconSplit[1], true);

                UnlockeditemData data = new UnlockeditemData(id, type);
                unlockedItems.Add(data);
            }
        }
    }

    void CheckDailyChallange()
    {
        // Once today's daily reward has been received, the sign counts as seen and nothing else is
        // checked or saved.
        if (DailyRewardManager.Instance.HasReceivedTodaysReward())
        {
            hasShowDailyQuestSign = true;
            return;
        }
        if (PlayerPrefs.HasKey(prefPrefix + SignPostType.DailyChallenge + "_HAS_SHOW"))
        {
            hasShowDailyQuestSign = Convert.ToBoolean(PlayerPrefs.GetInt(prefPrefix + SignPostType.DailyChallenge + "_HAS_SHOW"));
        }
        // A seen flag counts only for the day it was stored. The day is kept as the string form of
        // DateTime.Today, and any other string, such as yesterday's, clears both the flag and its
        // pref so the sign returns.
        if (hasShowDailyQuestSign && PlayerPrefs.HasKey(prefPrefix + SignPostType.DailyChallenge + "DAY"))
        {
            string day = PlayerPrefs.GetString(prefPrefix + SignPostType.DailyChallenge + "DAY");
            if (day != DateTime.Today.ToString())
            {
                hasShowDailyQuestSign = false;
                PlayerPrefs.SetInt(prefPrefix + SignPostType.DailyChallenge + "_HAS_SHOW", 0);
            }
        }
        if (!hasShowDailyQuestSign)
        {
            // Adds DailyChallenge to enabledSigns and broadcasts a change.
            OnNewDailyChallange();
        }
    }

    void SetDailyAsSeen()
    {
        // Stores the seen flag and today's date string, the pair CheckDailyChallange reads on the
        // next start. It then turns the sign off and broadcasts. It also runs on
        // OnTimedQuestComplete.
        hasShowDailyQuestSign = true;
        PlayerPrefs.SetInt(prefPrefix + SignPostType.DailyChallenge + "_HAS_SHOW", 1);
        PlayerPrefs.SetString(prefPrefix + SignPostType.DailyChallenge + "DAY", DateTime.Today.ToString());

        if (enabledSigns.Contains(SignPostType.DailyChallenge))
        {
            enabledSigns.Remove(SignPostType.DailyChallenge);
            TogglePlayerPref(SignPostType.DailyChallenge, false);
        }

        UpdateSigns();
    }
    #endregion

    #region Vendor Item List

    /// <summary>
    /// Pair of item id and vendor that RestoreFromPlayerPrefs and SaveUnlockedToPrefs convert to
    /// and from the "id_VendorType" text form.
    /// </summary>
    [System.Serializable]
    public class UnlockeditemData
    {
        public int id;
        public VendorType vendorType;

        public UnlockeditemData(int ID, VendorType vtype)
        {
            id = ID;
            vendorType = vtype;
        }
    }

    /// <summary>
    /// Pending new unlocks. Entries are removed when IsItemNewUnlock finds them, when the items
    /// gauge opens (mini-games) and in StopSignPostingMap (backgrounds).
    /// </summary>
    public List<UnlockeditemData> unlockedItems = new List<UnlockeditemData>();

    /// <summary>
    /// Appends each item by id16 without checking for duplicates, then saves the whole list. Signs
    /// are not updated here; OnNewItemRewarded derives them later.
    /// </summary>
    public void SetNewUnlockedItems(List<BaseItem> list)
    {
        foreach (BaseItem bi in list)
        {
            unlockedItems.Add(new UnlockeditemData(bi.id16, bi.vendorType));
        }
        SaveUnlockedToPrefs();
    }

    public List<UnlockeditemData> GetUnlockedItems()
    {
        // Returns the live list, so a caller's changes affect this manager but are not saved until
        // SaveUnlockedToPrefs runs.
        return unlockedItems;
    }

    /// <summary>
    /// This will remove the item if it exists in the list.
    /// Once removed the player pref is updated to reflect this.
    /// </summary>
    /// <param name="item">the queried item</param>
    /// <returns>true if exists, false if not</returns>
    public bool IsItemNewUnlock(BaseItem item)
    {
        bool exists = false;
        UnlockeditemData queried = null;

        // Matches on id only, so the first entry with that id is removed whatever its vendor type.
        foreach (var i in unlockedItems)
        {
            if (i.id == item.id16)
            {
                exists = true;
                queried = i;
                break;
            }
        }
        if (queried != null)
        {
            unlockedItems.Remove(queried);
            SaveUnlockedToPrefs();
        }
        return exists;
    }

    public bool VendorHasNewUnlock(VendorType type)
    {
        // WishShop never reports a new unlock, even when entries for it are listed.
        if (type == VendorType.WishShop)
            return false;
        foreach (var v in unlockedItems)
        {
            if (v.vendorType == type)
                return true;
        }
        return false;
    }

    public void SaveUnlockedToPrefs()
    {
        // An empty list deletes the key instead of storing an empty string, so
        // RestoreFromPlayerPrefs finds nothing to load.
        if (unlockedItems.Count == 0)
        {
            PlayerPrefs.DeleteKey(prefPrefix + "_ITEM");
            return;
        }
        string temp = string.Empty;

        // E.g. ids 3 and 8 give "3_WishShop,8_WishShop,". The pref is rewritten after each entry
        // and ends up holding the full string.
        foreach (var v in unlockedItems)
        {
            temp += v.id.ToString() + "_" + v.vendorType.ToString() + ",";
            PlayerPrefs.SetString(prefPrefix + "_ITEM", temp);
        }
    }
    #endregion

    #region Gauge Tweens

    private void ProcessTapMessage(Message msg)
    {
        // Taps are ignored while a glow plays and when off the character screen. isAnimating is
        // set before the switch, so the sleeping tap, which has no gauge, must clear it again in
        // the default case.
        if (isAnimating)
            return;

        if (ScreenManager.Instance != null)
        {
            if (ScreenManager.Instance.ActiveScreen._ScreenType == ScreenType.CharacterScreen)
            {
                isAnimating = true;
            }
            else
                return;
        }
        else
            return;
        switch (msg.ID)
        {
            // A hungry tap glows gauge button 0 and a tired tap glows button 3. Each button needs
            // a child named RedGlowSignPosting.
            case MessageID.OncharacterTapHungry:
                currentTweenGauge = ScreenManager.Instance.ActiveScreen.GetComponent<CharacterScreen>().GaugeButtons[0].transform.Find("RedGlowSignPosting").gameObject;
                break;
            case MessageID.OnCharacterTapTired:
                currentTweenGauge = ScreenManager.Instance.ActiveScreen.GetComponent<CharacterScreen>().GaugeButtons[3].transform.Find("RedGlowSignPosting").gameObject;
                break;
            default:
                isAnimating = false;
                return;
        }

        // Stopping by name first restarts the glow if one is still running.
        StopCoroutine("TweenGauge");
        StartCoroutine("TweenGauge");
    }

    /// <summary>
    /// Sets the glow sprite's alpha to 0 on every gauge button of the active character screen. Any
    /// other screen, null buttons and buttons without a glow child are skipped.
    /// </summary>
    void ResetAllGauges()
    {
        if (ScreenManager.Instance != null)
        {
            var bScreenBase = ScreenManager.Instance.ActiveScreen;
            if (bScreenBase != null && bScreenBase._ScreenType == ScreenType.CharacterScreen)
            {
                var bCharacterScreen = bScreenBase as CharacterScreen;
                if (bCharacterScreen == null)
                {
                    WelteTix.DebugLog.Warning("Unexpected screen", WelteTix.DebugType.UI);
                    return;
                }


                foreach (var bGaugeButton in bCharacterScreen.GaugeButtons)
                {
                    if (bGaugeButton != null)
                    {
                        var bRedGlowSignPosting = bGaugeButton.transform.Find("RedGlowSignPosting");
                        if (bRedGlowSignPosting != null)
                        {
                            var bRedGlowSignPostingUISprite = bRedGlowSignPosting.GetComponent<UISprite>();
                            bRedGlowSignPostingUISprite.alpha = 0;
                        }
                    }
                }
            }
        }
    }

    IEnumerator TweenGauge()
    {
        // A leftover TweenAlpha from an earlier glow is destroyed, so each run starts on a fresh
        // component with the gaugeGlowTween template settings. After 2.2 seconds the tween is
        // disabled and all glows are hidden.
        if (currentTweenGauge != null)
        {
            TweenAlpha oldTween;
            if (oldTween = currentTweenGauge.GetComponent<TweenAlpha>())
                Destroy(oldTween);

            TweenAlpha tweenScale = currentTweenGauge.AddComponent<TweenAlpha>();
            isAnimating = true;
            SetTweenAlphaSettings(ref tweenScale, SignPostTweenType.gaugeGlowTweenAlpha);
            tweenScale.enabled = true;
            tweenScale.PlayForward();
            yield return new WaitForSeconds(2.2f);
            tweenScale.enabled = false;
            isAnimating = false;
            ResetAllGauges();
        }
    }

    #endregion

    #region Manage Tweens
    [Header("Default Bounce")]
    public TweenScale defaultTweenScale;

    [Header("Gauge Tween")]
    public GameObject currentTweenGauge;
    public bool isAnimating;

    /// <summary>
    /// Copies style, from, to, curve and duration from the template picked by tweenType onto the
    /// caller's tween. The template object must carry a component of the same type.
    /// </summary>
    public void SetTweenScaleSettings(ref TweenScale tween, SignPostTweenType tweenType)
    {
        TweenScale preTween = GetTweenFromAvaiable<TweenScale>(tweenType);

        tween.style = preTween.style;
        tween.from = preTween.from;
        tween.to = preTween.to;
        tween.animationCurve = preTween.animationCurve;
        tween.duration = preTween.duration;
    }

    public void SetTweenAlphaSettings(ref TweenAlpha tween, SignPostTweenType tweenType)
    {
        TweenAlpha preTween = GetTweenFromAvaiable<TweenAlpha>(tweenType);

        tween.style = preTween.style;
        tween.from = preTween.from;
        tween.to = preTween.to;
        tween.animationCurve = preTween.animationCurve;
        tween.duration = preTween.duration;
    }

    /// <summary>
    /// Maps each tween type to its template GameObject from the inspector fields below and returns
    /// that object's component of type T. An unmapped value logs an error and returns null.
    /// </summary>
    T GetTweenFromAvaiable<T>(SignPostTweenType tweenType) where T : MonoBehaviour
    {
        switch (tweenType)
        {
            case SignPostTweenType.defaultTweenScale:
                return defaultSignPostTween.GetComponent<T>();
            case SignPostTweenType.dailyChallangeTweenScale:
                return dailyChallangeTween.GetComponent<T>();
            case SignPostTweenType.gaugeTweenScale:
                return gaugeTween.GetComponent<T>();
            case SignPostTweenType.bookTweenScale:
                return bookTween.GetComponent<T>();
            case SignPostTweenType.chestTweenScale:
                return chestTween.GetComponent<T>();
            case SignPostTweenType.gaugeGlowTweenAlpha:
                return gaugeGlowTween.GetComponent<T>();
            case SignPostTweenType.vendorScreenTweenScale:
                return vendorScreenTween.GetComponent<T>();
            default:
                WelteTix.DebugLog.Error("Tween type not assigned to any Game Object", WelteTix.DebugType.General);
                return null;
        }
    }
    #endregion

    #region Pre Defined Tweens
    /// <summary>
    /// Template objects whose tween components hold the settings copied onto live tweens. Each must
    /// carry the component type requested for its SignPostTweenType.
    /// </summary>
    [Header("Pre Defined Tweens")]

    public GameObject defaultSignPostTween;
    public GameObject gaugeTween;
    public GameObject dailyChallangeTween;
    public GameObject bookTween;
    public GameObject chestTween;
    public GameObject gaugeGlowTween;
    public GameObject vendorScreenTween;
    #endregion
    #region Sign Posting Checks

    /// <summary>
    /// Both values are filled by UpdateCompletePages.
    /// </summary>
    [Header("Book Data")]
    public int unonpenedBoxes;
    public int firstPageWithUnponedBox;

    /// <summary>
    /// True once today's daily challenge sign has been seen. CheckDailyChallange sets it from
    /// prefs, and SetDailyAsSeen sets it directly.
    /// </summary>
    private bool hasShowDailyQuestSign;

    private void ProcessItemBought(Message m)
    {
    }

    /// <summary>
    /// Opening the items gauge clears mini-game entries from unlockedItems. The removal is not
    /// written to prefs here; it is saved at the next SaveUnlockedToPrefs call.
    /// </summary>
    private void ItemsGaugeOpened()
    {
        RemoveMinigamesFromList();
        UpdateSigns();
    }

    private void RemoveMinigamesFromList()
    {
        // Each entry is looked up in the game item database to read its item type.
        unlockedItems.RemoveAll(item =>
                                GameModule.Instance.GameItemDatabase.GetItem(item.id).itemType ==
                                BaseItem.ItemType.MiniGameObjects);
    }

    private void EnableChestSign()
    {
        if (!enabledSigns.Contains(SignPostType.Chest))
            enabledSigns.Add(SignPostType.Chest);
    }

    private void DisableChestSign()
    {
        if (enabledSigns.Contains(SignPostType.Chest))
            enabledSigns.Remove(SignPostType.Chest);
    }

    /// <summary>
    /// Turns Chest on if the first item of any mini-game stack has never been used, and off
    /// otherwise. A used stack seen before a new one turns it off, then the new one turns it back
    /// on and ends the loop. With no stacks the sign stays as it was. Neither path broadcasts or
    /// writes prefs.
    /// </summary>
    private void CheckForNewGames()
    {
        var items = Player.Instance.gameItems.GetItemList(BaseItem.ItemType.MiniGameObjects);

        var gameItemsStacks = items.gameItemStacks;

        foreach (var kvp in gameItemsStacks)
        {
            var gis = kvp.Value;

            var g = gis.items[0];
            if (Player.Instance.GetNumTimesItemUsed(g.baseItem.id16) == 0)
            {
                EnableChestSign();
                break;
            }
            //Found no brand new items, disable sign
            DisableChestSign();
        }
    }

    private void GameItemConsumed(Message m)
    {
        CheckForNewGames();
    }

    #endregion

    public bool IsSignpostingBook()
    {
        if (enabledSigns.Contains(SignPostType.StoryBook))
        {
            return true;
        }
        return false;
    }

    public void StopSignPostingMap()
    {
        // Removes every Background entry, stepping i back after each RemoveAt so the entry shifted
        // into that index is not skipped. MapButton is switched off only if at least one such
        // entry existed, and no broadcast follows.
        for (int i = 0; i < unlockedItems.Count; i++)
        {
            BaseItem bi = GameModule.Instance.GameItemDatabase.GetItem(unlockedItems[i].id);

            if (bi.itemType == BaseItem.ItemType.Background)
            {
                if (enabledSigns.Contains(SignPostType.MapButton))
                    enabledSigns.Remove(SignPostType.MapButton);
                unlockedItems.RemoveAt(i);
                i--;
            }
        }
        SaveUnlockedToPrefs();
    }

    public bool IsSignPostingMap()
    {
        return enabledSigns.Contains(SignPostType.MapButton);
    }
}
