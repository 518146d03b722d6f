/*
 * Guides the player through the grooming tools in turn: a pointing hand marks the sponge, bucket
 * and bellow buttons, a gesture hand shows how to use the selected tool, and an exit hand appears
 * at the end. It listens to the game's selection, release, use and fade events and to the
 * interaction's max-XP event; each tool reaching its maximum marks its step done and moves the
 * pointer to the next unfinished step. When the screen fades to black after every tool step is
 * done, the tutorial is recorded as completed for the player.
 */
using System.Collections.Generic;
using UnityEngine;

public class PussGroomingTutorial : MonoBehaviour
{
    [Header("Hands")]
    public GroomingTutHand ButtonHand;
    public UISprite SpongeHand;
    public UISprite BucketHand;
    public UISprite BelowHand;
    public UISprite ExitHand;

    [Header("Buttons")]
    public GameObject[] Buttons;
    public GameObject ExitButton;

    private CharacterGameUI_PussGrooming _pussGrooming;
    private PussGroomingInteraction _pussGroomingInteraction;

    private PussGroomingInteraction.ObjectType _tutorialStatus;


    private int _currentObjectUse = 0;
    private bool _hasHidHand = false;

    /// <summary>
    /// OnFinishedObjectUse walks this dictionary for the first unfinished step, so the four entries
    /// added in Start, in that order, set the sequence; None is never marked done by
    /// OnMaxXPReached, which fires only for the three tools, so the sequence ends there.
    /// </summary>
    private readonly Dictionary<PussGroomingInteraction.ObjectType, bool> _finishedTutorialBools = new Dictionary<PussGroomingInteraction.ObjectType, bool>();

    private readonly Vector3 _offset = new Vector3(0f, -0.14f, 0f);

	// Use this for initialization
    void Start() 
    {
	    _pussGrooming = GetComponent<CharacterGameUI_PussGrooming>();
        _pussGrooming.OnObjectSelected.AddListener(OnObjectSelected);
        _pussGrooming.OnObjectReleasedEvent.AddListener(OnObjectRelease);
        _pussGrooming.UseSpongeEvent.AddListener(UsingObject);
        _pussGrooming.UseBelowEvent.AddListener(UsingObject);
        _pussGrooming.UseBucketEvent.AddListener(UsingObject);
        _pussGrooming.OnScreenFadeBlack.AddListener(FinishTutorial);
        

        _pussGroomingInteraction = GetComponent<PussGroomingInteraction>();

        _pussGroomingInteraction.OnMaxXPReached.AddListener(OnFinishedObjectUse);

        _finishedTutorialBools.Add(PussGroomingInteraction.ObjectType.Sponge, false);
        _finishedTutorialBools.Add(PussGroomingInteraction.ObjectType.Bucket, false);
        _finishedTutorialBools.Add(PussGroomingInteraction.ObjectType.Below, false);
        _finishedTutorialBools.Add(PussGroomingInteraction.ObjectType.None, false);
        ButtonHand.gameObject.SetActive(false);
	}

    public void PlayTutorial(bool toggle)
    {
        // A tutorial already completed for this game switches the component off without showing
        // anything.
        if (Player.Instance.characterGameTutorialCompletedDict[CharacterMiniGameScreen.CharacterGameType.Puss_Grooming])
        {
            this.enabled = false;
            return;
        }

        _tutorialStatus = PussGroomingInteraction.ObjectType.Sponge;
        SetHandToPosition(_tutorialStatus);

        // Even when toggled off, the sponge step is set first, then every hand is hidden.
        if (!toggle)
        {
            DisableAll();
            this.enabled = false;
        }
    }

    private void OnObjectSelected(GameObject obj)
    {
        // Object names other than the three below keep the default, Sponge; the bellow's object is
        // named Bellow.
        var item = PussGroomingInteraction.ObjectType.Sponge;
        switch(obj.name)
        {
            case "Sponge":
            item = PussGroomingInteraction.ObjectType.Sponge;
            break;

            case "Bucket":
            item = PussGroomingInteraction.ObjectType.Bucket;
            break;

            case "Bellow":
            item = PussGroomingInteraction.ObjectType.Below;
            break;
        }

        // Selecting the tool of the current step swaps the button pointer for that tool's gesture
        // hand; other selections change nothing.
        if(_tutorialStatus == item)
        {
            SetGestureTutorial(item);
            ToggleButtonHand(false);
        }
    }

