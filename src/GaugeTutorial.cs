/*
 * Shows and hides three fading gauge hints: two are triggered by tap messages and one by enabling
 * the component. Start gives each hint its prefs key suffix, loads its stored display count and
 * subscribes ProcessMessage and HideAllGaugeTutorials to the message system. A food or energy hint
 * fades in through its TweenAlpha only when EvaluateFoodEnergyTutorial allows it, and
 * HideGaugeTutorial fades it out after hideDelay. Once a hint has been shown nTimesDisplayTutorial
 * times, only a burst of taps inside the window counted by TutorialTapTimeSpan brings it back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class GaugeTutorial : MonoBehaviour
{
	#region Types
	/// <summary>
	/// Per-hint state. timesDisplayed is saved under prefsPrefix plus prefix, hasShowTutorial
	/// switches the hint to the tap-burst replay rule, and tempTaps counts the taps in the current
	/// window.
	/// </summary>
	[Serializable]
	public class GaugeTutorialObject
	{
		public GameObject gameObject;
		public TweenAlpha tweenAlpha;
		
		public bool hasShowTutorial;
		public int timesDisplayed;
		public string prefix;
		
		public int hideDelay;
		public int tempTaps;
	}
	#endregion
	
	#region Init vars
	[Header("Tutorials")]
	public GaugeTutorialObject energyTutorial;
	public GaugeTutorialObject hungryTutorial;
	public GaugeTutorialObject gameTutorial;
	
	/// <summary>
	/// A food or energy hint gets nTimesDisplayTutorial normal displays. After that it replays only
	/// when replayTutorialTapCount taps land within replayTutorialTimeSpan seconds.
	/// </summary>
	[Header("Control - Food & Energy")]
	public int nTimesDisplayTutorial; 
	public int replayTutorialTapCount;
	public int replayTutorialTimeSpan;
	
	[Header("Control - Game")]
	public int minLevel;	
	public float appearDelay;
	#endregion
	
	#region Private vars
	private int tapTimeSpan;
	private bool isClockRunning;

	private CharacterScreen characterScreen;
	
	/// <summary>
	/// Joined with each object's prefix to form the PlayerPrefs key, so changing either string
	/// loses the stored counts.
	/// </summary>
	private string prefsPrefix = "GAUGETUTORIAL_";
	#endregion
	
	#region Monobehaviour callbacks
	/// <summary>
	/// Prefixes are assigned before LoadFromPrefs because the prefs key is built from them; any
	/// prefix set in the inspector is overwritten.
	/// </summary>
	void Start()
	{
		// Manual var Init
		energyTutorial.prefix = "EnergyTutorial";
		hungryTutorial.prefix = "HungryTutorial";
		gameTutorial.prefix = "GameTutorial";
		
		// Load prefs
		LoadFromPrefs(energyTutorial);
		LoadFromPrefs(hungryTutorial);
		LoadFromPrefs(gameTutorial);

		// Both tap messages and both gauge toggles go to ProcessMessage, while showing the timed
		// quest panel hides every hint directly.
		MessageManager.RegisterListener(new Listener(MessageID.OncharacterTapHungry, gameObject, "ProcessMessage"));
		MessageManager.RegisterListener(new Listener(MessageID.OnCharacterTapTired, gameObject, "ProcessMessage"));
		MessageManager.RegisterListener(new Listener(MessageID.EnergyGaugeToggle, gameObject, "ProcessMessage"));
		MessageManager.RegisterListener(new Listener(MessageID.ItemsGaugeToggle, gameObject, "ProcessMessage"));
		MessageManager.RegisterListener(new Listener(MessageID.OnShowTimedQuestPanel, gameObject, "HideAllGaugeTutorials"));
	}
	
	/// <summary>
	/// With no stored key, timesDisplayed keeps its inspector value. A stored count at or above
	/// nTimesDisplayTutorial marks the hint as already fully shown.
	/// </summary>
	void LoadFromPrefs(GaugeTutorialObject tutObject)
	{
		if(PlayerPrefs.HasKey(prefsPrefix+tutObject.prefix)) 
		{ 
			tutObject.timesDisplayed = PlayerPrefs.GetInt(prefsPrefix+tutObject.prefix); 
			if(tutObject.timesDisplayed >= nTimesDisplayTutorial) { tutObject.hasShowTutorial = true; }
		}
	}
	
	/// <summary>
	/// Counts whole seconds up to replayTutorialTimeSpan while isClockRunning is true. For example,
	/// a span of 5 closes the window after about five one-second waits.
	/// </summary>
	IEnumerator TutorialTapTimeSpan()
	{
		isClockRunning = true;
		tapTimeSpan = 0;
		while(tapTimeSpan < replayTutorialTimeSpan)
		{
			yield return new WaitForSeconds(1);
			tapTimeSpan+=1;
		}
		isClockRunning = false;
	}
	
	/// <summary>
	/// Returns true when the hint should show. Before the limit, each call adds one to
	/// timesDisplayed, saves it and shows: with nTimesDisplayTutorial at 3, calls one to three show
	/// and the fourth marks the hint shown and returns false. After that, the first tap starts the
	/// window with tempTaps at 1. Later taps inside the window add one each and return true once
	/// tempTaps reaches replayTutorialTapCount.
	/// </summary>
	bool EvaluateFoodEnergyTutorial(GaugeTutorialObject tutObject)
	{
		// If we've shown this tutorial tutorial nTimes
		if(tutObject.hasShowTutorial) 
		{
			if(isClockRunning == true) 
			{ 
				tutObject.tempTaps+=1;
				if(tutObject.tempTaps >= replayTutorialTapCount) 
				{ 
					return true; 
				}
			}
			else
			{
				tutObject.tempTaps = 0;
				tutObject.tempTaps+=1;
				StartCoroutine("TutorialTapTimeSpan");
				return false;
			}
		}
		
		// Also reached when a replay tap is still short of replayTutorialTapCount. The count is
		// already at the limit then, so the result is false.
		if(tutObject.timesDisplayed >= nTimesDisplayTutorial) 
		{ 
			tutObject.hasShowTutorial = true;
			
			// Save to device
			PlayerPrefs.SetInt(prefsPrefix+tutObject.prefix, tutObject.timesDisplayed);
			
			return false; 
		}
		else
		{
			tutObject.timesDisplayed+=1;
			
			// Save to device
			PlayerPrefs.SetInt(prefsPrefix+tutObject.prefix, tutObject.timesDisplayed);
		}
		
		return true;
	}
	
	/// <summary>
	/// Cancels only the pending HideGaugeTutorial coroutines started by name, then fades all three
	/// hints out at once.
	/// </summary>
	void HideAllGaugeTutorials()
	{
		StopCoroutine("HideGaugeTutorial");
		
		InternalHideGaugeTutorial(energyTutorial);
		InternalHideGaugeTutorial(hungryTutorial);
		InternalHideGaugeTutorial(gameTutorial);
	}
	
	/// <summary>
	/// The string form of StartCoroutine is what lets HideAllGaugeTutorials cancel the scheduled
	/// fade-out.
	/// </summary>
	void ShowFoodEnergyGaugeTutorial(GaugeTutorialObject tutObject)
	{
		if(EvaluateFoodEnergyTutorial(tutObject) == false) { return; }

		tutObject.tweenAlpha.PlayForward();
		
		StartCoroutine("HideGaugeTutorial", tutObject);
	}
	
	public CharacterScreen CharacterScreen
	{
		get
		{
			if (characterScreen == null)
			{
				// The lookup searches this object's parents, and the result is cached once it is
				// non-null.
				characterScreen = NGUITools.FindInParents<CharacterScreen>(this.gameObject);
			}
			
			return characterScreen;
		}
	}
	
	/// <summary>
	/// Polls once a second until neither the items list nor the timed quest panel is open, so the
	/// game hint does not appear over them.
	/// </summary>
	private IEnumerator WaitForUIItemsToClose()
	{
		while(GaugeButton.isItemListOpen == true || CharacterScreen.IsShowingTimedQuestPanel == true)
		{
			yield return new WaitForSeconds(1);
		}
	}
	
	/// <summary>
	/// Started by name in OnEnable and stopped by name in OnDisable, so each enable restarts the
	/// appearDelay wait.
	/// </summary>
	IEnumerator ShowGameGaugeTutorial()
	{
		yield return new WaitForSeconds(appearDelay);
		
		if(EvaluateGameTutorial(gameTutorial) == false) 
		{ 
			yield return null;
		}
		else
		{
			yield return StartCoroutine(WaitForUIItemsToClose());
			
			gameTutorial.tweenAlpha.PlayForward();
			
			StartCoroutine("HideGaugeTutorial", gameTutorial);
		}
	}
	
	bool EvaluateGameTutorial(GaugeTutorialObject tutObject)
	{		
		// Returns false once the prefs key exists or the current character is not the type checked
		// here; otherwise the player's level must reach minLevel.
		if(PlayerPrefs.HasKey("HasEverAnyFinishedGame") || GameModule.Instance.CurrentCharacter.GetCharacterType() != CharacterType.Shrek) { return false; }
		
		// Do not execute until minLevel has been reached
		if(Player.Instance.Level >= minLevel)
		{
			return true;
		}
		
		return false;
	}
	
	IEnumerator HideGaugeTutorial(GaugeTutorialObject tutObject)
	{
		// hideDelay is a whole number of seconds.
		yield return new WaitForSeconds(tutObject.hideDelay);
		
		InternalHideGaugeTutorial(tutObject);
	}
	
	void InternalHideGaugeTutorial(GaugeTutorialObject tutObject)
	{
		tutObject.tweenAlpha.PlayReverse();
	}
	#endregion
	
	#region Event handling
    /// <summary>
    /// Reached through the listeners registered in Start; any other message ID is ignored.
    /// </summary>
    private void ProcessMessage(Message m)
    {
        switch(m.ID)
        {
            case MessageID.OncharacterTapHungry:
                ShowFoodEnergyGaugeTutorial(hungryTutorial);
				break;
			case MessageID.OnCharacterTapTired:
			    ShowFoodEnergyGaugeTutorial(energyTutorial);
				break;
			case MessageID.EnergyGaugeToggle:
				HideAllGaugeTutorials();
			    break;
			case MessageID.ItemsGaugeToggle:
				HideAllGaugeTutorials();
			    break;
        }
    }
	
	void OnEnable()
	{
		StartCoroutine("ShowGameGaugeTutorial");		
	}
	
	void OnDisable()
	{
		StopCoroutine("ShowGameGaugeTutorial");
	}
	#endregion
}
