/*
 * A bonus button that, once hit, disables its collider, punches its scale and shrinks to zero,
 * then destroys itself from the iTween oncomplete callback.
 */
using UnityEngine;
using System.Collections;

public class GetFitBonusButton : MonoBehaviour {

	public enum BonusType {
		GOLD,
		TIME
	}

	public BonusType buttonType;
	public CharacterGameUI_GetFit game;
	public TweenAlpha alphaDown;

	/// <summary>
	/// Both tables are built in Start, so HideButton must not run before Start.
	/// </summary>
	Hashtable tweenOut;
	Hashtable tweenDisapear;
	
	public bool isHit = false;

	// Use this for initialization
	void Start () {

		tweenOut = new Hashtable();
		tweenOut.Add("amount",new Vector3(2,2,2));
		tweenOut.Add("time",1f);

		tweenDisapear = new Hashtable();
		tweenDisapear.Add("scale",Vector3.zero);
		tweenDisapear.Add("time",.5f);
		tweenDisapear.Add("delay",.2f);
        tweenDisapear.Add("oncompletetarget", this.gameObject);
        // Names the method iTween calls on this object when the shrink ends; renaming
        // CompletedTweenOut stops the destruction.
        tweenDisapear.Add("oncomplete", "CompletedTweenOut");

	}

	public void HideButton () {
		collider.enabled = false;
		// A negative x scale marks a mirrored button, so the punch amount's x is flipped to match
		// it.
		if(transform.localScale.x < 0) {
			tweenOut["amount"] = new Vector3(-2,2,2);
			iTween.PunchScale(gameObject, tweenOut);
		}
		else {
			iTween.PunchScale(gameObject, tweenOut);
		}
		iTween.ScaleTo(gameObject, tweenDisapear);

	}

	public void Hit () {
		isHit = true;

		HideButton();
	}
	
	public void CompletedTweenOut(){
		Destroy(gameObject);
	}
}
