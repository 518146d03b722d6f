using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// Boots the game through the host's own scene builders, in a fresh save folder.
public abstract class GameTest : IDisposable
{
	protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	protected void Boot(bool developmentBuild = false)
	{
		UnityEngine.Random.seed = 1; // the same dice every run
		GameHost.Boot(dataPath, developmentBuild);
		GameHost.Run("wait 10");
	}

	protected static string Run(string command) { return GameHost.Run(command); }

	protected static ScreenType Screen { get { return ScreenManager.Instance.ActiveScreen._ScreenType; } }

	/// A development build past the tutorial (SkipTutorial), on the hub at level 2.
	protected void BootPastTutorial()
	{
		Boot(true);
		SkipTutorial();
	}

	/// The game's F3 key skips the tutorial, then through the level-up screen to the hub. The skip leaves the tutorial's
	/// first wait (the energy gauge) listening: one open and close of the gauge takes it.
	protected static void SkipTutorial()
	{
		Run("key F3");
		Run("wait 2");
		TapThroughLevelUp();
		Run("tap EnergyGauge");
		Run("tap EnergyGauge");
		Run("wait 1");
		Assert.Equal(ScreenType.CharacterScreen, Screen);
	}

	protected static void TapThroughLevelUp()
	{
		for (int i = 0; i < 20 && Screen != ScreenType.CharacterScreen; i++) { Run("tap LevelUpScreen(Clone)"); Run("wait 1"); }
		Run("wait 2");
		Assert.Equal(ScreenType.CharacterScreen, Screen);
	}

	protected static Player P { get { return Player.Instance; } }
	protected static Character Pet { get { return GameModule.Instance.CurrentCharacter; } }
	protected static float Xp { get { return P._XPThisLevel * GameModule.Instance.LevelXPTable.GetXP(P.Level); } }
	protected static string Label(string path) { return GameHost.FindActive(path).GetComponent<UILabel>().text; }

	protected static void SwitchToDonkey()
	{
		P.UnlockCharacter(CharacterType.Donkey);
		Run("tap SelectCharacterButton");
		Run("wait 12");
		Assert.IsType<Donkey>(Pet);
	}

	/// Ends the run; the billing stand-in's store account and the Facebook sign-in go with the device.
	public virtual void Dispose()
	{
		Unibiller.clearTransactions();
		FB.Logout();
		GameHost.End();
		if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
	}
}
