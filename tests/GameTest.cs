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
		GameHost.Boot(dataPath, developmentBuild);
		GameHost.Run("wait 10");
	}

	protected static string Run(string command) { return GameHost.Run(command); }

	protected static ScreenType Screen { get { return ScreenManager.Instance.ActiveScreen._ScreenType; } }

	/// A development build past the tutorial with the game's F3 key, through the level-up screen, on the hub at level 2.
	/// The skip leaves the tutorial's first wait (the energy gauge) listening: one open and close of the gauge takes it.
	protected void BootPastTutorial()
	{
		Boot(true);
		Run("key F3");
		Run("wait 2");
		for (int i = 0; i < 20 && Screen != ScreenType.CharacterScreen; i++) { Run("tap LevelUpScreen(Clone)"); Run("wait 1"); }
		Run("wait 2");
		Run("tap EnergyGauge");
		Run("tap EnergyGauge");
		Run("wait 1");
		Assert.Equal(ScreenType.CharacterScreen, Screen);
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