    private void SetHandToPosition(PussGroomingInteraction.ObjectType item)
    {
        // Buttons must hold the sponge, bucket and bellow buttons at indices 0, 1 and 2; None
        // instead fades in the exit hand.
        switch (item)
        {
            case PussGroomingInteraction.ObjectType.Sponge:
            ToggleButtonHand(true);
            ButtonHand.SetupHand(Buttons[0].transform, _offset);
            break;

            case PussGroomingInteraction.ObjectType.Bucket:
            ToggleButtonHand(true);
            ButtonHand.SetupHand(Buttons[1].transform, _offset);
            break;

            case PussGroomingInteraction.ObjectType.Below:
            ToggleButtonHand(true);
            ButtonHand.SetupHand(Buttons[2].transform, _offset);
            break;
            
            case PussGroomingInteraction.ObjectType.None:
                ExitHand.gameObject.SetActive(true);
                TweenAlpha.Begin(ExitHand.gameObject, 0.3f, 1f);
            break;
            default:
            Debug.LogError("Something Wrong");
            break;
        }
    }

    private void SetGestureTutorial(PussGroomingInteraction.ObjectType item)
    {
        TweenAlpha.Begin(SpongeHand.gameObject, 0.3f, 0f);
        TweenAlpha.Begin(BucketHand.gameObject, 0.3f, 0f);
        TweenAlpha.Begin(BelowHand.gameObject, 0.3f, 0f);
        // All gesture hands fade out first, so passing None, or a finished tool, just hides them.
        if (_finishedTutorialBools[item]) return;
        switch (item)
        {
            case PussGroomingInteraction.ObjectType.Sponge:
                TweenAlpha.Begin(SpongeHand.gameObject, 0.3f, 1f);
            break;

            case PussGroomingInteraction.ObjectType.Bucket:
                TweenAlpha.Begin(BucketHand.gameObject, 0.3f, 1f);
            break;

            case PussGroomingInteraction.ObjectType.Below:
                TweenAlpha.Begin(BelowHand.gameObject, 0.3f, 1f);
            break;
            
            case PussGroomingInteraction.ObjectType.None:
            break;
            default:
            Debug.LogError("Something Wrong");
            break;
        }
    }

    private void OnFinishedObjectUse(PussGroomingInteraction.ObjectType item, int xp)
    {
        _finishedTutorialBools[item] = true;

        foreach(var finishObj in _finishedTutorialBools)
        {
            if (!finishObj.Value)
            {
                _tutorialStatus = finishObj.Key;
                break;
            }
        }
        // After the last tool, the first unfinished entry is None, so the exit hand is shown.
        SetHandToPosition(_tutorialStatus);
        SetGestureTutorial(PussGroomingInteraction.ObjectType.None);           
    }

    private void DisableAll()
    {
        ToggleButtonHand(false);
        DisableInteractionHands();
        ExitHand.gameObject.SetActive(false);
    }

    private void FinishTutorial()
    {
        DisableAll();

        // Completion is saved only if the status reached None, that is, all three tool steps were
        // finished before the fade.
        if (_tutorialStatus == PussGroomingInteraction.ObjectType.None)
        {
            Player.Instance.characterGameTutorialCompletedDict[CharacterMiniGameScreen.CharacterGameType.Puss_Grooming] = true;
        }
    }

    private void DisableInteractionHands()
    {
        TweenAlpha.Begin(SpongeHand.gameObject, 0.3f, 0f);
        TweenAlpha.Begin(BucketHand.gameObject, 0.3f, 0f);
        TweenAlpha.Begin(BelowHand.gameObject, 0.3f, 0f);
    }

    private void ToggleButtonHand(bool toggle)
    {
        ButtonHand.ToggleHide(toggle);
    }

    /// <summary>
    /// Releasing a tool hides the gesture hand and returns the pointer to the current step's
    /// button.
    /// </summary>
    private void OnObjectRelease()
    {
        SetGestureTutorial(PussGroomingInteraction.ObjectType.None);
        SetHandToPosition(_tutorialStatus);
        _currentObjectUse = 0;
        _hasHidHand = false;
    }

    private void UsingObject()
    {
        _currentObjectUse += 1;
        // The gesture hands fade out once, after the 11th use since the last release;
        // OnObjectRelease resets both the count and the flag.
        if(_currentObjectUse > 10 && !_hasHidHand)
        {
            _hasHidHand = true;
            DisableInteractionHands();
        }
    }

    /// <summary>
    /// Removes the selection, release and max-XP handlers added in Start.
    /// </summary>
    void OnDisable()
    {
        _pussGrooming.OnObjectSelected.RemoveListener(OnObjectSelected);
        _pussGrooming.OnObjectReleasedEvent.RemoveListener(OnObjectRelease);
        _pussGrooming.OnScreenFadeBlack.RemoveListener(DisableAll);

        _pussGroomingInteraction.OnMaxXPReached.RemoveListener(OnFinishedObjectUse);
    }
}
