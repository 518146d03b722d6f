/*
 * Plays a chosen UI sound when the NGUI event picked by trigger reaches this object, and can also
 * bounce the object's scale. Each event handler compares its event to trigger and calls
 * PlaySoundShot, which looks the clip up through GameUISounds and plays it only while this
 * component and any UIButton on the object are enabled. A static overload plays a sound by id with
 * none of these checks.
 */
using UnityEngine;
using WelteTix;

public class SoundShot : MonoBehaviour 
{
	public enum Trigger
	{
		OnClick,
		OnPress,
		OnRelease,
		Custom,
		OnEnable,
		OnSelect,
		OnDeselect,
		OnDragIn,
		OnDragOut,
	}

	public Trigger trigger;
	private AudioClipInfo audioClipInfo { get { return GameUISounds.Instance != null ? GameUISounds.Instance.GetAudioClip(soundFX) : null; } }
	public GameUISounds.SoundFXs soundFX;
	public bool bounceTarget;

	/// <summary>
	/// True when this component is enabled and the object has either no UIButton or an enabled one.
	/// </summary>
	private bool canPlay { get 
		{ 
			if (!this.enabled) return false;
			
			var button = GetComponent<UIButton>();
			return button == null || button.isEnabled == true; 
		} 
	}
	
    void OnPress(bool isPressed)
	{
		// One handler serves both triggers: the press flag decides whether OnPress or OnRelease
		// matches.
		if ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))
				PlaySoundShot();
	}

	void OnClick()
	{
		if (trigger == Trigger.OnClick)
				PlaySoundShot();
	}
		
	void OnSelect(bool isSelected)
	{
		if (trigger == Trigger.OnSelect && isSelected)
				PlaySoundShot();
		else if(trigger == Trigger.OnDeselect && !isSelected)
				PlaySoundShot();
	}

	void OnEnable()
	{
		if(trigger == Trigger.OnEnable)
			PlaySoundShot();
	}
	
	public void OnDragOut()
	{
		if(trigger == Trigger.OnDragOut)
			PlaySoundShot();	
	}
	
	public void OnDragIn()
	{
		if(trigger == Trigger.OnDragIn)
			PlaySoundShot();		
	}

    public static void PlaySoundShot(GameUISounds.SoundFXs soundFX)
    {
        var audioClipInfo = GameUISounds.Instance.GetAudioClip(soundFX);
        NGUITools.PlaySound(audioClipInfo.audioClip, audioClipInfo.volume, audioClipInfo.pitch);
    }
	
	public void PlaySoundShot()
	{
		if(canPlay)
		if(audioClipInfo != null)
		{
			DebugLog.Info(string.Format("Playing sound shot: {0}, volume {1}, pitch {2}", audioClipInfo.audioClip.name, audioClipInfo.volume, audioClipInfo.pitch), DebugType.Audio);
			NGUITools.PlaySound(audioClipInfo.audioClip, audioClipInfo.volume, audioClipInfo.pitch);
		}
		
		// The bounce sits outside both checks, so it runs even when no sound plays.
		if(bounceTarget)
		{
			// Jumps to 1.1 times normal size, then tweens back to 1 over 0.2 seconds with a bounce
			// curve.
			this.gameObject.transform.localScale = Vector3.one * 1.1f;
			var buttonScale = TweenScale.Begin(gameObject, 0.2f, Vector3.one);
            buttonScale.method = UITweener.Method.BounceIn;
		}
	}
}
