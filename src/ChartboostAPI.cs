/*
 * Adapts Chartboost's SDK to the game's AdvertBase interface. Init maps each AdvertLocation to a
 * Chartboost location named after the enum value, and the Show, Prepare and IsReady methods use
 * that mapping to query, cache or show interstitials and rewarded videos. SDK callbacks are
 * attached in OnEnable and detached in OnDisable. Most callbacks only log; click, display, cache
 * and completion events are reported to AdManager, and rewarded video start and end are broadcast
 * through MessageManager. GetLocation reverses the mapping so that completion can be reported with
 * the game's own location value.
 */
using UnityEngine;
using System.Collections.Generic;
using WelteTix;

/// <summary>
/// The API Controller for Chartboost Ads
/// </summary>
public class ChartboostAPI : AdvertBase
{
    /// <summary>
    /// Only Init fills this. Every method below indexes it directly, so calling one before Init, or
    /// with a location that has no entry such as Num, throws KeyNotFoundException.
    /// </summary>
    private Dictionary<AdvertLocation, ChartboostSDK.CBLocation> customLocations = new Dictionary<AdvertLocation, ChartboostSDK.CBLocation>();

    public override AdvertSource GetAdSource()
    {
        return AdvertSource.Chartboost;
    }

    public override void Init()
    {
        // Treats the enum as contiguous from 0 up to Num, so Num itself gets no Chartboost
        // location. Dictionary.Add throws on an existing key, so Init can run only once per
        // instance.
        int enumCount = (int)AdvertLocation.Num;
        for (int i = 0; i < enumCount; ++i)
        {
            AdvertLocation location = (AdvertLocation)i;
            customLocations.Add(location, ChartboostSDK.CBLocation.locationFromName(location.ToString()));
        }
    }

    /// <summary>
    /// Shows only when Chartboost reports a cached interstitial for the location. Otherwise the
    /// call shows nothing and starts caching, so the caller has to ask again once the ad has
    /// loaded.
    /// </summary>
    public override void ShowStaticInterstitial(AdvertLocation location)
    {
        DebugLog.Info("Chartboost: ShowStaticInterstitial", DebugType.Advertising);
        ChartboostSDK.CBLocation cbLocation = this.customLocations[location];
        if (ChartboostSDK.CBExternal.hasInterstitial(cbLocation))
        {
            ChartboostSDK.Chartboost.showInterstitial(cbLocation);
        }
        else
        {
            DebugLog.Info("Chartboost: ShowStaticInterstitial not ready, preparing now", DebugType.Advertising);
            this.PrepareStaticInterstitial(location);
        }
    }

    public override void ShowRewardVideo(AdvertLocation location)
    {
        DebugLog.Info("Chartboost: ShowRewardVideo", DebugType.Advertising);
        ChartboostSDK.CBLocation cbLocation = this.customLocations[location];
        if (ChartboostSDK.CBExternal.hasRewardedVideo(cbLocation))
        {
            // StartVideoAd goes out before the show request, and didDisplayRewardedVideo sends the
            // same message again when the SDK reports the display.
            MessageManager.SendToListeners(new Message(gameObject, MessageID.StartVideoAd));
            ChartboostSDK.Chartboost.showRewardedVideo(cbLocation);
        }
        else
        {
            DebugLog.Info("Chartboost: ShowRewardVideo not available, preparing now", DebugType.Advertising);
            this.PrepareRewardVideo(location);
        }
    }

    public override void PrepareStaticInterstitial(AdvertLocation location)
    {
        DebugLog.Info("Chartboost: PrepareStaticInterstitial", DebugType.Advertising);
        // The outcome arrives later through didCacheInterstitial or didFailToLoadInterstitial, not
        // through a return value.
        ChartboostSDK.Chartboost.cacheInterstitial(customLocations[location]);
    }

    public override void PrepareRewardVideo(AdvertLocation location)
    {
        DebugLog.Info("Chartboost: PrepareRewardVideo", DebugType.Advertising);
        // The outcome arrives later through didCacheRewardedVideo, which notifies AdManager, or
        // through didFailToLoadRewardedVideo, which broadcasts EndVideoAd.
        ChartboostSDK.Chartboost.cacheRewardedVideo(customLocations[location]);
    }

    public override bool IsReadyStaticInterstitial(AdvertLocation location)
    {
        return ChartboostSDK.Chartboost.hasInterstitial(customLocations[location]);
    }

