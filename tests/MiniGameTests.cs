/*
 * Each test boots a development build past the tutorial and starts a mini-game with Use, which
 * buys an item or reuses one from the character screen's item list. It then taps, drags and waits
 * on named objects through the host's text commands. The test checks labels, the screen type and
 * the player's gold and XP. Gold and XP are sampled just after Use starts a game, and
 * CollectResults compares them with what ResultScreenData reports once the result screen has paid
 * out. Some tests set a game component's fields before waiting, so that a later check does not
 * depend on the dice.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MiniGameTests : GameTest
{
	/// Buys the item as the store does, then taps it in the character screen's item list; true when it left the character screen.
	static bool Use(int id16, bool buy = true)
	{
		GameItem bought;
		// Only the purchase result is checked and the bought item is discarded; with buy false, an
		// item already owned is tapped instead.
		if (buy) Assert.Equal(Player.PurchaseResult.Success, P.PurchaseItem(GameItemDatabase.FindByID(id16), out bought));
		Run("tap ItemsGauge");
		// First throws if no button in the open list holds the item, which fails the test there.
		GameItemButton button = Object.FindObjectsOfType<GameItemButton>().First(b => b.gameItem.baseItem.id16 == id16);
		UICamera.Tap(button.gameObject);
		Run("wait 1");
		// Still being on the character screen means no game opened, so the gauge is tapped a
		// second time to close the list that the first tap opened.
		if (Screen == ScreenType.CharacterScreen) Run("tap ItemsGauge");
		return Screen != ScreenType.CharacterScreen;
	}

	/// Waits for the result screen to count up and grant the rewards, checks them, and leaves it for the character screen.
	static void CollectResults(int goldBefore, float xpBefore)
	{
		// Polls in one-second steps, so the game has at most 90 s of game time to reach its
		// results before the assert fails.
		for (int i = 0; i < 90 && Screen != ScreenType.ResultScreen; i++) Run("wait 1");
		Assert.Equal(ScreenType.ResultScreen, Screen);
		// Gives the count-up time to finish and the rewards time to reach the player before they
		// are compared.
		Run("wait 25");
		Assert.True(ResultScreenData.xp > 0);
		Assert.Equal(goldBefore + ResultScreenData.gold, P._Gold);
		Run("tap ResultScreen(Clone)");
		Run("wait 4");
		Assert.Equal(ScreenType.CharacterScreen, Screen);
		// Xp is a fraction of the level's table XP, so it is compared to 3 decimals. For example,
		// 12.5 before and 20 earned expects 32.5.
		Assert.Equal(xpBefore + ResultScreenData.xp, Xp, 3);
	}

	[Fact]
	public void GetFitCountsTapsDownToTheResultsAndSkipsTheTutorialOnceLearnt()
	{
		BootPastTutorial();
		Assert.True(Use(22));
		int gold = P._Gold;
		float xp = Xp;
		Assert.NotNull(GameHost.FindActive("GetFit_Tier1_Shrek(Clone)/Tutorial(Clone)"));
		Run("tap TutorialNext");
		Run("wait 1");
		// One second after the tutorial closes, the countdown shows 3; the next 4 s let it run
		// out.
		Assert.Equal("3", Label("Countdown(Clone)/Count3"));
		Run("wait 4");
		// Twelve taps half a second apart take 6 s of game time, which keeps the time counter
		// below 30.
		for (int i = 0; i < 12; i++) { Run("tap Positive(Clone)(Clone)"); Run("wait 0.5"); }
		Assert.True(int.Parse(Label("Counters(Clone)/Table/XP/Label")) >= 14);
		Assert.True(int.Parse(Label("Counters(Clone)/Table/Time/Label")) < 30);
		CollectResults(gold, xp);
		Assert.Equal(ResultScreenData.score, P.GetMiniGameHighScore(Actions.EnterMiniGame_GetFit_Tier1));
		Assert.True(P.characterGameTutorialCompletedDict[CharacterMiniGameScreen.CharacterGameType.GetFit_Tier1_Shrek]);

		// The item is not bought again for this second play. Because the tutorial is now flagged
		// as learnt, no tutorial object appears.
		Assert.True(Use(22, false));
		Assert.Null(GameHost.FindActive("Tutorial(Clone)"));
		Run("wait 5");
		var ui = Object.FindObjectOfType<CharacterGameUI_GetFit>();
		// Every wave now hides a button every 0.2 s and spawns no gold or time buttons, so within
		// the 3 s wait a hide is certain.
		foreach (var wave in ui.waveList) { wave.chanceOfHiding = 100; wave.hideInerval = 0.2f; wave.chanceOfGold = 0; wave.chanceOfTimeButton = 0; }
		Run("tap Positive(Clone)(Clone)");
		Run("wait 3");                                       // the timed hide leaves the side's last right button
		var side = ui.currentSide == CharacterGameUI_GetFit.Sides.LEFT ? ui.leftButtons : ui.rightButtons;
		Assert.Contains(side, b => b.type == GetFitButton.buttonType.RIGHT && b.isEnabled);
	}

	[Fact]
	public void DonkeyRefusesGetFitWhenTiredAndPlaysItRested()
	{
		BootPastTutorial();
		SwitchToDonkey();
		// With energy drained, Use reports that the character screen stayed; the refused item is
		// still listed and is reused after the refill.
		Pet.AddEnergy(-100);
		Assert.False(Use(21));
		Pet.AddEnergy(100);
		Assert.True(Use(21, false));
		Assert.NotNull(GameHost.FindActive("GetFit_Tier1_Donkey(Clone)"));
	}

	[Fact]
	public void FrogBalloonPaysForReleasedBalloonsAndNothingForBurstOnes()
	{
		BootPastTutorial();
		Assert.True(Use(27));
		int gold = P._Gold;
		float xp = Xp;
		Run("tap TutorialNext");
		Run("wait 11");
		var frog = Object.FindObjectOfType<CharacterGameUI_FrogBalloon>();
		// Pumping basePump times and dragging the balloon to an exit releases it, which sets the
		// XP label to basePump.
		for (int i = 0; i < frog.basePump; i++) Run("tap Balloon");
		Run("drag Balloon ExitPoint3");
		Assert.Equal(frog.basePump.ToString(), Label("Counters(Clone)/Table/XP/Label"));
		Run("wait 7");
		// Twenty more taps on the second balloon burst it, so the XP label stays unchanged and the
		// temporary XP goes back to 0.
		for (int i = 0; i < 20; i++) Run("tap Balloon");
		Assert.Equal(2, frog.currentBalloonNumber); // one released, one burst
		Assert.Equal(frog.basePump.ToString(), Label("Counters(Clone)/Table/XP/Label"));
		Assert.Equal(0, frog.currentTempXp);
		CollectResults(gold, xp);
	}

	[Fact]
	public void AngryGameScoresTappedButtonsToTheResultScreen()
	{
		BootPastTutorial();
		Assert.True(Use(16));
		int gold = P._Gold;
		float xp = Xp;
		Run("tap TutorialNext");
		Run("wait 5");
		// Twenty-five rounds of both buttons at half-second steps, 12.5 s in all.
		for (int i = 0; i < 25; i++) { Run("tap XpButton(Clone)"); Run("tap GoldButton(Clone)"); Run("wait 0.5"); }
		CollectResults(gold, xp);
		Assert.Equal(ResultScreenData.score, P.GetMiniGameHighScore(Actions.EnterMiniGame_AngryGameTier1));
	}

	[Fact]
	public void PokingShrekToFullRageLeadsIntoTheAngryGameOfTheTier()
	{
		BootPastTutorial();
		Assert.True(Use(30));
		Run("tap TutorialNext");
		Run("wait 1");
		// Four pokes one frame apart fill the rage, and the game hands over to another mini-game
		// screen.
		for (int i = 0; i < 4; i++) Run("tap Collision_head_Shrek");
		Run("wait 3");
		Assert.Equal(ScreenType.CharacterMiniGameScreen, Screen);
		Assert.Equal(17, ScreenManager.Instance.ActiveScreen.setupData);
		Assert.NotNull(GameHost.FindActive("Angrygame_Shrek_Tier2(Clone)"));
	}

	[Fact]
	public void AngryTouchThrowsAtTheTappedSpotShrekReactsAndItsQuitButtonLeadsBack()
	{
		BootPastTutorial();
		Assert.True(Use(33));
		Run("tap TutorialNext");
		Run("wait 1");
		// The test expects an empty reply from the host for this tap.
		Assert.Equal("", Run("tap Bad(Clone)"));
		Run("wait 1.5");
		Assert.True(Pet.GetComponent<Animator>().GetBool("AngryTouch_Laugh"));

		Run("tap QuitButton");
		Run("wait 3");
		Assert.Equal(ScreenType.CharacterScreen, Screen);
		float xp = Xp;
		Run("tap Collision_head_Shrek");
		Run("wait 2");
		Assert.Equal(xp + 1, Xp, 3);                         // a poke pays again: Shrek is back in his idle mood
	}

	[Fact]
	public void ScratchingSwarmsGivesXpAndTheirBonusGold()
	{
		BootPastTutorial();
		Assert.True(Use(20));
		int gold = P._Gold;
		float xp = Xp;
		Run("tap TutorialNext");
		Run("wait 5");
		// Three swarms scratched and one bonus give exactly 3 gold, which both the counter and the
		// results must show.
		for (int i = 0; i < 3; i++) Run("drag ScratchPad Swarm(Clone)");
		Run("drag ScratchPad Bonus(Clone)");
		Assert.Equal("3", Label("Counters(Clone)/Table/Gold/Label"));
		CollectResults(gold, xp);
		Assert.Equal(3, ResultScreenData.gold);
	}

	[Fact]
	public void AKilledSwarmClaimsNoPathWhileAnotherSwarmRunsTheOneItLeft()
	{
		BootPastTutorial();
		Assert.True(Use(20));
		Run("tap TutorialNext");
		Run("wait 5");
		var ui = Object.FindObjectOfType<CharacterGameUI_ScratchItch>();
		ui.respawnDelay = 30;                                // the dead swarm waits while the other runs its paths
		Run("wait 5");
		for (int i = 0; i < 3; i++) Run("drag ScratchPad Swarm(Clone)");
		// Exactly one swarm is dead after the three scratches.
		Assert.Single(ui.bugList, b => b.isDead);
		// Forty checks half a second apart cover 20 s, and at each of them exactly one path is
		// claimed.
		for (int t = 0; t < 40; t++) { Run("wait 0.5"); Assert.Equal(1, ui.currentlyUsedPaths.Count(used => used)); }
	}

	[Fact]
	public void DonkeysItchIsAnEventThatGivesXpAndTheDeferredEnergy()
	{
		BootPastTutorial();
		SwitchToDonkey();
		float xp = Xp, energy = Pet.Energy;
		Assert.True(Use(20));
		Assert.Equal(ScreenType.CharacterMiniGameScreen, Screen);
		// This event ends back on the character screen with no result screen. It pays 10 XP and
		// lowers energy by 0.2, give or take 0.01.
		Run("wait 8");
		Assert.Equal(ScreenType.CharacterScreen, Screen);
		Assert.Equal(xp + 10, Xp, 3);
		Assert.InRange(Pet.Energy, energy - 0.21f, energy - 0.19f);
	}

	[Fact]
	public void DulocMusicBoxScoresTappedNotesAndItsQuitButtonEndsOnTheResults()
	{
		BootPastTutorial();
		Assert.True(Use(26));
		int gold = P._Gold;
		float xp = Xp;
		Run("tap TutorialNext");
		Run("wait 5");
		// Eight note taps 0.7 s apart; Quit then ends on the result screen that CollectResults
		// waits for.
		for (int i = 0; i < 8; i++) { Run("tap Note(Clone)"); Run("wait 0.7"); }
		Assert.True(int.Parse(Label("Counters(Clone)/Table/XP/Label")) > 0);
		Run("tap QuitButton");
		CollectResults(gold, xp);
	}

	[Fact]
	public void DreamMusicBoxIsTheFoodFallGame()
	{
		BootPastTutorial();
		Assert.True(Use(25));
		int gold = P._Gold;
		float xp = Xp;
		Run("tap TutorialNext");
		Run("wait 5");
		for (int i = 0; i < 30; i++)
		{
			// Picks a sweet that can still be touched and is not a cake, and skips the tap when
			// there is none; 30 rounds take 24 s.
			FoodFallItem sweet = Object.FindObjectsOfType<FoodFallItem>().FirstOrDefault(f => f.type == FoodFallItem.FoodType.Sweet && f.canInteract && !f.isCake);
			if (sweet != null) UICamera.Tap(sweet.gameObject);
			Run("wait 0.8");
		}
		CollectResults(gold, xp);
	}

	[Fact]
	public void MagicMirrorRoundsOnABookPageQuitToTheResultScreen()
	{
		BootPastTutorial();
		Assert.True(Use(37));
		int gold = P._Gold;
		float xp = Xp;
		Assert.Equal(ScreenType.MiniGameScreen, Screen);
		Run("wait 12");
		MagicMirrorGame mirror = MagicMirrorGame.Instance;
		Assert.Equal(3, GameModule.Instance.CurrentPage); // no completed page yet: the page every player has
		float time = float.Parse(Label("Counters(Clone)/Table/Time/Label"));
		// Aims at a piece other than the target's index, for example target 5 gives Piece0, and
		// expects the time counter to drop.
		Assert.Equal("", Run("tap Piece" + (mirror.CurrentTarget + 1) % 6));
		Assert.True(float.Parse(Label("Counters(Clone)/Table/Time/Label")) < time);
		// Six taps on the button whose sprite is the target give 1 gold and 60 XP.
		for (int i = 0; i < 6; i++) Run("tap " + mirror._GameButtons.First(b => b.Sprite == mirror.CurrentTarget).name);
		Run("wait 1");
		Assert.Equal("1", Label("Counters(Clone)/Table/Gold/Label"));
		Assert.Equal("60", Label("Counters(Clone)/Table/XP/Label"));
		Run("tap Exit");
		CollectResults(gold, xp);
		Assert.Equal(60, ResultScreenData.xp);
	}

	[Fact]
	public void FionasFavorGivesXpAndDeferredEnergyThenReturnsToShrek()
	{
		BootPastTutorial();
		float xp = Xp, energy = Pet.Energy;
		Assert.True(Use(36));
		Assert.Equal(ScreenType.CharacterMiniGameScreen, Screen);
		Run("wait 10");                                      // the camera has moved in for the kisses
		Transform cam = Object.FindObjectOfType<Event_FionasFavor_Shrek>().mainCam.transform;
		// Checks, to 4 decimals, that the camera's forward height matches the direction from the
		// camera toward (0, 0, 200).
		Assert.Equal((new Vector3(0f, 0f, 200f) - cam.position).normalized.y, cam.forward.y, 4);
		Run("wait 20");
		Assert.Equal(ScreenType.CharacterScreen, Screen);
		Assert.Equal(xp + 30, Xp, 3);
		Assert.InRange(Pet.Energy, energy - 0.21f, energy - 0.19f);
	}

	[Fact]
	public void FlyPotionFliesShrekForXpThenReturns()
	{
		BootPastTutorial();
		float xp = Xp;
		Assert.True(Use(32));
		Assert.Equal(ScreenType.CharacterMiniGameScreen, Screen);
		Run("wait 8");
		Assert.Equal(ScreenType.CharacterScreen, Screen);
		// The expected XP is the item's rewardXP plus 10 more from the flight.
		Assert.Equal(xp + GameItemDatabase.FindByID(32).rewardXP + 10, Xp, 3);
	}
}
