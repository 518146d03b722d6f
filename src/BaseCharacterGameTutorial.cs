/*
 * Base for mini-game tutorials; FinishTutorial sets hasFinished and destroys the tutorial object
 * after a two-second delay.
 */
using UnityEngine;

public class BaseCharacterGameTutorial : MonoBehaviour {

	public bool showTutorial;
	public bool hasFinished;

	virtual protected void FinishTutorial () {
		hasFinished = true;
		Destroy(gameObject,2);
	}

	public virtual void Setup (CharacterMiniGameScreen.CharacterGameType characterGameType) {

	}
}