    public override bool IsReadyRewardVideo(AdvertLocation location)
    {
        return ChartboostSDK.Chartboost.hasRewardedVideo(customLocations[location]);
    }

    public override bool IsVisible()
    {
        // Takes no location, so it answers for Chartboost as a whole rather than for one location.
        return ChartboostSDK.Chartboost.isImpressionVisible();
    }

    #region UnityCallBackFunctions

    /// <summary>
    /// Only interstitial and rewarded video events are subscribed here. The SDK events are static,
    /// so every handler added here must also be removed in OnDisable, or a disabled component would
    /// keep receiving calls.
    /// </summary>
    void OnEnable()
    {
        // Invoked when an interstitial fails to load.
        ChartboostSDK.Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;

        // Invoked when a user clicks on the close button of an interstitial.
        ChartboostSDK.Chartboost.didDismissInterstitial += didDismissInterstitial;

        // Invoked when an interstitial is closed. This is the general close event.
        ChartboostSDK.Chartboost.didCloseInterstitial += didCloseInterstitial;

        // Invoked when the user taps on an interstitial.
        ChartboostSDK.Chartboost.didClickInterstitial += didClickInterstitial;

        ChartboostSDK.Chartboost.didCacheInterstitial += didCacheInterstitial;

        ChartboostSDK.Chartboost.shouldDisplayInterstitial += shouldDisplayInterstitial;

        /// Called after an interstitial has been displayed.
        ChartboostSDK.Chartboost.didDisplayInterstitial += didDisplayInterstitial;

        /// Rewarded Video Callbacks
        ChartboostSDK.Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
        ChartboostSDK.Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;
        ChartboostSDK.Chartboost.didCloseRewardedVideo += didCloseRewardedVideo;
        ChartboostSDK.Chartboost.didClickRewardedVideo += didClickRewardedVideo;
        ChartboostSDK.Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;
        ChartboostSDK.Chartboost.shouldDisplayRewardedVideo += shouldDisplayRewardedVideo;
        ChartboostSDK.Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
        ChartboostSDK.Chartboost.didDisplayRewardedVideo += didDisplayRewardedVideo;
    }

    /// <summary>
    /// This list must keep covering every subscription made in OnEnable.
    /// </summary>
    void OnDisable()
    {
        // Remove event handlers
        ChartboostSDK.Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
        ChartboostSDK.Chartboost.didDismissInterstitial -= didDismissInterstitial;
        ChartboostSDK.Chartboost.didCloseInterstitial -= didCloseInterstitial;
        ChartboostSDK.Chartboost.didClickInterstitial -= didClickInterstitial;
        ChartboostSDK.Chartboost.didCacheInterstitial -= didCacheInterstitial;
        ChartboostSDK.Chartboost.shouldDisplayInterstitial -= shouldDisplayInterstitial;
        ChartboostSDK.Chartboost.didDisplayInterstitial -= didDisplayInterstitial;

        // More Apps
        ChartboostSDK.Chartboost.didFailToLoadMoreApps -= didFailToLoadMoreApps;
        ChartboostSDK.Chartboost.didDismissMoreApps -= didDismissMoreApps;
        ChartboostSDK.Chartboost.didCloseMoreApps -= didCloseMoreApps;
        ChartboostSDK.Chartboost.didClickMoreApps -= didClickMoreApps;
        ChartboostSDK.Chartboost.didCacheMoreApps -= didCacheMoreApps;
        ChartboostSDK.Chartboost.shouldDisplayMoreApps -= shouldDisplayMoreApps;
        ChartboostSDK.Chartboost.didDisplayMoreApps -= didDisplayMoreApps;

        ChartboostSDK.Chartboost.didFailToRecordClick -= didFailToRecordClick;

        // Remove rewarded video event handlers
        ChartboostSDK.Chartboost.didFailToLoadRewardedVideo -= didFailToLoadRewardedVideo;
        ChartboostSDK.Chartboost.didDismissRewardedVideo -= didDismissRewardedVideo;
        ChartboostSDK.Chartboost.didCloseRewardedVideo -= didCloseRewardedVideo;
        ChartboostSDK.Chartboost.didClickRewardedVideo -= didClickRewardedVideo;
        ChartboostSDK.Chartboost.didCacheRewardedVideo -= didCacheRewardedVideo;
        ChartboostSDK.Chartboost.shouldDisplayRewardedVideo -= shouldDisplayRewardedVideo;
        ChartboostSDK.Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
        ChartboostSDK.Chartboost.didDisplayRewardedVideo -= didDisplayRewardedVideo;
        
        // In-Play
        ChartboostSDK.Chartboost.didCacheInPlay -= didCacheInPlay;
        ChartboostSDK.Chartboost.didFailToLoadInPlay -= didFailToLoadInPlay;

        // Other
        ChartboostSDK.Chartboost.didPauseClickForConfirmation -= didPauseClickForConfirmation;
    }

