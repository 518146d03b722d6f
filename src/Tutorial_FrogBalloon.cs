/*
 * Drives the frog balloon game's hints from calls made by other code. Idle time shows a tap hand
 * over the balloon. Over-inflation shows a swipe-up hand and, after repeated explosions, a help
 * panel; taps, swipes and explosions hide these again. Released balloons are counted to pick bonus
 * chances for the first three. Hint handlers other than EvaluateExplosion do nothing while
 * isEnabled is false.
 */
using UnityEngine;
using System;

public class Tutorial_FrogBalloon : MonoBehaviour {

	public bool isEnabled;

	public CharacterGameUI_FrogBalloon UI;

	[Header("Options")]
	public int showInflateTapHelpDelay;
	public int explodedInRowToShowHelp;
	public int numReleasedBalloons;
	public int[] firstBalloon;
	public int[] secondBalloon;
	public int[] thirdBalloon;

	[Header ("Control")]
	public int timesExploded;
	public bool isShowingTapHand;
	public bool isShowingSwipeHand;
	public bool isShowingHelpPanel;
	public float timeSinceLastTap;

	[Header("Art")]
	public UISprite tapHand;
	public UISprite swipeUpHand;
	public GameObject swipeTextPanel;
	public TweenAlpha swipehandTween;

	[Header("Bonus Area Chances")]
	public bool useTutorialBonus = true;


	public void EvaluateTap()
	{
		if (!isEnabled) return;

		timeSinceLastTap = 0;
		HideTapHand();
	}

	public void EvaluateSwipe()
	{
		if (!isEnabled) return;

		if (isShowingSwipeHand == true) HideSwipeHand();
		if (isShowingHelpPanel == true) HideHelpPanel();

		timesExploded = 0;


		numReleasedBalloons++;
		if (numReleasedBalloons > 2) {
			useTutorialBonus = false;
		}
	}
	
	/// <summary>
	/// Seconds accumulate only while the hand is hidden; with a delay of 3, the hand appears once
	/// over 3 seconds pass without a tap.
	/// </summary>
	public void EvaluateIdleStatus()
	{
		if (!isEnabled) return;
		if (isShowingTapHand == true) return;

		timeSinceLastTap += Time.deltaTime;
		if (timeSinceLastTap > showInflateTapHelpDelay) {
			ShowTapHand();
			timeSinceLastTap = 0;
		}

	}

	public void EvaluateOverInflatedStatus()
	{	

		if (!isEnabled) return;
		if (isShowingSwipeHand == true) return;

		ShowSwipeHand();

		// The count is reset by swipes, so with a threshold of 2 the panel needs 3 explosions
		// without a swipe.
		if (timesExploded > explodedInRowToShowHelp) {
			ShowHelpPanel();
		}

	}

	public void EvaluateExplosion()
	{
		timesExploded++;

		if (isShowingHelpPanel == true)
			HideHelpPanel();

		if (isShowingSwipeHand == true)
			HideSwipeHand();

		if (isShowingTapHand == true)
			HideTapHand();

	}
	
	void ShowSwipeHand()
	{
		swipehandTween.enabled = true;
		swipehandTween.PlayForward();
		swipeUpHand.GetComponent<TweenPosition>().enabled = true;
		// The hand slides from the balloon straight up to y 400, keeping the balloon's x.
		swipeUpHand.GetComponent<TweenPosition>().from = UI.balloonPosition.localPosition;
		swipeUpHand.GetComponent<TweenPosition>().to = new Vector3(UI.balloonPosition.localPosition.x, 400, 0);
		isShowingSwipeHand = true;
	}

	void ShowTapHand()
	{
		tapHand.transform.position = UI.balloonPosition.position;
		TweenAlpha.Begin(tapHand.gameObject, 0.5f, 1f);
		isShowingTapHand = true;
	}

	void ShowHelpPanel()
	{
		isShowingHelpPanel = true;
		TweenAlpha.Begin(swipeTextPanel, 0.5f, 1f);
	}

	void HideTapHand()
	{
		isShowingTapHand = false;
		TweenAlpha.Begin(tapHand.gameObject, 0.5f, 0);
	}

	void HideSwipeHand()
	{
		swipehandTween.enabled = false;
		swipeUpHand.alpha = 0;
		swipeUpHand.GetComponent<TweenPosition>().enabled = false;
		isShowingSwipeHand = false;
	}

	void HideHelpPanel()
	{
		TweenAlpha.Begin(swipeTextPanel, 0.5f, 0);
	}

	void Start()
	{	
		// This replaces any inspector value, so the UI component must sit on this GameObject.
		UI = GetComponent<CharacterGameUI_FrogBalloon>();
		swipehandTween = swipeUpHand.gameObject.GetComponent<TweenAlpha>();
	}

	public int GetTutorialBonusChance()
	{
		// Picks a random entry from the array for the current balloon, so each array must be
		// non-empty; from the fourth balloon on, the chance is a fixed 5.
		switch (numReleasedBalloons) {
			case 0 :
				return firstBalloon[UnityEngine.Random.Range(0, firstBalloon.Length)];
			case 1 :
				return secondBalloon[UnityEngine.Random.Range(0, secondBalloon.Length)];
			case 2 :
				return thirdBalloon[UnityEngine.Random.Range(0, thirdBalloon.Length)];
			default :
				return 5;
		}
	}
	
}
