/*
 * Keeps one persistent UI root that builds an inactive instance of every screen prefab, stores it
 * in a slot indexed by its ScreenType, and switches between them in two phases. SetActiveScreen
 * starts the switch and asks the outgoing screen to transition out. OnTransitionOutComplete swaps
 * in the pending screen, and OnTransitionInComplete clears the transition flag that blocks further
 * switches. SetScreen pushes the outgoing screen's type and setup state onto a history stack so
 * SetPreviousScreen can return to it. Overlay dialogs are created as children of the root, and
 * queued ones appear one at a time, only on the character screen. Message listeners registered in
 * Awake turn ad rewards, sticker unlocks and promotions into overlays or flags.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using WelteTix;
using Spine.Unity;

/// <summary>
/// Screen manager.
/// Manages all the different screens that are in the game.
/// eg. Debug Screen, Quest Screen, Character Screen
/// </summary>
public class ScreenManager : Singleton<ScreenManager>
{
    /// <summary>
    /// During a transition this still refers to the outgoing screen until OnTransitionOutComplete
    /// replaces it with transtionInScreen.
    /// </summary>
    public ScreenBase _ActiveScreen;
    public UITexture _AdvertTexture;
    GameObject environment;
    /// <summary>
    /// Slot i holds the screen whose _ScreenType casts to i; Awake's check loop assumes the same
    /// size of 16.
    /// </summary>
    ScreenBase[] screens = new ScreenBase[16];
    /// <summary>
    /// Each prefab must carry ScreenBase and UIWidget components, because Awake uses both without
    /// checking for null.
    /// </summary>
    public GameObject[] screenPrefabs = new GameObject[16];

    public GameObject dragDropPanelPrefab;
    GameObject dragDropPanel;

    public GameObject _WorkingIcon;
    public UILabel _WorkingLabel;

    public GameObject PromptIAPPrefab;
    public GameObject RevealTilePrefab;
    public GameObject InfoOverlayPrefab;
    public GameObject TutorialGuideOverlayPrefab;
    public GameObject WatchVideoPromptPrefab;
    public GameObject CurrencyAwardedPrompt;
    public MessageBoxBase switchToCloudSaveDialogPrefab;
    public GameObject SuperDealDialogPrefab;
    public GameObject GemSaveDialogPrefab;
    public GameObject BoosterPackSpecialDialogPrefab;
    /// <summary>
    /// Holds the instance most recently made by ShowOverlay; HideOverlay clears it only when asked
    /// to close that same instance.
    /// </summary>
    private GameObject ActiveOverlay;

    [Header("Rate App Modal")]
    public GameObject rateAppModal;

    /// <summary>
    /// Stores prefabs, not instances; an entry is instantiated only when it is dequeued.
    /// </summary>
    Queue<UnityEngine.GameObject> OverlayQueue = new Queue<UnityEngine.GameObject>(); 

    public ScreenManager()
    {
    }
	
	/// <summary>
	/// Hides the base Instance so callers get a ScreenManager without casting; it reads and writes
	/// the same shared field.
	/// </summary>
	public static new ScreenManager Instance
	{
		get { return (ScreenManager) Singleton<ScreenManager>.mInstance; }
		set { Singleton<ScreenManager>.mInstance = value; }
	}

    public ScreenBase ActiveScreen { get { return _ActiveScreen; } }
    /// <summary>
    /// Looks up the background object by name on first use and caches it; if the search finds
    /// nothing, the next access searches again.
    /// </summary>
    public GameObject Environment
    {
        get
        {
            if (environment == null)
            {
                environment = GameObject.Find("Shrek_BG");
            }
            return environment;
        }
    }

    public GameObject DragDropPanel
    {
        get { return dragDropPanel; }
    }

    /// <summary>
    /// Does nothing outside debug builds, so release builds never change the label or icon.
    /// </summary>
    public void SetWorkingIcon(bool enable, string message)
    {
        if (Debug.isDebugBuild)
        {
            _WorkingLabel.text = message;
            NGUITools.SetActive(_WorkingLabel.gameObject, enable);
            NGUITools.SetActive(_WorkingIcon.gameObject, enable);
        }
    }
	
	void Awake()
	{
        // keep alive between all scenes
		DontDestroyOnLoad(this.transform.gameObject);

        // always keep the screen from sleeping
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // prefabs attached to the Ui Root are destroyed
        while (transform.childCount > 0)
        {
            Transform t = transform.GetChild(0);
            // Destroy only takes effect at the end of the frame, so the child is detached first to
            // lower childCount; otherwise GetChild(0) would return the same child forever and the
            // loop would never end.
            t.parent = null;
            Destroy(t.gameObject);
        }

        // instantiate the screens
        foreach (GameObject go in screenPrefabs)
        {
            // The prefab is switched off before cloning so the clone starts inactive and its
            // components don't wake up yet; the prefab's own active flag is then restored.
            bool prefabActive = go.activeSelf;
            if (prefabActive)
            {
                DebugLog.Warning("Screen prefab is already active, disabling now, this will modify the prefab object", DebugType.UI);

                NGUITools.SetActive(go, false);
            }
            
            GameObject child = NGUITools.AddChild(this.gameObject, go);

            if (prefabActive != go.activeSelf)
            {
                NGUITools.SetActive(go, prefabActive);
            }

            NGUITools.SetActive(child, false);

            ScreenBase screenComponent = child.GetComponent<ScreenBase>();
            // A later prefab with the same _ScreenType overwrites the earlier slot, and a type
            // value of 16 or more throws.
            screens[(int)screenComponent._ScreenType] = screenComponent;

            UIWidget widget = child.GetComponent<UIWidget>();
            widget.SetAnchor(this.transform);
        }

        // This only logs the missing types; their slots stay null.
        for(int i = 0; i < 16; ++i)
        {
            ScreenType screen = (ScreenType)i;

            if (screens[i] == null)
            {
                Debug.LogError("Missing screen, prefab not added to Screen Manager: " + screen.ToString());
            }
        }

        // With every screen hidden and _ActiveScreen still null, the loading screen is shown at
        // once without a transition out. isTransitioningScreen still stays set until that screen
        // reports OnTransitionInComplete.
        SetAllInactive();
        SetLoadingScreen();

        dragDropPanel = NGUITools.AddChild(this.gameObject, dragDropPanelPrefab);
        // Each listener names the method on this object that handles the message, so the string
        // must stay in step with the method name.
        MessageManager.RegisterListener(new Listener(MessageID.DidReceiveGemAdReward, gameObject, "ProcessGemAwared"));
        MessageManager.RegisterListener(new Listener(MessageID.DidReceiveGoldAdReward, gameObject, "ProcessGoldAwared"));
        MessageManager.RegisterListener(new Listener(MessageID.OnPlayerReceivedSticker, gameObject, "ProcessStickerUnlock"));
        MessageManager.RegisterListener(new Listener(MessageID.OnShowDonkeySuperDeal, gameObject, "ShowSuperDealDialog"));
        MessageManager.RegisterListener(new Listener(MessageID.OnShowItemSaveSpecial, gameObject, "ShowGemSaveDialog"));
        MessageManager.RegisterListener(new Listener(MessageID.OnShowBoosterPackSpecial, gameObject, "ShowBoosterPackSpecialDialog"));
	}

    // set all screens to be inactive, used when a new screen has been selected
    // to transition towards
    void SetAllInactive()
    {
        foreach(ScreenBase baseScreen in screens)
        {
            if (baseScreen != null)
            {
                NGUITools.SetActive(baseScreen.gameObject, false);
            }
        }
    }

    void Start()
    {
        // warm up all the screens so they are ready for use
        foreach(ScreenBase baseScreen in screens)
        {
            baseScreen.WarmUp();
        }
    }

    void Update()
    {
        // Runs at most one queued screen change per frame, and only when no transition is in
        // progress.
        if(!isTransitioningScreen)
        {
            if(setActiveScreenQueue.Count > 0)
            {
                ChangeScreenData data = setActiveScreenQueue.Dequeue();
                SetActiveScreen(data);
            }
        }
    }

    public void SetCharacterScreen()
    {
        SetScreen(ScreenType.CharacterScreen);
    }

    public void SetDailyRewardScreen()
    {
        SetScreen(ScreenType.DailyRewardScreen);
    }

    public void SetMinigameScreen()
    {
        SetScreen(ScreenType.MiniGameScreen);
    }

    public void SetStoreScreen()
    {
        SetScreen(ScreenType.StoreScreen);
    }

    public void SetStoreScreen(VendorType vendor)
    {
        Debug.Log("SetStoreScreen " + vendor);
        // The vendor's integer value becomes the setup data, so the store is opened for that
        // vendor. The store screen is also exempt from the same-screen check in SetActiveScreen,
        // so it can be opened again.
        SetScreen(ScreenType.StoreScreen, (int)vendor);
    }

    public void SetLoadingScreen()
    {
        SetScreen(ScreenType.LoadingScreen);
    }

    public void SetDebugScreen()
    {
        SetScreen(ScreenType.DebugScreen);
    }

    public void SetBookScreen()
    {
        SetScreen(ScreenType.BookScreen);
    }

    public void SetLevelUpScreen()
    {
        SetScreen(ScreenType.LevelUpScreen);
    }

    public void SetScreen(ScreenType screen, int data = 0, bool addToHistory = true)
    {
        // Data is wrapped in a plain ScreenState. When addToHistory is false the history push is
        // skipped, so SetPreviousScreen will not come back to the screen being left.
        ScreenState screenState = new ScreenState(data);
        ChangeScreenData changeScreenData = new ChangeScreenData(screen, screenState);
        if (!addToHistory)
        {
            SetActiveScreen(changeScreenData);
            return;
        }
        SetScreen(changeScreenData);
    }

    public void SetScreen(ChangeScreenData changeScreenData)
    {
        // The outgoing screen is captured before the change because SetActiveScreen may reassign
        // _ActiveScreen at once when no screen was active. The capture is pushed only if the
        // change is accepted.
        ChangeScreenData prevScreenData = null;
        if(ActiveScreen != null)
        {
            prevScreenData = new ChangeScreenData(ActiveScreen._ScreenType, ActiveScreen.GetSetupState());
        }

        if(SetActiveScreen(changeScreenData))
        {
            if(prevScreenData != null)
            {
                // Do not put store or minigame screens onto history stack
                if (prevScreenData.screen == ScreenType.CharacterMiniGameScreen || prevScreenData.screen == ScreenType.MiniGameScreen)
                {
                    return;
                }

                screenHistory.Push(prevScreenData);
            }
        }
    }

    public ScreenType CurrentScreen
    {
        // Reads _ActiveScreen without a null check, so there must already be an active screen.
        get { return _ActiveScreen._ScreenType; }
    }

    Queue<ChangeScreenData> setActiveScreenQueue = new Queue<ChangeScreenData>();

    /// <summary>
    /// Returns true only when a change has started. It returns false for the debug screen on a
    /// non-debug device, for the same screen with the same setup data (store excepted), for an
    /// empty slot, or while a transition started under a second ago.
    /// </summary>
    bool SetActiveScreen(ChangeScreenData changeScreenData)
    {
        ScreenBase screen = screens[(int)changeScreenData.screen];
        int setupData = changeScreenData.setupData;

        // check that it's not a debug screen and we're attempting to show it
        if(!GameModule.DebugBuild && 
           SystemModule.Instance != null &&
           !SystemModule.Instance.IsDebugDevice &&
           screen._ScreenType == ScreenType.DebugScreen)
        {
            return false;
        }

        // check that we're trying to set the screen that we're already on
        if(_ActiveScreen == screen && 
            _ActiveScreen.setupData == setupData &&
            screen._ScreenType != ScreenType.StoreScreen)
        {
            return false;
        }

        if (screen == null)
        {
            Debug.LogError("attempting to set a null screen");
            return false;
        }

        // The one-second window stops a transition that never finishes from blocking screens for
        // good. For example, with a transition started at t=9.5, a request at 10.2 is skipped and
        // one at 10.6 goes ahead.
        if ( isTransitioningScreen && Time.time < transitionStartTime + 1.0f ) {
            Debug.Log("Already transitioning to another screen, skipping");
            return false;
        }

        isTransitioningScreen = true;
        transitionStartTime = Time.time;

        if(MetricsManager.Instance != null)
        {
            Dictionary<string, string> analyticsMetrics = new Dictionary<string, string>();
            analyticsMetrics.Add("Screen", screen._ScreenType.ToString());
            analyticsMetrics.Add("ScreenSetupData", setupData.ToString());
            MetricsManager.Instance.TrackEvent(MetricsManager.TrackingEvent.ChangeScreen, analyticsMetrics);
        }
		
		// don't show the character when the new and current screen both don't
		// have one (eg. the store screen where a new character is shown)

		showCharacterDuringTransition = _ActiveScreen != null && _ActiveScreen._HasCharacter  || screen._HasCharacter;
		// The target gets its setup data and state before any transition callback, so its
		// OnTransitionIn can already use them.
		screen.setupData = setupData;
        screen.screenState = changeScreenData.screenState;

		// destroy any prompt tooltips
		UITooltip.Show(null);
		
		// Destroy any dragged icon.
		UICursor.Clear();

        // Because && binds tighter than ||, the character stays visible if either the outgoing or
        // the incoming screen has one. For example, going from a character screen to one without a
        // character gives true.
        ShowCharacter(showCharacterDuringTransition);

        if (_ActiveScreen != null)
        {
            // The outgoing screen is expected to call OnTransitionOutComplete when it finishes,
            // which then brings in this pending screen.
            transtionInScreen = screen;
            _ActiveScreen.OnTransitionOut();
        }
        else
        {
            // The first screen shown has nothing to transition out, so it is activated and told to
            // transition in at once.
            _ActiveScreen = screen;
            NGUITools.SetActive(_ActiveScreen.gameObject, true);
            _ActiveScreen.OnTransitionIn();
        }
        
        // Save when changing screens
        MessageManager.SendToListeners(new Message(this.gameObject, MessageID.SoftSave, string.Empty));
		
        // Every accepted change also sends a SoftSave message.
        return true;
    }

    ScreenHistory screenHistory = new ScreenHistory();
    public void SetPreviousScreen()
    {
        // Goes through SetActiveScreen directly, so going back never pushes the current screen.
        // The popped entry is gone even if the change is then rejected, for example during a
        // transition.
        if(screenHistory.HasData())
        {
            SetActiveScreen(screenHistory.Pop());
        }
        else
        {
            DebugLog.Warning("No Screen in the history! Falling back to CharacterScreen", DebugType.General);
            SetCharacterScreen();
        }
    }
    
    ScreenBase transtionInScreen;

    public void OnTransitionOutComplete()
    {
        // The old screen is hidden before the swap so two screens are never active together. Music
        // and adverts are set afterwards because both read the new _ActiveScreen.
        NGUITools.SetActive(ActiveScreen.gameObject, false);

        _ActiveScreen = transtionInScreen;

        NGUITools.SetActive(ActiveScreen.gameObject, true);

        ShowCharacter(showCharacterDuringTransition);

        _ActiveScreen.OnTransitionIn();
        
        PlayBackgroundMusic();

        SetAdvertsActive(_ActiveScreen._HasAdvertising);

        // Listeners receive the new screen type as an integer.
        MessageManager.SendToListeners(new Message(this.gameObject, MessageID.OnScreenChanged, (int)_ActiveScreen._ScreenType));
    }

    /// <summary>
    /// Set in SetActiveScreen and reused in OnTransitionOutComplete so both halves of a transition
    /// show the character the same way.
    /// </summary>
    bool showCharacterDuringTransition = true;

    float transitionStartTime = 0f;
    /// <summary>
    /// Set in SetActiveScreen and cleared only in OnTransitionInComplete. It holds back both the
    /// Update queue and ShowAllQueuedOverlays.
    /// </summary>
    bool isTransitioningScreen = false;

    public void OnTransitionInComplete()
    {
        isTransitioningScreen = false;

        // Once the transition is over, visibility follows only the new screen's own flag.
        ShowCharacter(_ActiveScreen._HasCharacter);
    }

    /// <summary>
    /// Shows or hides the background and the current character together. Voice and sound effects
    /// are stopped whenever hiding is asked for, even if there is no character.
    /// </summary>
    void ShowCharacter(bool showCharacter)
    {
        if(GameModule.Instance == null)
        {
            // when changing resolutions (which happens quiet early at the moment)
            // no GameModule exists to get the current character or UI
            return;
        }

        Character currentChar = GameModule.Instance.CurrentCharacter;
        if (currentChar != null)
        {
            if (Environment != null)
            {
                NGUITools.SetActive(Environment, showCharacter);
            }

            NGUITools.SetActiveSelf(currentChar.gameObject, showCharacter);
        }
        
        if(!showCharacter)
        {
            SoundManager.Instance.StopVOAndSFX(true);
        }
    }

    public void PlayBackgroundMusic()
    {
        // During a tutorial, tutorial music takes priority. Failing that, the screen's music plays
        // only if it is not null. Outside a tutorial, the screen's music is passed on even when
        // null.
        if(TutorialManager.Instance != null && TutorialManager.Instance.IsPlayingTutorial)
        {
            if(TutorialManager.Instance.PlayTutorialMusic)
            {
                SoundManager.Instance.PlayMusic( TutorialManager.Instance.TutorialMusic, true );
            }
            else if( _ActiveScreen.GetBackgroundMusic() != null )
            {
                SoundManager.Instance.PlayMusic( _ActiveScreen.GetBackgroundMusic(), _ActiveScreen.loopBackgroundMusic );
            }
        }
        else
        {
            SoundManager.Instance.PlayMusic( _ActiveScreen.GetBackgroundMusic(), _ActiveScreen.loopBackgroundMusic );
        }
    }

    public void TutorialDisplayUI(TutorialDisplayUI displayUI)
    {
        ActiveScreen.SetTutorialState(displayUI);    
    }

    [Space(20f)]
    public CurrencyTypes LastPromptIAPOverlayPurchaseCostType;
    public void ShowPromptIAPOverlay( CurrencyTypes currency = CurrencyTypes.Gold ) {
        // Stored in a public field before the prompt is created, so the value is already set when
        // the new instance starts.
        LastPromptIAPOverlayPurchaseCostType = currency;
        // ShowOverlay does not check for an overlay already open; any earlier instance stays in
        // the hierarchy and ActiveOverlay moves to the new one.
        ShowOverlay(PromptIAPPrefab);

        MessageManager.SendToListeners(new Message(this.gameObject, MessageID.ShowUIOverlay));
    }

    private InfoOverlay mInfoOverlay;
    /// <summary>
    /// Reuses a single cached overlay. The first call creates it and resets its position to zero
    /// and scale to one. If the prefab has no InfoOverlay, nothing is shown and the next call
    /// creates another instance.
    /// </summary>
    public void ShowInfoOverlay(string translationKey, bool blockInteraction, UIWidget.Pivot placement)
    {
        if (mInfoOverlay != null)
        {
            mInfoOverlay.Show(translationKey, blockInteraction, placement);
        }
        else
        {
            GameObject instantiatedFromPrefab = NGUITools.AddChild(this.gameObject, InfoOverlayPrefab);
            instantiatedFromPrefab.transform.position = Vector3.zero;
            instantiatedFromPrefab.transform.localScale = Vector3.one;

            mInfoOverlay = instantiatedFromPrefab.GetComponent<InfoOverlay>();
            if (mInfoOverlay != null)
            {
                mInfoOverlay.Show(translationKey, blockInteraction, placement);
            }
        }
    }

    public void HideTutorialInfoOverlay(bool skipDelay = false)
    {
        if (mInfoOverlay != null)
        {
            mInfoOverlay.Hide(skipDelay);
        }
    }

    public void DestroyInfoOverlay()
    {
        if (mInfoOverlay != null)
        {
            Destroy(mInfoOverlay.gameObject);
        }
        // Cleared even when already null, so the next Show call always builds a fresh instance.
        mInfoOverlay = null;
    }

    private TutorialGuideOverlay mTutorialGuideOverlay;
    /// <summary>
    /// Follows the same create-once pattern as ShowInfoOverlay, but calls the component without a
    /// null check.
    /// </summary>
    public void ShowTutorialGuideOverlay(Vector3 worldPostion, UIWidget.Pivot orientation, HandAnimationType animationType, int delay = 0, Vector3 tweenTargetWorldPos = default(Vector3))
    {
        if (mTutorialGuideOverlay != null)
        {
            mTutorialGuideOverlay.ShowPointingHand(worldPostion, orientation, animationType, delay, tweenTargetWorldPos);
        }
        else
        {
            GameObject instantiatedFromPrefab = NGUITools.AddChild(this.gameObject, TutorialGuideOverlayPrefab);
            instantiatedFromPrefab.transform.position = Vector3.zero;
            instantiatedFromPrefab.transform.localScale = Vector3.one;

            mTutorialGuideOverlay = instantiatedFromPrefab.GetComponent<TutorialGuideOverlay>();
            mTutorialGuideOverlay.ShowPointingHand(worldPostion, orientation, animationType, delay, tweenTargetWorldPos);
        }
    }

    public void HideTutorialGuideOverlay(bool skipDelay = false)
    {
        if (mTutorialGuideOverlay != null)
        {
            mTutorialGuideOverlay.Hide(skipDelay);
        }
    }

    public void DestroyTutorialGuideOverlay()
    {
        if (mTutorialGuideOverlay != null)
        {
            Destroy(mTutorialGuideOverlay.gameObject);
        }
        mTutorialGuideOverlay = null;
    }

    public void ShowRevealTileOverlay()
    {
        // Only queues the prefab; it appears later through ShowAllQueuedOverlays or when an
        // earlier queued overlay closes.
        QueueUpOverlay( RevealTilePrefab );
    }

    public void ShowTimedQuestPanel(TimedQuest timedQuest)
    {
        // Goes through the stored slot, so it works even when the character screen is not the
        // active one.
        screens[(int)ScreenType.CharacterScreen].GetComponent<CharacterScreen>().ShowTimedQuestPanel(timedQuest, true);
    }

    /// <summary>
    /// Closing an overlay moves the queue on. When nothing else is open and the character screen is
    /// current, the next queued prefab is shown; otherwise the queue is marked as no longer
    /// showing, even if entries remain.
    /// </summary>
    public void HideOverlay(GameObject closeObject, float destroyDelay = 0.0f) {
        if (ActiveOverlay == closeObject) {
            ActiveOverlay = null;
        }

        // close our own modeless window
        if(closeObject != null){
            // Detaching at once takes the object out of the hierarchy straight away, even with a
            // delay such as 0.5 seconds before Destroy.
            closeObject.transform.parent = null;
            Destroy(closeObject, destroyDelay);
        }

        if (ActiveOverlay == null) {
            if (OverlayQueue.Count > 0 && ActiveScreen._ScreenType == ScreenType.CharacterScreen) {
                GameObject overlay = OverlayQueue.Dequeue();
                ShowOverlay(overlay);
            } else {
                _IsShowingOverlayQueue = false;
            }
        }
    }

	private void QueueUpOverlay(GameObject overlayPrefab)
    {
        Debug.Log("QueueUpOverlay " + overlayPrefab.name);
        OverlayQueue.Enqueue(overlayPrefab);
    }

    public void ShowAllQueuedOverlays() {
        // Shows only the first queued overlay; each later one follows when the one before it is
        // closed through HideOverlay.
        if (OverlayQueue.Count > 0 && ActiveScreen._ScreenType == ScreenType.CharacterScreen && !isTransitioningScreen) {
            GameObject overlay = OverlayQueue.Dequeue();
            ShowOverlay(overlay);
            _IsShowingOverlayQueue = true;
        }
    }

    private bool _IsShowingOverlayQueue = false;

    private void ShowOverlay(GameObject prefab) {
        ActiveOverlay = NGUITools.AddChild(this.gameObject, prefab);
    }

    public bool IsShowingOverlayQueue() {
        return _IsShowingOverlayQueue;
    }

    public bool HasQueuedUpOverlay() {
        // True while an overlay is open or prefabs are still waiting in the queue.
        return ActiveOverlay != null || OverlayQueue.Count > 0;
    }

    void OnLevelWasLoaded(int level) {
        DebugLog.Info("level " + level + " was loaded", DebugType.Game);
    }

    public void TurnOffAdvertising()
    {
        if(_ActiveScreen != null)
        {
            if(_ActiveScreen._HasAdvertising == false) {
                Debug.LogWarning("Screen doesn't have adverts on to disable");
                return;
            }

            // The flag is cleared on the screen itself, so adverts stay off for that screen the
            // next time OnTransitionOutComplete brings it in.
            _ActiveScreen._HasAdvertising = false;
            SetAdvertsActive(false);
        }
    }

    private void SetAdvertsActive(bool active) {
        // A purchased no-ads unlock overrides any request to show adverts.
        if (Player.Instance.NoAdsUnlocked) {
            active = false;
        }
        
        if(_AdvertTexture != null) {
            NGUITools.SetActive(_AdvertTexture.transform.gameObject, active);
            
            // When hidden, the texture is also moved up by its own height; when shown, it sits at
            // the origin.
            _AdvertTexture.transform.localPosition = active ? new Vector3(0, 0, 0) : new Vector3(0, _AdvertTexture.height, 0);
        }
        
    }

    public void ShowRateMe() {
        NGUITools.AddChild(this.gameObject, rateAppModal);
    }


    public void ShowPromptWatchVideo(CurrencyTypes rewardType)
    {
        ShowOverlay(WatchVideoPromptPrefab);

        // The prefab must carry a PromptWatchVideo component, because it is used without a check.
        ActiveOverlay.GetComponent<PromptWatchVideo>().SetRewardType(rewardType);

        MessageManager.SendToListeners(new Message(this.gameObject, MessageID.ShowUIOverlay));
    }


    public void ProcessGemAwared(Message m) {
        // Amount and type are stored before the prompt is created, so they are already set when it
        // appears.
        lastCurrencyTypeAwarded = CurrencyTypes.Gems;
        lastCurrencyAwarded = m.intMessageValue;
        ShowPromptCurrencyAwarded();
    }

    public void ProcessGoldAwared(Message m) {
        lastCurrencyTypeAwarded = CurrencyTypes.Gold;
        lastCurrencyAwarded = m.intMessageValue;
        ShowPromptCurrencyAwarded();
    }

    public int lastCurrencyAwarded = 0;
    public CurrencyTypes lastCurrencyTypeAwarded;
    public void ShowPromptCurrencyAwarded()
    {
        ShowOverlay(CurrencyAwardedPrompt);

        MessageManager.SendToListeners(new Message(this.gameObject, MessageID.ShowUIOverlay));
    }
    
    public void ShowSuperDealDialog()
    {
        ShowOverlay(SuperDealDialogPrefab);
    }

    public void ShowGemSaveDialog(Message m)
    {
        ShowOverlay(GemSaveDialogPrefab);
        // The message's integer value is passed on to the dialog as the promoted item.
        ActiveOverlay.GetComponent<GemSaveDialog>().SetPromoItem(m.intMessageValue);
    }

    public void ShowBoosterPackSpecialDialog()
    {
        ShowOverlay(BoosterPackSpecialDialogPrefab);
    }

    public void ShowPromptSwitchToCloudSaveDialog()
    {
        ShowOverlay(switchToCloudSaveDialogPrefab.gameObject);
        
        MessageManager.SendToListeners(new Message(this.gameObject, MessageID.ShowUIOverlay));
    }
    
    public ChangeScreenData LastScreenVisited()
    {
        return screenHistory.Peek();
    }

    /// <summary>
    /// Set by the sticker-unlock message and cleared by IdleLinesInterrupted; HasStickerToDisplay
    /// is the only reader here.
    /// </summary>
    public bool willDisplaySticker = false;

    public bool HasStickerToDisplay()
    {
        return willDisplaySticker;
    }

    public void ProcessStickerUnlock()
    {
        willDisplaySticker = true;
    }

    public void IdleLinesInterrupted()
    {
        willDisplaySticker = false;
    }

	/// <summary>
	/// Hold the screen that we're leaving, and the data it had
	/// so we can remember where we have been, what we've done
	/// and how to set it up again
	/// </summary>
	public class ChangeScreenData : IEquatable<ChangeScreenData> {
        public ScreenType screen;
        public ScreenState screenState;
        
        /// <summary>
        /// Derived from screenState, so building this with a null state makes this getter throw.
        /// </summary>
        public int setupData
        {
            get { return screenState.data; }
        }
        
        public ChangeScreenData(ScreenType screenTo, ScreenState setupState)
		{
            screen = screenTo;
            screenState = setupState;
		}

        public bool Equals (ChangeScreenData cf)
        {
            if(cf == null)
            {
                return false;
            }

            // screenState is compared with ==, not with ScreenState.Equals, so two separately
            // created states with equal data do not match.
            if(cf.screen == screen && cf.setupData == setupData && cf.screenState == screenState) {
                return true;
            }

            return false;
        }
	}
}
