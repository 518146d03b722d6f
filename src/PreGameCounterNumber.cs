/*
 * One countdown element. Show and Hide each restart their own alpha tween from the beginning, and
 * Shake shakes the x and y scale using values PreGameCounter sets.
 */
using UnityEngine;

public class PreGameCounterNumber : MonoBehaviour {

	public TweenAlpha tweenShow;
	public TweenAlpha tweenHide;

	public Vector2 shakeScale;
	public float shakeTime;

	public void Show () {
		tweenShow.ResetToBeginning();
		tweenShow.PlayForward();
	}

	public void Hide () {
		tweenHide.ResetToBeginning();
		tweenHide.PlayForward();
	}

	public void Shake () {
		iTween.ShakeScale(gameObject, iTween.Hash("amount", new Vector3(shakeScale.x, shakeScale.y, 0),"time", shakeTime));
	}
}
