/*
 * Exercises the character screen's gauges, level-up, feeding, store, sticker book, daily reward,
 * customization, result and video-reward screens by driving taps and drags, then reading the
 * game's singletons. Uses counts an item's remaining uses in the player's item list for its type,
 * or 0 when the player has no stack of it. BuyFood and TapBuy buy through the store's own buttons,
 * so purchases take the path a player takes. Listed reports the ids shown by active store entries,
 * which the store tests compare with vendors and expected products.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ScreenTests : GameTest
{
	static T Active<T>(string name) where T : Component { return GameHost.FindActive(name).GetComponent<T>(); }
	/// <summary>
	/// TryGetValue gives 0 for an item the player has never held; otherwise the result is the
	/// stack's NumUses.
	/// </summary>
	static int Uses(int id16) { return P.gameItems.GetItemList(GameModule.Instance.GameItemDatabase.GetItem(id16).itemType).gameItemStacks.TryGetValue(id16, out var s) ? s.NumUses : 0; }


	/// Buys the first Swamp item through the store and comes back to the character screen.
	int BuyFood()
	{
		Run("tap ShopButton");
		Run("wait 2");
		Run("tap SwampButton");
		Run("wait 1");
		// The first entry is captured before buying so its item id can be returned after the store
		// closes.
		var button = Active<VendorItemButton>("VendorItemButton(Clone)");
		Run("tap BuyButton");
		Run("tap CloseButton");
		Run("wait 2");
		return button.GetGameItem().id16;
	}

	[Fact]
	public void CharacterScreenGaugesShowTheCharactersValuesAndTheFoodGaugeTogglesItsList()
	{
		BootPastTutorial();
		foreach (string gauge in new[] { "Food", "Energy", "Custom" })
		{
			float shown = Active<GaugeButton>(gauge + "Gauge").GaugeValue;
			// Each gauge must match the character's property of the same name to within 0.01, and
			// its label shows the value as a rounded-up percentage: 0.451 shows 46%.
			Assert.Equal((float)new PropertyReference(Pet, gauge).Get(), shown, 0.01f);
			Assert.Equal(Mathf.CeilToInt(shown * 100) + "%", Label(gauge + "Gauge/GaugeLayout(Clone)/PercentageIcon/PercentageLabel"));
		}
		Run("tap FoodGauge");
		Assert.NotNull(GameHost.FindActive("ItemList"));
		Run("tap FoodGauge");
		Assert.Null(GameHost.FindActive("ItemList"));
	}

	[Fact]
	public void FullXpBarOpensTheLevelUpScreenWhichPaysOnExit()
	{
		BootPastTutorial();
		// 90 of the 200 that level 2 needs fills the map widget to 0.45.
		P.AddXP(90, 1);
		Run("wait 4");
		Assert.Equal(0.45f, UnityEngine.Object.FindObjectOfType<LevelMapWidget>().GaugeValue, 2);
		int gold = P._Gold, gems = P._Gems;
		P.AddXP(150, 1);
		Run("wait 5");
		Assert.Equal(ScreenType.LevelUpScreen, Screen);
		// The level-up itself pays nothing; the rewards arrive only when the screen is tapped
		// away.
		Assert.Equal(gold, P._Gold);
		for (int i = 0; i < 20 && Screen == ScreenType.LevelUpScreen; i++) { Run("tap LevelUpScreen(Clone)"); Run("wait 1"); }
		Assert.True(LevelUpRewards.gold > 0);
		Assert.Equal(gold + LevelUpRewards.gold, P._Gold);
		Assert.Equal(gems + LevelUpRewards.gems, P._Gems);
	}

	[Fact]
	public void FoodDraggedOntoTheMouthIsEatenAndAFullCharacterRejectsIt()
	{
		BootPastTutorial();
		int food = BuyFood();
		// Two are bought so that one is still listed after the first is eaten.
		BuyFood();
		float before = Pet.Food, xp = P._XPThisLevel;
		Run("tap FoodGauge");
		Assert.Equal("", Run("drag GameItemButton(Clone) MouthNode"));
		Run("wait 2");
		// One of the two purchases has been used up.
		Assert.Equal(1, Uses(food));
		Assert.True(Pet.Food > before);
		Assert.True(P._XPThisLevel > xp);

		// Filling the food to the top makes the next drag a rejection: the uses stay at 1 and the
		// animator's reaction float is 1.
		Pet.AddFood(100);
		Run("drag GameItemButton(Clone) MouthNode");
		Run("wait 2");
		Assert.Equal(1, Uses(food));
		Assert.Equal(1f, Pet.GetComponent<Animator>().GetFloat("FoodReactionFloat"));
	}

	/// Taps the buy button of the store's entry for that item.
	static void TapBuy(int id16)
	{
		var entry = UnityEngine.Object.FindObjectsOfType<VendorItemButton>().First(b => b.gameObject.activeInHierarchy && b.GetGameItem().id16 == id16);
		// The tap must report success, and one frame lets the purchase apply.
		Assert.True(UICamera.Tap(entry.priceWidget.buyButton));
		Engine.Frame();
	}

	static List<int> Listed() { return UnityEngine.Object.FindObjectsOfType<VendorItemButton>().Where(b => b.gameObject.activeInHierarchy).Select(b => b.GetGameItem().id16).ToList(); }

	[Fact]
	public void StoreSellsForGoldOrGemsPromptsWhenShortAndBillsIAPsUnpaid()
	{
		BootPastTutorial();
		Run("tap ShopButton");
		Run("wait 2");
		Run("tap SwampButton");
		Run("wait 1");
		BaseItem food = GameModule.Instance.GameItemDatabase.GetItem(Listed()[0]);
		Assert.All(Listed(), id => Assert.Equal(VendorType.Swamp, GameModule.Instance.GameItemDatabase.GetItem(id).vendorType));
		int gold = P._Gold;
		TapBuy(food.id16);
		Assert.Equal(gold - food.purchaseCost, P._Gold);
		Assert.Equal(1, Uses(food.id16));

		// With gold one short of the price, the buy is refused and the IAP prompt opens instead.
		P._Gold = food.purchaseCost - 1;
		TapBuy(food.id16);
		Assert.Equal(1, Uses(food.id16));
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<PromptIAPPanel>());
		Run("tap BuyGoldButton");
		Run("wait 2");
		Assert.Equal(ScreenType.StoreScreen, Screen);
		// The prompt's gold button lands on the store, showing these four products.
		Assert.Equal(new[] { 59, 60, 61, 63 }, Listed().OrderBy(i => i));

		int gems = P._Gems;
		TapBuy(59);
		Run("wait 2");
		// Without a completed payment, the in-app entry changes neither balance and stays listed.
		Assert.Equal(food.purchaseCost - 1, P._Gold);
		Assert.Equal(gems, P._Gems);
		Assert.Contains(59, Listed());
	}

	[Fact]
	public void BookPlacesStickersOpensACompletedPagesMysteryBoxAndPaysGoldForADuplicate()
	{
		BootPastTutorial();
		// All six tiles of page 1 are added, then tile 2 again as a duplicate that is shown last.
		for (int tile = 0; tile < 6; tile++) StoryBookDataManager.Instance.AddStickerForUnlockInTheBookAndRevealSequence(tile, 1);
		StoryBookDataManager.Instance.AddStickerForUnlockInTheBookAndRevealSequence(2, 1);
		Run("tap BookButton");
		Run("wait 2");
		PageProgress page = StoryBookDataManager.Instance.GetPageProgress(1);
		Assert.Equal("", Run("drag Sticker Tile0"));
		Run("wait 2");
		Assert.True(page.UnlockedTiles[0]);
		Run("tap MysteryBox");
		Run("wait 1");
		// The mystery box stays shut until all six tiles are placed.
		Assert.False(page.openedMysteryBox);
		// Each next-sticker tap places the next of tiles 1 to 5.
		for (int tile = 1; tile < 6; tile++) { Run("tap NextStickerButton(Clone)"); Run("wait 2"); }
		Assert.True(page.IsComplete());

		Run("tap MysteryBox");
		Run("wait 2");
		Assert.True(page.openedMysteryBox);
		Assert.True(Uses(page.mysteryBoxItem.id16) >= page.mysteryBoxItemCount);

		int gold = P._Gold;
		Run("tap NextStickerButton(Clone)");
		Run("wait 3");
		// The seventh sticker duplicates tile 2, so it pays DuplicateStickerGoldReward instead of
		// placing a tile.
		Assert.Equal(gold + P.DuplicateStickerGoldReward, P._Gold);
		Assert.False(StoryBookDataManager.Instance.AreThereAnyUndisplayedStickersForTheBook(1));
	}

	[Fact]
	public void DailyRewardPaysTheStreakOnceADayAndRestartsAfterAMissedDay()
	{
		BootPastTutorial();
		int gold = P._Gold;
		Boot(true);
		Assert.Equal(ScreenType.DailyRewardScreen, Screen);
		Assert.Equal(gold + DailyRewardManager.Instance.Day1GoldReward, P._Gold);
		Run("tap DailyRewardScreen(Clone)");
		Run("wait 2");
		Assert.Equal(ScreenType.CharacterScreen, Screen);

		gold = P._Gold;
		// A second boot on the same day shows no daily and pays nothing.
		Boot(true);
		Assert.Equal(ScreenType.CharacterScreen, Screen);
		Assert.Equal(gold, P._Gold);

		// Backdating the last claim by one day, written in ddMMyyyy form, continues the streak to
		// day two.
		PlayerPrefs.SetString("LastCompletedDailyChallange", DateTime.Today.AddDays(-1).ToString("ddMMyyyy"));
		Boot(true);
		Assert.Equal(gold + DailyRewardManager.Instance.Day2GoldReward, P._Gold);

		gold = P._Gold;
		// A gap of two days breaks the streak, so day one is paid again.
		PlayerPrefs.SetString("LastCompletedDailyChallange", DateTime.Today.AddDays(-2).ToString("ddMMyyyy"));
		Boot(true);
		Assert.Equal(gold + DailyRewardManager.Instance.Day1GoldReward, P._Gold);
	}

	[Fact]
	public void CustomizationPreviewsWithItsMusicBuysAndSetsABackground()
	{
		BootPastTutorial();
		Run("tap MapButton");
		Run("wait 2");
		Run("tap NextBackgroundButton");
		Run("wait 1");
		AudioClip track = Resources.Load<GameObject>("Backgrounds/FarFarAway").GetComponent<Background>().ambientTrack;
		Assert.Equal(Backgrounds.FarFarAway, CustomizationManager.Instance.CurrentBackgroundType);
		Assert.Contains(UnityEngine.Object.FindObjectsOfType<AudioSource>(), a => a.clip == track && a.isPlaying);

		int gold = P._Gold;
		BaseItem farFarAway = GameModule.Instance.GameItemDatabase.GetItem(39);
		// Before the background is bought, the set button is not active, so Run reports the
		// missing object.
		Assert.Equal("no active object SetBackgroundButton", Run("tap SetBackgroundButton"));
		Run("tap PurchaseButton");
		Run("tap EarlyBuyButton");
		// EarlyBuyButton charges purchaseEarlyCost, not the normal price.
		Assert.Equal(gold - farFarAway.purchaseEarlyCost, P._Gold);
		Assert.True(P.HasItem(farFarAway));
		Run("tap SetBackgroundButton");
		Run("tap CloseButton");
		Run("wait 2");
		Assert.Equal(ScreenType.CharacterScreen, Screen);
		// Setting the background saves its enum value under the character's background key.
		Assert.Equal((int)Backgrounds.FarFarAway, PlayerPrefs.GetInt("Background_Shrek"));

		Run("quit");
		Boot(true);                                          // a fresh screen, after the daily reward
		Run("tap DailyRewardScreen(Clone)");
		P.AddXP(100); Run("wait 3"); P.AddXP(110); Run("wait 8");
		TapThroughLevelUp();                                 // level 3 unlocks a background and sign-posts the map
		Run("tap MapButton");
		Run("wait 2");
		Run("tap CustomizationScreen(Clone)/CloseButton");
		Run("wait 2");
		// Opening the map after the level 3 unlock must not replace the chosen background.
		Assert.Equal((int)Backgrounds.FarFarAway, PlayerPrefs.GetInt("Background_Shrek")); // the set one stays
	}

	[Fact]
	public void ResultScreenPaysWithQuestMultipliersGivesAStickerAndQueuesXpForTheHub()
	{
		BootPastTutorial();
		P.AddXP(400, 1);
		Run("wait 2");
		Assert.Equal(4, P.Level);
		int gold = P._Gold, gems = P._Gems;
		ResultScreenData.Reset();
		ResultScreenData.xp = 40;
		ResultScreenData.gold = 30;
		ResultScreenData.gems = 2;
		ResultScreenData.completion = 0.5f;
		ResultScreenData.miniGameItem = GameModule.Instance.GameItemDatabase.GetItem(21);
		ResultScreenData.XPTimedQuestMultiplier = 2;
		ResultScreenData.goldTimedQuestMultiplier = 3;
		ScreenManager.Instance.SetScreen(ScreenType.ResultScreen);
		Run("wait 20");
		// Gold is 30 times the gold multiplier of 3, which is 90; the gems are paid without a
		// multiplier.
		Assert.Equal(gold + 90, P._Gold);
		Assert.Equal(gems + 2, P._Gems);
		Assert.Equal(1, PlayerPrefs.GetInt("MinigameStickersToday"));
		Assert.True(StoryBookDataManager.Instance.AreThereAnyUndisplayedStickersForTheBook(-1));
		// No XP is paid on the result screen; it waits for the hub.
		Assert.Equal(0f, P._XPThisLevel);

		Run("tap ResultScreen(Clone)");
		Run("wait 3");
		Assert.Equal(ScreenType.CharacterScreen, Screen);
		// On the hub, the 40 XP is scaled by XPMultiplier + 1 and divided by level 4's
		// requirement.
		Assert.Equal(40f * (P.XPMultiplier + 1) / GameModule.Instance.LevelXPTable.GetXP(4), P._XPThisLevel, 3);

		Run("tap RevealTile(Clone)/DeselectButton");        // the hub reveals the sticker: its two taps send it to the book
		Run("wait 1");
		Run("tap RevealTile(Clone)/DeselectButton");
		Run("wait 3");
		Assert.Null(GameHost.FindActive("RevealTile(Clone)"));
		Assert.False(StoryBookDataManager.Instance.AreThereAnyUndisplayedTilesForRevealSequence());
		Run("tap ItemsGauge");
		Assert.NotNull(GameHost.FindActive("ItemList"));
	}

	[Fact]
	public void TheStoresWatchVideoEntryPaysItsGoldAndShowsTheAward()
	{
		BootPastTutorial();
		Run("tap ShopButton");
		Run("wait 2");
		Run("tap WishShopButton");
		Run("wait 1");
		int gold = P._Gold;
		// Tapping entry 63 opens the watch-video prompt instead of buying.
		TapBuy(63);
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<PromptWatchVideo>());
		Run("tap OKButton");
		Run("wait 2");
		// The expected gold comes from the ad config for the shop gold placement, so changing that
		// config changes what this test expects.
		int reward = AdManager.Instance.adManagerConfig.GetConfigData(AdvertLocation.ShopScreenGold).rewardAmount;
		Assert.Equal(gold + reward, P._Gold);
		Assert.Equal("+" + reward, Label("CurrencyAwarded(Clone)/CurrencyAwardedModal(Clone)/Panel/TextLabel"));
		Run("tap OKButton");
		Run("wait 1");
		Assert.Null(UnityEngine.Object.FindObjectOfType<PromptCurrencyAwarded>());
	}

	[Fact]
	public void SettingsOpensTheDailyRewardAsFromSettings()
	{
		BootPastTutorial();
		Run("tap SettingsButton");
		Run("wait 2");
		Assert.Equal(ScreenType.SettingsScreen, Screen);
		Run("tap DailyRewardButton");
		Run("wait 2");
		Assert.Equal(ScreenType.DailyRewardScreen, Screen);
		// setupData carries the entry type, so the daily screen knows it was opened from Settings
		// and hides its first line.
		Assert.Equal((int)ScreenEntryType.Settings, ScreenManager.Instance.ActiveScreen.setupData);
		Assert.False(ScreenManager.Instance.ActiveScreen.GetComponent<DailyRewardScreen>().firstLineLabel.enabled);
	}
}
