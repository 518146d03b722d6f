/*
 * Switches the current character between CharacterType.Shrek and CharacterType.Donkey through
 * GameModule and keeps the button's look in step with that choice. RefreshIcon runs on enable and
 * on each level-up message. It shows a point-of-interest effect while Donkey is available but has
 * never been loaded. While Donkey is still unavailable and has never been picked here, a repeating
 * pulse draws attention to the button.
 */
using UnityEngine;

public class SelectCharacterButton : MonoBehaviour
{
	public UISprite ShrekIcon;
	public UISprite DonkeyIcon;
	public GameObject PointOfInterestEffect;
	public TweenScale PointOfInterestTweenScale;
	public TweenScale pulseScale;
	public float pulseInterval = 5.5f;
	private bool hasPressedDonkeyIcon = false;
	
	// Use this for initialization
	void Start ()
	{
		MessageManager.RegisterListener(new Listener(MessageID.OnLevelUp,this.gameObject,"RefreshIcon"));
	}
	
	public void ToggleCharacter()
	{
		if (GameModule.Instance.CurrentCharacter.GetCharacterType() == CharacterType.Donkey)
		{
			GameModule.Instance.LoadCharacter(CharacterType.Shrek, false);
		}
		else
		{
			// Choosing Donkey stops the pulse, and the flag keeps OnEnable from restarting it
			// later.
			CancelInvoke("PulseIcon");
			hasPressedDonkeyIcon = true;
			GameModule.Instance.LoadCharacter(CharacterType.Donkey, false);
		}
	}
	
	void OnEnable()
	{
		RefreshIcon();
		if (!Player.Instance.IsCharacterAvailable(CharacterType.Donkey) && !hasPressedDonkeyIcon)
		{
			// First pulse comes after pulseInterval seconds, then one every pulseInterval, e.g. at
			// 5.5 s, 11 s, 16.5 s.
			InvokeRepeating("PulseIcon",pulseInterval,pulseInterval);
		}
	}
	
	void OnDisable()
	{
		// Cancelling here stops repeated enable cycles from stacking several InvokeRepeating
		// schedules.
		CancelInvoke("PulseIcon");
	}
	
	private void RefreshIcon()
	{
		// Level-up messages can arrive while this component is disabled or before a character
		// exists; both cases leave the display untouched.
		if (!enabled || GameModule.Instance == null || GameModule.Instance.CurrentCharacter == null)
		{
			return;
		}
		
		SetPOI(GetShouldDisplayPOI(GameModule.Instance.CurrentCharacter.GetCharacterType()));
		
		// Each icon is hidden while its own character is current, so the button shows the
		// character it would switch to.
		NGUITools.SetActive(ShrekIcon.gameObject,GameModule.Instance.CurrentCharacter.GetCharacterType() != CharacterType.Shrek);
		NGUITools.SetActive(DonkeyIcon.gameObject,GameModule.Instance.CurrentCharacter.GetCharacterType() != CharacterType.Donkey);
	}
	
	private void SetPOI(bool setEnabled)
	{
		NGUITools.SetActive(PointOfInterestEffect,setEnabled);
		PointOfInterestTweenScale.ResetToBeginning();
		PointOfInterestTweenScale.enabled = setEnabled;
	}
	
	private bool GetShouldDisplayPOI(CharacterType character)
	{
		bool characterAvailable = Player.Instance.IsCharacterAvailable(CharacterType.Donkey);
		bool characterLoaded = GameModule.Instance.GetCharacterHasBeenLoaded(CharacterType.Donkey);
		
		bool shouldPOI = (!characterLoaded && characterAvailable);

		return shouldPOI;
	}
	
	private void PulseIcon()
	{
		// Ends with the tween rewound to its start and playing forward, so each pulse begins from
		// the start wherever the previous one stopped.
		pulseScale.PlayForward();
		pulseScale.ResetToBeginning();
		pulseScale.PlayForward();
	}
	
	public void OnPulseIconFinished()
	{
		pulseScale.PlayReverse();
	}
	
}
