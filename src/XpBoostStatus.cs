/*
 * Badge showing the player's current XP boost percentage. Setup scales it in elastically, and it
 * stays until Hide shrinks it over 0.5 s and destroys it after 1 s.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class XpBoostStatus : MonoBehaviour {

	[Header("Art")]
	public UILabel bonusLabel;

	public static XpBoostStatus Instance;
	
	void OnEnable(){
		if (Instance == null) {
			Instance = this;
		}
		else if (Instance != this) {
			Destroy(Instance.gameObject);
			Instance = this;
		}
	}
	
	public void Setup() {
		transform.localScale = Vector3.zero;
		bonusLabel.text =  Player.Instance.GetCurrentBoost().ToString() +"%";
		
		StartCoroutine(AppearSequence());
	}
	
	IEnumerator AppearSequence(){
		GetComponent<SoundShot>().PlaySoundShot();
		iTween.ScaleTo(gameObject, iTween.Hash("scale",Vector3.one,"time",0.8f,"easetype",iTween.EaseType.easeOutElastic));
		
		yield return new WaitForSeconds(2);
		
		yield return new WaitForSeconds(0.5f);
	}

	public void Hide(){
		StartCoroutine (HideSequenceInternal ());
	}

	IEnumerator HideSequenceInternal(){
		TweenScale.Begin(gameObject,0.5f,Vector3.zero);

		yield return new WaitForSeconds(1);
		Destroy(this.gameObject);

	}

}
