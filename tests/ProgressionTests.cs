/*
 * Covers XP, levelling, purchases, timed quests, the tutorial, the daily and rate prompts and hub
 * badges, each from a booted save. Most tests start past the tutorial at level 2, which needs 200
 * XP, while level 3 needs 350, as the inline arithmetic shows. Visit opens and closes a screen
 * from its button. LevelToThree adds XP in two parts with waits, so both parts reach the bar on
 * the hub. Feed buys food and drags it to the mouth.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ProgressionTests : GameTest
{
	void Visit(string button, string screen)
	{
		// Both taps must find their objects, which an empty reply from Run confirms.
		Assert.Equal("", Run("tap " + button));
		Run("wait 2");
		Assert.Equal("", Run("tap " + screen + "(Clone)/CloseButton"));
		Run("wait 2");
	}

	[Fact]
	public void XpWithBoostAndQuestMultiplierLevelsUpSavesUnlocksAndShowsTheLevelUpScreen()
	{
		BootPastTutorial();
		P.PurchaseItem(GameModule.Instance.GameItemDatabase.GetItem(81));
		// Consuming the bonuses is what turns the bought item into the active boost that is
		// checked next.
		ScreenManager.Instance.ActiveScreen.GetComponent<CharacterScreen>().ConsumeXpBonuses();
		Assert.Equal("+10%", P.CurrentTotalBoost);

		Assert.False(P.IsCharacterAvailable(CharacterType.Donkey));
		P.AddXP(90);                                      // 90 x 1.10 = 99 of the 200 level 2 needs
		Assert.Equal(99f / 200f, P._XPThisLevel, 4);
		Run("wait 2");
		// The second argument is a quest multiplier added to the boost minus one; a return of true
		// means the XP was accepted.
		Assert.True(P.AddXP(50, 2));                      // 50 x (1.10 + 2 - 1) = 105: 4 over, priced in level 3's 350
		Assert.Equal(3, P.Level);
		Assert.Equal(4f / 350f, P._XPThisLevel, 3);
		Assert.Equal(3, PlayerPrefs.GetInt("PlayerLevel")); // hard-saved at once
		Assert.True(P.IsCharacterAvailable(CharacterType.Donkey));
		Run("wait 8");
		Assert.Equal(ScreenType.LevelUpScreen, Screen);
	}

	[Fact]
	public void XpIsQueuedOffTheHubAndRefusedDuringTheTutorialAndAtTheCap()
	{
		Boot(true);
		// During the tutorial the XP is refused outright and nothing is stored.
		Assert.False(P.AddXP(50));
		Assert.Equal(0f, P._XPThisLevel);

		SkipTutorial();
		Run("tap ShopButton");
		Run("wait 2");
		// The XP is accepted off the hub but held back: the bar stays at zero until the store
		// closes, then shows 50 of 200, which is 0.25.
		Assert.True(P.AddXP(50));
		Run("wait 2");
		Assert.Equal(0f, P._XPThisLevel);
		Run("tap StoreScreen(Clone)/CloseButton");
		Run("wait 3");
		Assert.Equal(0.25f, P._XPThisLevel, 4);

		P.DebugSetLevelMax();
		// After DebugSetLevelMax, AddXP(30) is still accepted and leaves the level at LevelCap;
		// the next AddXP is refused and the bar does not move.
		Assert.True(P.AddXP(30));
		Assert.Equal(GameModule.Instance.LevelCap, P.Level);
		float xp = P._XPThisLevel;
		Assert.False(P.AddXP(100));
		Assert.Equal(xp, P._XPThisLevel);
	}

	static BaseItem Item(int id) { return GameModule.Instance.GameItemDatabase.GetItem(id); }

	[Fact]
	public void AnEmptyGaugesPotionButtonBuysAndUsesItsPotionForGold()
	{
		BootPastTutorial();
		GameItem empty;
		P.PurchaseItem(Item(11), out empty);
		empty.UseItem();
		Run("wait 3");
		int gold = P._Gold;
		Run("tap FoodGauge");                                              // an empty gauge offers its potion
		Run("wait 1");
		Assert.Equal("", Run("tap FoodGauge/PotionButton"));
		Run("wait 2");
		// The potion button spends 40 gold, fills the food gauge, and leaves no Item(2) behind.
		Assert.Equal(gold - 40, P._Gold);
		Assert.Equal(1f, Pet.Food, 2);
		Assert.False(P.HasItem(Item(2)));
	}

	[Fact]
	public void PurchasesAreRefusedWhenLockedShortOrInApp()
	{
		BootPastTutorial();
		Assert.Equal(Player.PurchaseResult.ItemLocked, P.PurchaseItem(Item(39)));
		Assert.Equal(Player.PurchaseResult.WrongType, P.PurchaseItem(Item(51)));
		// Adding the negative of each balance sets both gold and gems to zero.
		P.AddGold(-P._Gold);
		P.AddGems(-P._Gems);
		Assert.Equal(Player.PurchaseResult.FailNotEnoughGold, P.PurchaseItem(Item(2)));
		Assert.Equal(Player.PurchaseResult.FailNotEnoughGems, P.PurchaseItem(Item(81)));
		Assert.False(P.HasItem(Item(2)) || P.HasItem(Item(81)));
	}

	[Fact]
	public void AJailbrokenReleaseCopyCannotUnlockEarly()
	{
		Boot();
		// No jailbreak path is one a test may write, so the flag is set where SystemModule.Awake stores GetIsJailbroken's answer.
		typeof(SystemModule).GetField("isJailBrokenDevice", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(SystemModule.Instance, true);
		int gems = P._Gems;
		Assert.Equal(Player.PurchaseResult.FailedHackedCopy, P.PurchaseUnlockItemEarly("Character.Donkey"));
		Run("tap SelectCharacterButton");
		// The button still answers a tap, but the refused purchase leaves the gems and the
		// character unchanged.
		Assert.Equal("", Run("tap UnlockEarlyButton"));
		Assert.Equal(gems, P._Gems);
		Assert.False(P.IsCharacterAvailable(CharacterType.Donkey));
	}

	[Fact]
	public void TheFairyGodmotherPurchaseMakesSpellFactoryItemsFree()
	{
		BootPastTutorial();
		// The test hook completes the in-app purchase without going through a store.
		Unibiller.CompletePurchaseForTest("fairygmfactory");
		int gold = P._Gold;
		Assert.True(P.IsDiscounted(Item(2)));
		Assert.Equal(Player.PurchaseResult.Success, P.PurchaseItem(Item(2)));
		// Gold that has not changed means the discount made the item free.
		Assert.Equal(gold, P._Gold);
		Assert.False(P.IsDiscounted(Item(16)));
	}

	static int[] QuestIds() { return TimedQuestManager.Instance.GetCurrentQuests().Select(q => q.QuestBase.id).ToArray(); }

	/// Levels the player from 2 to 3 on the hub and taps through the level-up screen: timed quests unlock.
	void LevelToThree()
	{
		// The XP comes in two parts with a wait between them; the 210 in total passes the 200 that
		// level 2 needs.
		P.AddXP(100);
		Run("wait 3");
		P.AddXP(110);
		Run("wait 8");
		TapThroughLevelUp();
	}

	[Fact]
	public void TimedQuestsUnlockAtTheirLevelCompleteThroughPokesAndPayOnClose()
	{
		BootPastTutorial();
		Assert.Empty(QuestIds());
		LevelToThree();
		Assert.Equal(new[] { 1, 2, 3 }, QuestIds());                       // story quests first, up to three

		Run("tap QuestTip");                                               // the menu's first-time tip opens the first quest
		Run("wait 2");
		// Three pokes on the head complete the first quest.
		for (int i = 0; i < 3; i++) { Run("tap Collision_head_Shrek"); Run("wait 3"); }
		TimedQuest poke = TimedQuestManager.Instance.GetCurrentQuests()[0];
		Assert.True(poke.IsComplete);
		Assert.Contains("QuestTitle: UI_TIMED_STORY_QUEST_COMPLETE", Run("show"));
		float xp = P._XPThisLevel;
		Run("tap CloseButton");
		Run("wait 3");
		// The quest's 50 XP, priced in level 3's 350, is added only when the completed quest is
		// closed.
		Assert.Equal(xp + 50f / 350f, P._XPThisLevel, 3);
		Assert.Equal(new[] { 2, 3 }, QuestIds());
		// The next quest is not started on its own; it waits to be unlocked, as the next test
		// shows.
		Assert.False(TimedQuestManager.Instance.NextQuest.Started);
	}

	[Fact]
	public void QuestsCountFartsAndMiniGamesGiveMiniGameMultipliersAndTheNextStartsForAGem()
	{
		BootPastTutorial();
		LevelToThree();
		Run("tap QuestTip");
		Run("wait 2");
		TimedQuestManager quests = TimedQuestManager.Instance;
		// A mini-game tied to an active quest gets its multipliers, while other items get 1.
		Assert.Equal(3, quests.GetTimedQuestXPBonusMultiplier(Item(21)));
		Assert.Equal(2, quests.GetTimedQuestGoldBonusMultiplier(Item(21)));
		Assert.Equal(1, quests.GetTimedQuestXPBonusMultiplier(Item(27)));

		MessageManager.SendToListeners(new Message(null, MessageID.OnFinishCharacterGame, 21));   // as the result screen sends it
		Assert.True(quests.GetCurrentQuests()[1].IsComplete);
		// Once its quest is complete, the mini-game's XP multiplier drops back to 1.
		Assert.Equal(1, quests.GetTimedQuestXPBonusMultiplier(Item(21)));
		Run("tap CloseButton");
		Run("wait 2");

		int gold = P._Gold;
		Run("tap CustomGauge");
		Run("wait 5");
		// Closing the completed quest removed quest 2, leaving 1 and 3; the gauge tap then
		// completes quest 3, now at index 1.
		Assert.Equal(new[] { 1, 3 }, QuestIds());
		Assert.True(quests.GetCurrentQuests()[1].IsComplete);
		Run("tap CloseButton");
		Run("wait 3");
		// Closing the quest pays its 20 gold.
		Assert.Equal(gold + 20, P._Gold);
		Assert.Equal("+10%", P.CurrentTotalBoost);                         // the quest's XP boost spell, used on dismissal

		Assert.Equal(new[] { 1 }, QuestIds());
		TimedQuest next = quests.NextQuest;
		Assert.False(next.Started);
		int gems = P._Gems;
		// The next quest's button is found by its TimedQuest rather than by object name.
		UICamera.Tap(Object.FindObjectsOfType<TimedQuestButton>().First(b => b.TimedQuest == next).gameObject);
		Run("wait 1");
		Run("tap UnlockNextQuest");
		Run("wait 1");
		// Starting the next quest costs one gem.
		Assert.Equal(gems - 1, P._Gems);
		Assert.True(next.Started);
		Assert.Contains(next, quests.GetCurrentQuests());
	}

	[Fact]
	public void TheTutorialPlaysItsStepsToLevelTwoAndIsMarkedDone()
	{
		Boot();
		Assert.True(TutorialManager.Instance.IsPlayingTutorial);
		Assert.Equal("", Run("tap FoodGauge"));                           // not the guided button yet: refused
		Assert.Null(GameHost.FindActive("ItemList"));
		// Each guided step must be accepted (an empty reply), with a one-second wait after it.
		foreach (string command in new[] { "tap DeselectButton", "tap EnergyGauge", "tap EnergyGauge/SleepButton", "tap FoodGauge",
			"drag GameItemButton(Clone) MouthNode", "wait 4", "tap Collision_head_Shrek", "wait 8" })
		{
			Assert.Equal("", Run(command));
			Run("wait 1");
		}
		Assert.False(TutorialManager.Instance.IsPlayingTutorial);
		Assert.True(CharacterDataManager.Instance.GetCharacterData(CharacterType.Shrek).TutorialCompleted);
		Assert.Equal(2, P.Level);
		Assert.True(P.HasItem(Item(1)));
		// Finishing the tutorial reaches level 2, which opens the level-up screen.
		Assert.Equal(ScreenType.LevelUpScreen, Screen);
		TapThroughLevelUp();
		Assert.False(TutorialManager.Instance.IsPlayingTutorial);           // not started again on the hub
	}

	/// Feeds the character from the food gauge's list: he eats, then goes idle again.
	void Feed()
	{
		P.PurchaseItem(Item(1));
		if (GameHost.FindActive("ItemList") == null) Run("tap FoodGauge");   // food keeps the list open
		Run("wait 1");
		Assert.Equal("", Run("drag GameItemButton(Clone) MouthNode"));
		// Ten seconds covers eating and the return to idle before the next step.
		Run("wait 10");
	}

	[Fact]
	public void TheDailyComesAfterATapPastFiveMinutesAndTheRatePromptWhenIdlePastTenAtLevelThree()
	{
		BootPastTutorial();
		// A tap before five minutes have passed does not bring the daily.
		Run("tap Collision_head_Shrek");
		Run("wait 5");
		Assert.Equal(ScreenType.CharacterScreen, Screen);
		// Once five minutes have passed, the next tap brings the daily reward screen.
		Run("wait 300");
		Run("tap Collision_head_Shrek");
		Run("wait 5");
		Assert.Equal(ScreenType.DailyRewardScreen, Screen);
		Run("tap DailyRewardScreen(Clone)");
		Run("wait 3");

		LevelToThree();
		Feed();
		// At level 3 the rate prompt is still absent after the first Feed; it appears at the
		// second Feed, after another 300 idle seconds.
		Assert.Null(Object.FindObjectOfType<RateAppModal>());
		Run("wait 300");
		Feed();
		Assert.NotNull(Object.FindObjectOfType<RateAppModal>());
		Assert.Equal(ScreenType.CharacterScreen, Screen);                // the daily shows once only
	}

	/// <summary>
	/// Reads whether the SignPost sprite under the button is enabled.
	/// </summary>
	static bool Badge(string button) { GameObject badge = GameHost.FindActive(button + "/SignPost"); return badge.GetComponent<UISprite>().enabled; }

	[Fact]
	public void HubBadgesFollowUnlocksPurchasesAndVisits()
	{
		BootPastTutorial();
		Assert.True(Badge("ShopButton"));                                 // level 2 unlocked new mini-games
		Assert.True(Badge("FoodPanel/ItemsGauge"));                       // and gave the free ones, not played yet
		Assert.False(Badge("MapButton"));
		Run("tap ItemsGauge");                                             // seen in the item list
		Visit("ShopButton", "StoreScreen");
		// Visiting the store clears its badge.
		Assert.False(Badge("ShopButton"));

		LevelToThree();
		Assert.True(Badge("MapButton"));                                  // a background is unlocked at level 3
		Visit("MapButton", "CustomizationScreen");
		Assert.False(Badge("MapButton"));
	}
}
