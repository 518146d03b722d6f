/*
 * Drives one character stat gauge: it binds its own PropertyBinding to a named property of the
 * current character, animates the displayed fill toward each new value with iTween, and shows or
 * hides a percentage label, glow, wake-up icon and suggested-potion button according to a selected
 * flag. Awake builds the layout from a prefab and caches the tweens it needs. OnEnable resets the
 * visuals and calls SetDataBinding, and the OnCharacterSwitch listener calls it again whenever the
 * character changes. The button handlers only change isSelected and talk to the parent
 * CharacterScreen. Update notices each change by comparing isSelected with isHightlighted and
 * plays the matching tweens and sounds once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Script for Guage button
/// </summary>
public class GaugeButton : MonoBehaviour
{
	/// <summary>
	/// When false, Awake destroys the percentage icon and skips binding the fill bar, so
	/// PercentageLabel and its tweens stay null and the later null checks skip them.
	/// </summary>
	public bool enableFillAndPercentage = true;
	/// <summary>
	/// When false, Awake destroys the Glow child and glowIcon and glowTween stay null.
	/// </summary>
	public bool enableGlowOnSelect;
    public GameObject guageLayoutPrefab;
	private PropertyBinding fillBarPropertyBinding;
	private TweenColor PercentageTextColorTween;
	private UISprite glowIcon;
	private TweenAlpha glowTween;
	public List<BaseItem.ItemType> itemTypes = new List<BaseItem.ItemType>();
	/// <summary>
	/// Shared by every gauge; this class only ever sets it to true, when ToggleItemList opens a
	/// list.
	/// </summary>
	public static bool isItemListOpen = false;
	private CharacterScreen characterScreen;
    private PropertyBinding valueBinding;
	/// <summary>
	/// Name of the Character property this gauge reads. "Food" and "Energy" pick per-character
	/// potion thresholds in SetDataBinding, any other name uses 0.1, and an empty name leaves the
	/// binding untouched.
	/// </summary>
	public string PropertRefFieldName;
	private Listener newCharacterListener;
	/// <summary>
	/// Value actually shown, driven by iTween updates; _targetGaugeValue is the last value accepted
	/// by the setter and _initGaugeValue is where that tween started.
	/// </summary>
	private float _gaugeValue;
	private float _targetGaugeValue;
	private float _initGaugeValue;
	private bool isSelected;
	private UILabel PercentageLabel;
	private TweenAlpha PercentageAlphaTween;
	public Color32 fillColour;
	public UISprite WakeUpIcon;
	public TweenAlpha WakeUpIconAlphaTween;
	public TweenAlpha SuggestedPotionAlphaTween;
	public UISprite WakeUpSprite;
	public UISprite SleepSprite;
	public SuggestedPotionButton PotionButton;
	public UIWidget DeselectButton;
	/// <summary>
	/// True from the first iTween update until completion; while it is true, a GaugeValue
	/// assignment does not change the target or start a tween.
	/// </summary>
	private bool _tweeningGaugeValue;
	/// <summary>
	/// Gauge fraction below which the potion button is offered; SetDataBinding overwrites it.
	/// </summary>
	private float valueForPotion = 0.03f;
	private float tweenSpeed = 3f;
	private float MinTweenTime = 0.2f;
	/// <summary>
	/// The selection state Update last acted on; comparing it with isSelected makes the open and
	/// close transitions run once per change.
	/// </summary>
	private bool isHightlighted;
	private bool isPercetageLabelVisible;
	private bool isPotionVisible;
	private bool isRedTextVisible;
	public bool currentCharacterOnly;
	/// <summary>
	/// Set after a sleep toggle so TriggerEnergyGaugeAction ignores further taps until
	/// ToggleEneryGauge selects the gauge again.
	/// </summary>
	private bool justToggledSleep;
	private static Dictionary<string, int> vi;
	
	public float GaugeValue 
	{
		get{
			return this._gaugeValue;
		}
		set {
			// Changes of 0.01 or less from the current target are ignored, which keeps the binding
			// from restarting the tween on tiny fluctuations.
			float diff = Mathf.Abs (_targetGaugeValue - value);
			if (diff > 0.01f && !_tweeningGaugeValue){
				_targetGaugeValue = value;
				_initGaugeValue = _gaugeValue;
				Hashtable iTweenParams = new Hashtable();
				iTweenParams.Add("from",_initGaugeValue);
				iTweenParams.Add("to",_targetGaugeValue);
				// Duration grows with distance: going from 0.2 to 0.7 takes 0.2 + 0.5 * 3 = 1.7
				// seconds, and a full 0 to 1 sweep takes 3.2 seconds.
				iTweenParams.Add("time",MinTweenTime + Mathf.Abs(_targetGaugeValue - _initGaugeValue)*tweenSpeed);
				// iTween finds these callbacks by name on this GameObject, so renaming the methods
				// below stops the animation.
				iTweenParams.Add("onupdate","OnGaugeValueUpdated");
				iTweenParams.Add("oncomplete","OnGaugeValueCompleted");
				iTweenParams.Add("easetype",iTween.EaseType.easeInOutQuad);
				iTween.ValueTo(gameObject, iTweenParams);
			}
		}
	}

	
	void OnGaugeValueUpdated(float val)
	{
		_gaugeValue = val;
		// Raising the flag here keeps the setter from starting an overlapping tween until
		// OnGaugeValueCompleted clears it.
		_tweeningGaugeValue = true;
	}
	
	void OnGaugeValueCompleted()
	{
		_tweeningGaugeValue = false;
	}

    void Awake()
    {
        // The prefab must contain PercentageIcon/PercentageLabel, GuageFill and Glow children; if
        // any is missing, Find returns null and the .gameObject access throws.
        GameObject guageLayout = NGUITools.AddChild(gameObject, guageLayoutPrefab);
		GameObject percentageLabel = guageLayout.transform.Find ("PercentageIcon/PercentageLabel").gameObject;
		GameObject fillBar = guageLayout.transform.Find ("GuageFill").gameObject;
		if(enableFillAndPercentage){
			fillBarPropertyBinding = fillBar.GetComponent<PropertyBinding>();
			// The fill bar reads the tweened GaugeValue rather than the character property, which
			// is why the bar animates instead of jumping.
			fillBarPropertyBinding.source = new PropertyReference(this, "GaugeValue");
			
			PercentageLabel = percentageLabel.GetComponent<UILabel>();
			PercentageTextColorTween = percentageLabel.GetComponent<TweenColor>();
			PercentageAlphaTween = guageLayout.transform.Find ("PercentageIcon").GetComponent<TweenAlpha>();
		}else{
			Destroy(guageLayout.transform.Find ("PercentageIcon").gameObject);
		}
		fillBar.GetComponent<UISprite> ().color = fillColour;

		GameObject glow = guageLayout.transform.Find("Glow").gameObject;
		if(enableGlowOnSelect){
			glowIcon = glow.GetComponent<UISprite>();
			glowTween = glow.GetComponent<TweenAlpha>();
		}else{
			Destroy(glow);
		}
		
		// SetDataBinding points this binding's source at the character property.
		this.valueBinding = this.gameObject.GetComponent<PropertyBinding>();
		
		// Created here, registered in Start and unregistered in OnDestroy; each OnCharacterSwitch
		// message calls SetDataBinding by name.
		newCharacterListener = new Listener(MessageID.OnCharacterSwitch, this.gameObject, "SetDataBinding");
		
		if(WakeUpSprite != null)
			NGUITools.SetActive (WakeUpSprite.gameObject, false);
		
		if(SleepSprite != null)
			NGUITools.SetActive (SleepSprite.gameObject, false);

		/// initialize iTween (this will be called anyway, but ensure iTween gets initialised here
		iTween.Init (this.gameObject);
    }
    
	
    void Start()
    {
		MessageManager.RegisterListener(newCharacterListener);	
        // The handlers below call characterScreen without a null check, so the gauge must sit
        // under a CharacterScreen.
        characterScreen = NGUITools.FindInParents<CharacterScreen>(gameObject);
    }

    void OnEnable()
    {
		// Resetting isHightlighted together with isSelected keeps Update from playing a close
		// transition when the gauge is re-enabled.
		isHightlighted = false;
		isSelected = false;
		isPotionVisible = false;

		if(PercentageAlphaTween != null){
			PercentageAlphaTween.GetComponent<UISprite>().alpha = 0f;
		}
		// glowIcon exists only when this flag is set, because Awake destroys the glow otherwise.
		if(enableGlowOnSelect){
			glowIcon.alpha = 0f;
		}
		isPercetageLabelVisible = false;

		if(PotionButton != null){
			NGUITools.SetActive(PotionButton.gameObject,false);
		}
		if (WakeUpIcon != null)
		{
			NGUITools.SetActive (WakeUpIcon.gameObject, false);
		}
		if(DeselectButton != null)
		{
			DeselectButton.SetAnchor (ScreenManager.Instance.gameObject);
		}
		if (DeselectButton != null) 
		{
			NGUITools.SetActive (DeselectButton.gameObject, false);
		}

		SetDataBinding ();
	}

	public void SetDataBinding()
	{
		if (GameModule.Instance == null)
			return;
		
		//...Make sure to set the Property Binding to the new Character...
		Character character = GameModule.Instance.CurrentCharacter;
		if (character != null && !string.IsNullOrEmpty(PropertRefFieldName))
		{
			PropertyReference propRef = new PropertyReference(character, PropertRefFieldName);
			valueBinding.source = propRef;
			// Both values snap to the new character's value, so a character switch jumps the gauge
			// instead of animating through the setter.
			this._targetGaugeValue = this._gaugeValue = (float)propRef.Get();
			switch(PropertRefFieldName){
			case "Food":
				// The threshold is stored as a 0–1 fraction: a MaxFoodForPotion of 30 gives 0.3.
				valueForPotion = character.MaxFoodForPotion/100f;
				break;
			case "Energy":
				valueForPotion = character.MaxEnergyForPotion/100f;
				break;
			default:
				valueForPotion = 0.1f;
				break;
			}
		}
	}

	void OnLevelWasLoaded()
	{
		SetDataBinding ();
	}
	
	public void OnDestroy()
	{
		//...Unregister the Listener...
		MessageManager.UnregisterListener(newCharacterListener);		
	}
	
	void Update()
	{
		if(this.PercentageLabel != null){
			// Rounds up, so 0.001 shows 1% and only exactly 0 shows 0%.
			this.PercentageLabel.text = Mathf.CeilToInt(_gaugeValue * 100) + "%";
		}
		// While not selected, the colour tween plays forward at 0.1 or less and back above it;
		// isRedTextVisible keeps it from restarting every frame.
		if(PercentageTextColorTween != null && !isSelected){
			if(_gaugeValue <= 0.1f && !isRedTextVisible){
				this.PercentageTextColorTween.PlayForward();
				isRedTextVisible = true;
			}else if(_gaugeValue > 0.1f && isRedTextVisible){
				this.PercentageTextColorTween.PlayReverse();
				isRedTextVisible = false;
			}
		}
		// Handlers may flip isSelected several times in one frame; only the net change is acted on
		// here.
		if (isSelected != isHightlighted) {
			isHightlighted = isSelected;
			if(this.DeselectButton != null){
				NGUITools.SetActive(DeselectButton.gameObject, isSelected);
			}
			if(isSelected){
				AudioClipInfo audio = GameUISounds.Instance.GetAudioClip(GameUISounds.SoundFXs.ScrollOpen);
				NGUITools.PlaySound(audio.audioClip,audio.volume,audio.pitch);
				if(enableGlowOnSelect){
					// Forward, reset, forward restarts the tween from its start whether it was
					// idle, running or finished.
					glowTween.PlayForward();
					glowTween.ResetToBeginning();
					glowTween.PlayForward();
				}
				if(PercentageAlphaTween != null){
					PercentageAlphaTween.delay = 0f;
					PercentageAlphaTween.PlayForward();
					PercentageAlphaTween.ResetToBeginning();
					PercentageAlphaTween.PlayForward();
					isPercetageLabelVisible = true;
				}
				if(WakeUpIconAlphaTween != null){
					WakeUpIconAlphaTween.delay = 0f;
					WakeUpIconAlphaTween.PlayForward();
					WakeUpIconAlphaTween.ResetToBeginning();
					WakeUpIconAlphaTween.PlayForward();
				}
				if(SuggestedPotionAlphaTween != null){
					// Offers the potion when the target is below the threshold or the character
					// sleeps; this assumes PotionButton is assigned whenever
					// SuggestedPotionAlphaTween is.
					if(_targetGaugeValue < valueForPotion || GameModule.Instance.CurrentCharacter.IsSleeping){
						if(PotionButton.IsPotionAvailable()){
							Debug.Log ("display potion now!!!");
							NGUITools.SetActive(PotionButton.gameObject,true);
							SuggestedPotionAlphaTween.delay = 0f;
							SuggestedPotionAlphaTween.PlayForward();
							SuggestedPotionAlphaTween.ResetToBeginning();
							SuggestedPotionAlphaTween.PlayForward();
							isPotionVisible = true;
						}else{
							NGUITools.SetActive(PotionButton.gameObject,false);
							isPotionVisible = false;
						}
					}
				}
			}else{
				AudioClipInfo audio = GameUISounds.Instance.GetAudioClip(GameUISounds.SoundFXs.ScrollClose);
				NGUITools.PlaySound(audio.audioClip,audio.volume,audio.pitch);
				if(glowIcon != null){
					glowTween.PlayReverse();
				}
				if(PercentageAlphaTween != null){
					// The 0.8 s delay keeps the label visible briefly after closing before it
					// fades.
					PercentageAlphaTween.delay = 0.8f;
					PercentageAlphaTween.PlayReverse();
					PercentageAlphaTween.ResetToBeginning();
					PercentageAlphaTween.PlayReverse();
					isPercetageLabelVisible = false;
				}
				if(WakeUpIconAlphaTween != null){
					WakeUpIconAlphaTween.delay = 0.8f;
					WakeUpIconAlphaTween.PlayReverse();
					WakeUpIconAlphaTween.ResetToBeginning();
					WakeUpIconAlphaTween.PlayReverse();
					// After the fade, OnWakeUpIconTweenComplete sets the icon's active state from
					// isSelected; the handler is registered as one-shot.
					EventDelegate.Add(WakeUpIconAlphaTween.onFinished,OnWakeUpIconTweenComplete,true);
				}
				if(SuggestedPotionAlphaTween != null && isPotionVisible){
					SuggestedPotionAlphaTween.delay = 0.8f;
					SuggestedPotionAlphaTween.PlayReverse();
					SuggestedPotionAlphaTween.ResetToBeginning();
					SuggestedPotionAlphaTween.PlayReverse();
					EventDelegate.Add(SuggestedPotionAlphaTween.onFinished,OnSuggestedPotionAlphaTweenComplete,true);
					isPotionVisible = false;
				}
			}
		}else if(Mathf.Abs(_targetGaugeValue - _gaugeValue) > 0.01f){
			if(!isPercetageLabelVisible && PercentageAlphaTween != null){
				PercentageAlphaTween.delay = 0f;
				PercentageAlphaTween.PlayForward();
				PercentageAlphaTween.ResetToBeginning();
				PercentageAlphaTween.PlayForward();
			}
			isPercetageLabelVisible = true;
		}else if(isPercetageLabelVisible && !isSelected){
			if(isPercetageLabelVisible && PercentageAlphaTween != null){
				PercentageAlphaTween.delay = 0.8f;
				PercentageAlphaTween.PlayReverse();
				PercentageAlphaTween.ResetToBeginning();
				PercentageAlphaTween.PlayReverse();
			}
			isPercetageLabelVisible = false;
		}
		// Hides the suggested potion once the target reaches the threshold and the character is
		// awake, even while the gauge stays selected.
		if(isPotionVisible && _targetGaugeValue >= valueForPotion && !GameModule.Instance.CurrentCharacter.IsSleeping){
			if(SuggestedPotionAlphaTween != null){
				SuggestedPotionAlphaTween.delay = 0.8f;
				SuggestedPotionAlphaTween.PlayReverse();
				SuggestedPotionAlphaTween.ResetToBeginning();
				SuggestedPotionAlphaTween.PlayReverse();
				EventDelegate.Add(SuggestedPotionAlphaTween.onFinished,OnSuggestedPotionAlphaTweenComplete,true);
				isPotionVisible = false;
			}
		}

	}
	private void OnWakeUpIconTweenComplete()
	{
		if(WakeUpIcon != null){
			// isSelected is read when the fade ends, so reopening the gauge during the fade keeps
			// the icon active.
			NGUITools.SetActive(WakeUpIcon.gameObject,isSelected);
		}
	}
	private void OnSuggestedPotionAlphaTweenComplete()
	{
		if(PotionButton != null){
			NGUITools.SetActive(PotionButton.gameObject,isPotionVisible);
		}
	}

	public void OnTweenFinished(){

	}

	public void ToggleItemList()
	{
		if (GameModule.Instance.IsInteractionConstrained)
			return;

		// Ignored during a tutorial unless the last overlay asked for this button.
		if(TutorialManager.Instance != null && TutorialManager.Instance.IsPlayingTutorial && TutorialManager.Instance.LastTutorialOverlay != TutorialOverlayType.TapFoodButton){
			return;
		}

        isSelected = !isSelected;
		if(PotionButton != null && isSelected){
			PotionButton.EnableAbilityToBuyPotion();
		}
		// Any open list is closed first on every accepted tap; a new one opens only when this tap
		// selects the gauge and the character is awake.
		characterScreen.CloseGameItemList(this);
		if(isSelected && !GameModule.Instance.CurrentCharacter.IsSleeping)
		{
			characterScreen.OpenGameItemList(itemTypes,currentCharacterOnly);
			isItemListOpen = true;
		}
		
		// Sent on both opening and closing.
		MessageManager.SendToListeners(new Message(this.gameObject, MessageID.ItemsGaugeToggle));
	}
	

	public void OnTriggerCustomGaugeAction()
	{
		TriggerCustomGaugeAction (true);
	}

	public void TriggerCustomGaugeAction(bool triggerFartAnimation)
	{
		if (GameModule.Instance.IsInteractionConstrained)
			return;

		if(TutorialManager.Instance != null && TutorialManager.Instance.IsPlayingTutorial && TutorialManager.Instance.LastTutorialOverlay != TutorialOverlayType.TapCustomButton){
			return;
		}
		// The tap leaves the gauge selected only when a potion is available and the target is
		// below the threshold, which makes Update show the potion; in every other case the gauge
		// is deselected.
		isSelected = (PotionButton != null && PotionButton.IsPotionAvailable() && _targetGaugeValue < valueForPotion);
		if(PotionButton != null && isSelected){
			PotionButton.EnableAbilityToBuyPotion();
		}		
		
		if(triggerFartAnimation){
			Character character = GameModule.Instance.CurrentCharacter;
			character.TriggerCustomAction ();
		}
        
        characterScreen.CloseGameItemList(this);
    }

	
	public void ToggleEneryGauge(bool force = false)
	{
		if (GameModule.Instance.IsInteractionConstrained)
			return;

		// force skips the tutorial check so TriggerEnergyGaugeAction can toggle the gauge during
		// the TapSleepButton step.
		if(!force && TutorialManager.Instance != null && TutorialManager.Instance.IsPlayingTutorial && TutorialManager.Instance.LastTutorialOverlay != TutorialOverlayType.TapEnergyButton){
			return;
		}

        isSelected = !isSelected;
		if(PotionButton != null && isSelected){
			PotionButton.EnableAbilityToBuyPotion();
		}

		if (isSelected)
            justToggledSleep = false;
        
		Debug.Log ("ToggleEneryGauge isSelected ? " + isSelected + " isHightlighted ? " + isHightlighted);
		characterScreen.CloseGameItemList(this);

        if (WakeUpIcon != null && isSelected)
            NGUITools.SetActive (WakeUpIcon.gameObject, true);
        
        MessageManager.SendToListeners(new Message(this.gameObject, MessageID.EnergyGaugeToggle));

        // The flag is set to true whether this toggle opened or closed the gauge.
        if (ScreenManager.Instance.ActiveScreen._ScreenType == ScreenType.CurrentCharacterScreen)
        {
            CharacterScreenState screenState = ScreenManager.Instance.ActiveScreen.GetSetupState() as CharacterScreenState;
            screenState.isEnergyGaugeOpen = true;
        }

		RefreshWakeUpButton ();
	}   

	public void CloseImmediatly()
	{
		// During the TapSleepButton tutorial step the gauge stays open.
		if(TutorialManager.Instance != null && TutorialManager.Instance.IsPlayingTutorial && TutorialManager.Instance.LastTutorialOverlay == TutorialOverlayType.TapSleepButton){
			return;
		}

		isSelected = false;
	}

	void RefreshWakeUpButton()
	{
		if (WakeUpIcon == null || WakeUpSprite == null || SleepSprite == null)
			return;

		// Shows the wake-up sprite while the character sleeps and the sleep sprite while it is
		// awake.
		WakeUpIcon.spriteName = GameModule.Instance.CurrentCharacter.IsSleeping ? WakeUpSprite.spriteName : SleepSprite.spriteName;
		WakeUpIcon.MarkAsChanged ();
	}

	public void TriggerEnergyGaugeAction()
	{
		// The bounce plays before the checks below, so it runs even when the tap is then ignored.
		WakeUpIcon.transform.localScale = Vector3.one * 1.1f;
		TweenScale.Begin(WakeUpIcon.gameObject, 0.2f, Vector3.one).method = UITweener.Method.BounceIn;

		if (GameModule.Instance.IsInteractionConstrained || justToggledSleep)
			return;
if(TutorialManager.Instance != null && TutorialManager.Instance.IsPlayingTutorial && TutorialManager.Instance.LastTutorialOverlay != TutorialOverlayType.TapSleepButton){
			return;
		}

		Character character = GameModule.Instance.CurrentCharacter;
		character.ToggleSleep();
		characterScreen.CloseGameItemList(this);
		RefreshWakeUpButton ();
		// Set before ToggleEneryGauge(true), which clears it again only if that toggle selects the
		// gauge.
		justToggledSleep = true;
		ToggleEneryGauge (true);
	}
}
