/*
 * Keeps a text mesh and its shadow showing the same string and alpha, and fades that alpha when
 * FadeAlpha is run as a coroutine.
 */
using UnityEngine;
using System.Collections;

public class TextObject : MonoBehaviour {
	
	public TextMesh textMesh;
	public TextMesh textShadow;
	
	public void SetText(string str){
		textMesh.text = str;
		textShadow.text = str;
	}
	
	public void SetAlpha(float alpha){
		Color color = textMesh.color;
		color.a = alpha;
		textMesh.color = color;
		color = textShadow.color;
		color.a = alpha;
		textShadow.color = color;
	}
	
	public IEnumerator FadeAlpha(float from, float to, float duration){
		float endTweenTime = Time.time + duration;
		
		while (Time.time < endTweenTime){
			
		   // Goes from 0 toward 1 as time passes; a zero duration skips the loop.
		   float tweenPos = 1-((endTweenTime - Time.time)/duration);
		   SetAlpha(Mathf.Lerp(from, to, tweenPos));
		
		   yield return new WaitForEndOfFrame(); 
		}
	}
}