    #region ChartboostSDKCallBacks

    void didFailToLoadInterstitial(ChartboostSDK.CBLocation location, ChartboostSDK.CBImpressionError error)
    {
        DebugLog.Info(string.Format("didFailToLoadInterstitial: {0} at location {1}", error, location.ToString()), DebugType.Advertising);
    }

    void didDismissInterstitial(ChartboostSDK.CBLocation location)
    {
        DebugLog.Info("didDismissInterstitial: " + location.ToString(), DebugType.Advertising);
    }

    void didCloseInterstitial(ChartboostSDK.CBLocation location)
    {
        DebugLog.Info("didCloseInterstitial: " + location.ToString(), DebugType.Advertising);
    }

    void didClickInterstitial(ChartboostSDK.CBLocation location)
    {
        DebugLog.Info("didClickInterstitial: " + location.ToString(), DebugType.Advertising);
        // Passes the location's string form to AdManager, whereas reward completion below passes
        // the enum value recovered by GetLocation.
        AdManager.Instance.DidClickStaticInterstitial(AdvertSource.Chartboost, location.ToString());
    }

    void didCacheInterstitial(ChartboostSDK.CBLocation location)
    {
        DebugLog.Info("didCacheInterstitial: " + location.ToString(), DebugType.Advertising);
    }

    /// <summary>
    /// Returning true lets the SDK go ahead with each interstitial it is asked to show.
    /// </summary>
    bool shouldDisplayInterstitial(ChartboostSDK.CBLocation location)
    {
        DebugLog.Info("shouldDisplayInterstitial: " + location.ToString(), DebugType.Advertising);
        return true;
    }

    void didDisplayInterstitial(ChartboostSDK.CBLocation location)
    {
        DebugLog.Info("didDisplayInterstitial: " + location.ToString(), DebugType.Advertising);
        // AdManager receives the location's string form here, matching the click report above.
        AdManager.Instance.DidDisplayStaticInterstitial(AdvertSource.Chartboost, location.ToString());
    }

    // More Apps

    void didFailToLoadMoreApps(ChartboostSDK.CBLocation location, ChartboostSDK.CBImpressionError error)
    {
        // Like the other More Apps handlers, this only logs the event.
        DebugLog.Info(string.Format("didFailToLoadMoreApps: {0} at location: {1}", error, location.ToString()), DebugType.Advertising);
    }

    void didDismissMoreApps(ChartboostSDK.CBLocation location)
    {
        DebugLog.Info(string.Format("didDismissMoreApps at location: {0}", location.ToString()), DebugType.Advertising);
    }

    void didCloseMoreApps(ChartboostSDK.CBLocation location)
    {
        DebugLog.Info(string.Format("didCloseMoreApps at location: {0}", location.ToString()), DebugType.Advertising);
    }

    void didClickMoreApps(ChartboostSDK.CBLocation location)
    {
        DebugLog.Info(string.Format("didClickMoreApps at location: {0}", location.ToString()), DebugType.Advertising);
    }

    void didCacheMoreApps(ChartboostSDK.CBLocation location)
    {
        DebugLog.Info(string.Format("didCacheMoreApps at location: {0}", location.ToString()), DebugType.Advertising);
    }

    bool shouldDisplayMoreApps(ChartboostSDK.CBLocation location)
    {
        DebugLog.Info(string.Format("shouldDisplayMoreApps at location: {0}", location.ToString()), DebugType.Advertising);
        return true;
    }

    void didDisplayMoreApps(ChartboostSDK.CBLocation location)
    {
        DebugLog.Info("didDisplayMoreApps: " + location, DebugType.Advertising);
    }

    void didFailToRecordClick(ChartboostSDK.CBLocation location, ChartboostSDK.CBImpressionError error)
    {
        DebugLog.Info(string.Format("didFailToRecordClick: {0} at location: {1}", error, location.ToString()), DebugType.Advertising);
    }

