// Stand-in for the Chartboost Unity SDK (ChartboostSDK): every location has an ad cached; a shown ad is displayed and then closed a few frames later, a rewarded video as watched to the end.
using System;
using System.Collections.Generic;

namespace ChartboostSDK
{
	public enum CBImpressionError { Internal }

	public class CBLocation
	{
		static readonly Dictionary<string, CBLocation> named = new Dictionary<string, CBLocation>();
		readonly string name;

		CBLocation(string name) { this.name = name; }

		public static CBLocation locationFromName(string name)
		{
			CBLocation location;
			if (!named.TryGetValue(name, out location))
				named[name] = location = new CBLocation(name);
			return location;
		}

		public override string ToString() { return name; }
	}

	public static class CBExternal
	{
		/// <summary>
		/// Always true in this stub. The SDK reports whether an ad is cached for the location.
		/// </summary>
		public static bool hasInterstitial(CBLocation location) { return true; }
		public static bool hasRewardedVideo(CBLocation location) { return true; }
	}

	public static class Chartboost
	{
		const int AdFrames = 3;
		static int visible;

		public static event Action<CBLocation> didCacheInterstitial, didClickInterstitial, didCloseInterstitial, didDismissInterstitial, didDisplayInterstitial;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
		public static event Func<CBLocation, bool> shouldDisplayInterstitial;
		public static event Action<CBLocation> didCacheRewardedVideo, didClickRewardedVideo, didCloseRewardedVideo, didDismissRewardedVideo, didDisplayRewardedVideo;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;
		public static event Func<CBLocation, bool> shouldDisplayRewardedVideo;
		public static event Action<CBLocation, int> didCompleteRewardedVideo;
		public static event Action<CBLocation> didCacheMoreApps, didClickMoreApps, didCloseMoreApps, didDismissMoreApps, didDisplayMoreApps;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadMoreApps;
		public static event Func<CBLocation, bool> shouldDisplayMoreApps;
		public static event Action<CBLocation> didCacheInPlay;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInPlay, didFailToRecordClick;
		public static event Action didPauseClickForConfirmation;

		public static bool hasInterstitial(CBLocation location) { return true; }
		public static bool hasRewardedVideo(CBLocation location) { return true; }
		public static bool isImpressionVisible() { return visible > 0; }

		public static void cacheInterstitial(CBLocation location)
		{
			StandInDriver.Later(() => Raise(didCacheInterstitial, location));
		}

		public static void cacheRewardedVideo(CBLocation location)
		{
			StandInDriver.Later(() => Raise(didCacheRewardedVideo, location));
		}

		public static void showInterstitial(CBLocation location)
		{
			StandInDriver.Later(() =>
			{
				if (shouldDisplayInterstitial != null && !shouldDisplayInterstitial(location))
					return;
				visible++;
				Raise(didDisplayInterstitial, location);
				StandInDriver.Later(() =>
				{
					visible--;
					Raise(didDismissInterstitial, location);
					Raise(didCloseInterstitial, location);
				}, AdFrames);
			});
		}

		public static void showRewardedVideo(CBLocation location)
		{
			StandInDriver.Later(() =>
			{
				if (shouldDisplayRewardedVideo != null && !shouldDisplayRewardedVideo(location))
					return;
				visible++;
				Raise(didDisplayRewardedVideo, location);
				StandInDriver.Later(() =>
				{
					// The reward is always 0 in this stub. The SDK passes the reward set for the
					// location.
					if (didCompleteRewardedVideo != null) didCompleteRewardedVideo(location, 0);
					visible--;
					Raise(didDismissRewardedVideo, location);
					Raise(didCloseRewardedVideo, location);
				}, AdFrames);
			});
		}

		static void Raise(Action<CBLocation> handler, CBLocation location)
		{
			if (handler != null) handler(location);
		}
	}
}
