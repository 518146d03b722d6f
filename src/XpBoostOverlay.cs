/*
 * Pop-up announcing an XP boost. Setup writes the percentage, takes the active CharacterScreen's
 * level widget as its target and plays an elastic scale-in with particles. After 2 s the radial
 * panel shrinks, then the overlay flies to the level widget over 1 s while shrinking, and destroys
 * itself 1.6 s after that starts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class XpBoostOverlay : MonoBehaviour {

	public GameObject particles;

	[Header("Art")]
	public UISprite item;
	public UILabel bonusLabel;
	public GameObject xpWidget;

	[Header("Radial Panel")]
	public UIPanel radial;

	public static XpBoostOverlay Instance;

	void OnEnable(){
		// A newly enabled overlay destroys the previous one's object and takes its place.
		if (Instance == null) {
			Instance = this;
		}
		else {
			Destroy(Instance.gameObject);
			Instance = this;
		}
	}
	
	public void Setup(int boost){
		transform.localScale = Vector3.zero;
		bonusLabel.text =  "+"+ boost+"%";

		xpWidget = ScreenManager.Instance.ActiveScreen.GetComponent<CharacterScreen>().levelWidget;

		StartCoroutine(AppearSequence());
	}

	IEnumerator AppearSequence(){
		GetComponent<SoundShot>().PlaySoundShot();
		iTween.ScaleTo(gameObject, iTween.Hash("scale",Vector3.one,"time",0.8f,"easetype",iTween.EaseType.easeOutElastic));

		particles.SetActive(true);
		yield return new WaitForSeconds(2);

		TweenScale.Begin(radial.gameObject,0.5f,new Vector3(0,0,0));
		yield return new WaitForSeconds(0.5f);
		StartCoroutine(HideSequence());
	}
	
	IEnumerator HideSequence(){
		TweenScale.Begin(radial.gameObject,0.3f,new Vector3(0,0,0));

		iTween.MoveTo(gameObject, xpWidget.transform.position, 1);
		TweenScale.Begin(gameObject,0.7f,Vector3.zero);
		yield return new WaitForSeconds(1.6f);
		Destroy(this.gameObject);
	}

}
