/*
 * Runs a scripted tutorial as a state machine over the ordered steps in config.tutorialConfigList,
 * with currentTutorialStep as the cursor. ExecuteNextTutorialStep performs the step at the cursor.
 * Steps that finish at once advance the cursor and call it again, while waiting steps register a
 * message listener or a timed Invoke and return, so the sequence resumes from VerifyPlayerAction
 * or OnPlayerCompletedAction. Passing the end of the list, or clearing isPlayingTutorial, leads to
 * ExitTutorial, which restores screen music and broadcasts OnTutorialFinished. Vendor, also
 * declared here, holds a vendor's artwork and colours and builds its localized, colour-tagged
 * title.
 */
using UnityEngine;
using System;

public class TutorialManager : Singleton<TutorialManager>
{
    public TutorialConfig config;
    /// <summary>
    /// The step at the cursor, kept so callbacks can compare a message's intMessageValue against
    /// the step's IntData after ExecuteNextTutorialStep has returned.
    /// </summary>
    private TutorialConfigData CurrentStepData;
    /// <summary>
    /// The listener registered by the current waiting step; OnPlayerCompletedAction unregisters it
    /// before advancing.
    /// </summary>
    private Listener currentStepListener;
    /// <summary>
    /// Index into config.tutorialConfigList of the step being run or awaited.
    /// </summary>
    private int currentTutorialStep;
    private bool isPlayingTutorial;
    private bool blockDailyChallenge;
    private bool playTutorialMusic;

    /// <summary>
    /// Guide overlay shown most recently by a DisplayGuideOverlay step, exposed as
    /// LastTutorialOverlay.
    /// </summary>
    private TutorialOverlayType lastOverlay;

    public AudioClip TutorialMusic;

    public static TutorialManager Instance
    {
        // Casts the base Singleton's stored instance to this type.
        get { return (TutorialManager)mInstance; }
        set { mInstance = value; }
    }

    public bool PlayTutorialMusic { get { return playTutorialMusic; } }

    void Start()
    {

    }

    void Update()
    {

    }


    /// <summary>
    /// Resets player data and flags the Shrek character's tutorial as not completed before running
    /// from step 0. The 100 energy is added only after the first batch of immediate steps has run,
    /// because ExecuteNextTutorialStep returns at the first waiting step.
    /// </summary>
    public void StartTutorial()
    {
        Debug.Log("Tutorial Start");
        Player.Instance.InitDefault();
        CharacterDataManager.Instance.GetCharacterData(CharacterType.Shrek).TutorialCompleted = false;
        currentTutorialStep = 0;
        isPlayingTutorial = true;

        ExecuteNextTutorialStep();

        GameModule.Instance.CurrentCharacter.AddEnergy(100);
    }

