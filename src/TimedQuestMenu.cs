/*
 * Shows timed quests as a fixed list of pooled buttons in a clipped panel that slides open and
 * closed by tweening its clip offset. Awake builds one more button than the manager's maximum
 * number of current quests and registers for quest change and completion messages; SetupButtons
 * then binds each current quest, and the next quest if room remains, to a button, reusing the
 * button already bound to a quest before taking a hidden one. Buttons left unbound are hidden and
 * parked far down. A one-time tutorial overlay, remembered in PlayerPrefs, appears after enabling
 * and has to be closed before Toggle will open or close the menu.
 */
using UnityEngine;
using System.Collections.Generic;

//
//An unscrollable scrollview window used for Daily Quests
//
public class TimedQuestMenu : MonoBehaviour {

    public GameObject questButtonPrefab;
    /// <summary>
    /// Pool built once in Awake; its size is fixed for the life of the menu.
    /// </summary>
    List<TimedQuestButton> questButtons = new List<TimedQuestButton>();

    public UIPanel scrollview;
    public GameObject scrollContents;
    Vector2 clipOffsetValue;

    public GameObject tutorialPanel; 

    /// <summary>
    /// Row spacing is negative so each later quest sits lower down the panel.
    /// </summary>
    public float buttonHeight = -150.0f;
    public float buttonHeightOffset = -95.0f;
    /// <summary>
    /// Replaced in Awake by the panel's view height; Toggle uses it as the clip offset target.
    /// </summary>
    int maxHeight = 441;

	void Awake () 
    {
        // Without a quest manager no buttons are created and no listeners are registered.
        if (TimedQuestManager.Instance == null)
            return; 

        scrollview.transform.localPosition = Vector3.zero;
        maxHeight = (int)scrollview.GetViewSize().y; 

        if (TimedQuestManager.Instance == null)
            return; 

        //Create up to max + 1 available buttons
        for (int i = 0; i < (TimedQuestManager.Instance.MaxCurrentAvailable + 1); i++)
        {
            GameObject buttonObj = NGUITools.AddChild(scrollContents, questButtonPrefab);
            questButtons.Add(buttonObj.GetComponent<TimedQuestButton>());
            NGUITools.SetActive(buttonObj, false); 
        }

        // Both messages rebuild the buttons by method name, so SetupButtons must keep its name.
        MessageManager.RegisterListener(new Listener(MessageID.OnTimedQuestChanged, gameObject, "SetupButtons"));
        MessageManager.RegisterListener(new Listener(MessageID.OnTimedQuestComplete, gameObject, "SetupButtons"));
	}

	void Start () 
    {
	    
	}

    void Update()
    {
    }
	
    void OnEnable()
    {
        if (TimedQuestManager.Instance == null)
            return; 

        scrollview.transform.localPosition = Vector3.zero;

	    SetupButtons();

        // The tutorial check is delayed 1.5 seconds after each enable, and only shows the overlay
        // while the PlayerPrefs flag is unset.
        Invoke("ShowTimedQuestTutorials", 1.5f);
    }

    //
    //Goes through current quests and set buttons accordingly
    //
    int SetupButtons()
    {
        int btnIdx = 0;
        int buttonCount = 0;

        List<TimedQuestButton> usedButtons = new List<TimedQuestButton>();

        //Setup buttons for current quests
        foreach (TimedQuest quest in TimedQuestManager.Instance.GetCurrentQuests())
        {
            TimedQuestButton questButton = GetQuestButton(quest);
            usedButtons.Add(questButton);

            // Rows are assigned in the order the manager lists current quests; the returned count
            // includes only these quests, not the next-quest slot below.
            if (SetQuestButton(questButton, quest, GetPositionY(btnIdx)))
            {
                buttonCount++;
            }
         
            btnIdx++;
        }

        //Setup the button for the next available quest
        if (btnIdx < TimedQuestManager.Instance.MaxCurrentAvailable)
        {
            if (TimedQuestManager.Instance.NextQuest != null)
            {
                TimedQuestButton questButton = GetQuestButton(TimedQuestManager.Instance.NextQuest);
                usedButtons.Add(questButton);
                SetQuestButton(questButton, TimedQuestManager.Instance.NextQuest, GetPositionY(btnIdx));
                btnIdx++;
            }
        }

        //Hide the buttons we did not use
        foreach (TimedQuestButton questButton in questButtons)
        {
            if (!usedButtons.Contains(questButton))
            {
                SetQuestButton(questButton, null, 600.0f);
            }
        }

        return buttonCount;
    }

