using UnityEngine;
using System.Collections;

/// <summary>
/// Points a hand at the quest or chest panel for players up to level 4, retrying every 6 seconds
/// until three quests exist.
/// </summary>
public class TimedQuestsTutorial : CoolMonoBehaviour {

    public GameObject QuestHand;
    public GameObject ChestHand;

    public GameObject TutorialHand;

    private bool _showingHand;

    private bool _hasClosedFirstPanel;
    private bool _hasDismissedChestPanel;

	// Use this for initialization
	void Start()
	{
	    if(Player.Instance.Level > 4)
	    {
	        this.enabled = false;
            return;
	    }

        //Check if we've stored a value. If we've not added any value, we haven't closed the panel
        _hasClosedFirstPanel = PlayerPrefs.GetInt("TutorialQuestPanelClosed") != 0;
	  
        //Register a message to track when the quest panel is closed
        MessageManager.RegisterListener(MessageID.OnCloseTimedQuestPanel, gameObject, OnPanelClosed);

        //Register message for to check if we should hide the hand if the player performs an interaction
        MessageManager.RegisterListener(MessageID.OnCloseTimedQuestPanel, gameObject, InteractionOccurred);
        MessageManager.RegisterListener(MessageID.OncharacterTapHungry, gameObject, InteractionOccurred);
        MessageManager.RegisterListener(MessageID.OnCharacterTapTired, gameObject, InteractionOccurred);
        MessageManager.RegisterListener(MessageID.EnergyGaugeToggle, gameObject, InteractionOccurred);
        MessageManager.RegisterListener(MessageID.ItemsGaugeToggle, gameObject, InteractionOccurred);
        MessageManager.RegisterListener(MessageID.OnCustomGaugeTapWithNoEnergy, gameObject, InteractionOccurred);
        MessageManager.RegisterListener(MessageID.OnShowTimedQuestPanel, gameObject, InteractionOccurred);
        MessageManager.RegisterListener(MessageID.OnTimedQuestComplete, gameObject, InteractionOccurred);
        MessageManager.RegisterListener(MessageID.OnCharacterTap, gameObject, InteractionOccurred);
      
	    ChestHand = ScreenManager.Instance.ActiveScreen.GetComponent<CharacterScreen>().QuestHandTutorial;

	    StartCoroutine(TryToDisplayWithDelay());
	}

    //Once we close a panel, keep track of which state we are in so we can show the correct panel based on completed quests/timers etc.
    public void OnPanelClosed()
    {
        PlayerPrefs.SetInt("TutorialQuestPanelClosed", 1);
        _hasClosedFirstPanel = true;
        // Stopping with a fresh iterator does not stop the running one, so repeated calls can
        // leave several delayed attempts running at once.
        StopCoroutine(TryToDisplayWithDelay());
        StartCoroutine(TryToDisplayWithDelay());

        //Make sure the player hasn't opened the second panel yet but accepted the first quest and closed the chest panel - then we want to skip the first step and show him the chest panel instead
        if(TimedQuestManager.Instance.GetCurrentQuests().Count > 0)
            if( TimedQuestManager.Instance.NumberOfCompletedQuests() == 2 && !TimedQuestManager.Instance.GetCurrentQuests()[0].IsComplete)
            {
                //Show the hand on the chest panel
                _hasDismissedChestPanel = true;
                Debug.LogWarning("DISMISSING CHEST PANEL");
            }
    }

    private void TryToDisplayHand()
    {
        if (Player.Instance.Level > 4)
        {
            this.enabled = false;
            return;
        }

        // Disabling does not stop coroutines or listeners, so execution continues below on this
        // pass.
        if (TimedQuestManager.Instance.GetCurrentQuests().Count >= 3)
		    this.enabled = false;

        //If the user hasn't closed his first panel yet, show nothing
        if(!_hasClosedFirstPanel)
        {
            return;
        }

        //Show nothing if pussy is tired or hungry. Wait until the end of the sequence
        if (! GameModule.Instance.CurrentCharacter.GetComponent<ModelEventHandler>().IsPlayingIdleAnimations()||ScreenManager.Instance.HasQueuedUpOverlay())
        {
            StopCoroutine(TryToDisplayWithDelay());
            StartCoroutine(TryToDisplayWithDelay());
		    return;
        }

		if(TimedQuestManager.Instance.GetCurrentQuests().Count > 0)
			if(TimedQuestManager.Instance.GetCurrentQuests()[0].IsComplete)
            {
                StopCoroutine(TryToDisplayWithDelay());
                StartCoroutine(TryToDisplayWithDelay());
                return;               
			}

        //If there are still some quests left
        if (TimedQuestManager.Instance.NumberOfCompletedQuests() < 3)
        {
            if (_hasDismissedChestPanel)
            {
                TutorialHand = ChestHand;              
            }
            else
            {
                TutorialHand = QuestHand;
            }
            ShowHand();
        }

    }

    private IEnumerator TryToDisplayWithDelay()
    {
        yield return new WaitForSeconds(6);
        TryToDisplayHand();
    }

    private void ShowHand()
    {
        // Guards against restarting the fade and hide timer while the hand is already visible.
        if(_showingHand)
        {
            return;
        }

        TutorialHand.SetActive(true);
        TweenAlpha.Begin(TutorialHand, 0.3f, 1);

        StopCoroutine(HideHandWithDelay());
        StartCoroutine(HideHandWithDelay());
        
        _showingHand = true;
    }

    private void HideHand()
    {
        // Only the alpha is faded; the object stays active, so ShowHand can fade it straight back
        // in.
        TweenAlpha.Begin(TutorialHand, 0.3f, 0);
        _showingHand = false;

        StopCoroutine(TryToDisplayWithDelay());
        StartCoroutine(TryToDisplayWithDelay());
    }

    private IEnumerator HideHandWithDelay()
    {
        yield return new WaitForSeconds(6);
        HideHand();
    }

    public void InteractionOccurred()
    {
        if (_showingHand)
        {
            HideHand();
        }
    }
}
