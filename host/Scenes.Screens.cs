// The screen prefabs' insides that the screens' code reads, as the Unity prefabs hold them: named children, bindings and
// the NGUI buttons' OnClick targets. Everything else is left to the Inspector's placeholders.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	/// Builds what the screen prefab holds before the Inspector fills the rest.
	static void ScreenParts(ScreenBase screen)
	{
		// ScreenPrefab calls this after the Match3 step and before the other part builders. Each
		// type test is a separate if, so a screen matching none of them gets nothing here.
		if (screen is CharacterScreen character) CharacterScreenParts(character);
		if (screen is StoreScreen store) StoreScreenParts(store);
		if (screen is BookScreen book) BookScreenParts(book);
		if (screen is DailyRewardScreen daily)
		{
			// RewardCells is already sized by the screen, and this loop only fills its slots.
			// Names are one-based: slot 0 becomes "Day1", slot 1 "Day2". Child adds the UIWidget
			// first, then DailyRewardWidget.
			for (int i = 0; i < daily.RewardCells.Length; i++)
				daily.RewardCells[i] = Child<DailyRewardWidget>("Day" + (i + 1), daily.transform, typeof(UIWidget));
			// The daily reward screen's own object gets a collider, like the level-up screen
			// below, so NGUI's raycasts can hit the screen root itself.
			daily.gameObject.AddComponent<BoxCollider>();
		}
		if (screen is LevelUpScreen) screen.gameObject.AddComponent<BoxCollider>();
		if (screen is SettingsScreen)
		{
			// The data value reaches the ChangeScreenButton, so the daily reward screen is opened
			// with the Settings entry type. The other Nav calls leave data at 0.
			Nav(Make("DailyRewardButton", screen.transform), ScreenType.DailyRewardScreen, (int)ScreenEntryType.Settings);
			Nav(Make("CloseButton", screen.transform), ScreenType.CharacterScreen);
		}
		if (screen is ResultScreen result) ResultScreenParts(result);
		if (screen is CustomizationScreen custom)
		{
			custom._HasCharacter = true;
			custom.useBackgroundAmbientTrack = true;
			// EventDelegate finds these methods by name on the target at run time. Each string
			// must match a method on CustomizationScreen exactly.
			Clickable(Make("NextBackgroundButton", custom.transform), custom, "OnNextBackground");
			Clickable(Make("PrevBackgroundButton", custom.transform), custom, "OnPrevBackground");
			Clickable(Make("PurchaseButton", custom.transform), custom, "OnPurchasePreviewBackground");
			// backgroundSelection must exist before the next line, which parents
			// SetBackgroundButton under it.
			custom.backgroundSelection = Make("backgroundSelection", custom.transform);
			Clickable(Make("SetBackgroundButton", custom.backgroundSelection.transform), custom, "OnSetCurrentBackgroundActive");
			Nav(Make("CloseButton", custom.transform), ScreenType.CharacterScreen);
			// Child adds UIWidget and TweenAlpha first, then EarlyPurchaseBackground. The popup's
			// button calls Purchase on the popup component, not on the screen.
			custom.earlyPurchasePopUp = Child<EarlyPurchaseBackground>("EarlyPurchasePopUp", custom.transform, typeof(UIWidget), typeof(TweenAlpha));
			Clickable(Make("EarlyBuyButton", custom.earlyPurchasePopUp.transform), custom.earlyPurchasePopUp, "Purchase");
		}
	}

	static void CharacterScreenParts(CharacterScreen screen)
	{
		screen._HasCharacter = true;
		screen.duration = 0.5f;
		Transform root = screen.transform;
		// One layout prefab is shared by all four gauges: Gauge stores this same GameObject in
		// each gauge's guageLayoutPrefab.
		GameObject layout = GaugeLayout();
		string[] names = { "Food", "Energy", "Custom", "Shop" };
		var panels = new Dictionary<string, Transform>();
		foreach (string name in names)
		{
			// Only the Shop panel is nested, under a ShopButton object. The Nav call further down
			// reaches that button through panels["Shop"].parent, so without this nesting it would
			// land on the screen root.
			Transform holder = name == "Shop" ? Make("ShopButton", root, typeof(UIWidget)).transform : root;
			var tween = Child<TweenPosition>(name + "Panel", holder, typeof(UIWidget));
			// Each panel's tween starts 200 units below its place and stays disabled until played.
			// The four NamedTween entries are appended in Food, Energy, Custom, Shop order.
			tween.from = new Vector3(0f, -200f, 0f);
			tween.enabled = false;
			screen.screenTransitionTweens.Add(new CharacterScreen.NamedTween { TweenName = name, Tween = tween });
			panels[name] = tween.transform;
		}
		// Slot 0 is the food gauge and slot 3 the energy gauge (SignPostManager glows them for hungry and tired taps).
		screen.GaugeButtons[0] = Gauge(panels["Food"], "Food", layout, "ToggleItemList", Actions.Potion_Fill_Up_Food, BaseItem.ItemType.Food);
		// The Items gauge shares the Food panel and lists three item types. Gauge turns the name
		// "Items" into an empty PropertRefFieldName.
		screen.GaugeButtons[1] = Gauge(panels["Food"], "Items", layout, "ToggleItemList", Actions.Potion_Fill_Up_Food,
			BaseItem.ItemType.MiniGameObjects, BaseItem.ItemType.Spells, BaseItem.ItemType.Potions);
		screen.GaugeButtons[1].enableFillAndPercentage = false;
		// Custom and Energy pass no item types, so their itemTypes lists gain nothing.
		screen.GaugeButtons[2] = Gauge(panels["Custom"], "Custom", layout, "OnTriggerCustomGaugeAction", Actions.Potion_Fill_Up_Custom);
		screen.GaugeButtons[3] = Gauge(panels["Energy"], "Energy", layout, "ToggleEneryGauge", Actions.Potion_WakeUp);
		GaugeButton energy = screen.GaugeButtons[3];
		// Make already adds a UISprite, so Clickable only adds the BoxCollider and the UIButton.
		// WakeUpIcon has to be set here before the next line reads its TweenAlpha.
		energy.WakeUpIcon = Clickable(Make("SleepButton", energy.transform, typeof(UISprite), typeof(TweenAlpha)), energy, "TriggerEnergyGaugeAction").GetComponent<UISprite>();
		energy.WakeUpIconAlphaTween = energy.WakeUpIcon.GetComponent<TweenAlpha>();
		energy.WakeUpSprite = Child<UISprite>("WakeUpSprite", energy.transform);
		energy.WakeUpSprite.spriteName = "WakeUp";
		energy.SleepSprite = Child<UISprite>("SleepSprite", energy.transform);
		energy.SleepSprite.spriteName = "Sleep";

		// ItemListParts returns the list already deactivated.
		screen.itemList = ItemListParts(root);
		screen.levelWidget = LevelWidget(root);
		Nav(panels["Shop"].parent.gameObject, ScreenType.StoreScreen);
		Nav(Make("BookButton", root), ScreenType.BookScreen);
		Nav(Make("SettingsButton", root), ScreenType.SettingsScreen);
		Nav(Make("MapButton", root), ScreenType.CustomizationScreen);

		// Shrek's anger meter (its slider, shown once he is poked, follows his anger) and the bubble that offers a reward video.
		var anger = Child<SkrekAngerMeter>("AngerMeter", root, typeof(UIWidget), typeof(TweenPosition));
		// This is the TweenPosition that Child added alongside the UIWidget. It is disabled so it
		// waits to be played.
		anger.meterTween = anger.GetComponent<TweenPosition>();
		anger.meterTween.enabled = false;
		anger.slider = Child<UISlider>("AngerSlider", anger.transform, typeof(UIWidget));
		// The slider's own value is the binding's target. No source is set here.
		Bind(anger.slider.gameObject, anger.slider, "value");
		anger.slider.gameObject.SetActive(false);
		var ad = Child<AdBubbleButton>("AdBubbleButton", root);
		ad.onOffToggleObject = Make("AdBubble", ad.transform);
		// The bubble sits under AdBubble, the object kept as onOffToggleObject. Its click calls
		// PopBubble on the AdBubbleButton.
		ad.bubble = Clickable(Make("Bubble", ad.onOffToggleObject.transform), ad, "PopBubble").GetComponent<UISprite>();
	}

	/// The gauge's layout prefab: the fill bar bound to the gauge's value, the percentage label and the glow.
	static GameObject GaugeLayout()
	{
		GameObject layout = Prefab("GaugeLayout", typeof(UIWidget));
		// The returned components here and on the next lines are not kept; the children stay under
		// the prefab by name.
		var icon = Child<TweenAlpha>("PercentageIcon", layout.transform, typeof(UISprite));
		Child<UILabel>("PercentageLabel", icon.transform, typeof(TweenColor));
		var fill = Child<UISprite>("GuageFill", layout.transform);
		// NGUI's fillAmount only changes a sprite drawn as Filled, so the fill binding below
		// depends on this type.
		fill.type = UIBasicSprite.Type.Filled;
		Bind(fill.gameObject, fill, "fillAmount");
		Child<TweenAlpha>("Glow", layout.transform, typeof(UISprite));
		return layout;
	}

	static GaugeButton Gauge(Transform panel, string name, GameObject layout, string onClick, Actions potion, params BaseItem.ItemType[] itemTypes)
	{
		// The gauge's object is named after the gauge, for example "Food" becomes "FoodGauge".
		var gauge = Child<GaugeButton>(name + "Gauge", panel, typeof(UISprite));
		// The UISprite is already there, so Clickable adds only a BoxCollider and a UIButton
		// calling onClick on the gauge.
		Clickable(gauge.gameObject, gauge, onClick);
		gauge.guageLayoutPrefab = layout;
		// Every name but "Items" passes through unchanged: "Energy" stays "Energy", "Items"
		// becomes "".
		gauge.PropertRefFieldName = name == "Items" ? "" : name;
		gauge.itemTypes.AddRange(itemTypes);
		gauge.currentCharacterOnly = true;
		gauge.enableGlowOnSelect = true;
		gauge.fillColour = new Color32(120, 200, 60, 255);
		Bind(gauge.gameObject, gauge, "GaugeValue");
		Make("RedGlowSignPosting", gauge.transform, typeof(UISprite));
		// SuggestedPotionButton is added after TweenAlpha. SuggestedPotionAlphaTween below is read
		// from that same object.
		gauge.PotionButton = Child<SuggestedPotionButton>("PotionButton", gauge.transform, typeof(TweenAlpha));
		Clickable(gauge.PotionButton.gameObject, gauge.PotionButton, "OnPurchaseItem");
		gauge.PotionButton.PotionAction = potion;
		gauge.SuggestedPotionAlphaTween = gauge.PotionButton.GetComponent<TweenAlpha>();
		return gauge;
	}

	/// The item list: a clipped scroll view holding the table of item buttons, the width tween that opens it, the name label.
	static ItemList ItemListParts(Transform root)
	{
		var list = Child<ItemList>("ItemList", root, typeof(UIWidget), typeof(TweenWidth));
		list.tweenWidth = list.GetComponent<TweenWidth>();
		list.tweenWidth.to = 1200;
		list.scrollViewPanel = Child<UIPanel>("ScrollView", list.transform, typeof(UIScrollView));
		// Soft clipping hides item buttons outside the scroll view's panel, with faded edges.
		list.scrollViewPanel.clipping = UIDrawCall.Clipping.SoftClip;
		list.itemTable = Child<UITable>("ItemTable", list.scrollViewPanel.transform);
		// In NGUI's UITable, zero columns means no column limit, so items lay out in one row.
		list.itemTable.columns = 0;
		var name = Child<UILabel>("ItemName", list.transform);
		// Bind returns the PropertyBinding, so its source can be set. The label's text then
		// follows list.currentItemName.
		Bind(name.gameObject, name, "text").source = new PropertyReference(list, "currentItemName");
		list.DeselectButton = Make("DeselectButton", list.transform, typeof(UIWidget), typeof(BoxCollider));

		// GetComponent picks the GameItemButton out of the five components added in order.
		var button = Prefab("GameItemButton", typeof(UIWidget), typeof(BoxCollider), typeof(UIDragScrollView), typeof(GameItemButton), typeof(GameItemDragDrop)).GetComponent<GameItemButton>();
		button.GetComponent<GameItemDragDrop>().cloneOnDrag = true;
		button.iconSprite = Child<UISprite>("ItemSprite", button.transform);
		button.NumItemsBackground = Child<UISprite>("NumItems", button.transform);
		button.usesRemainingLabel = Child<UILabel>("UsesLabel", button.NumItemsBackground.transform);
		button.signPosting = Make("SignPost", button.transform, typeof(UISprite), typeof(TweenScale));
		// Fill runs only after every named child is assigned, so only the references left empty
		// get placeholders. Each later prefab follows the same order.
		Inspector.Fill(button.gameObject);
		list.gameItemButtonPrefab = button.gameObject;
		// Both placeholder buttons get the same components and differ only in name.
		list.NoFoodButtonPrefab = Prefab("NoFoodButton", typeof(UISprite), typeof(BoxCollider), typeof(NoItemsButton));
		list.NoItemsButtonPrefab = Prefab("NoItemsButton", typeof(UISprite), typeof(BoxCollider), typeof(NoItemsButton));
		list.gameObject.SetActive(false);
		return list;
	}

	/// The XP bar: level and XP bound to the player, the bar filled from the widget's animated value.
	static GameObject LevelWidget(Transform root)
	{
		var widget = Child<LevelMapWidget>("LevelWidget", root, typeof(UIWidget));
		widget.LevelLabel = Child<UILabel>("LevelLabel", widget.transform, typeof(TweenScale));
		widget.LevelScaleTween = widget.LevelLabel.GetComponent<TweenScale>();
		// levelBinding targets the level label's text; no source is set here.
		widget.levelBinding = Bind(widget.LevelLabel.gameObject, widget.LevelLabel, "text");
		widget.XPLabel = Child<UILabel>("XPLabel", widget.transform, typeof(TweenScale));
		widget.XPScaleTween = widget.XPLabel.GetComponent<TweenScale>();
		var bar = Child<UISprite>("XPBar", widget.transform);
		bar.type = UIBasicSprite.Type.Filled;
		// xpBinding targets the widget's GaugeValue. The XPFill binding below reads GaugeValue as
		// its source and writes the bar's fillAmount.
		widget.xpBinding = Bind(bar.gameObject, widget, "GaugeValue");
		Bind(Make("XPFill", bar.transform), bar, "fillAmount").source = new PropertyReference(widget, "GaugeValue");
		// The widget's GameObject is returned, not the LevelMapWidget component.
		return widget.gameObject;
	}

	/// The store: the main menu's vendor buttons in a scroll view, and the vendor menu (a direct child) listing a vendor's items
	/// (a reward video's price shows when it can be watched again).
	static void StoreScreenParts(StoreScreen screen)
	{
		Transform root = screen.transform;
		screen.mainMenu = Make("MainMenu", root, typeof(UIWidget));
		screen.mainMenuScrollView = Child<UIScrollView>("ScrollView", screen.mainMenu.transform, typeof(UIPanel));
		// Enum.GetValues yields values in order of their underlying numbers. Each type except
		// NotSet gets one button named by its ToString, followed by "Button".
		foreach (VendorType type in Enum.GetValues(typeof(VendorType)))
			if (type != VendorType.NotSet)
			{
				var vendorButton = Child<VendorButton>(type + "Button", screen.mainMenuScrollView.transform, typeof(UISprite));
				vendorButton.vendorType = type;
				Clickable(vendorButton.gameObject, vendorButton, "OnGotoVendorMenu");
			}
		var menu = Child<VendorMenu>("VendorMenu", root, typeof(UIWidget));
		screen.vendorMenu = menu;
		menu.ShopNameLabel = Child<UILabel>("ShopName", menu.transform);
		menu.scrollView = Child<UIScrollView>("ScrollView", menu.transform, typeof(UIPanel));
		// This is the UIPanel added next to the menu's scroll view.
		menu.scrollPanel = menu.scrollView.GetComponent<UIPanel>();
		menu.table = Child<UITable>("Table", menu.scrollView.transform);
		menu.screenWidthWidget = Make("ScreenWidth", menu.transform, typeof(UIWidget));
		// The back button calls SetMainMenu on the StoreScreen, not on the VendorMenu.
		Clickable(Make("BackButton", menu.transform), screen, "SetMainMenu");
		// Make gives CloseButton no widget, so Clickable adds the UISprite that GetComponent
		// returns here. Nav returns the GameObject, not the ChangeScreenButton.
		screen.CloseButton = Nav(Make("CloseButton", root), ScreenType.CharacterScreen).GetComponent<UISprite>();
		Clickable(Make("RestoreButton", screen.mainMenu.transform), screen, "RestoreTransactions");

		var item = Prefab("VendorItemButton", typeof(UISprite), typeof(VendorItemButton)).GetComponent<VendorItemButton>();
		item.itemName = Child<UILabel>("ItemName", item.transform);
		item.itemDescription = Child<UILabel>("ItemDescription", item.transform);
		item.priceWidget = Child<PriceWidget>("PriceWidget", item.transform, typeof(UIWidget));
		PriceWidget price = item.priceWidget;
		price.costWidget = Make("Cost", price.transform, typeof(UIWidget));
		price.costLabel = Child<UILabel>("CostLabel", price.costWidget.transform);
		price.inAppPurchaseWidget = Make("InAppPurchase", price.transform, typeof(UIWidget));
		price.inAppPurchaseCostLabel = Child<UILabel>("PriceLabel", price.inAppPurchaseWidget.transform);
		price.lockedWidget = Make("Locked", price.transform, typeof(UIWidget));
		price.lockedLevelLabel = Child<UILabel>("LevelLabel", price.lockedWidget.transform);
		// The buy button's click goes to OnPurchase on the VendorItemButton, not on the
		// PriceWidget.
		price.buyButton = Clickable(Make("BuyButton", price.transform), item, "OnPurchase");
		price.freeGems = Make("FreeGems", price.transform, typeof(UIWidget));
		// Both free-currency widgets hold a child named "WatchLabel", each under its own parent
		// and with its own ad location.
		Child<WatchAdvertTimerLabel>("WatchLabel", price.freeGems.transform, typeof(UILabel)).adLocation = AdvertLocation.ShopScreenGem;
		price.freeGold = Make("FreeGold", price.transform, typeof(UIWidget));
		Child<WatchAdvertTimerLabel>("WatchLabel", price.freeGold.transform, typeof(UILabel)).adLocation = AdvertLocation.ShopScreenGold;
		item.defaultFontColor = Color.black;
		Inspector.Fill(item.gameObject);
		menu.itemButtonPrefab = item.gameObject;
	}

	/// The book: the page prefab (six sticker tiles that take a dropped sticker, the mystery box that tells the screen it was
	/// tapped) and the next-sticker button (tap to place, or drag its sticker onto the tile).
	static void BookScreenParts(BookScreen screen)
	{
		var page = Prefab("BookPage", typeof(BookPage)).GetComponent<BookPage>();
		page.backgroundWidget = Child<UIWidget>("Background", page.transform);
		page.TilesHolder = Make("TilesHolder", page.transform, typeof(UIWidget));
		// PictureTiles must already have at least six slots. Each tile's drop target gets its own
		// index, so Tile0 gets 0 and Tile5 gets 5.
		for (int i = 0; i < 6; i++)
		{
			page.PictureTiles[i] = Child<UITexture>("Tile" + i, page.TilesHolder.transform, typeof(BoxCollider), typeof(StickerDropTarget));
			page.PictureTiles[i].GetComponent<StickerDropTarget>().stickerIndex = i;
		}
		page.mysteryBox = Child<MysteryBoxWidget>("MysteryBox", page.transform, typeof(UISprite), typeof(SendMessageUp));
		// The message is set before the click is wired, and a click calls SendUpwards on this
		// SendMessageUp component.
		page.mysteryBox.GetComponent<SendMessageUp>().message = "OnTapMysteryBox";
		Clickable(page.mysteryBox.gameObject, page.mysteryBox.GetComponent<SendMessageUp>(), "SendUpwards");
		Inspector.Fill(page.gameObject);
		screen.PagePrefab = page;

		var next = Prefab("NextStickerButton", typeof(UIWidget), typeof(NextStickerButton)).GetComponent<NextStickerButton>();
		// The object already has a UIWidget, so Clickable skips the sprite and adds the
		// BoxCollider that the next line stores.
		Clickable(next.gameObject, next, "OnClickNextSticker");
		next.buttonCollider = next.GetComponent<BoxCollider>();
		// The nesting is Slide, then Pulse, then the sticker and glow. The slide moves all of
		// them, while the pulse only scales the sticker and glow.
		next.posTween = Child<TweenPosition>("Slide", next.transform, typeof(UIWidget));
		next.posTween.enabled = false;
		next.pulseScaleEffect = Child<TweenScale>("Pulse", next.posTween.transform, typeof(UIWidget));
		next.stickerPicture = Child<UITexture>("Sticker", next.pulseScaleEffect.transform, typeof(BoxCollider));
		next.stickerPicture.width = next.stickerPicture.height = 200;
		next.stickerDragDrop = next.stickerPicture.gameObject.AddComponent<StickerDragDrop>();
		next.stickerGlow = Child<UITexture>("Glow", next.pulseScaleEffect.transform);
		// The glow is 260 square against the sticker's 200, so it shows around the sticker's
		// edges.
		next.stickerGlow.width = next.stickerGlow.height = 260;
		// Gold sits under Slide but outside Pulse, so it slides without pulsing.
		next.goldSprite = Child<UISprite>("Gold", next.posTween.transform);
		Inspector.Fill(next.gameObject);
		screen.nextStickerRevealPrefab = next.gameObject;
		screen.footerGoldCoinObject = Make("FooterGold", screen.transform, typeof(UISprite));
		Nav(Make("CloseButton", screen.transform), ScreenType.CharacterScreen);
	}

	/// The result screen: its fade, the XP and gold counters (a rising curve, the bonus icons, the coin and shock-wave pools,
	/// whose effects report back to the screen).
	static void ResultScreenParts(ResultScreen screen)
	{
		screen.gameObject.AddComponent<TweenAlpha>();
		// The screen root already has a UIWidget, so Clickable adds only a BoxCollider and a
		// UIButton calling ExitScreen.
		Clickable(screen.gameObject, screen, "ExitScreen");
		// Three clips named Bonus0, Bonus1 and Bonus2 are appended to the screen's list.
		for (int i = 0; i < 3; i++) screen.bonusSoundEffects.Add(new AudioClip { name = "Bonus" + i });
		foreach (ResultScreen.ResultValueAnimation counter in new ResultScreen.ResultValueAnimation[] { screen.xpAnimation, screen.goldAnimation })
		{
			// The reference comparison names the first counter "XP" and the other "Gold", so the
			// children become XPPanel, GoldPanel and so on.
			string name = counter == screen.xpAnimation ? "XP" : "Gold";
			counter.panel = Child<UIWidget>(name + "Panel", screen.transform, typeof(TweenAlpha));
			counter.label = Child<UILabel>(name + "Label", counter.panel.transform);
			// The linear curve maps time 0 to 0 and time 1 to 1.
			counter.animationCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
			counter.mainIcon = Make(name + "Icon", counter.panel.transform, typeof(UISprite), typeof(TweenAlpha), typeof(TweenScale));
			counter.IAPbonusIcon = Make(name + "IAPBonusIcon", counter.panel.transform, typeof(UISprite), typeof(TweenAlpha), typeof(TweenScale));
			counter.questBonusIcon = Make(name + "QuestBonusIcon", counter.panel.transform, typeof(UISprite), typeof(TweenAlpha), typeof(TweenScale));
			Make("Label", counter.questBonusIcon.transform, typeof(UILabel));
			counter.finishParticle = Prefab(name + "FinishParticle", typeof(ParticleSystem));
			// Each counter gets its own pool and its own "Effect" prefab. setListener with
			// listener set to the screen makes the pooled effects report to the ResultScreen.
			counter.pool = Child<SimplePool>(name + "Pool", screen.transform);
			counter.pool.setListener = true;
			counter.pool.listener = screen;
			counter.pool.original = Prefab("Effect", typeof(UISprite), typeof(TweenAlpha), typeof(PoolableResultScreenEfect));
		}
		screen.xpAnimation.scaleEffectDuration = 0.7f;
		screen.xpAnimation.scaleEffectSize = Vector3.one * 2f;
		screen.goldAnimation.createCoinInteval = 0.1f;
		screen.goldAnimation.punchEffectScale = Vector3.one * 0.3f;
		screen.goldAnimation.punchEffectDuration = 0.3f;
		// This icon is made after the loop because xpAnimation.panel only exists once the loop has
		// built it.
		screen.xpAnimation.onionBoostIcon = Make("XPOnionBoostIcon", screen.xpAnimation.panel.transform, typeof(UISprite), typeof(TweenAlpha), typeof(TweenScale));
		Make("Label", screen.xpAnimation.onionBoostIcon.transform, typeof(UILabel));
		screen.bottomLabel = Child<UILabel>("BottomLabel", screen.transform, typeof(TweenPosition));
		screen.stickerRewardWidgetAlphaTween = Child<TweenAlpha>("StickerReward", screen.transform, typeof(UIWidget));
	}

	/// The ScreenManager's overlay prefabs (prompts and dialogs), each with its message boxes and their response buttons.
	static void ScreenManagerParts(ScreenManager manager)
	{
		var iap = Prefab("PromptIAP", typeof(UIWidget), typeof(PromptIAPPanel)).GetComponent<PromptIAPPanel>();
		// Responses other than "OK" and "Cancel", such as "BuyGold" or "PlayBook", become custom
		// buttons in MessageBoxPrefab.
		iap.goldModal = MessageBoxPrefab("GoldModal", "BuyGold", "PlayBook", "Cancel");
		iap.goldModalWithVideo = MessageBoxPrefab("GoldModalWithVideo", "BuyGold", "PlayGoldVideo", "PlayBook", "Cancel");
		iap.gemsModal = MessageBoxPrefab("GemsModal", "BuyGems", "Cancel");
		iap.gemsModalWithVideo = MessageBoxPrefab("GemsModalWithVideo", "BuyGems", "PlayVideo", "Cancel");
		iap.goldFilterVendorType = iap.gemFilterVendorType = VendorType.WishShop;
		iap.allowedItemsGoldID.AddRange(new[] { 59, 60, 61, 63 });
		iap.allowedItemsGemsID.AddRange(new[] { 56, 57, 58, 62 });
		manager.PromptIAPPrefab = iap.gameObject;

		var video = Prefab("WatchVideoPrompt", typeof(UIWidget), typeof(PromptWatchVideo)).GetComponent<PromptWatchVideo>();
		video.watchVideoModal = MessageBoxPrefab("WatchVideoModal", "OK", "Cancel");
		// The video button sits under a Background child of the modal's root, not under its Panel.
		Transform play = Make("PlayVideoButton", Make("Background", video.watchVideoModal.transform).transform).transform;
		// Each reward child gets its own Label: GetGold/Label and GetGems/Label.
		foreach (string reward in new[] { "GetGold", "GetGems" }) Make("Label", Make(reward, play).transform, typeof(UILabel));
		manager.WatchVideoPromptPrefab = video.gameObject;

		var awarded = Prefab("CurrencyAwarded", typeof(UIWidget), typeof(PromptCurrencyAwarded)).GetComponent<PromptCurrencyAwarded>();
		awarded.MessageBoxPrefab = MessageBoxPrefab("CurrencyAwardedModal", "OK");
		manager.CurrencyAwardedPrompt = awarded.gameObject;

		var rate = Prefab("RateAppModal", typeof(UIWidget), typeof(RateAppModal)).GetComponent<RateAppModal>();
		rate.modalPrefab = MessageBoxPrefab("RateModal", "OK", "Cancel");
		rate.localizationStrings = new[] { "RATE_APP_ENJOYING", "RATE_APP_RATE", "RATE_APP_FEEDBACK" };
		manager.rateAppModal = rate.gameObject;

		var reveal = Prefab("RevealTile", typeof(UIWidget), typeof(RevealTileController)).GetComponent<RevealTileController>();
		// Make adds a UIWidget, so Clickable adds only a BoxCollider and the UIButton. The widget
		// is what DeselectButton stores.
		reveal.DeselectButton = Clickable(Make("DeselectButton", reveal.transform, typeof(UIWidget)), reveal, "OnDeselectButtonClick").GetComponent<UIWidget>();
		manager.RevealTilePrefab = reveal.gameObject;
		foreach (GameObject prefab in new[] { iap.gameObject, video.gameObject, awarded.gameObject, rate.gameObject, reveal.gameObject }) Inspector.Fill(prefab, true);
		DealDialogs(manager);
	}

	/// A message box: the panel that fades in, its text and icon, and a MessageBoxButton a response ("OK", "Cancel" or custom).
	static GameObject MessageBoxPrefab(string name, params string[] responses)
	{
		var box = Prefab(name, typeof(UIWidget), typeof(MessageBox)).GetComponent<MessageBox>();
		box.Panel = Child<UIPanel>("Panel", box.transform);
		// Fade leaves the tween disabled, so the panel's 0 to 1 fade over 0.2 seconds waits until
		// played.
		box.Tween = Fade(box.Panel.gameObject.AddComponent<TweenAlpha>(), 0f, 1f, 0.2f);
		// The overlay is on the box root, outside the Panel that the tween fades.
		box.BackgroundOverlay = Child<UISprite>("BackgroundOverlay", box.transform);
		box.TextLabel = Child<UILabel>("TextLabel", box.Panel.transform);
		box.iconSprite = Child<UISprite>("Icon", box.Panel.transform);
		foreach (string response in responses)
		{
			// Each response gets a button named after it, for example "BuyGold" becomes
			// "BuyGoldButton". An empty response list gives a box with no buttons.
			var button = Child<MessageBoxButton>(response + "Button", box.Panel.transform, typeof(UISprite), typeof(BoxCollider));
			// The match is exact and case-sensitive: "OK" and "Cancel" map to their types, while
			// "ok" or "BuyGems" become Custom and keep their string in customResponse.
			button.responseType = response == "OK" ? MessageBox.ButtonResponseType.OK : response == "Cancel" ? MessageBox.ButtonResponseType.Cancel : MessageBox.ButtonResponseType.Custom;
			if (button.responseType == MessageBox.ButtonResponseType.Custom) button.customResponse = response;
		}
		return box.gameObject;
	}
}
