using UnityEngine;
using Unibill.Impl;

/// <summary>
/// Rate app modal.
/// Modified from "MessageBoxController"
/// </summary>

public class RateAppModal : MessageBoxBase 
{
	public enum Steps {
		AskEnjoyingGame,
		AskRateGame,
		AskFeedbackGame
	};

	public Steps step = Steps.AskEnjoyingGame;

	public GameObject modalPrefab;

	/// <summary>
	/// 0: Do you like the game
	/// 1: Would you mind rating the game, doing so guarantees us not going handsy
	/// 2: Would you mind sending us feedback about the game
	/// </summary>
	public string[] localizationStrings;

	/// <summary>
	/// Called when the script is initialized, before Start.
	/// </summary>
	public override void Awake()
	{
		// Entries hold localization keys in the inspector and are replaced by their text once; the
		// array needs at least three entries.
		localizationStrings[0] = Localization.Get (localizationStrings [0]);
		localizationStrings[1] = Localization.Get (localizationStrings [1]);
		localizationStrings[2] = Localization.Get (localizationStrings [2]);

		MessageBoxPrefab = modalPrefab;

		base.Awake();

		// The step is reset after base.Awake so each opening starts at the first question.
		step = Steps.AskEnjoyingGame;

		messageBox.SetBodyMessage(localizationStrings[(int)step]);
} 

	/// <summary>
	/// Update is called once per frame
	/// </summary>
	void Update()
	{
	}

	/// <summary>
	/// Called when the Cancel button is clicked.
	/// </summary>
	/// <returns>Returns true to close MessageBox, return false to keep open.</returns>
	public override bool OnCancel()
	{
		switch(step)
		{
			case(Steps.AskEnjoyingGame):
			{
				step = Steps.AskFeedbackGame;
				// base.Awake is called again to rebuild the box for the next question before its
				// body text is set.
				base.Awake();
				messageBox.SetBodyMessage(localizationStrings[(int)step]);

				// Returning false keeps the box open for the follow-up question.
				return false;
			}
			case(Steps.AskRateGame):
			{
				// no
				Destroy(this.gameObject);
				break;
			}
			case(Steps.AskFeedbackGame):
			{
				// No whoa?
				Destroy(this.gameObject);
				break;
			}
		}

		return true;
	}

	/// <summary>
	/// Called when the OK button is clicked.
	/// </summary>
	/// <returns>Returns true to close MessageBox, return false to keep open.</returns>
	public override bool OnOK()
	{
		switch(step)
		{
			case(Steps.AskEnjoyingGame):
			{
				step = Steps.AskRateGame;
				base.Awake();
				messageBox.SetBodyMessage(localizationStrings[(int)step]);

				// Returning false keeps the box open for the follow-up question.
				return false;
			}
			case(Steps.AskRateGame):
			{
				OnRateApp();
				break;
			}
			case(Steps.AskFeedbackGame):
			{
				OnContactUs();
				break;
			}
		}

		return true;
	}

	/// <summary>
	/// Raises the rate app event.
	/// </summary>
	private void OnRateApp()
	{
		// Opens both android urls in app form store OR in browser if not installed as long as you have google store/amazon store
		if (Unibiller.BillingPlatform == BillingPlatform.AmazonAppStore) {
			Application.OpenURL ("amzn://apps/android?asin=YOUR_AMAZON_ASIN");
		} else {
			Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.pocketgame");
		}
	}

	/// <summary>
	/// Raises the contact us event.
	/// </summary>
	private void OnContactUs()
	{
		Application.OpenURL ("http://www.studio.example/contact-us");
	}
}
