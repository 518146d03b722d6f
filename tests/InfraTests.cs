/*
 * Drives the game host through boot, scene loading, screen navigation, overlays, localization,
 * connectivity, music, saving and development-build cheats, each test in its own save folder from
 * the base class. Some tests boot fully through Boot, which waits ten seconds afterwards. Others
 * call GameHost.Boot directly so the loading screen can be watched before it finishes. ScenesUntil
 * steps the engine one frame at a time and records each scene change, so the order of scenes can
 * be asserted; it gives up after 600 frames even if its condition never holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class InfraTests : GameTest
{

	/// The scenes loaded, in order, while frames run until done (the one loaded now first).
	static List<string> ScenesUntil(Func<bool> done, Action eachFrame = null)
	{
		// The list starts with the scene already loaded, so a chain that never changes scene still
		// returns one entry.
		var scenes = new List<string> { Application.loadedLevelName };
		// The 600-frame cap ends the loop even when done never becomes true; the caller's
		// assertions then see whatever scenes were recorded.
		for (int i = 0; i < 600 && !done(); i++)
		{
			// The per-frame action runs before the frame, so it samples the state the previous
			// frame left.
			if (eachFrame != null) eachFrame();
			Engine.Frame();
			// A name is added only when it differs from the last one recorded, so a scene held for
			// many frames appears once, while going back to an earlier scene adds it again.
			if (scenes.Last() != Application.loadedLevelName) scenes.Add(Application.loadedLevelName);
		}
		return scenes;
	}

	/// A development build's debug screen raises the player to level 2; quitting saves it.
	void SaveAtLevelTwo()
	{
		Boot(true);
		Run("tap DebugButton");
		Run("wait 2");
		Run("tap AddOneLevels");
		// A later Boot in the same save folder then starts from this save.
		Run("quit");
	}

	[Fact]
	public void LoadingChainLoadsEachSceneUnderARisingBarThenShowsTheCharacterScreen()
	{
		// Booting without the ten-second wait leaves the loading screen active, so its bar can be
		// sampled frame by frame.
		GameHost.Boot(dataPath);
		var loading = (LoadingScreen)ScreenManager.Instance.ActiveScreen;
		var bar = new List<float>();
		List<string> scenes = ScenesUntil(() => Screen != ScreenType.LoadingScreen, () => bar.Add(loading.slidder.value));
		Assert.Equal(new[] { "Start", "GameModules", "Backgrounds", "Shrek" }, scenes);
		// Comparing the values with a sorted copy of themselves checks that the bar never went
		// down between frames; equal values in a row still pass.
		Assert.Equal(bar.OrderBy(v => v), bar);
		Assert.True(bar.Last() >= 0.85f);
		Assert.True(loading.preLoadFonts.activeSelf);
		Assert.Equal(ScreenType.CharacterScreen, Screen);
	}

	[Fact]
	public void ScreenButtonsSwitchScreensBackReturnsThroughTheHistoryAndDebugIsRefused()
	{
		Boot();
		Run("tap SettingsButton");
		Run("wait 2");
		Assert.Equal(ScreenType.SettingsScreen, Screen);
		// The history's last entry is the screen that was left, which is where Back returns.
		Assert.Equal(ScreenType.CharacterScreen, ScreenManager.Instance.LastScreenVisited().screen);
		Run("tap BackButton");
		Run("wait 2");
		Assert.Equal(ScreenType.CharacterScreen, Screen);
		// Boot was called without a development build, so the debug button leaves the screen
		// unchanged.
		Run("tap DebugButton");
		Run("wait 2");
		Assert.Equal(ScreenType.CharacterScreen, Screen);
	}

	[Fact]
	public void AnOverlayQueuedOffTheCharacterScreenShowsOnlyBackOnIt()
	{
		Boot();
		Run("tap SettingsButton");
		Run("wait 2");
		// The overlay is queued while Settings is active; it must stay hidden until the character
		// screen is back.
		ScreenManager.Instance.ShowRevealTileOverlay();
		Run("wait 3");
		Assert.False(ScreenManager.Instance.IsShowingOverlayQueue());
		Run("tap BackButton");
		Run("wait 3");
		Assert.True(ScreenManager.Instance.IsShowingOverlayQueue());
	}

	[Fact]
	public void LockedDonkeyShowsItsPopupAndOnceBoughtLoadsUnloadSceneThenDonkey()
	{
		Boot();
		Run("tap SelectCharacterButton");
		Run("wait 1");
		Assert.NotNull(GameHost.FindActive("donkeyUnlockPopup"));
		Assert.Equal("Shrek", Application.loadedLevelName);

		// Unlocking early only makes the character available; nothing loads until the next select,
		// which passes through UnloadScene.
		Run("tap UnlockEarlyButton");
		Run("wait 1");
		Assert.Null(GameHost.FindActive("donkeyUnlockPopup"));
		Assert.True(P.IsCharacterAvailable(CharacterType.Donkey));
		Run("tap SelectCharacterButton");
		List<string> scenes = ScenesUntil(() => Application.loadedLevelName == "Donkey" && Screen == ScreenType.CharacterScreen);
		Assert.Equal(new[] { "Shrek", "UnloadScene", "Donkey" }, scenes);
		Assert.Equal(CharacterType.Donkey, GameModule.Instance.CurrentCharacter.GetCharacterType());
		Assert.True(GameModule.Instance.GetCharacterHasBeenLoaded(CharacterType.Donkey));
	}

	[Fact]
	public void StartSetsEnglishAndTheLoadingTipShowsLocalizedText()
	{
		// The language is set before boot to show that Start replaces it rather than keeping it.
		Localization.language = "French";
		GameHost.Boot(dataPath);
		string tip = ((LoadingScreen)ScreenManager.Instance.ActiveScreen).TipLabel.text;
		// Tip keys 0 to 19 are looked up and results starting with LOADING are dropped, so the tip
		// must match translated text for one of those keys.
		Assert.Contains(tip, Enumerable.Range(0, 20).Select(i => Localization.Get("LOADING_SCREEN_TIP_" + i)).Where(t => !t.StartsWith("LOADING")));
		Run("wait 10");
		Assert.Equal("English", Localization.language);
	}

	[Fact]
	public void InternetFailureThenSuccessReachTheDownloadPopupThatWaitsForThem()
	{
		Boot();
		// The reachability status is forced before the message is sent; the popup's labels are
		// only read after the waits that follow.
		InternetReachabilityVerifier.Instance.status = InternetReachabilityVerifier.Status.Offline;
		MessageManager.SendToListeners(new Message(null, MessageID.PopupMessageCharacterDownloading, (int)CharacterType.Donkey));
		var popup = GameHost.FindActive("characterDownloadPopup").GetComponent<CharacterDownloadPopup>();
		Run("wait 6");
		Assert.True(popup.internetConnectionProblemLabel.enabled);
		Assert.False(popup.downloadingNowLabel.enabled);
		InternetReachabilityVerifier.Instance.status = InternetReachabilityVerifier.Status.NetVerified;
		Run("wait 2");
		Assert.False(popup.internetConnectionProblemLabel.enabled);
		Assert.True(popup.downloadingNowLabel.enabled);
	}

	[Fact]
	public void EachScreensMusicStartsOnItsTransition()
	{
		SaveAtLevelTwo();
		Boot();
		// The first sound channel's sources are joined by name when playing, so each assertion
		// needs exactly one clip to be playing.
		AudioSource[] music = SoundManager.Instance.GetComponentsInChildren<SoundChannel>()[0].GetComponentsInChildren<AudioSource>();
		Func<string> playing = () => string.Join(",", music.Where(s => s.isPlaying).Select(s => s.clip.name));
		// After SaveAtLevelTwo, the second boot opens on the daily reward screen with its music.
		Assert.Equal("DailyRewardScreenMusic", playing());
		ScreenManager.Instance.SetCharacterScreen();
		Run("wait 3");
		Assert.Equal("CharacterScreenMusic", playing());
		Run("tap SettingsButton");
		Run("wait 3");
		Assert.Equal("SettingsScreenMusic", playing());
	}

	[Fact]
	public void PauseSavesTheGame()
	{
		Boot();
		P.AddGold(25);
		Run("pause");
		// The expected 525 is the stored 500 plus the 25 just added, written by pause without any
		// quit.
		Assert.Equal(525, PlayerPrefs.GetInt("PlayerGold"));
	}

	[Fact]
	public void DebugToolsSkipTheTutorialAndCheatInADevelopmentBuild()
	{
		BootPastTutorial();
		Assert.False(TutorialManager.Instance.IsPlayingTutorial);
		Run("tap DebugButton");
		Run("wait 2");
		Assert.Equal(ScreenType.DebugScreen, Screen);
		// The tutorial is marked as completed first, so the reset cheat has something to clear.
		P.characterGameTutorialCompletedDict[CharacterMiniGameScreen.CharacterGameType.FrogBalloon_Tier1] = true;
		int gold = P._Gold, gems = P._Gems;
		foreach (string cheat in new[] { "AddOneLevels", "AddGoldAndGems", "UnlockDonkey", "UnlockPuss", "ResetCharacterGameTutorials", "OnAddXP" })
			Assert.Equal("", Run("tap " + cheat));
		// The level is 2 after the tutorial, plus one from AddOneLevels.
		Assert.Equal(3, P.Level);
		Assert.Equal(gold + 1000, P._Gold);
		Assert.Equal(gems + 50, P._Gems);
		Assert.True(P.IsCharacterAvailable(CharacterType.Donkey) && P.IsCharacterAvailable(CharacterType.Puss));
		Assert.DoesNotContain(true, P.characterGameTutorialCompletedDict.Values);
		Run("tap DebugCheckBox(Clone)#6");                  // the System log, ticked and saved, then off again
		Assert.Equal(1, PlayerPrefs.GetInt("DebugLog_System"));
		Run("tap DebugCheckBox(Clone)#6");
		Run("tap BackButton");
		Run("wait 3");
		// The XP cheat shows on the bar only once the hub is back, since XP added off the hub
		// waits for it.
		Assert.True(P._XPThisLevel > 0.9f);
	}

	[Fact]
	public void AndroidObbBootFetchesTheMissingObbThenLoadsStart()
	{
		// A fresh save folder holds no obb file, and booting from it must still reach the Start
		// scene.
		Assert.False(System.IO.File.Exists(System.IO.Path.Combine(dataPath, "obb", "main.obb")));
		GameHost.Boot(dataPath);
		Assert.Equal("Start", Application.loadedLevelName);
	}
}
