/*
 * Implements AdvertBase for Flurry by routing every banner, interstitial and video interstitial
 * request through three private helpers: Show calls go to TryDisplayAd, Prepare calls go to
 * FetchAd, and IsReady calls go to IsAdReady. TryDisplayAd displays the ad when IsAdReady reports
 * ready and otherwise fetches one. Init fetches for each AdvertLocation. FlurryManager events are
 * attached in OnEnable, detached in OnDisable and only logged. Reward video requests log a warning
 * and report not ready.
 */
using WelteTix;
using UnityEngine;

public class FlurryAPI : AdvertBase
{
    public override AdvertSource GetAdSource()
    {
        return AdvertSource.Flurry;
    }

    /// <summary>
    /// Walks enum values from 0 to Num-1, so it assumes AdvertLocation is contiguous from zero, as
    /// ChartboostAPI's Init does.
    /// </summary>
    public override void Init()
    {
        int enumCount = (int)AdvertLocation.Num;
        for (int i = 0; i < enumCount; ++i)
        {
            AdvertLocation location = (AdvertLocation)i;
            FetchAd(location);
        }
    }

    /// <summary>
    /// FlurryManager's events are static, so each handler added here must be removed in OnDisable,
    /// or a disabled component would keep being called.
    /// </summary>
    void OnEnable()
    {
        // listen to all possible Video events
        FlurryManager.spaceDidDismissEvent += spaceDidDismissEvent;
        FlurryManager.spaceWillLeaveApplicationEvent += spaceWillLeaveApplicationEvent;
        FlurryManager.spaceDidFailToRenderEvent += spaceDidFailToRenderEvent;
        FlurryManager.spaceDidReceiveAdEvent += spaceDidReceiveAdEvent;
        FlurryManager.spaceDidFailToReceiveAdEvent += spaceDidFailToReceiveAdEvent;
        FlurryManager.videoDidFinishEvent += videoDidFinishEvent;
    }

    void OnDisable()
    {
        // remove all event handlers
        FlurryManager.spaceDidDismissEvent -= spaceDidDismissEvent;
        FlurryManager.spaceWillLeaveApplicationEvent -= spaceWillLeaveApplicationEvent;
        FlurryManager.spaceDidFailToRenderEvent -= spaceDidFailToRenderEvent;
        FlurryManager.spaceDidReceiveAdEvent -= spaceDidReceiveAdEvent;
        FlurryManager.spaceDidFailToReceiveAdEvent -= spaceDidFailToReceiveAdEvent;
        FlurryManager.videoDidFinishEvent -= videoDidFinishEvent;
    }

    #region FlurryAnalyticsEvents
    /// <summary>
    /// These handlers only log the space name Flurry passes; they notify neither AdManager nor
    /// MessageManager.
    /// </summary>
    void spaceDidDismissEvent(string space)
    {
        DebugLog.Info("Flurry: spaceDidDismissEvent: " + space, DebugType.Advertising);
    }
    void spaceWillLeaveApplicationEvent(string space)
    {
        DebugLog.Info("Flurry: spaceWillLeaveApplicationEvent: " + space, DebugType.Advertising);
    }
    void spaceDidFailToRenderEvent(string space)
    {
        DebugLog.Info("Flurry: spaceDidFailToRenderEvent: " + space, DebugType.Advertising);
    }
    void spaceDidReceiveAdEvent(string space)
    {
        DebugLog.Info("Flurry: spaceDidReceiveAdEvent: " + space, DebugType.Advertising);
    }
    void spaceDidFailToReceiveAdEvent(string space)
    {
        DebugLog.Info("Flurry: spaceDidFailToReceiveAdEvent: " + space, DebugType.Advertising);
    }
    void videoDidFinishEvent(string space)
    {
        DebugLog.Info("Flurry: videoDidFinishEvent: " + space, DebugType.Advertising);
    }
    #endregion

    /// <summary>
    /// Returns false for every location. TryDisplayAd therefore takes its FetchAd branch, and each
    /// IsReady method below returns false.
    /// </summary>
    private bool IsAdReady(AdvertLocation adLocation)
    {
        return false;
    }

    private void DisplayAd(AdvertLocation adLocation)
    {
    }

    private void FetchAd(AdvertLocation location)
    {
        // set correct legacy size for our hard set positions
        FlurryAdSize sizes = GetAdSizeFromLocation(location);
    }