    // Rewarded Video

    void didFailToLoadRewardedVideo(ChartboostSDK.CBLocation location, ChartboostSDK.CBImpressionError error)
    {
        // Broadcasts EndVideoAd before logging, whether or not StartVideoAd was sent for this
        // video.
        MessageManager.SendToListeners(new Message(gameObject, MessageID.EndVideoAd));
        DebugLog.Info(string.Format("didFailToLoadRewardedVideo: {0} at location {1}", error, location.ToString()), DebugType.Advertising);
    }

    void didDismissRewardedVideo(ChartboostSDK.CBLocation location)
    {
        MessageManager.SendToListeners(new Message(gameObject, MessageID.EndVideoAd));
        DebugLog.Info("didDismissRewardedVideo: " + location.ToString(), DebugType.Advertising);
    }

    void didCloseRewardedVideo(ChartboostSDK.CBLocation location)
    {
        // Closing and dismissing both broadcast EndVideoAd, so one video can produce more than one
        // end message.
        MessageManager.SendToListeners(new Message(gameObject, MessageID.EndVideoAd));
        DebugLog.Info("didCloseRewardedVideo: " + location.ToString(), DebugType.Advertising);
    }

    void didClickRewardedVideo(ChartboostSDK.CBLocation location)
    {
        MessageManager.SendToListeners(new Message(gameObject, MessageID.EndVideoAd));
        DebugLog.Info("didClickRewardedVideo: " + location.ToString(), DebugType.Advertising);
        // A click also counts as the end of the video for listeners, and AdManager gets the
        // location as a string.
        AdManager.Instance.DidClickRewardedVideo(AdvertSource.Chartboost, location.ToString());
    }

    void didCacheRewardedVideo(ChartboostSDK.CBLocation location)
    {
        DebugLog.Info("didCacheRewardedVideo: " + location.ToString(), DebugType.Advertising);
        // Tells AdManager that a rewarded video is available; the cached location is not passed
        // on.
        AdManager.Instance.OnRewardVideoCached();
    }

    bool shouldDisplayRewardedVideo(ChartboostSDK.CBLocation location)
    {
        DebugLog.Info("shouldDisplayRewardedVideo: " + location.ToString(), DebugType.Advertising);
        // Returning true lets the SDK show each rewarded video it is asked to show.
        return true;
    }

    void didCompleteRewardedVideo(ChartboostSDK.CBLocation location, int reward)
    {
        // The reward value from the SDK is ignored. AdManager receives the game's location, or Num
        // if GetLocation finds no match.
        AdManager.Instance.DidDisplayAdRewardVideo(AdvertSource.Chartboost, GetLocation(location));
    }

    void didDisplayRewardedVideo(ChartboostSDK.CBLocation location)
    {
        // This is the second StartVideoAd for a video started through ShowRewardVideo.
        MessageManager.SendToListeners(new Message(gameObject, MessageID.StartVideoAd));
        DebugLog.Info("didDisplayRewardedVideo: " + location.ToString(), DebugType.Advertising);
    }

    // In-Play

    void didCacheInPlay(ChartboostSDK.CBLocation location)
    {
        // In-Play events are only logged.
        DebugLog.Info("didCacheInPlay called: " + location.ToString(), DebugType.Advertising);
    }

    void didFailToLoadInPlay(ChartboostSDK.CBLocation location, ChartboostSDK.CBImpressionError error)
    {
        DebugLog.Info(string.Format("didFailToLoadInPlay: {0} at location: {1}", error, location.ToString()), DebugType.Advertising);
    }

    void didPauseClickForConfirmation()
    {
        DebugLog.Info("didPauseClickForConfirmation called", DebugType.Advertising);
    }

    #endregion

    #endregion

    /// <summary>
    /// Searches the mapping built in Init entry by entry and compares Chartboost locations with ==.
    /// When nothing matches, it logs an error and returns Num, a value outside the mapped range,
    /// instead of throwing.
    /// </summary>
    private AdvertLocation GetLocation(ChartboostSDK.CBLocation location)
    {
        foreach (KeyValuePair<AdvertLocation, ChartboostSDK.CBLocation> pair in customLocations)
        {
            if (pair.Value == location)
            {
                return pair.Key;
            }
        }

        Debug.LogError("Couldn't find the location in the custom locations");
        return AdvertLocation.Num;
    }
}
