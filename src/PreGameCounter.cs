/*
 * Runs a countdown from Start: each second it hides visible numbers, then shows and optionally
 * shakes the next one with a tick sound. After the set number of steps it shows the go element
 * instead. It then fades go and the background, sets hasFinished and destroys itself two seconds
 * later.
 */
using UnityEngine;

public class PreGameCounter : MonoBehaviour {

	public int seconds;
	public int currentSeconds;
	public bool hasFinished;
	public AudioClip sfx_countdown;
	public AudioClip sfx_countdownEnd;
	
	public PreGameCounterNumber[] numbers;
	public PreGameCounterNumber go;
	public PreGameCounterNumber bg;

	public bool shake;
	public Vector2 shakeIntensity;
	public float shakeTime;

	void Start () {

		SetShakeVars();

		HideVisible();
		// The first number appears immediately; the repeating call then advances once per second.
		UpdateNumber();

		InvokeRepeating ("UpdateNumber", 1f, 1f);
	}

	void SetShakeVars () {
		foreach(PreGameCounterNumber pn in numbers) {
			pn.shakeScale = shakeIntensity;
			pn.shakeTime = shakeTime;
		}

		go.shakeTime = shakeTime;
		go.shakeScale = shakeIntensity;
	}
	
	void UpdateNumber () {
		
		// For example, with seconds 3, numbers[0], [1] and [2] show at 0, 1 and 2 seconds and go
		// shows at 3 seconds, so numbers needs at least seconds entries.
		if(currentSeconds == seconds) {
			CancelInvoke("UpdateNumber");
			NGUITools.PlaySound(sfx_countdownEnd);
			HideVisible();
			go.Show();
			if(shake) {
				go.Shake();
			}

			Invoke("FadeAndFinish", .6f);
		}
		else {
			NGUITools.PlaySound(sfx_countdown);
			HideVisible();
			numbers[currentSeconds].Show();

			if(shake) {
				numbers[currentSeconds].Shake();
			}
			currentSeconds ++;
		}
	}

	void FadeAndFinish () {
		hasFinished = true;
		go.Hide();
		bg.Hide();

		Destroy(gameObject,2);
	}

	void HideVisible () {
		foreach(PreGameCounterNumber pn in numbers) {
			// Only widgets that are not already at zero alpha are hidden, so their hide tween is
			// not restarted.
			if(pn.GetComponent<UIWidget>().alpha != 0) {
				pn.Hide();
			}
		}
	}
}
