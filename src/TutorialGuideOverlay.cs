/*
 * Places a tutorial pointing hand at a given world position, turns and flips it to match a pivot,
 * fades it in over 0.3 s and starts one hint animation. ShowPointingHand must run first. It resets
 * the sprite, sets orientation and some tween endpoints, then hands over to SetHandAnimation,
 * which enables the tween for the chosen HandAnimationType and disables the others. Hide either
 * fades the hand out or clears it at once, and both paths end in OnHideComplete.
 */
using UnityEngine;

public class TutorialGuideOverlay : MonoBehaviour {
	public GameObject HandParent;
	public UISprite PointingHandSprite;
	public TweenPosition TickleTween;
	public TweenPosition DragTween;
	public TweenScale PusleTween;

	public TweenPosition PointingTweenHorizontal;
	public TweenPosition PointingTweenVertical;
	public TweenPosition PointingTweenTopRight;
	public TweenPosition PointingTweenTopLeft;
	
	public UITexture PokeIcon;
	public TweenAlpha PokeAlpha;
	public TweenScale PokeScale;
	
	/// <summary>
	/// Local offset given to the hand sprite in Pulse mode only; ShowPointingHand puts it back at
	/// zero before every other mode.
	/// </summary>
	Vector3 handFingerOffset = new Vector3(50,0,0);
	
	/// <summary>
	/// Holds the current fade tween so an immediate Hide can remove it.
	/// </summary>
	private TweenAlpha AlphaTween;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public void ShowPointingHand(Vector3 worldPostion,UIWidget.Pivot orientation,HandAnimationType animationType,int delay,Vector3 tweenTargetWorldPos)
	{
		// Clears any Pulse offset left from an earlier call before the new pose is applied.
		PointingHandSprite.transform.localPosition = Vector3.zero;
		
		// The parent carries the world position, while the sprite itself is reset, rotated and
		// offset locally.
		HandParent.transform.position = worldPostion;

		Vector3 handRotation = Vector3.zero;
		// Pivots not listed, such as Center, keep zero rotation and whatever flip an earlier call
		// left.
		switch (orientation)
		{
		case UIWidget.Pivot.Bottom:
			handRotation = new Vector3(0,0,180);
			PointingHandSprite.flip = UIBasicSprite.Flip.Nothing;
			break;

		case UIWidget.Pivot.Top:
			handRotation = new Vector3(0,0,0);
			PointingHandSprite.flip = UIBasicSprite.Flip.Nothing;
			
			// Only the y endpoints change; x keeps its previous value.
			PointingTweenVertical.from.y = 100;
			PointingTweenVertical.to.y = 120;
			break;

		case UIWidget.Pivot.TopLeft:
			handRotation = new Vector3(0,0,45);
			PointingHandSprite.flip = UIBasicSprite.Flip.Horizontally;
			break;
		case UIWidget.Pivot.Left:
			handRotation = new Vector3(0,0,90);
			PointingHandSprite.flip = UIBasicSprite.Flip.Horizontally;
						
			// Left and Right write mirrored x ranges, 140 to 160 and -140 to -160, into the same
			// horizontal tween; other pivots leave the last written range in place.
			PointingTweenHorizontal.from.x = 140;
			PointingTweenHorizontal.to.x = 160;
	
			break;

		case UIWidget.Pivot.TopRight:
			handRotation = new Vector3(0,0,-45);
			PointingHandSprite.flip = UIBasicSprite.Flip.Nothing;
			break;

		case UIWidget.Pivot.Right:
			handRotation = new Vector3(0,0,-90);
			PointingHandSprite.flip = UIBasicSprite.Flip.Nothing;
			
			
			PointingTweenHorizontal.from.x = -140;
			PointingTweenHorizontal.to.x = -160;
			
			break;
		}
		
		PointingHandSprite.transform.localRotation = Quaternion.Euler(handRotation);
		
		// Starting from alpha 0 makes every call fade in over 0.3 s, even when the hand was
		// already visible.
		PointingHandSprite.alpha = 0;
		
		AlphaTween = TweenAlpha.Begin(PointingHandSprite.gameObject,0.3f,1.0f);
		
		
		SetHandAnimation(animationType,tweenTargetWorldPos);
	}
	