    /// <summary>
    /// Each immediate step increments the cursor and recurses, so a run of such steps executes
    /// within one call; waiting steps return and leave a callback to resume the chain.
    /// </summary>
    void ExecuteNextTutorialStep()
    {
        if (currentTutorialStep >= config.tutorialConfigList.Count || !isPlayingTutorial)
        {
            ExitTutorial();
        }
        else
        {
            CurrentStepData = config.tutorialConfigList[currentTutorialStep];

            // Stays Center unless a text step overrides it through ParseIntAsPlacement.
            UIWidget.Pivot pivot = UIWidget.Pivot.Center;

            Debug.Log("Current tutorial step: " + CurrentStepData.tutorialStepType);

            switch (CurrentStepData.tutorialStepType)
            {
                // check the type

                case TutorialStepType.WaitForTime:
                    // The cursor moves before the delay so the invoked call runs the following
                    // step; IntData is the delay in seconds, and the method is named as a string,
                    // so renaming it breaks this step.
                    currentTutorialStep++;
                    Invoke("ExecuteNextTutorialStep", CurrentStepData.IntData);
                    break;

                case TutorialStepType.ChangeScreen:

                    // Enum.Parse with ignoreCase true throws for a StringData that names no
                    // ScreenType.
                    ScreenType screenType = (ScreenType)Enum.Parse(typeof(ScreenType), CurrentStepData.StringData, true);

                    // Only a real change waits for OnScreenChanged; when the target screen is
                    // already active the step is skipped at once, since no change message would
                    // arrive.
                    if (screenType != ScreenManager.Instance.ActiveScreen._ScreenType)
                    {
                        // Callbacks are named as strings, so renaming OnPlayerCompletedAction or
                        // VerifyPlayerAction needs these strings updated too.
                        currentStepListener = new Listener(MessageID.OnScreenChanged, this.gameObject, "OnPlayerCompletedAction");
                        MessageManager.RegisterListener(currentStepListener);
                        ScreenManager.Instance.SetScreen(screenType);
                    }
                    else {
                        currentTutorialStep++;
                        ExecuteNextTutorialStep();
                    }
                    break;

                case TutorialStepType.HideText:
                    ScreenManager.Instance.HideTutorialInfoOverlay();
                    currentTutorialStep++;
                    ExecuteNextTutorialStep();
                    break;

                // Unlike DisplayText, this step does not move the cursor itself; it waits for the
                // overlay-closed message and lets OnPlayerCompletedAction advance.
                case TutorialStepType.DisplayTextTick:
                    pivot = ParseIntAsPlacement(CurrentStepData.IntData);
                    ScreenManager.Instance.ShowInfoOverlay(CurrentStepData.StringData, true, pivot);

                    currentStepListener = new Listener(MessageID.TutorialInfoOverlayClosed, this.gameObject, "OnPlayerCompletedAction");
                    MessageManager.RegisterListener(currentStepListener);
                    break;

                case TutorialStepType.DisplayText:
                    pivot = ParseIntAsPlacement(CurrentStepData.IntData);
                    ScreenManager.Instance.ShowInfoOverlay(CurrentStepData.StringData, false, pivot);
                    currentTutorialStep++;
                    ExecuteNextTutorialStep();
                    break;

                case TutorialStepType.DisplayGuideOverlay:
                    // Stored before showing so LastTutorialOverlay reports it; IntData is passed
                    // through to the screen.
                    lastOverlay = (TutorialOverlayType)Enum.Parse(typeof(TutorialOverlayType), CurrentStepData.StringData, true);
                    Debug.Log("Display guide " + lastOverlay);
                    ScreenManager.Instance.ActiveScreen.ShowTutorialGuideOverlay(lastOverlay, CurrentStepData.IntData);
                    currentTutorialStep++;
                    ExecuteNextTutorialStep();
                    break;

                // StringData names the MessageID to wait for; VerifyPlayerAction decides whether
                // an arriving message matches IntData.
                case TutorialStepType.WaitForPlayerToCompleteAction:
                    MessageID message = (MessageID)Enum.Parse(typeof(MessageID), CurrentStepData.StringData, true);
                    Debug.Log("waiting for " + message);
                    
                    currentStepListener = new Listener(message, this.gameObject, "VerifyPlayerAction");
                    MessageManager.RegisterListener(currentStepListener);
                    break;

                case TutorialStepType.SetCharacterState:

                    TutorialCharacterState state = (TutorialCharacterState)Enum.Parse(typeof(TutorialCharacterState), CurrentStepData.StringData, true);

                    // IntData 0 passes true, any other value false.
                    GameModule.Instance.CurrentCharacter.TutorialSetState(state, CurrentStepData.IntData == 0);
                    currentTutorialStep++;
                    ExecuteNextTutorialStep();

                    break;

                case TutorialStepType.DisplayUI:

                    TutorialDisplayUI uiTODisplay = (TutorialDisplayUI)Enum.Parse(typeof(TutorialDisplayUI), CurrentStepData.StringData, true);
                    ScreenManager.Instance.TutorialDisplayUI(uiTODisplay);
                    currentTutorialStep++;
                    ExecuteNextTutorialStep();
                    break;

                case TutorialStepType.AddItem:
                    Player.Instance.AddItem(CurrentStepData.IntData);
                    currentTutorialStep++;
                    ExecuteNextTutorialStep();
                    break;

                case TutorialStepType.LevelUp:
                    Player.Instance.SetTutorialLevel(CurrentStepData.IntData);
                    ScreenManager.Instance.SetLevelUpScreen();
                    currentTutorialStep++;
                    ExecuteNextTutorialStep();
                    break;

                case TutorialStepType.PlayMusic:
                    // IntData 0 turns tutorial music on and any other value turns it off.
                    playTutorialMusic = CurrentStepData.IntData == 0;
                    currentTutorialStep++;
                    ExecuteNextTutorialStep();
                    break;

                case TutorialStepType.ForceAddItem:
                    // Earlier items are dropped before the IntData item is added.
                    Player.Instance.gameItems.Clear();
                    Player.Instance.AddItem(CurrentStepData.IntData);
                    currentTutorialStep++;
                    ExecuteNextTutorialStep();
                    break;
            }
        }

    }

    /// <summary>
    /// Maps the step's IntData to a text placement: 1 gives Top, 2 gives Bottom, and any other
    /// value, such as 0 or 5, gives Center.
    /// </summary>
    UIWidget.Pivot ParseIntAsPlacement(int intToParse)
    {
        UIWidget.Pivot pivot = UIWidget.Pivot.Center;

        switch (intToParse)
        {
            case 1:
                pivot = UIWidget.Pivot.Top;
                break;
            case 2:
                pivot = UIWidget.Pivot.Bottom;
                break;
        }

        return pivot;
    }

