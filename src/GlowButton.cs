/*
 * Pulses a glow sprite through its TweenAlpha. The sprite is held solid white while pressed, and
 * the pulse restarts from its start on release or enable; Awake wires both handlers by method
 * name.
 */
using UnityEngine;

[RequireComponent(typeof(UISprite))]
[RequireComponent(typeof(TweenAlpha))]
[RequireComponent(typeof(UIEventTrigger))]
public class GlowButton : MonoBehaviour {
	
	private TweenAlpha alphaTween;
	private UISprite glowSprite;
	
	// Use this for initialization
	void Awake () 
	{
		alphaTween = GetComponent<TweenAlpha>();
		glowSprite = GetComponent<UISprite>();
		
		UIEventTrigger eventTrigger = GetComponent<UIEventTrigger>();
		eventTrigger.onPress.Add(new EventDelegate(this, "OnPressButton"));
		eventTrigger.onRelease.Add(new EventDelegate(this, "OnReleaseButton"));
	}
	
	public void OnPressButton()
	{
		// Stops the tween so it cannot overwrite the white colour.
		alphaTween.enabled = false;
		glowSprite.color = Color.white;
	}
	
	public void OnReleaseButton()
	{
		alphaTween.ResetToBeginning();
		alphaTween.PlayForward();
	}
	
	void OnEnable()
	{
		alphaTween.ResetToBeginning();
		alphaTween.PlayForward();	
	}
}