	void SetHandAnimation(HandAnimationType animationType,Vector3 tweenTargetWorldPos)
	{
		// Each case restarts its tween with ResetToBeginning before PlayForward; a type with no
		// case changes no tweens.
		switch (animationType)
		{
		case HandAnimationType.Pulse:
			PointingTweenHorizontal.enabled = false;
			PointingTweenVertical.enabled = false;
			PointingTweenTopLeft.enabled = false;
			PointingTweenTopRight.enabled = false;
			TickleTween.enabled = false;
			DragTween.enabled = false;
			
			// Pulse also shows the poke icon and restarts its scale and alpha tweens; every other
			// case hides the icon.
			PusleTween.enabled = true;
			PusleTween.ResetToBeginning();
			PusleTween.PlayForward();
			
			PointingHandSprite.transform.localPosition = handFingerOffset;
			
			NGUITools.SetActive(PokeIcon.gameObject,true);
			PokeScale.enabled = true;
			PokeAlpha.enabled = true;
			
			PokeScale.ResetToBeginning();
			PokeAlpha.ResetToBeginning();
			
			PokeScale.PlayForward();
			PokeAlpha.PlayForward();
			break;
			
		case HandAnimationType.DragFood:
    		PointingTweenTopLeft.enabled = false;
			PointingTweenTopRight.enabled = false;
			
			PointingHandSprite.transform.localPosition = Vector3.zero;
			// The drag runs in world space from tweenTargetWorldPos to the mouth position read
			// once here, so later movement of the character is not followed.
			DragTween.worldSpace = true;
			DragTween.from = tweenTargetWorldPos;
			DragTween.to = GameModule.Instance.CurrentCharacter.GetUIWorldPositionOfCharacterBodyPart(BodyParts.Mouth);
			
			PointingTweenHorizontal.enabled = false;
			PointingTweenVertical.enabled = false;
			TickleTween.enabled = false;
			DragTween.enabled = true;
			PusleTween.enabled = false;
			
			DragTween.ResetToBeginning();
			DragTween.PlayForward();
			
			NGUITools.SetActive(PokeIcon.gameObject,false);
			break;
		case HandAnimationType.Tickle:
    		PointingTweenTopLeft.enabled = false;
			PointingTweenTopRight.enabled = false;
			PointingTweenHorizontal.enabled = false;
			PointingTweenVertical.enabled = false;
			TickleTween.enabled = true;
				
			DragTween.enabled = false;
			PusleTween.enabled = false;
			
			TickleTween.ResetToBeginning();
			TickleTween.PlayForward();
			
			NGUITools.SetActive(PokeIcon.gameObject,false);
			break;
			
		case HandAnimationType.PointingHorizontal:
			PointingTweenTopLeft.enabled = false;
			PointingTweenTopRight.enabled = false;
			PointingTweenHorizontal.enabled = true;
			PointingTweenVertical.enabled = false;
			TickleTween.enabled = false;
			DragTween.enabled = false;
			PusleTween.enabled = false;
			
			PointingTweenHorizontal.ResetToBeginning();
			PointingTweenHorizontal.PlayForward();
			
			NGUITools.SetActive(PokeIcon.gameObject,false);
			break;

		case HandAnimationType.PointingVertical:
			PointingTweenTopLeft.enabled = false;
			PointingTweenTopRight.enabled = false;
			PointingTweenVertical.enabled = true;
			PointingTweenHorizontal.enabled = false;
			TickleTween.enabled = false;
			DragTween.enabled = false;
			PusleTween.enabled = false;
			
			PointingTweenVertical.ResetToBeginning();
			PointingTweenVertical.PlayForward();
			
			NGUITools.SetActive(PokeIcon.gameObject,false);
			break;
			
		case HandAnimationType.PointingTopLeft:
			PointingTweenTopLeft.enabled = true;
			PointingTweenTopRight.enabled = false;
			PointingTweenVertical.enabled = false;
			PointingTweenHorizontal.enabled = false;
			TickleTween.enabled = false;
			DragTween.enabled = false;
			PusleTween.enabled = false;

			PointingTweenTopLeft.ResetToBeginning();
			PointingTweenTopLeft.PlayForward();
			
			NGUITools.SetActive(PokeIcon.gameObject,false);
			break;

		case HandAnimationType.PointingTopRight:
			PointingTweenTopLeft.enabled = false;
			PointingTweenTopRight.enabled = true;
			PointingTweenVertical.enabled = false;
			PointingTweenHorizontal.enabled = false;
			TickleTween.enabled = false;
			DragTween.enabled = false;
			PusleTween.enabled = false;
			
			PointingTweenTopRight.ResetToBeginning();
			PointingTweenTopRight.PlayForward();
			
			NGUITools.SetActive(PokeIcon.gameObject,false);
			break;
	
		}	
	}
	
	public void Hide(bool immediatly = false)
	{
		// An immediate hide destroys the running fade tween so it cannot keep raising alpha after
		// it is forced to 0.
		if(immediatly)
		{
			if(AlphaTween != null)
			{
				GameObject.Destroy(AlphaTween);
			}
			
			PointingHandSprite.alpha = 0;
			
			NGUITools.SetActive(PokeIcon.gameObject,false);
			
			OnHideComplete();
		}
		else 
		{
			// Otherwise the hand fades to 0 over 0.3 s with no delay, while the poke icon is
			// hidden at once.
			AlphaTween = TweenAlpha.Begin(PointingHandSprite.gameObject,0.3f,0.0f);
			AlphaTween.delay = 0;
			NGUITools.SetActive(PokeIcon.gameObject,false);
			// The final true marks the callback as one-shot, so it is removed after it fires once.
			EventDelegate.Add(AlphaTween.onFinished, OnHideComplete, true);
		}
	}
	
	void OnHideComplete()
	{
		
	}
}
