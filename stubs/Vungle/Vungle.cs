// Stand-in for the Vungle Unity plugin: an ad is always cached; playAd starts it a frame later and ends it a few frames after, viewed to the end.
using System;

public static class Vungle
{
	const double AdLength = 30.0;

	public static event Action onAdStartedEvent;
	public static event Action onAdEndedEvent;
	public static event Action onCachedAdAvailableEvent;
	public static event Action<double, double> onAdViewedEvent;

	public static void init(string androidAppId, string iosAppId)
	{
		StandInDriver.Later(() => { if (onCachedAdAvailableEvent != null) onCachedAdAvailableEvent(); });
	}

	public static bool isAdvertAvailable() { return true; }

	public static void playAd(bool incentivized, string user)
	{
		StandInDriver.Later(() =>
		{
			if (onAdStartedEvent != null) onAdStartedEvent();
			StandInDriver.Later(() =>
			{
				if (onAdViewedEvent != null) onAdViewedEvent(AdLength, AdLength);
				if (onAdEndedEvent != null) onAdEndedEvent();
			}, 3);
		});
	}
}
