// The services' scene parts: the specials panel on the character screen and its deal dialogs, the settings screen's social
// buttons, the Facebook story, the purchase feedback panel, and the download address pointed at the data folder (never the
// fixed address).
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

	/// The deal dialogs that the ScreenManager shows for a deal: each fades in by its tween and shows the time left, the
	/// price (a product's IAPButton or the cost label) with its buy button, and a close button.
	static void DealDialogs(ScreenManager manager)
	{
		var super = DealDialog<SuperDealDialog>("SuperDealDialog");
		super.tweenAlpha = super.GetComponent<TweenAlpha>();
		super.timeLeftLabel = Child<UILabel>("TimeLeftLabel", super.transform);
		super.costLabel = Child<UILabel>("CostLabel", super.transform);
		super.timeRemaining = Child<UILabel>("TimeRemaining", super.transform);
		Clickable(Make("BuyButton", super.transform), super, "OnClickPurchase");
		manager.SuperDealDialogPrefab = super.gameObject;

		var save = DealDialog<GemSaveDialog>("GemSaveDialog");
		save.tweenAlpha = save.GetComponent<TweenAlpha>();
		save.timeRemaining = Child<UILabel>("TimeRemaining", save.transform);
		save.SpecialTitle = Child<UILabel>("SpecialTitle", save.transform);
		save.SpecialDesc = Child<UILabel>("SpecialDesc", save.transform);
		save.itemIcon = Child<UISprite>("ItemIcon", save.transform);
		save.savePercent = Child<UILabel>("SavePercent", save.transform);
		save.originalPriceLabel = Child<UILabel>("OriginalPriceLabel", save.transform);
		save.purchaseButton = BuyButton(save.transform, "gems.150.save60"); // SetPromoItem sets the deal's product
		manager.GemSaveDialogPrefab = save.gameObject;

		var booster = DealDialog<BoosterPackSpecialDialog>("BoosterPackSpecialDialog");
		booster.tweenAlpha = booster.GetComponent<TweenAlpha>();
		booster.timeLeftLabel = Child<UILabel>("TimeLeftLabel", booster.transform);
		BuyButton(booster.transform, "boosterpack");
		manager.BoosterPackSpecialDialogPrefab = booster.gameObject;
	}

	static T DealDialog<T>(string name) where T : MonoBehaviour
	{
		var dialog = Prefab(name, typeof(UIWidget), typeof(T)).GetComponent<T>();
		Fade(dialog.gameObject.AddComponent<TweenAlpha>(), 0f, 1f, 0.2f).enabled = true;
		Clickable(Make("CloseButton", dialog.transform), dialog, "OnCloseDialog");
		return dialog;
	}

	/// An IAPButton: it buys its product on click and shows the product's price (or a waiting image until the store has one).
	static IAPButton BuyButton(Transform parent, string product)
	{
		var button = Clickable(Make("BuyButton", parent), null, null).AddComponent<IAPButton>();
		button.inAppPurchaseID = product;
		button.costLabel = Child<UILabel>("CostLabel", button.transform);
		button.waitingImage = Child<UISprite>("WaitingImage", button.transform);
		return button;
	}

	/// The settings screen's Facebook buttons.
	static void SettingsButtons(SettingsScreen screen)
	{
		foreach (SocialButton.SocialAction action in Enum.GetValues(typeof(SocialButton.SocialAction)))
			Child<SocialButton>("Facebook" + action, screen.transform, typeof(UISprite), typeof(BoxCollider)).socialAction = action;
	}
}
