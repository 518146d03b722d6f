/*
 * Tests the game's service integrations: purchases and restores, the timed special deal, ads,
 * analytics, social rewards, asset bundle downloads and the rate modal. Each test boots the game,
 * drives it with scripted "wait" and "tap" commands through Run, and checks UI labels, player
 * state and captured log lines. Several tests reboot with GameHost.Boot partway through to check
 * what carries over to the next launch.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ServiceTests : GameTest, IDisposable
{
	/// <summary>
	/// Collects lines reported through Engine.Logged; lines of kind "Log" are kept as bare text and
	/// other kinds get a "Kind: " prefix, which is why assertions match prefixes such as
	/// "Analytics: " or "OpenURL: ".
	/// </summary>
	readonly List<string> log = new List<string>();
	/// <summary>
	/// Stored so Dispose can remove the same delegate instance; removing a newly built lambda would
	/// not match, and the handler would stay attached.
	/// </summary>
	readonly Action<string, string> logged;

	public ServiceTests() { logged = (kind, text) => log.Add(kind == "Log" ? text : kind + ": " + text); Engine.Logged += logged; }

	public override void Dispose()
	{
		// Detached before the base teardown, so nothing logged during that teardown is added to
		// this list.
		Engine.Logged -= logged;
		base.Dispose();
	}

	/// The deal's clock is a static field, which a fresh process starts at zero.
	static void FreshSpecialsClock() { typeof(Specials).GetField("expireTime", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, default(DateTime)); }


	/// <summary>
	/// Donkey (item 51) is refused while the store has not completed the purchase. After completion
	/// it is unlocked, NoAds is set both in memory and in PlayerPrefs, and a second purchase is
	/// refused.
	/// </summary>
	[Fact]
	public void PurchaseIsAnsweredUnpaidUntilPaidThenUnlocksSetsNoAdsAndHardSaves()
	{
		Boot();
		BaseItem donkey = GameItemDatabase.FindByID(51);
		Assert.True(InAppPurchaseManager.Instance.InitiatePurchase(donkey));
		Run("wait 1");
		Assert.Equal("IAP_PURCHASE_FAILED_TITLE", Label("InAppPurchaseFeedback(Clone)/title"));
		Assert.False(P.IsCharacterAvailable(CharacterType.Donkey));
		Assert.False(P.NoAdsUnlocked);
		Run("tap InAppPurchaseFeedback(Clone)/CloseButton");
		Assert.Null(GameHost.FindActive("InAppPurchaseFeedback(Clone)"));

		Unibiller.CompletePurchaseForTest(donkey.InAppPurchaseItem.Id);
		Run("wait 1");
		Assert.Equal("IAP_PURCHASE_COMPLETE_TITLE", Label("InAppPurchaseFeedback(Clone)/title"));
		Assert.True(P.IsCharacterAvailable(CharacterType.Donkey));
		Assert.True(P.NoAdsUnlocked);
		Assert.Equal(1, PlayerPrefs.GetInt("NoAdsUnlocked"));
		Assert.False(InAppPurchaseManager.Instance.InitiatePurchase(donkey)); // owned: not sold twice

		// The gem pack (item 56) adds 150 to the starting 20, giving 170, and the store's own
		// "Gems" balance reads 0 afterwards.
		Unibiller.CompletePurchaseForTest(GameItemDatabase.FindByID(56).InAppPurchaseItem.Id, "Gems", 150);
		Assert.Equal(170, P._Gems);
		Assert.Equal(0m, Unibiller.GetCurrencyBalance("Gems"));
	}

	[Fact]
	public void AFreshInstallRestoresEarlierPurchasesOnItsFirstRun()
	{
		Boot();
		Unibiller.CompletePurchaseForTest(GameItemDatabase.FindByID(52).InAppPurchaseItem.Id);
		// A separate data folder gives a new install, while the purchase completed above is
		// expected to come back through restore.
		string fresh = dataPath + "-fresh";
		try
		{
			GameHost.Boot(fresh);
			Run("wait 10");
			Assert.Null(GameHost.FindActive("InAppPurchaseFeedback(Clone)")); // the first run's restore is silent
			Assert.True(P.IsCharacterAvailable(CharacterType.Puss));
			Assert.True(P.NoAdsUnlocked);
		}
		finally { GameHost.End(); Directory.Delete(fresh, true); }
	}

	[Fact]
	public void DealAppearsOnItsTimerOnceUnlockedOpensItsDialogAndEndsWhenBought()
	{
		// The expiry is static, so a deal left by an earlier test in this process would otherwise
		// still be running.
		FreshSpecialsClock();
		BootPastTutorial();
		var specials = UnityEngine.Object.FindObjectOfType<Specials>();
		Run("wait 5");
		// A specialCount of -1 means no deal has been presented.
		Assert.Equal(-1, specials.specialCount); // level 2: no deal yet
		P.DebugAddLevels(3);
		Run("wait 2");
		Assert.Equal(SpecialType.DonkeySave, specials.presentOrder[specials.specialCount]);
		Assert.True(specials.donkeySaveIcon.activeSelf);
		Assert.False(specials.gemSave150Icon.activeSelf);
		// A tweenFactor of 1 means the panel has slid in; 0, checked after the purchase, means it
		// has gone.
		Assert.Equal(1f, specials.tweenPanelPosition.tweenFactor);
		Assert.StartsWith("00:", Label("Specials/timeLeftLabel")); // 30 s in a development build
		Run("tap donkeySaveIcon");
		Assert.Contains(log, l => l.StartsWith("Analytics: OnClickSpecial Value=DonkeySave"));
		Run("wait 1");
		Assert.Equal("ITEM_NAME_124", Label("GemSaveDialog(Clone)/SpecialTitle")); // the deal's dialog: Donkey's unlock at half price
		Assert.Equal("-50%", Label("GemSaveDialog(Clone)/SavePercent"));
		Run("tap GemSaveDialog(Clone)/BuyButton");
		Run("wait 1");
		// Buying without store completion fails and leaves the deal's dialog open.
		Assert.Equal("IAP_PURCHASE_FAILED_TITLE", Label("InAppPurchaseFeedback(Clone)/title"));
		Assert.NotNull(GameHost.FindActive("GemSaveDialog(Clone)"));

		// Completing item 101 ends the deal: the panel slides out, the timer shows 00:00 and the
		// dialog closes.
		Unibiller.CompletePurchaseForTest(GameItemDatabase.FindByID(101).InAppPurchaseItem.Id, "Gems", 150);
		Run("wait 1");
		Assert.Equal(0f, specials.tweenPanelPosition.tweenFactor);
		Assert.Equal("00:00", Label("Specials/timeLeftLabel"));
		Assert.Null(GameHost.FindActive("GemSaveDialog(Clone)"));
	}

	[Fact]
	public void DealExpiresOnTheClock()
	{
		FreshSpecialsClock();
		BootPastTutorial();
		P.DebugAddLevels(3);
		Run("wait 5");
		// The saved expiry is read by the reboot that follows.
		PlayerPrefsX.SetDateTime("specialExpireTime", DateTime.Now.AddSeconds(3)); // the deal was saved with 3 s left
		GameHost.Boot(dataPath, true);
		Run("wait 3");
		ScreenManager.Instance.SetScreen(ScreenType.CharacterScreen); // past the daily reward
		Run("wait 2");
		var specials = UnityEngine.Object.FindObjectOfType<Specials>();
		Assert.Equal(1f, specials.tweenPanelPosition.tweenFactor);
		Run("tap donkeySaveIcon");
		Assert.NotNull(GameHost.FindActive("GemSaveDialog(Clone)"));
		// The expiry is a wall-clock time, so the test waits in half-second steps until three real
		// seconds have passed.
		DateTime end = DateTime.Now.AddSeconds(3);
		while (DateTime.Now < end) Run("wait 0.5");
		Run("wait 1");
		Assert.Equal(0f, specials.tweenPanelPosition.tweenFactor);
		Assert.Null(GameHost.FindActive("GemSaveDialog(Clone)"));
	}

	[Fact]
	public void InterstitialAfterAMiniGamePausesTheGameWhileItShows()
	{
		Boot();
		ResultScreenData.Reset(); // as a finished mini-game leaves it
		ResultScreenData.name = "AngryGame";
		ResultScreenData.xp = 10;
		ResultScreenData.miniGameItem = GameItemDatabase.FindByID(30);
		ScreenManager.Instance.SetScreen(ScreenType.ResultScreen);
		Run("wait 8");
		Run("tap ResultScreen(Clone)");
		Run("wait 0.1");
		// While the interstitial shows, the game is paused and the overlay does not take a tap; by
		// 0.2 s later the time scale is back to 1.
		Assert.Equal(0f, Time.timeScale);
		Assert.False(UICamera.Tap(GameHost.FindActive("InfoOverlay(Clone)")));
		Run("wait 0.2");
		Assert.Equal(1f, Time.timeScale);
		Assert.Contains(log, l => l.Contains("DidDisplayAdStaticInterstitial AdNetwork=Chartboost, Location=CharacterMinigameFinish"));
	}

	[Fact]
	public void RewardVideoPaysItsGemsAndStartsItsCooldown()
	{
		Boot();
		// The reward video pays 1 gem (20 to 21) and puts only the gem location on a cooldown of
		// about 300 minutes; the gold location stays available.
		ScreenManager.Instance.ShowPromptWatchVideo(CurrencyTypes.Gems);
		Run("wait 1");
		Assert.Equal("WATCH_VIDEO_FOR_PLUS1", Label("GetGems/Label"));
		Run("tap WatchVideoModal(Clone)/Panel/OKButton");
		Run("wait 2");
		Assert.Equal(21, P._Gems);
		Assert.False(AdManager.Instance.CanDisplayAd(AdvertLocation.ShopScreenGem));
		Assert.InRange(AdManager.Instance.GetSecondsUntilCanWatch(AdvertLocation.ShopScreenGem).TotalMinutes, 299, 300);
		Assert.True(AdManager.Instance.CanDisplayAd(AdvertLocation.ShopScreenGold));
	}

	[Fact]
	public void NoAdsStopsInterstitialsButNotRewardVideos()
	{
		Boot();
		// With NoAds, the interstitial location neither pauses nor logs a display, but the reward
		// location still pays its gem.
		P.UnlockNoAd();
		AdManager.Instance.DisplayAd(AdvertLocation.CharacterMinigameFinish); // what the result screen's exit calls
		Run("wait 0.1");
		Assert.Equal(1f, Time.timeScale);
		Assert.DoesNotContain(log, l => l.Contains("DisplayAdStaticInterstitial"));
		AdManager.Instance.DisplayAd(AdvertLocation.ShopScreenGem);
		Run("wait 2");
		Assert.Equal(21, P._Gems);
	}

	[Fact]
	public void EventsCarryTheLevelPlayTimeAndSessionData()
	{
		Boot();
		Run("wait 21");
		// Single fails unless the milestone is logged exactly once.
		string milestone = log.Single(l => l.StartsWith("Analytics: TimeMilestone:PlayTime:Session Time="));
		Assert.Contains("UserLevel=1, PlayTimeTotal=30, PlayTimeSession=30", milestone);
		Assert.Contains("StaticSessionData=LaunchCount:1;", milestone);
		Assert.Contains("JailBroken:false;DebugBuild:False;", milestone);

		// After the reboot, total play time stays at 30, session time restarts at 0 and the launch
		// count rises to 2.
		GameHost.Boot(dataPath); // the next session goes on from the saved play time
		Run("wait 3");
		Assert.Contains(log, l => l.StartsWith("Analytics: ChangeScreen") && l.Contains("PlayTimeTotal=30, PlayTimeSession=0, StaticSessionData=LaunchCount:2;"));
	}

	[Fact]
	public void FacebookInviteFromTheSettingsScreenLogsInFirstAndSocialRewardsPay()
	{
		Boot();
		ScreenManager.Instance.SetScreen(ScreenType.SettingsScreen);
		Run("wait 2");
		Run("tap FacebookInviteFriendsToPlayGame"); // logged out: logs in first
		Run("wait 1");
		// The reward string adds 100 gold and 2 gems to the starting 500 and 20.
		MessageManager.SendToListeners(new Message(FacebookUtility.Instance.gameObject, MessageID.SocialReward, "gold:100;gems:2"));
		Assert.Equal(600, P._Gold);
		Assert.Equal(22, P._Gems);
	}

	[Fact]
	public void DonkeyBundleIsFetchedFromTheLocalFolderOnceDueAndRetriedAfterAFailure()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		// Under a culture that writes decimals with a comma, the bundle path and version in the
		// log must still match the expected text.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE"); // a device that writes decimals with a comma
		// The culture is put back only at the end of the test.
		BootPastTutorial(); // level 2: Donkey (level 3) is due, Puss is not
		SystemModule.Instance.OnCheckInternetConnection(); // connectivity success tries the bundles
		Run("wait 1");
		Assert.Contains("Download asset bundle: file://" + dataPath + "/Downloads//AssetBundles/122/Android/SwampDonkey.assetBundle v.1 crc.0", log);
		Assert.Equal(0f, AssetBundleDownloader.Instance.GetDownloadProgress(CharacterType.Donkey)); // no file there yet

		// Writes a file at the same path that the logged download URL points to, so the next pass
		// can fetch it.
		string folder = Path.Combine(dataPath, "Downloads", "AssetBundles", "122", "Android");
		Directory.CreateDirectory(folder);
		File.WriteAllText(Path.Combine(folder, "SwampDonkey.assetBundle"), "bundle");
		SystemModule.Instance.OnCheckInternetConnection();
		Run("wait 1");
		// Puss is not yet due at this level, so it is never requested.
		Assert.DoesNotContain(log, l => l.Contains("SwampPuss"));
		SystemModule.Instance.OnCheckInternetConnection(); // the next pass finds it cached
		Run("wait 1");
		Assert.Equal(1f, AssetBundleDownloader.Instance.GetDownloadProgress(CharacterType.Donkey));
		CultureInfo.CurrentCulture = culture;
	}

	[Fact]
	public void RateAppModalOpensTheStorePageOrTheContactPage()
	{
		Boot();
		ScreenManager.Instance.ShowRateMe();
		Run("wait 1");
		Run("tap RateModal(Clone)/Panel/OKButton");
		Run("wait 1");
		// OK on the first panel and then OK again opens the store page; Cancel first and then OK
		// opens the contact page.
		Run("tap RateModal(Clone)/Panel/OKButton#1");
		Run("wait 1");
		Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.example.pocketgame", log);

		ScreenManager.Instance.ShowRateMe();
		Run("wait 1");
		Run("tap RateModal(Clone)/Panel/CancelButton");
		Run("wait 1");
		Run("tap RateModal(Clone)/Panel/OKButton#1");
		Run("wait 1");
		Assert.Contains("OpenURL: http://www.studio.example/contact-us", log);
	}
}
