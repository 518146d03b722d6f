using System.Linq;
using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{

	[Fact]
	public void AFirstRunGetsTheConfigStartValuesAndGoldEarnedSurvivesQuitAndRestart()
	{
		Boot();
		Player player = Player.Instance;
		Assert.Equal(1, player.Level);
		Assert.Equal(player.StartGold, player._Gold);
		Assert.Equal(player.StartGems, player._Gems);
		Assert.True(player.IsCharacterAvailable(CharacterType.Shrek) && !player.IsCharacterAvailable(CharacterType.Donkey));

		BootPastTutorial();
		Player.Instance.AddGold(120);
		int gold = Player.Instance._Gold;
		Run("quit");
		Assert.True(Engine.QuitRequested);
		Boot();
		Assert.Equal(gold + DailyRewardManager.Instance.Day1GoldReward, Player.Instance._Gold); // and today's reward, claimed at start
		Assert.Equal(2, Player.Instance.Level);
	}

	[Fact]
	public void QuittingDuringTheTutorialStartsItAfreshWithTheStartValues()
	{
		Boot();
		Player.Instance.AddGold(120);
		Run("quit");
		Boot();
		Assert.Equal(Player.Instance.StartGold, Player.Instance._Gold);
		Assert.True(TutorialManager.Instance.IsPlayingTutorial);
	}

	[Fact]
	public void EveryScreenChangeSoftSavesWhatAFreshLoadReads()
	{
		BootPastTutorial();
		Player.Instance.AddGold(70);
		Player.Instance.UnlockCharacter(CharacterType.Puss);
		int gold = Player.Instance._Gold;
		Run("tap SettingsButton");
		Run("wait 1");
		Boot();
		Assert.Equal(gold + DailyRewardManager.Instance.Day1GoldReward, Player.Instance._Gold);
		Assert.True(Player.Instance.IsCharacterAvailable(CharacterType.Puss));
	}

	[Fact]
	public void APurchaseHardSavesAtOnce()
	{
		Boot();
		Player.Instance.AddGold(40);
		Assert.Equal(Player.Instance.StartGold, PlayerPrefs.GetInt("PlayerGold"));
		BaseItem pack = GameModule.Instance.GameItemDatabase.items.First(i => i.InAppPurchaseItem != null);
		Unibiller.CompletePurchaseForTest(pack.InAppPurchaseItem.Id);
		Engine.Frame();
		Assert.True(Player.Instance._Gold >= Player.Instance.StartGold + 40);
		Assert.Equal(Player.Instance._Gold, PlayerPrefs.GetInt("PlayerGold"));
		Assert.Equal(Player.Instance._Gems, PlayerPrefs.GetInt("PlayerGems"));
	}
}