    /// <summary>
    /// Looks first for the button already bound to this quest so it keeps its button across
    /// refreshes, then for the first inactive one; returns null when every pooled button is in use.
    /// </summary>
    TimedQuestButton GetQuestButton(TimedQuest timedQuest)
    {
        //Find existing buttons
        foreach (TimedQuestButton button in questButtons)
        {
            if (button.TimedQuest == timedQuest)
            {
                return (button);
            }
        }

        //Find first unused button 
        foreach (TimedQuestButton button in questButtons)
        {
            if (!NGUITools.GetActive(button.gameObject))
            {
                return (button);
            }
        }

        return (null);
    }

    float GetPositionY(int button)
    {
        // With the defaults, button 0 sits at -95, button 1 at -245 and button 2 at -395.
        return (buttonHeightOffset + (button * buttonHeight)); 
    }

    /// <summary>
    /// returns true if there is a quest set
    /// </summary>
    bool SetQuestButton(TimedQuestButton button, TimedQuest quest, float YPos = 600.0f)
    {
        if (quest != null)
        {
            NGUITools.SetActive(button.gameObject, true);
            button.SetQuest(quest, YPos); 
            return (true);
        }
        else
        {
            // Hidden buttons are parked at row 6, which is -995 with the defaults.
            button.transform.localPosition = new Vector3(0.0f, GetPositionY(6), 0.0f); 
            NGUITools.SetActive(button.gameObject, false);
            return (false);
        }
    }

    TimedQuest GetCurrentQuest(int i)
    {
        List<TimedQuest> currentQuests = TimedQuestManager.Instance.GetCurrentQuests(); 

        // Returns null for any index at or beyond the current quest count.
        if (i < currentQuests.Count)
        {
            return (currentQuests[i]); 
        }
        else
        {
            return (null);
        }
    }


    public void Toggle()
    {
        // Does nothing until the tutorial flag is stored, so the overlay must be closed before the
        // menu can move.
        if (!TutorialComplete)
            return;

        SetupButtons();

        float dest = 0.0f;

        // A positive clip offset is tweened back to 0; any offset of 0 or below is tweened to
        // maxHeight.
        if (scrollview.clipOffset.y > 0)
        {
            SoundShot.PlaySoundShot(GameUISounds.SoundFXs.QuestMenuOpen);

            dest = 0;
        }
        else
        {
            SoundShot.PlaySoundShot(GameUISounds.SoundFXs.QuestMenuClose);

            dest = maxHeight;
        }

        iTween.ValueTo(gameObject, iTween.Hash("from", scrollview.clipOffset.y,
                                                "to", dest,
                                                "time", 0.25f,
                                                "onupdatetarget", gameObject,
                                                "onupdate", "tweenOnUpdateCallBack",
                                                "easetype", iTween.EaseType.easeInOutSine));
    }

    /// <summary>
    /// The value is applied as an int, so the offset moves in whole pixels.
    /// </summary>
    void tweenOnUpdateCallBack(float newValue)
    {
        clipOffsetValue.y = (int)newValue;
        scrollview.clipOffset = clipOffsetValue;
    }

    bool TutorialComplete
    {
        get
        {
            // Any stored value above 0 counts as complete; a missing key reads as 0.
            return (PlayerPrefs.GetInt("TimedQuestTutorialCompleted", 0) > 0); 
        }
    }

    //
    //Called on enable
    //
    public void ShowTimedQuestTutorials()
    {
        if (TutorialComplete)
            return;

        NGUITools.SetActive(tutorialPanel, true); 

        tutorialPanel.GetComponent<TweenAlpha>().PlayForward();
        // Rewinds between plays so the fade-in always starts from the beginning, even when the
        // tween was left part way through.
        tutorialPanel.GetComponent<TweenAlpha>().ResetToBeginning(); 
        tutorialPanel.GetComponent<TweenAlpha>().PlayForward();
    }

    //
    //Called by the UI button TutorialCloseButton
    //
    public void OnTutorialInfoOverlayClosed()
    {
        PlayerPrefs.SetInt("TimedQuestTutorialCompleted", 1);

        tutorialPanel.GetComponent<TweenAlpha>().PlayReverse();
        // The panel is deactivated only when the reverse fade ends, so it stays visible while it
        // fades out.
        tutorialPanel.GetComponent<TweenAlpha>().SetOnFinished(OnTutorialAlphaFinish);

        // Closing the overlay opens the quest panel for the first pooled button, which need not be
        // the top row when buttons have been reused.
        questButtons[0].GetComponent<TimedQuestButton>().OnClick(); 
        questButtons[0].GetComponent<SoundShot>().PlaySoundShot(); 
    }

    void OnTutorialAlphaFinish()
    {
        NGUITools.SetActive(tutorialPanel, false);
    }
}