    /// <summary>
    /// Public, so it can end the tutorial early; the 100 energy is given again here. Music is
    /// restored only when both managers exist, while OnTutorialFinished is sent regardless.
    /// </summary>
    public void ExitTutorial()
    {
        Debug.Log("Tutorial Completed");

        // finding out how many players get to complete training
        MetricsManager.Instance.TrackEvent(MetricsManager.TrackingEvent.FinishedTutorial, string.Empty);

        isPlayingTutorial = false;
        blockDailyChallenge = true;
        // Tutorial Stuff
        // Add enough energy to ensure that we can get through the game
        GameModule.Instance.CurrentCharacter.AddEnergy(100);
        // restart game sounds

        if (SoundManager.Instance != null && ScreenManager.Instance != null)
        {
            SoundManager.Instance.PlayMusic(ScreenManager.Instance.ActiveScreen.BackgroundMusic);
        }
        // tell other peops that we are go
        Message msg = new Message(this.gameObject, MessageID.OnTutorialFinished);
        MessageManager.SendToListeners(msg);
    }


    void VerifyPlayerAction(Message message)
    {
        Debug.Log("VerifyPlayerAction " + message.ID + " current step int data " + CurrentStepData.IntData + " msg data " + message.intMessageValue);

        //Vacuuuuuuuuum clouding the issue with a hacky fix
        if (message.ID == MessageID.OnItemDraggedToMouth && ScreenManager.Instance.ActiveScreen._ScreenType == ScreenType.Character)
        {
            // Dragging a different item than the step's IntData rewinds the cursor to the most
            // recent DragItemIntoMouth guide step and reruns from there, showing the guide again;
            // the right item closes the item list.
            if (CurrentStepData.IntData != message.intMessageValue)
            {
                MessageManager.UnregisterListener(currentStepListener);
                currentTutorialStep = FindLastTutorialStep(TutorialStepType.DisplayGuideOverlay, "DragItemIntoMouth");
                ExecuteNextTutorialStep();
            }
            else
            {
                ScreenManager.Instance.ActiveScreen.GetComponent<CharacterScreen>().CloseGameItemList();
            }

        }

        // Tickle counts use at-least rather than equality: with IntData 5, a message value of 5 or
        // 7 stops the tickling state and advances, while 3 keeps waiting.
        if (message.ID == MessageID.OnCharacterTickle && message.intMessageValue >= CurrentStepData.IntData)
        {
            GameModule.Instance.CurrentCharacter.TutorialSetState(TutorialCharacterState.StopTickling, true);
            OnPlayerCompletedAction();
        }
        else if (CurrentStepData.IntData == message.intMessageValue)
        {
            OnPlayerCompletedAction();
        }
    }

    /// <summary>
    /// Seeks the last tutorial step of the particular type 
    /// </summary>
    /// <returns>The last tutorial step.</returns>
    /// <param name="step">Step.</param>
    int FindLastTutorialStep(TutorialStepType step, string stringData)
    {
        // Walks backwards from the cursor down to index 1; when nothing matches it returns 0,
        // which restarts the sequence from the first step.
        for (int i = currentTutorialStep; i > 0; i--)
        {
            if (config.tutorialConfigList[i].tutorialStepType == step && config.tutorialConfigList[i].StringData == stringData)
            {
                return i;
            }
        }

        return 0;
    }


    /// <summary>
    /// Shared completion path: the listener is removed before the cursor moves, so the next step
    /// can register its own.
    /// </summary>
    void OnPlayerCompletedAction()
    {
        MessageManager.UnregisterListener(currentStepListener);
        currentTutorialStep++;
        ExecuteNextTutorialStep();
    }

    public bool IsDailyChallengeBlocked
    {
        get { return blockDailyChallenge; }
        set { blockDailyChallenge = false; }
    }

    public bool IsPlayingTutorial { get { return isPlayingTutorial; } }

    public TutorialOverlayType LastTutorialOverlay { get { return lastOverlay; } }

}

/// <summary>
/// Looked up by vendorType in Vendors.GetVendor, which returns the first match.
/// </summary>
[Serializable]
public class Vendor : MonoBehaviour
{
    public VendorType vendorType;

    [SerializeField]
    public Texture image;
    [SerializeField]
    public string VendorTitleStringID;
    [SerializeField]
    public string vendorBackSpriteName;
    [SerializeField]
    public Color PrimaryColor;
    [SerializeField]
    public Color SecondaryColor;

    public UIAtlas iconAtlas;
    public string icon1;
    public string icon2;
    public string icon3;

    /// <summary>
    /// Looks up the localized string for VendorTitleStringID and swaps each colour placeholder for
    /// an NGUI colour tag, the encoded colour in square brackets, so the following text takes that
    /// colour.
    /// </summary>
    public string VendorName
    {
        get
        {
            string name = Localization.Get(VendorTitleStringID);
            name = name.Replace("##PRIMARY_COL##", "[" + NGUIText.EncodeColor(PrimaryColor) + "]");
            name = name.Replace("##SECONDARY_COL##", "[" + NGUIText.EncodeColor(SecondaryColor) + "]");
            return name;
        }
    }
}
