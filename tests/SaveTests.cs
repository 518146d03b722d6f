/*
 * Checks what survives a quit and a reboot in the same save folder: gold and level after the
 * tutorial, a reset after quitting mid-tutorial, soft saves on each screen change, and an
 * immediate save on an in-app purchase. After the tutorial, a reboot also pays the day-one daily
 * reward, so the expected gold adds Day1GoldReward.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{

	[Fact]
	public void GoldEarnedSurvivesQuitAndRestart()
	{
		BootPastTutorial();
		P.AddGold(120);
		int gold = P._Gold;
		Run("quit");
		Assert.True(Engine.QuitRequested);
		Boot();
		Assert.Equal(gold + DailyRewardManager.Instance.Day1GoldReward, P._Gold); // and today's reward, claimed at start
		Assert.Equal(2, P.Level);
	}

	[Fact]
	public void QuittingDuringTheTutorialStartsItAfreshWithTheStartValues()
	{
		Boot();
		P.AddGold(120);
		Run("quit");
		Boot();
		// The 120 gold is gone and the tutorial starts again.
		Assert.Equal(P.StartGold, P._Gold);
		Assert.True(TutorialManager.Instance.IsPlayingTutorial);
	}

	[Fact]
	public void EveryScreenChangeSoftSavesWhatAFreshLoadReads()
	{
		BootPastTutorial();
		P.AddGold(70);
		P.UnlockCharacter(CharacterType.Puss);
		StoryBookDataManager.Instance.AddStickerForUnlockInTheBookAndRevealSequence(2, 1);
		int gold = P._Gold;
		Run("tap SettingsButton");
		Run("wait 1");
		Run("tap BackButton");
		Run("wait 1");
		Run("tap DebugButton");
		Run("wait 1");
		Run("tap LoadGame");                                  // the debug screen reads the save again
		StoryBookDataManager.Instance.PopRevealBookSticker(1, 2);
		Assert.False(StoryBookDataManager.Instance.AreThereAnyUndisplayedStickersForTheBook()); // it was there once
		// No quit comes before this boot, so the values read back come from the soft saves made on
		// screen changes.
		Boot();
		Assert.Equal(gold + DailyRewardManager.Instance.Day1GoldReward, P._Gold);
		Assert.True(P.IsCharacterAvailable(CharacterType.Puss));
	}

	[Fact]
	public void APurchaseHardSavesAtOnce()
	{
		Boot();
		P.AddGold(40);
		// The added gold is not saved yet; the store still holds StartGold.
		Assert.Equal(P.StartGold, PlayerPrefs.GetInt("PlayerGold"));
		BaseItem pack = GameModule.Instance.GameItemDatabase.items.First(i => i.InAppPurchaseItem != null);
		Unibiller.CompletePurchaseForTest(pack.InAppPurchaseItem.Id);
		// One frame is enough for the purchase to reach the save.
		Engine.Frame();
		Assert.Equal(P._Gold, PlayerPrefs.GetInt("PlayerGold"));
		Assert.Equal(P._Gems, PlayerPrefs.GetInt("PlayerGems"));
	}
}
