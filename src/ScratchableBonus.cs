/*
 * A bonus scratch target. Start replaces the particle prefab reference with a stopped instance and
 * schedules the coin to shrink and be destroyed after 1.5 seconds. React works only after Appear
 * has set usable; it then plays the particle at the coin, fades the coin, reports to
 * CharacterGameUI_ScratchItch and destroys it two seconds later. GoToNextPos reaches Appear
 * directly if the coin has already faded, or otherwise when FinishedFadeOut is called.
 */
using UnityEngine;

public class ScratchableBonus : Scratchable {

	public bool usable;

	public bool alreadyFaded;
	public GameObject particle;
	public TweenAlpha tweenIn;
	public TweenAlpha tweenout;
	public TweenAlpha tweenFinish;

	int ogNeeded;

	public CharacterGameUI_ScratchItch ui;
	
	Vector3 nextPosition;

	void Start () {
		
		// The field is overwritten with the instance, so later uses move and play that copy, not
		// the prefab.
		particle = Instantiate(particle, transform.position, Quaternion.identity) as GameObject;
			
		particle.particleSystem.Stop();
		Invoke ("HideCoin", 1.5f);
	}

	void HideCoin () {
		iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.zero, "time", .2f));
		Destroy(gameObject, 0.3f);
	}

	// Update is called once per frame
	void Update () {
	}

	public void GoToNextPos (Vector3 pos) {
		if(!alreadyFaded) {
			tweenout.ResetToBeginning();
			tweenout.PlayForward();
		}
		else {
			FinishedFadeOut();
		}
		
	}
	
	public void FinishedFadeOut () {
		Appear();
	}
	
	void Appear () {
		// Scale is reset to one before the punch, since React may have left it at 0.8 or HideCoin
		// at zero.
		transform.localScale = new Vector3 (1, 1, 1);
		iTween.PunchScale(gameObject, new Vector3(1.5f,1.5f,1.5f), .5f);
		tweenIn.ResetToBeginning();
		tweenIn.PlayForward();
		usable = true;
	}

	public override void React () {
		// This guard makes React a no-op until Appear runs, and again after the first successful
		// reaction.
		if(!usable) {
			return;
		}
		Vector3 newScale = transform.localScale * .8f;
		iTween.ScaleTo(gameObject, newScale, .5f);
		usable = false;
		iTween.Stop(gameObject);

		particle.transform.position = transform.position;
		particle.particleSystem.Play();

		tweenFinish.ResetToBeginning();
		tweenFinish.PlayForward();

		alreadyFaded = true;

		ui.GotBonus(this.gameObject);
		Destroy(gameObject, 2f);
	}
}