    /// <summary>
    /// The two character screen banner locations map to BannerTop and BannerBottom, and the five
    /// fullscreen locations map to FullscreenVertical. Any other value, such as Num, logs an error
    /// and also falls back to FullscreenVertical.
    /// </summary>
    private FlurryAdSize GetAdSizeFromLocation(AdvertLocation location)
    {
        switch (location)
        {
            case AdvertLocation.CharacterScreenTop:
                return FlurryAdSize.BannerTop;
            case AdvertLocation.CharacterScreenBottom:
                return FlurryAdSize.BannerBottom;
            case AdvertLocation.CharacterMinigameFinish:
                return FlurryAdSize.FullscreenVertical;
            case AdvertLocation.MinigameFinish:
                return FlurryAdSize.FullscreenVertical;
            case AdvertLocation.CharacterSleep:
                return FlurryAdSize.FullscreenVertical;
            case AdvertLocation.ShopScreenGem:
                return FlurryAdSize.FullscreenVertical;
            case AdvertLocation.ShopScreenGold:
                return FlurryAdSize.FullscreenVertical;
        }
        DebugLog.Error("Unspecified location type", DebugType.Advertising);
        return FlurryAdSize.FullscreenVertical;
    }

    /// <summary>
    /// ShowBanner, ShowStaticInterstitial and ShowVideoInterstitial all call this, so the three ad
    /// kinds share one ready-or-fetch path per location.
    /// </summary>
    public void TryDisplayAd(AdvertLocation location)
    {
        DebugLog.Info("Flurry: ShowStaticInterstitial @ " + location.ToString(), DebugType.Advertising);
        if (IsAdReady(location))
        {
            DisplayAd(location);
        }
        else
        {
            FetchAd(location);

        }
    }
    #region RewardVideo - Not implemented
    /// <summary>
    /// The three reward video overrides only warn. IsReadyRewardVideo returns false, so a caller
    /// that checks readiness first will not show a reward video from this source.
    /// </summary>
    public override void ShowRewardVideo(AdvertLocation location)
    {
        DebugLog.Warning("Flurry: Ad reward video unavailable on current mediator", DebugType.Advertising);
    }

    public override void PrepareRewardVideo(AdvertLocation location)
    {
        DebugLog.Warning("Flurry: Ad reward video unavailable on current mediator", DebugType.Advertising);
    }

    public override bool IsReadyRewardVideo(AdvertLocation location)
    {
        DebugLog.Warning("Flurry: Ad reward video unavailable on current mediator", DebugType.Advertising);
        return false;
    }
    #endregion

    #region Banner
    public override void PrepareBanner(AdvertLocation location)
    {
        DebugLog.Info("Flurry prepare banner ad", DebugType.Advertising);
        FetchAd(location);
    }

    public override bool IsReadyBanner(AdvertLocation location)
    {
        DebugLog.Info("Flurry ready banner ad", DebugType.Advertising);
        return IsAdReady(location);
    }

    public override void ShowBanner(AdvertLocation location)
    {
        DebugLog.Info("Flurry Show banner ad", DebugType.Advertising);
        TryDisplayAd(location);
    }
    #endregion
    #region interstitial
    public override void ShowStaticInterstitial(AdvertLocation location)
    {
        DebugLog.Info("Flurry Show banner ad", DebugType.Advertising);
        TryDisplayAd(location);
    }

    public override void PrepareStaticInterstitial(AdvertLocation location)
    {
        DebugLog.Info("Flurry: PrepareStaticInterstitial", DebugType.Advertising);
        FetchAd(location);
    }

    public override bool IsReadyStaticInterstitial(AdvertLocation location)
    {
        return IsAdReady(location);
    }
    #endregion

    #region VideoInterstitial
    public override void PrepareVideoInterstitial(AdvertLocation location)
    {
        DebugLog.Info("Flurry prepare VideoInterstitial", DebugType.Advertising);
        FetchAd(location);
    }

    public override bool IsReadyVideoInterstitial(AdvertLocation location)
    {
        DebugLog.Info("Flurry ready VideoInterstitial", DebugType.Advertising);
        return IsAdReady(location);
    }

    public override void ShowVideoInterstitial(AdvertLocation location)
    {
        DebugLog.Info("Flurry Show VideoInterstitial", DebugType.Advertising);
        TryDisplayAd(location);
    }
    #endregion

    /// <summary>
    /// Reports that nothing is visible, without asking Flurry, whereas ChartboostAPI queries its
    /// SDK.
    /// </summary>
    public override bool IsVisible()
    {
        return false;
    }
}
