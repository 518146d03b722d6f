/*
 * Sends analytics events to Flurry and AppsFlyer for the game. Awake starts both services,
 * restores or creates a per-install user ID and install time in PlayerPrefs, marks the manager
 * ready and logs the launch event. Every Flurry event passes through the private string-named
 * TrackEvent, which adds player level, rounded play times and a packed session string to the
 * caller's dictionary before sending. IAP, time milestone and level-up tracking also send
 * AppsFlyer events directly.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using WelteTix;
using System.Linq;
using System.Globalization;

public	class MetricsManager : Singleton<MetricsManager>
{
	private bool inited;

	public bool enableDebugLog;

	#region publicMethods

	public static MetricsManager Instance
	{
		get { return MetricsManager.mInstance; }
		set { MetricsManager.mInstance = value; }
	}

	private string currencyCode;

	private string modelIdentifier = string.Empty;
	private string installTime = string.Empty;

	/// <summary>
	/// Member names become Flurry event names through ToString, so renaming one changes what is
	/// reported.
	/// </summary>
	public enum TrackingEvent
	{
		Invalid = 0,
		LaunchApp = 1,
		FinishedTutorial = 2,
		LevelUp = 3,
		FacebookLogin = 4,
		FacebookSocialFeed = 5,
		FacebookInviteFriend = 6,
		TimeMilestone = 7,
		ItemUnlock = 8,

		DisplayAdBanner = 9,
		DisplayAdStaticInterstial = 10,
		DisplayAdVideo = 11,
		DisplayAdRewardVideo = 12,
		DidDisplayAdRewardVideo = 13,
		DidDisplayAdStaticInterstitial = 14,
		DidClickVideoRewardVideo = 15,
		DidClickStaticInterstitial = 16,
		OpenMysteryBox = 17,

		PurchaseMiniGameEnergy = 18,
		GameItemPurchases = 19,
		GameItemPurchaseFail = 20,

		IAPs = 21,
		IAPsDidClickPurchase = 22,
		IAPsPurchaseFeedback = 23,

		GotoScreenClicks = 24,
		MiniGameResult = 25,
		CharacterMiniGameResult = 26,
		CharacterInteraction = 27,

		CrashReport = 28,
		AppsFlyerConversion = 29,

		ExitCharacterMinigame = 30,
		UseItem = 31,
		ChangeScreen = 32,
		CompleteTimedQuest = 33,
		OnClickSpecial = 34,
 	}

	void Awake()
	{
		DebugLog.Info("Starting apps flyer", DebugType.System);

		AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
		AppsFlyer.setAppID("YOUR_APP_ID");
		
		AppsFlyer.trackAppLaunch();
		
		currencyCode = SystemUtility.GetCurrencyCode();
		AppsFlyer.setCustomerUserID(SystemInfo.deviceUniqueIdentifier);

		// The callback is requested by this object's name and the method's name as a string, so
		// renaming ConversionDataCallback breaks the link.
		AppsFlyer.loadConversionData(base.name, "ConversionDataCallback");

		SetModelIdentifier();
		SetInstallTime();
		
		string userId = GetUserID();

		DebugLog.Info(string.Format("Metrics setup: {0} @ {1}",
			userId, installTime), DebugType.Metrics);

		Debug.Log("Metrics Manager: Pre onStart session");
		bool reportCrashes = false;
		bool reportLocation = false;
		FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY", reportCrashes, reportLocation);
		FlurryAndroid.setUserID(userId);
		Debug.Log("Metrics Manager: onStart session finish");

		// Set before the launch event so that TrackEvent does not log its not-inited error.
		inited = true;

		TrackEvent(TrackingEvent.LaunchApp);

		ProcessCrashReports();

		// The listener names OnLevelUp by string, so that method must keep its name.
		MessageManager.RegisterListener(new Listener(MessageID.OnLevelUp, gameObject, "OnLevelUp"));
	}

	void ProcessCrashReports()
	{
		DebugLog.Warning("TODO: Add android crash reporting", DebugType.General);
	}

	void ConversionDataCallback (string json)
	{
		DebugLog.Info("AppsFlyer conversion data: " + json, DebugType.Metrics);
		TrackEvent(TrackingEvent.AppsFlyerConversion, json);
	}

	public void TrackEvent(TrackingEvent type, string value = "")
	{
		// track with one value [/param]
		Dictionary<string, string> values = new Dictionary<string, string>();

		values.Add("Value", value.ToString());

		TrackEvent(type, values);
	}

	public void TrackEvent(TrackingEvent type, Dictionary<string, string> eventData, bool appendCommon = true)
	{
		TrackEvent(type.ToString(), eventData, appendCommon);
	}

	/// <summary>
	/// Coarsens a play time for reporting: under 100 keeps one significant digit, under 1000 two,
	/// otherwise three, so 57 becomes 60.
	/// </summary>
	int GetTimeInt(float time)
	{
		int digits = 3;
		float t = time;
		if (t < 100)
		{
			digits = 1;
		}
		else if (t < 1000)
		{
			digits = 2;
		}

		return (int)RoundToSignificantDigits(t, digits);
	}

	void TrackEvent(string eventName, Dictionary<string, string> dict, bool prependCommon)
	{
		// Only logs; the event is still built and sent.
		if (!inited) DebugLog.Error("Attempting to track event before the metrics manager has been inited", DebugType.Metrics);

		// These keys are added to the caller's dictionary, so a caller that already passes
		// UserLevel, PlayTimeTotal, PlayTimeSession or StaticSessionData gets an exception from
		// Add.
		dict.Add("UserLevel", Player.Instance.Level.ToString());
		dict.Add("PlayTimeTotal", GetTimeInt(GameModule.Instance.PlayTimeTotal).ToString());
		dict.Add("PlayTimeSession",GetTimeInt(GameModule.Instance.PlayTimeSession).ToString());
		dict.Add("StaticSessionData", GetStaticSessionData());

		var t = "NA";
		if (GameModule.DebugBuild)
		{
			t = string.Join(";", dict.Select(x => x.Key + "=" + x.Value).ToArray());
			DebugLog.Info(eventName + "=>" + t, DebugType.Metrics);
		}

		// With the four added keys, a caller passing six or more of its own reaches this error,
		// and the event is still sent.
		if(dict.Count >= 10)
		{
			DebugLog.Error("Too many events to send to flurry", DebugType.Metrics);
		}

		FlurryAndroid.logEvent(eventName, dict);
	}

	string GetStaticSessionData()
	{
		// Packs these fields into one semicolon-separated value so they take up a single event
		// parameter.
		var r = 
			"LaunchCount:" + GameModule.Instance.Runs + ";" + 
			"LocalCurrency:" + currencyCode + ";" +
			"BundleVersion:" + CurrentBundleVersion.version + ";" +
			"ModelIdentifier:" + modelIdentifier + ";" +
			"InstallTime:" + installTime + ";" +
			"JailBroken:" + (SystemModule.Instance.IsJailBrokenDevice ? "true" : "false") + ";" +
			"DebugBuild:" + GameModule.DebugBuild.ToString() + ";";

		return r;
	}

	public void TrackEventIAP(PurchasableItem item)
	{
		// Purchases on jailbroken devices are not reported to either service.
		if (SystemModule.Instance.IsJailBrokenDevice)
		{
			return;
		}

		string eventName = string.Format("IAP.{0}.{1}", item.isoCurrencySymbol, item.Id);
		AppsFlyer.trackEvent(eventName, item.priceInLocalCurrency.ToString());

		Dictionary<string, string> values = new Dictionary<string, string>();
		values.Add("Item", item.Id);
		values.Add("Currency", item.isoCurrencySymbol);
		values.Add("Prices", item.priceInLocalCurrency.ToString());
		values.Add("IAPCount", Player.Instance.IAPCounter.ToString());
		TrackEvent(TrackingEvent.IAPs, values);
	}

	public void TrackTimeMilestone(string timeMileStoneName, float time)
	{
		// The milestone name, such as "TimeMilestone:name:Total", is used directly as the event
		// name for both services instead of a TrackingEvent.
		AppsFlyer.trackEvent(timeMileStoneName, "Seconds:" + time);

		Dictionary<string, string> d = new Dictionary<string, string>();
		d.Add("Time", time.ToString());
		TrackEvent(timeMileStoneName, d, true);
	}

	/// <summary>
	/// Scale is the power of ten just above |f|, so f / scale falls in [0.1, 1), and rounding it to
	/// digits decimals keeps that many significant digits. For 57 with 1 digit, scale is 100 and
	/// 0.57 rounds to 0.6, giving 60. Zero returns early because Log10 of zero is negative
	/// infinity.
	/// </summary>
	public static float RoundToSignificantDigits(float f, int digits)
	{
		if (f == 0) { return 0; }
		
		float scale = Mathf.Pow(10, Mathf.Floor(Mathf.Log10(Mathf.Abs(f))) + 1);
		return scale * (float)System.Math.Round(f / scale, digits);
	}

	#endregion

	void OnLevelUp()
	{
		AppsFlyer.trackEvent("LevelUp", "Level:" + Player.Instance.Level);
	}

	void SetModelIdentifier()
	{
		modelIdentifier = "Android";

		DebugLog.Warning("TODO: Android: Add logic to set model identifier", DebugType.Metrics);
	}

	void SetInstallTime()
	{
		string key = "Metrics:InstallDateTime";
		// The timestamp is written once, as UTC in invariant culture, when no value is stored, and
		// is then reused on later launches.
		installTime = PlayerPrefs.GetString(key, string.Empty);
		if (string.IsNullOrEmpty(installTime))
		{
			installTime = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
			PlayerPrefs.SetString(key, installTime);
			PlayerPrefs.Save();
		}
	}

	string GetUserID()
	{
		string key = "Metrics:UserID";
		string result = PlayerPrefs.GetString(key, string.Empty);
		if (string.IsNullOrEmpty(result))
		{
			// A random GUID persisted on first use gives Flurry a stable per-install ID, separate
			// from the device identifier given to AppsFlyer.
			result = System.Guid.NewGuid().ToString();
			PlayerPrefs.SetString(key, result);
			PlayerPrefs.Save();
		}

		return result;
	}
}
