/*
 * A pooled sprite effect. Animate drifts it by moveBy over ten seconds, doubles its scale over
 * three seconds, replays its alpha tween and plays an optional sound. FinishedFading returns it to
 * the pool, and Reset restores full alpha and unit scale for the next use.
 */
using UnityEngine;

public class FadeScaleSprite : Poolable {

	/// <summary>
	/// Inspector value of moveBy, captured in Awake so ResetMoveValue can undo runtime changes to
	/// moveBy.
	/// </summary>
	Vector3 ogMoveBy;
	public Vector3 moveBy;

	public UISprite sprite;
	public TweenAlpha alphaTween;
	public AudioClip audioSFX;

	void Awake () {
		ogMoveBy = moveBy;
	}

	public void Animate () {
		// Clears any iTween still running on this object so a reused instance does not stack
		// moves.
		iTween.Stop(gameObject);

		if(alphaTween == null) {
			alphaTween = GetComponent<TweenAlpha>();
		}
		if(sprite == null) {
			sprite = GetComponent<UISprite>();
		}

		iTween.MoveAdd(gameObject, iTween.Hash("amount", moveBy, "time", 10));
		// The target is twice the current scale, so Reset must restore Vector3.one before the next
		// Animate or each reuse grows larger.
		iTween.ScaleTo(gameObject, iTween.Hash("scale", transform.localScale * 2, "time", 3f));
		alphaTween.ResetToBeginning();
		alphaTween.PlayForward();

		if(audioSFX != null) {
			NGUITools.PlaySound(audioSFX);
		}
	}
	void OnDisable () {
		iTween.Stop(gameObject);
	}

	public void FinishedFading () {
		PoolMe(gameObject);
	}

	public void ResetMoveValue () {
		moveBy = ogMoveBy;
	}

	public override void Reset () {
		if(sprite == null) {
					sprite = GetComponent<UISprite>();
				}
		sprite.alpha = 1;
		transform.localScale = Vector3.one;
	}
}
