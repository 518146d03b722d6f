/*
 * Shows a bobbing tutorial hand over a button. SetupHand places it at the button position plus an
 * offset and loops a 1.5 s tween toward 100 units below, using the curve read in Awake, which must
 * run first. It then fades the hand in. ToggleHide starts an alpha tween and then deactivates the
 * object.
 */
using UnityEngine;

public class GroomingTutHand : MonoBehaviour {

	private UISprite _handSprite;

	private Vector3 _defaultPos;

	private TweenPosition tweenPos;

	private AnimationCurve _animationCurve;

	void Awake()
	{
		tweenPos = GetComponent<TweenPosition>();
		_handSprite = GetComponent<UISprite> ();
		_animationCurve = tweenPos.animationCurve;
	}

	public void SetupHand(Transform buttonTranform, Vector3 offset)
	{

		_defaultPos = buttonTranform.position+offset;

		_handSprite.alpha = 0;
		
		_handSprite.transform.position = _defaultPos;
		
		TweenPosition tp = TweenPosition.Begin(_handSprite.gameObject, 1.5f, new Vector3(_handSprite.transform.localPosition.x,_handSprite.transform.localPosition.y-100f,0));

		tp.style = UITweener.Style.Loop;

		tp.animationCurve = _animationCurve;

		gameObject.SetActive (true);

		if (_handSprite.alpha < 0.9f)
			TweenAlpha.Begin(_handSprite.gameObject, 0.4f, 1);
	}

	public void ToggleHide(bool toggle)
	{
		_handSprite = GetComponent<UISprite> ();
		TweenAlpha.Begin(_handSprite.gameObject, 0.4f, toggle ? 1 : 0);
		gameObject.SetActive(false);
	}

}
