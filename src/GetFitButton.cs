/*
 * Answer button for the GetFit game. Hit forwards to CharacterGameUI_GetFit only while the button
 * is enabled. Reveal slides the button to revealedPosition, while Hide and HideHit slide it to
 * hiddenPosition and disable it until EnableButton runs. HideHit and JustHit also shrink it to 0.7
 * scale, keeping any mirroring.
 */
using UnityEngine;

public class GetFitButton : MonoBehaviour {

	public enum buttonType {
		RIGHT,
		WRONG,
		GOLD,
		TIME
	}

	public CharacterGameUI_GetFit fitUI;
	public buttonType type;
	public bool isEnabled = true;

	[Header("Positions")]
	public Vector3 revealedPosition;
	public Vector3 hiddenPosition;
	public float time;

	// Use this for initialization
	void Start () {

	}

	public void Reveal () {
		// The move is in world space, since iTween.MoveTo uses world positions unless islocal is
		// given.
		iTween.MoveTo(gameObject, iTween.Hash("position", revealedPosition, "time", time, "easetype", iTween.EaseType.linear));
	}

	public void Hide () {
		iTween.MoveTo(gameObject, iTween.Hash("position", hiddenPosition, "time", time, "easetype", iTween.EaseType.linear));
		DisableButton();
	}

	public void HideHit () {
		// The 0.16-second delay lets the quick shrink and nudge below start before the slide.
		iTween.MoveTo(gameObject, iTween.Hash("position", hiddenPosition, "time", time, "easetype", iTween.EaseType.linear, "delay", .16f));
		
		// The nudge is a fifth of the widget width; for example, width 200 gives 40 units,
		// leftward for normal buttons and rightward for mirrored ones.
		float size = GetComponent<UIWidget>().localSize.x * .2f;
		Vector3 v = gameObject.transform.localPosition;
		// Mirrored buttons shrink to a negative x scale so they stay flipped.
		if(transform.localScale.x < 0) {
			iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(-.7f, .7f, .7f), "time", time/3));
			v.x += size;
			gameObject.transform.localPosition = v;
		}
		else {
			iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(.7f, .7f, .7f), "time", time/3));
			v.x -= size;
			gameObject.transform.localPosition = v;
		}
		DisableButton();
	}

	public void JustHit () {
		if(transform.localScale.x < 0) {
			iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(-.7f, .7f, .7f), "time", time/3));
		}
		else {
			iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(.7f, .7f, .7f), "time", time/3));
		}
	}

	public void HideSelected () {

	}

	public void Scale () {

	}

	public void EnableButton () {
		isEnabled = true;
		collider.enabled = true;
	}

	public void DisableButton () {
		isEnabled = false;
		collider.enabled = false;
	}


	public void Hit () {
		// Ignores hits after Hide, HideHit or DisableButton until EnableButton runs.
		if(!isEnabled) 
			return;
		fitUI.HitButton(this);
	}
}
