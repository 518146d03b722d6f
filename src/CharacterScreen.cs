/*
 * Runs the main character screen: it opens and closes the filtered item list, animates the gauge
 * and shop buttons in and out on screen transitions, places the tutorial hand overlay, applies
 * pending XP boost items and shows the timed quest panel. Listeners registered in Awake and Start
 * route broadcast messages to methods here by name. During a tutorial, SetTutorialState and
 * ShowAllButtons fill tutorialTransitionTweens, and OnTransitionIn/Out animate only those tweens
 * instead of every screenTransitionTweens entry. Start copies the shared curve, duration and delay
 * onto each tween. OnTransitionIn then schedules OnTransitionInComplete after that duration, which
 * consumes boosts and may start the SayLine greeting.
 */
using System;
using WelteTix;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterScreen : ScreenBase
{
    /// <summary>
    /// Pairs a label with a position tween so code can fetch the tween by exact name through
    /// FindTweenPosition, which uses the labels "Custom", "Energy", "Food" and "Shop".
    /// </summary>
    [Serializable]
    public class NamedTween
    {
        public string TweenName;
        public TweenPosition Tween;
    }

    public GameObject levelWidget;
    public ItemList itemList;
    public GameObject tapHintWidget;
    public GameObject timedQuestMenuPrefab;
    public GameObject timedQuestMenuParent;
    public GameObject timedQuestPanelPrefab;
    public GameObject timedQuestPanelParent;
    public GameObject QuestHandTutorial;
    /// <summary>
    /// Created once in Awake from timedQuestPanelPrefab and kept inactive until ShowTimedQuestPanel
    /// turns it on.
    /// </summary>
    TimedQuestPanel timedQuestPanel;
    /// <summary>
    /// Created lazily in OnEnable, at most once, and only while timed quests are enabled.
    /// </summary>
    GameObject timedQuestMenu;

    [Header("Bonus XP/Gold")]
    public GameObject boostXPprefab;
    public GameObject boostXpRadial;
    public GameObject boostXpInfo;

    /// <summary>
    /// Holds the tweens the tutorial has revealed so far. While a tutorial plays,
    /// OnTransitionIn/Out move only these, so buttons not yet introduced stay hidden.
    /// </summary>
    private List<TweenPosition> tutorialTransitionTweens = new List<TweenPosition>();
    
    [Header("Tween")]
    public List<NamedTween> screenTransitionTweens;
    public AnimationCurve tweenCurve;
    /// <summary>
    /// Also used as the Invoke delay for OnTransitionInComplete and OnTransitionOutComplete.
    /// </summary>
    public float duration; 
    public float delay;

    /// <summary>
    /// Searched by PropertRefFieldName in FindGaugeButton. CloseGameItemList and
    /// DisableAllGaugePotions dereference every slot, so all four must be assigned.
    /// </summary>
    public GaugeButton[] GaugeButtons = new GaugeButton[4];

    /// <summary>
    /// Sets the list's filter before activating it, so the list shows only the given item types
    /// and, if requested, the current character's items. If the list is already open the error is
    /// only logged, and the filter is still replaced and the tween replayed.
    /// </summary>
    public void OpenGameItemList(List<BaseItem.ItemType> itemTypes, bool currentCharacterOnly)
    {
        DebugLog.Info("OpenGameItemList",DebugType.UI);
        if (NGUITools.GetActive(itemList.gameObject))
        {
            Debug.LogError("OpenGameItemList: Item list already open");
        }

        itemList.itemTypes = itemTypes;
        itemList.currentCharacterOnly = currentCharacterOnly;

        NGUITools.SetActive(itemList.gameObject, true);
        itemList.DoTween();
    }

    public override void Awake()
    {
        base.Awake();

        // The panel is parented under timedQuestPanelParent and hidden straight away, so
        // IsShowingTimedQuestPanel starts out false.
        timedQuestPanel = NGUITools.AddChild(timedQuestPanelParent, timedQuestPanelPrefab).GetComponent<TimedQuestPanel>();
        NGUITools.SetActive(timedQuestPanel.gameObject, false);

        // Each listener names its target method as a string, so renaming ConsumeXpBonuses or
        // OnCloseGameItemList requires changing these strings too.
        MessageManager.RegisterListener(new Listener(MessageID.OnTimedQuestUserDismissed, this.gameObject, "ConsumeXpBonuses"));
        MessageManager.RegisterListener(new Listener(MessageID.OnTimedQuestComplete, this.gameObject, "OnCloseGameItemList"));
    }


    public Vector3 GetItemListWorldPosition()
    {
        return itemList.transform.position;
    }

    /// <summary>
    /// Parameterless entry point for message listeners; it closes the list with no gauge exempted.
    /// </summary>
    public void OnCloseGameItemList()
    {
        CloseGameItemList();
    }

    /// <summary>
    /// Does nothing while the tutorial's last overlay is DragItemIntoMouth, so the list cannot be
    /// closed during that step. ignoreGauge lets a caller keep its own gauge open while every other
    /// active gauge is shut.
    /// </summary>
    public void CloseGameItemList(GaugeButton ignoreGauge = null)
    {
        if (TutorialManager.Instance != null && TutorialManager.Instance.IsPlayingTutorial &&
            TutorialManager.Instance.LastTutorialOverlay == TutorialOverlayType.DragItemIntoMouth)
        {
            return;
        }

        DebugLog.Info("CloseGameItemList",DebugType.UI);
        NGUITools.SetActive(itemList.gameObject, false);
        // Static flag on GaugeButton, shared by every gauge instance.
        GaugeButton.isItemListOpen = false;


        for (int i = 0; i < GaugeButtons.Length; i++)
        {
            // Inactive gauges and the exempted one are skipped, so CloseImmediatly runs only on
            // gauges that are showing.
            if (NGUITools.GetActive(GaugeButtons[i].gameObject) && GaugeButtons[i] != ignoreGauge)
            {
                GaugeButtons[i].CloseImmediatly();
            }

        }
    }

    /// <summary>
    /// Goes through CloseGameItemList, so the DragItemIntoMouth tutorial guard still applies.
    /// </summary>
    void OnEquipGameItem()
    {
        if (NGUITools.GetActive(itemList.gameObject))
        {
            CloseGameItemList();
        }
    }

    /// <summary>
    /// Picks one of three paths. At level 1 with no tutorial running it starts the tutorial and
    /// plays no tweens. With a tutorial running it replays only the revealed tweens. Otherwise it
    /// plays every screen tween.
    /// </summary>
    public override void OnTransitionIn()
    {
        var cscreenState = this.screenState as CharacterScreenState;
        // showUnlockDonkeyPrompt is set by DonkeyPopUpToggle, so a prompt open when the player
        // left this screen is raised again on return.
        if (cscreenState != null && cscreenState.showUnlockDonkeyPrompt)
        {
            MessageManager.SendToListeners(new Message(this.gameObject, MessageID.PopupMessageDonkeyLocked, "ShowPopUp"));
        }

        if (TutorialManager.Instance != null && TutorialManager.Instance.IsPlayingTutorial)
        {
            // Overlays left from the previous screen are removed instantly, before the revealed
            // buttons animate back in.
            ScreenManager.Instance.HideTutorialGuideOverlay(skipDelay: true);
            ScreenManager.Instance.HideTutorialInfoOverlay(skipDelay: true);
        }

        if (Player.Instance.Level == 1 && TutorialManager.Instance != null && !TutorialManager.Instance.IsPlayingTutorial)
        {
            TutorialManager.Instance.StartTutorial();
        }
        else if (TutorialManager.Instance != null && TutorialManager.Instance.IsPlayingTutorial)
        {
            // PlayForward sets the forward direction so ResetToBeginning rewinds to the from
            // position, and the second PlayForward starts the move. The one-shot TutorialUIReady
            // callback fires once for each tween, so DisplayUIComplete is sent once per revealed
            // tween.
            foreach (TweenPosition tween in tutorialTransitionTweens)
            {
                tween.PlayForward();
                tween.ResetToBeginning();
                EventDelegate.Add(tween.onFinished, TutorialUIReady, true);
                tween.PlayForward();
            }
        }
        else
        {
            // Same rewind-then-play sequence as the tutorial branch, but no completion callback is
            // attached.
            foreach (var t in screenTransitionTweens)
            {
                t.Tween.PlayForward();
                t.Tween.ResetToBeginning();

                t.Tween.PlayForward();
            }
        }

        // Sent here and again in OnTransitionInComplete, at both the start and the end of the
        // transition.
        var signPostChange = new Message(gameObject, MessageID.OnSignPostChange);
        MessageManager.SendToListeners(signPostChange);
        

        // Scheduled by name after duration seconds, separate from the tweens' own completion.
        Invoke("OnTransitionInComplete", duration);
    }

    public override void OnTransitionOut()
    {
        // Hides the list directly rather than through CloseGameItemList, so the tutorial guard
        // does not apply and the gauges are not closed.
        NGUITools.SetActive(itemList.gameObject, false);

        if (TutorialManager.Instance != null && TutorialManager.Instance.IsPlayingTutorial)
        {
            // Hide tutorial overlay but don't end the tutorial because
            // we might just be transitioning into the shop. We want to remember
            // where the tutorial is at
            ScreenManager.Instance.HideTutorialGuideOverlay(skipDelay: true);
            // Tweens left at their from position remain hidden, so only buttons already on screen
            // animate out.
            ScreenManager.Instance.HideTutorialInfoOverlay(skipDelay: true);

            foreach (TweenPosition tween in tutorialTransitionTweens)
            {
                // Only tweens sitting exactly at their to position are reversed. Unity's Vector3
                // equality tolerates tiny differences, so a tween stopped part way is left where
                // it is.
                if (tween.gameObject.transform.localPosition == tween.to)
                {
                    // Mirrors the forward sequence: PlayReverse sets the direction,
                    // ResetToBeginning jumps to the to end, and the second PlayReverse animates
                    // back toward from.
                    tween.PlayReverse();
                    tween.ResetToBeginning();

                    tween.PlayReverse();
                }
                
            }
        }
        else
        {
            foreach (var t in screenTransitionTweens)
            {
                t.Tween.PlayReverse();
                t.Tween.ResetToBeginning();

                t.Tween.PlayReverse();
            }
        }
        Invoke("OnTransitionOutComplete", duration);

    }

    /// <summary>
    /// Restores the energy gauge if the saved state marks it open, then sends the sign post
    /// message, applies any XP boost items and refreshes the boost radial. The greeting starts only
    /// when no overlay is queued.
    /// </summary>
    public override void OnTransitionInComplete()
    {
        base.OnTransitionInComplete();
        var cscreenState = this.screenState as CharacterScreenState;
        if (cscreenState != null && cscreenState.isEnergyGaugeOpen)
        {
            // FindGaugeButton returns null when no gauge has the name "Energy".
            GaugeButton energyGauge = FindGaugeButton("Energy");
            energyGauge.ToggleEneryGauge(false);
        }
        var signPostChange = new Message(gameObject, MessageID.OnSignPostChange);
        MessageManager.SendToListeners(signPostChange);

        ConsumeXpBonuses();
        EvaluateBoostRadial();

        if (!ScreenManager.Instance.HasQueuedUpOverlay())
        {
            // Started by string name, so StopCoroutine("SayLine") can stop it.
            StartCoroutine("SayLine");
        }
    }

    /// <summary>
    /// Waits 0.5 s, or 3.5 s in total when arriving from the result screen. The overlay check
    /// repeats because an overlay may have been queued during the wait. A pending sticker cancels
    /// the line and reports the interruption. Coming back from one of the listed mini-game types
    /// skips the greeting once.
    /// </summary>
    IEnumerator SayLine()
    {
        yield return new WaitForSeconds(0.5f);

        if (ScreenManager.Instance.LastScreenVisited().screen == ScreenType.ResultScreen)
        {
            yield return new WaitForSeconds(3f);
        }

        if (ScreenManager.Instance.HasQueuedUpOverlay())
        {
            yield break;
        }

        if (ScreenManager.Instance.HasStickerToDisplay())
        {
            ScreenManager.Instance.IdleLinesInterrupted();
            yield break;
        }

        switch (ResultScreenData.characterGameType)
        {
            case CharacterMiniGameScreen.CharacterGameType.FionaFavor_Donkey:
            case CharacterMiniGameScreen.CharacterGameType.FlyPotion_Donkey:
            case CharacterMiniGameScreen.CharacterGameType.FionaFavor_Shrek:
            case CharacterMiniGameScreen.CharacterGameType.FlyPotion_Shrek:
            case CharacterMiniGameScreen.CharacterGameType.FionaFavor_Puss:
                // Cleared here so the next visit to this screen can greet again.
                ResultScreenData.characterGameType = CharacterMiniGameScreen.CharacterGameType.None;
                yield break;
        }

        var meh = GameModule.Instance.CurrentCharacter.GetComponent<ModelEventHandler>();
        // The greeting plays only when the character is idle and the previous screen is one of the
        // listed types. Any other previous screen gives no greeting.
        if (meh.IsInTheIdleState())
        {
            bool isLastScreenValid = ScreenManager.Instance.LastScreenVisited() != null;
            if (isLastScreenValid)
            {
                switch (ScreenManager.Instance.LastScreenVisited().screen)
                {
                    case ScreenType.CharacterScreen:
                    case ScreenType.BookScreen:
                    case ScreenType.StoreScreen:
                    case ScreenType.LoadingScreen:
                    case ScreenType.DebugScreen:
                    case ScreenType.ResultScreen:
                    case ScreenType.DailyRewardScreen:
                    case ScreenType.SettingsScreen:
                    case ScreenType.CustomizationScreen:
                        GameModule.Instance.CurrentCharacter.GreetPlayer();
                        break;
                }
            }
        }

    }


    /// <summary>
    /// Runs each time the screen is disabled, so any equipped item is dropped when the player
    /// leaves.
    /// </summary>
    public void OnDisable()
    {
        OnUnEquipGameItem();
    }

    public void OnUnEquipGameItem()
    {
        // Skips the reset when the game module or its current character is missing.
        if (GameModule.Instance != null && GameModule.Instance.CurrentCharacter != null)
        {
            // Clears the held item before SetNormalMode switches the character back to normal
            // mode.
            GameModule.Instance.CurrentCharacter.CurrentItem = null;
            GameModule.Instance.CurrentCharacter.SetNormalMode();
        }
    }

    void Start()
    {
        // These listeners also name their handlers by string, for example "DonkeyPopUpToggle" and
        // "RefreshBubble".
        MessageManager.RegisterListener(new Listener(MessageID.OnConsumeItemDoAction, gameObject, "OnConsumeItemDoAction"));
        MessageManager.RegisterListener(new Listener(MessageID.FirstRevealTileSequence, gameObject, "OnCloseGameItemList"));
        MessageManager.RegisterListener(new Listener(MessageID.ShowUIOverlay, gameObject, "OnCloseGameItemList"));
        MessageManager.RegisterListener(new Listener(MessageID.PopupMessageDonkeyLocked, gameObject, "DonkeyPopUpToggle"));
        MessageManager.RegisterListener(new Listener(MessageID.WatchVideoModalClosed, this.gameObject, "RefreshBubble"));
        MessageManager.RegisterListener(new Listener(MessageID.OnShowTimedQuestPanel, this.gameObject, "OnCloseGameItemList"));

        // The shared timing is copied here in Start, so transitions played before Start use the
        // tweens' own settings.
        foreach (var t in screenTransitionTweens)
        {
            t.Tween.animationCurve = tweenCurve;
            t.Tween.duration = this.duration;
            t.Tween.delay = this.delay;
        }
     
        // The list starts hidden, so OpenGameItemList's already-open check is false on first use.
        NGUITools.SetActive(itemList.gameObject, false);

    }

    /// <summary>
    /// Consuming a Food item leaves the list open. Any other item type, or a message source without
    /// a GameItem, closes it.
    /// </summary>
    void OnConsumeItemDoAction(Message msg)
    {
        var gameItem = msg.Source.GetComponent<GameItem>();
        if (gameItem != null && gameItem.baseItem.itemType == BaseItem.ItemType.Food)
        {

        }
        else
        {
            CloseGameItemList();
        }
    }


    void Update()
    {

    }

    /// <summary>
    /// Only shows the hint; nothing in this class hides it again.
    /// </summary>
    public void DisplayTapHintWidget()
    {
        NGUITools.SetActive(tapHintWidget.gameObject, true);
    }

    /// <summary>
    /// Each overlay type gets a world anchor, a pivot and a hand animation. Unlisted types keep the
    /// defaults of zero, Top and Pulse. None hides the guide overlay instead of showing it, and the
    /// base call runs in every case.
    /// </summary>
    public override void ShowTutorialGuideOverlay(TutorialOverlayType overlayType, int delay)
    {
        Vector3 atPosition = Vector3.zero;
        Vector3 atPositionOffset = Vector3.zero;
        UIWidget.Pivot pivot = UIWidget.Pivot.Top;
        HandAnimationType animationType = HandAnimationType.Pulse;

        switch (overlayType)
        {
            case TutorialOverlayType.TapEnergyButton:
                GaugeButton energyButton = FindGaugeButton("Energy");
                atPosition = energyButton.transform.position;
                pivot = UIWidget.Pivot.Left;
                animationType = HandAnimationType.PointingHorizontal;
                break;
            case TutorialOverlayType.TapFoodButton:
                GaugeButton foodButton = FindGaugeButton("Food");
                atPosition = foodButton.transform.position;
                pivot = UIWidget.Pivot.Right;
                animationType = HandAnimationType.PointingHorizontal;
                break;
            case TutorialOverlayType.TapCustomButton:
                GaugeButton customButton = FindGaugeButton("Custom");
                // The hand is shifted right by the button's absolute width. For example, a button
                // at x = 0.2 with bounds 0.1 wide gives an anchor at x = 0.3.
                Bounds bounds = NGUIMath.CalculateAbsoluteWidgetBounds(customButton.transform);
                atPosition = customButton.transform.position + new Vector3(bounds.size.x, 0, 0);
                pivot = UIWidget.Pivot.Right;
                animationType = HandAnimationType.PointingHorizontal;
                break;
            case TutorialOverlayType.TapSleepButton:
                UISprite wakeUpIcon = FindGaugeButton("Energy").WakeUpIcon;
                atPosition = wakeUpIcon.gameObject.transform.position;
                pivot = UIWidget.Pivot.Bottom;
                animationType = HandAnimationType.PointingVertical;
                break;
            case TutorialOverlayType.TapShopButton:
                // The anchor is the widget on the parent of the "Shop" tween object, not the
                // tweened object itself.
                UIWidget shopIcon = FindTweenPosition("Shop").transform.parent.GetComponent<UIWidget>();
                atPosition = shopIcon.transform.position;
                pivot = UIWidget.Pivot.Right;
                animationType = HandAnimationType.PointingHorizontal;
                break;
            case TutorialOverlayType.TapEnergyPotionButton:
                atPosition = FindGaugeButton("Energy").PotionButton.gameObject.transform.position;
                pivot = UIWidget.Pivot.Bottom;
                animationType = HandAnimationType.PointingVertical;
                break;
            case TutorialOverlayType.TickleCharacter:
                atPosition = GameModule.Instance.CurrentCharacter.GetUIWorldPositionOfCharacterBodyPart(BodyParts.LowerTorso);
                pivot = UIWidget.Pivot.Top;
                animationType = HandAnimationType.Tickle;
                break;
            case TutorialOverlayType.DragItemIntoMouth:
                atPosition = Vector3.zero; // hand animation isn't using atPosition anymore so just leave it at zero
                pivot = UIWidget.Pivot.Top;
                animationType = HandAnimationType.DragFood;
                // Here the position of the item list's tweenWidth object travels as the offset
                // while atPosition stays zero.
                atPositionOffset = itemList.tweenWidth.gameObject.transform.position;
                break;

            case TutorialOverlayType.TapShrekSleeping:
                atPosition = GameModule.Instance.CurrentCharacter.GetUIWorldPositionOfCharacterBodyPart(BodyParts.LowerTorso);
                pivot = UIWidget.Pivot.Top;
                animationType = HandAnimationType.Pulse;
                break;
            case TutorialOverlayType.TapLowerBody:
                atPosition = GameModule.Instance.CurrentCharacter.GetUIWorldPositionOfCharacterBodyPart(BodyParts.LowerTorso);
                pivot = UIWidget.Pivot.Top;
                animationType = HandAnimationType.Pulse;
                break;
            case TutorialOverlayType.TapUpperBody:
                atPosition = Vector3.zero;  // hand animation isn't using atPosition anymore so just leave it at zero
                pivot = UIWidget.Pivot.Top;
                animationType = HandAnimationType.Pulse;
                break;
            case TutorialOverlayType.TapHead:
                atPosition = GameModule.Instance.CurrentCharacter.GetUIWorldPositionOfCharacterBodyPart(BodyParts.Head);
                pivot = UIWidget.Pivot.Top;
                animationType = HandAnimationType.Pulse;
                break;
            case TutorialOverlayType.TapMouth:
                atPosition = GameModule.Instance.CurrentCharacter.GetUIWorldPositionOfCharacterBodyPart(BodyParts.Mouth);
                pivot = UIWidget.Pivot.Top;
                animationType = HandAnimationType.Pulse;
                break;
            case TutorialOverlayType.None:
                break;
        }


        if (overlayType == TutorialOverlayType.None)
        {
            ScreenManager.Instance.HideTutorialGuideOverlay(skipDelay: false);
        }
        else
        {
            ScreenManager.Instance.ShowTutorialGuideOverlay(atPosition, pivot, animationType, delay, atPositionOffset);
        }

        base.ShowTutorialGuideOverlay(overlayType, delay);
    }

    /// <summary>
    /// Each step reveals one piece of UI. For Custom, Energy and Food it binds the gauge's data,
    /// plays the tween from its start, attaches TutorialUIReady and records the tween in
    /// tutorialTransitionTweens so later transitions replay it. None undoes everything. All
    /// unblocks potions and marks every tween as revealed.
    /// </summary>
    public override void SetTutorialState(TutorialDisplayUI tutorialUI)
    {
        TweenPosition tweenPosition = null;
        switch (tutorialUI)
        {
            case TutorialDisplayUI.None:
                // Close off everything that the tutorial has turned on
                DisableAllGaugePotions(disable: true);
                // show false with immediatly true snaps every tween to its from position and
                // clears the revealed list.
                ShowAllButtons(show: false, immediatly: true);
                tutorialTransitionTweens.Clear();
                break;
            case TutorialDisplayUI.Custom:
                tweenPosition = FindTweenPosition("Custom");
                FindGaugeButton("Custom").SetDataBinding();
                tweenPosition.PlayForward();
                tweenPosition.ResetToBeginning();
                EventDelegate.Add(tweenPosition.onFinished, TutorialUIReady, true);
                tweenPosition.PlayForward();
                tutorialTransitionTweens.Add(tweenPosition);
                break;
            case TutorialDisplayUI.Energy:
                tweenPosition = FindTweenPosition("Energy");
                FindGaugeButton("Energy").SetDataBinding();
                tweenPosition.PlayForward();
                tweenPosition.ResetToBeginning();
                EventDelegate.Add(tweenPosition.onFinished, TutorialUIReady, true);
                tweenPosition.PlayForward();
                tutorialTransitionTweens.Add(tweenPosition);
                break;
            case TutorialDisplayUI.Food:
                tweenPosition = FindTweenPosition("Food");
                FindGaugeButton("Food").SetDataBinding();
                tweenPosition.PlayForward();
                tweenPosition.ResetToBeginning();
                EventDelegate.Add(tweenPosition.onFinished, TutorialUIReady, true);
                tweenPosition.PlayForward();
                tutorialTransitionTweens.Add(tweenPosition);
                break;
            case TutorialDisplayUI.Shop:
                tweenPosition = FindTweenPosition("Shop");
                tweenPosition.PlayForward();
                tweenPosition.ResetToBeginning();
                // Added without the one-shot flag, unlike the other cases, so the callback stays
                // attached and also fires on later finishes of this tween.
                EventDelegate.Add(tweenPosition.onFinished, TutorialUIReady);
                tweenPosition.PlayForward();
                tutorialTransitionTweens.Add(tweenPosition);
                break;
            case TutorialDisplayUI.EnergyPotion:
                // Unblocks only the Energy gauge's potion; the others stay blocked until the All
                // step.
                FindGaugeButton("Energy").PotionButton.BlockedForTutorial = false;
                break;
            case TutorialDisplayUI.All:
                DisableAllGaugePotions(disable: false);
                ShowAllButtons(show: true);
                break;
        }

        base.SetTutorialState(tutorialUI);
    }

    /// <summary>
    /// Other code can wait for DisplayUIComplete to know a revealed button has finished moving in.
    /// </summary>
    void TutorialUIReady()
    {
        MessageManager.SendToListeners(new Message(gameObject, MessageID.DisplayUIComplete));
    }

    /// <summary>
    /// Linear, case-sensitive match on PropertRefFieldName. Returns the first match, or null when
    /// none matches.
    /// </summary>
    public GaugeButton FindGaugeButton(string buttonString)
    {
        for (int i = 0; i < GaugeButtons.Length; i++)
        {
            if (GaugeButtons[i].PropertRefFieldName == buttonString)
            {
                return GaugeButtons[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first tween whose label matches exactly, or null, which callers here do not
    /// check.
    /// </summary>
    TweenPosition FindTweenPosition(string tweenName)
    {
        for (int i = 0; i < screenTransitionTweens.Count; i++)
        {
            if (screenTransitionTweens[i].TweenName == tweenName)
            {
                return screenTransitionTweens[i].Tween;
            }
        }
        return null;
    }

    /// <summary>
    /// Always empties the revealed list first. show true refills it with every tween. show false
    /// with immediatly true also snaps each tween to from without animating. show false alone only
    /// clears the list.
    /// </summary>
    void ShowAllButtons(bool show, bool immediatly = false)
    {
        tutorialTransitionTweens.Clear();

        foreach (NamedTween tween in screenTransitionTweens)
        {
            if (!show && immediatly)
            {
                tween.Tween.gameObject.transform.localPosition = tween.Tween.from;
            }

            if (show)
            {
                tutorialTransitionTweens.Add(tween.Tween);
            }
        }
    }

    void DisableAllGaugePotions(bool disable)
    {
        for (int i = 0; i < GaugeButtons.Length; i++)
        {
            // Gauges without a potion button are skipped.
            if (GaugeButtons[i].PotionButton != null)
            {
                GaugeButtons[i].PotionButton.BlockedForTutorial = disable;
            }
        }
    }

    /// <summary>
    /// The cast yields null if screenState holds some other ScreenState type, so the existing state
    /// is then replaced by a fresh CharacterScreenState(0).
    /// </summary>
    public override ScreenState GetSetupState()
    {
        this.screenState = this.screenState as CharacterScreenState;
        if (this.screenState == null)
        {
            this.screenState = new CharacterScreenState(0);
        }
        return this.screenState;
    }
    /// <summary>
    /// Maps the message value to the prompt flag: ShowPopUp, NoGems and NoGold set it, and
    /// ClosePopUp clears it. Any other value leaves it unchanged. OnTransitionIn reads the flag to
    /// reopen the prompt.
    /// </summary>
    public void DonkeyPopUpToggle(Message msg)
    {
        var cscreenState = this.GetSetupState() as CharacterScreenState;
        if (cscreenState == null)
        {
            return;
        }
        if (msg.MessageValue == "ShowPopUp")
        {
            cscreenState.showUnlockDonkeyPrompt = true;
        }
        if (msg.MessageValue == "ClosePopUp")
        {
            cscreenState.showUnlockDonkeyPrompt = false;
        }
        if (msg.MessageValue == "NoGems" || msg.MessageValue == "NoGold")
        {
            cscreenState.showUnlockDonkeyPrompt = true;
        }
    }




    // Boosts
    public void ConsumeXpBonuses()
    {
        // Does nothing unless the Spells list holds a stack under this key. Otherwise it shows one
        // overlay for the combined boost and then uses every item in the stack.
        int itemGuidForXPBoost = 81;
        GameItemList gameItemList = Player.Instance.gameItems.GetItemList(BaseItem.ItemType.Spells);
        Dictionary<int, GameItemStack> playerItems = gameItemList.gameItemStacks;

        if (!playerItems.ContainsKey(itemGuidForXPBoost))
        {
            return;
        }

        // The boost comes from the first item and is multiplied by the stack size. For example,
        // rewardXPBoost 25 with 3 items sets up the overlay with 75.
        var xpBoostValue = playerItems[itemGuidForXPBoost].items[0].baseItem.rewardXPBoost;
        int count = playerItems[itemGuidForXPBoost].items.Count;

        GameObject xpBonusOverlay = NGUITools.AddChild(gameObject, boostXPprefab);
        xpBonusOverlay.GetComponent<XpBoostOverlay>().Setup(xpBoostValue * count);
        Debug.Log(xpBoostValue * count);

        // The stack's items are copied into this separate list before any of them is used.
        List<GameItem> items = new List<GameItem>();

        for (int i = 0; i < count; i++)
        {
            items.Add(playerItems[itemGuidForXPBoost].items[i]);
        }

        // NOTE: This causes enumeration to short circuit. 
        foreach (GameItem item in items)
        {
            item.UseItem();
        }
    }

    public void ShowXpBonusStatus()
    {
        // A new status overlay is added on every call; earlier ones are not removed here.
        GameObject xpBoosterOverlay = NGUITools.AddChild(gameObject, boostXpInfo);
        xpBoosterOverlay.GetComponent<XpBoostStatus>().Setup();
    }

    public void EvaluateBoostRadial()
    {
        // The radial is shown exactly when the player has an active XP boost.
        if (Player.Instance.HasXpBoost())
        {
            boostXpRadial.SetActive(true);
        }
        else
        {
            boostXpRadial.SetActive(false);
        }
    }

    public void ShowTimedQuestPanel(TimedQuest timedQuest, bool displayWhenReady = false)
    {
        // Closing goes through CloseGameItemList, so during the DragItemIntoMouth step the list
        // stays open under the panel.
        OnCloseGameItemList();
        NGUITools.SetActive(timedQuestPanel.gameObject, true);
        timedQuestPanel.SetQuest(timedQuest);
    }

    void OnEnable()
    {
        // Assumes GameModule and its current character exist when the screen is enabled.
        GameModule.Instance.CurrentCharacter.IsPlayingScenarioAction = false;

        // The null check keeps repeated enables from adding a second menu.
        if (timedQuestMenu == null && TimedQuestManager.Instance.TimedQuestsEnabled)
        {
            timedQuestMenu = NGUITools.AddChild(timedQuestMenuParent, timedQuestMenuPrefab);
        }
    }

    public bool IsShowingTimedQuestPanel
    {
        // True only while the panel component is enabled and its object is active in the
        // hierarchy.
        get { return NGUITools.GetActive(timedQuestPanel); }
    }

    /// <summary>
    /// True while the XP (onion) boost overlay is up, or while boost items wait for
    /// ConsumeXpBonuses.
    /// </summary>
    public bool IsDisplayingOrPendingOnionBoost()
    {
        // Checks for a live overlay first, then the same Spells stack key that ConsumeXpBonuses
        // reads. The two must stay in step.
        if (XpBoostOverlay.Instance != null)
        {
            return true;
        }
        GameItemList gameItemList = Player.Instance.gameItems.GetItemList(BaseItem.ItemType.Spells);
        return gameItemList.gameItemStacks.ContainsKey(81);
    }

}
