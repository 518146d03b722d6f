// The services' scene parts: the specials panel on the character screen, the settings screen's social buttons, the
// Facebook story, the purchase feedback panel, and the download address pointed at the data folder (never the fixed address).
using System;
using System.IO;
using UnityEngine;

public static partial class Scenes
{
	/// Asset bundles (and story links) are fetched from the data folder's Downloads folder; the purchase feedback panel with
	/// its close button.
	static void ServiceModules(SystemModule system)
	{
		string downloads = "file://" + Path.Combine(Application.persistentDataPath, "Downloads") + "/";
		system.ReleaseDownloadURL = system.DevelopmentDownloadURL = downloads;
		FacebookStorys.Instance.storys = new[] { new FacebookStoryData { linkNameStrID = "FACEBOOK_STORY_NAME", linkCaptionStrID = "FACEBOOK_STORY_CAPTION",
			linkDescriptionStrID = "FACEBOOK_STORY_DESCRIPTION", pictureLink = "Story.png", goldReward = 100, storyType = StoryType.Example } };
		var feedback = Prefab("InAppPurchaseFeedback", typeof(UIWidget), typeof(InAppPurchaseFeedback)).GetComponent<InAppPurchaseFeedback>();
		Clickable(Make("CloseButton", feedback.transform), feedback, "OnClose");
		Inspector.Fill(feedback.gameObject);
		InAppPurchaseManager.Instance.inAppPurchaseFeedbackPrefab = feedback.gameObject;
	}

	static void ServiceScreenParts(ScreenBase screen)
	{
		if (screen is CharacterScreen character) SpecialsPanel(character);
		if (screen is SettingsScreen settings) SettingsButtons(settings);
	}

	/// The timed specials panel on the character screen: one icon a deal, shown while that deal runs; tapping it shows the deal.
	static void SpecialsPanel(CharacterScreen screen)
	{
		var specials = Child<Specials>("Specials", screen.transform, typeof(UIWidget));
		foreach (var field in typeof(Specials).GetFields())
			if (field.Name.EndsWith("Icon"))
			{
				GameObject icon = Clickable(Make(field.Name, specials.transform, typeof(UISprite)), specials, "OnClickSpecial");
				icon.SetActive(false);
				field.SetValue(specials, icon);
			}
		foreach (SpecialType type in Enum.GetValues(typeof(SpecialType)))
			if (type != SpecialType.Invalid) specials.presentOrder.Add(type);
	}

	/// The settings screen's Facebook buttons.
	static void SettingsButtons(SettingsScreen screen)
	{
		foreach (SocialButton.SocialAction action in Enum.GetValues(typeof(SocialButton.SocialAction)))
			Child<SocialButton>("Facebook" + action, screen.transform, typeof(UISprite), typeof(BoxCollider)).socialAction = action;
	}
}
