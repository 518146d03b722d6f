/*
 * Puts the Vungle video SDK behind the AdvertBase interface. Only reward videos are supported, and
 * preparing happens during init. SDK events are bridged to MessageManager and AdManager while the
 * component is enabled. isDisplaying follows the start and end events. lastAdvertLocation records
 * where the last ad was played so the reward is credited to that location.
 */
using UnityEngine;

public class VungleAPI : AdvertBase
{
    private AdvertLocation lastAdvertLocation;
    private bool isDisplaying;

    public override AdvertSource GetAdSource()
    {
        return AdvertSource.Vungle;
    }

    public override void Init()
    {
        WelteTix.DebugLog.Info("Initing Vungle", WelteTix.DebugType.Advertising);
        string iOSAppId = "YOUR_VUNGLE_IOS_APP_ID";
        string AndroidAppID = "YOUR_VUNGLE_ANDROID_APP_ID";
        // The SDK receives both platform IDs.
        Vungle.init(iOSAppId, AndroidAppID);
    }

    public override void ShowStaticInterstitial(AdvertLocation location)
    {
        WelteTix.DebugLog.Warning("Vungle is video ads only", WelteTix.DebugType.Advertising);
    }

    public override void ShowRewardVideo(AdvertLocation location)
    {
        if (Vungle.isAdvertAvailable())
        {
            lastAdvertLocation = location;
            // The location is stored before playing so onAdViewedEvent can report it.
            Vungle.playAd(true, location.ToString());
        }
        else
        {      
            WelteTix.DebugLog.Warning("Vungle video ad not ready", WelteTix.DebugType.Advertising);
        }
    }

    public override void PrepareRewardVideo(AdvertLocation location)
    {
        WelteTix.DebugLog.Info("Prepare video occurs on init", WelteTix.DebugType.Advertising);
    }

    public override bool IsReadyRewardVideo(AdvertLocation location)
    {
        return Vungle.isAdvertAvailable();
    }

    public override bool IsVisible()
    {
        return isDisplaying;
    }

    private void OnEnable()
    {
        // Handlers are attached only while the component is enabled and detached in OnDisable, so
        // a disabled object receives no SDK callbacks.
        Vungle.onAdStartedEvent += onAdStartedEvent;
        Vungle.onAdEndedEvent += onAdEndedEvent;
        Vungle.onAdViewedEvent += onAdViewedEvent;
        Vungle.onCachedAdAvailableEvent += onCachedAdAvailableEvent;
    }

    private void OnDisable()
    {
        Vungle.onAdStartedEvent -= onAdStartedEvent;
        Vungle.onAdEndedEvent -= onAdEndedEvent;
        Vungle.onAdViewedEvent -= onAdViewedEvent;
        Vungle.onCachedAdAvailableEvent -= onCachedAdAvailableEvent;
    }

    private void onAdStartedEvent()
    {
        WelteTix.DebugLog.Info("Vungle:onAdStartedEvent", WelteTix.DebugType.Advertising);
        MessageManager.SendToListeners(new Message(gameObject, MessageID.StartVideoAd));
        isDisplaying = true;
    }

    private void onAdEndedEvent()
    {
        WelteTix.DebugLog.Info("Vungle:onAdEndedEvent", WelteTix.DebugType.Advertising);
        MessageManager.SendToListeners(new Message(gameObject, MessageID.EndVideoAd));
        isDisplaying = false;
    }

    private void onCachedAdAvailableEvent()
    {
        WelteTix.DebugLog.Info("Vungle:onCachedAdAvailableEvent", WelteTix.DebugType.Advertising);
        // Tells AdManager that a reward video can now be shown.
        AdManager.Instance.OnRewardVideoCached();
    }

    private void onAdViewedEvent(double watched, double length)
    {
        double VideoCompleteThreshold = 4.0 ;
        // Both conditions must hold: watched 10 of 12 passes (10 > 4 and 0.83 > 0.8), while
        // watched 3 of 3 fails the first test.
        if (watched > VideoCompleteThreshold && watched / length > 0.8)
        {
            AdManager.Instance.DidDisplayAdRewardVideo(AdvertSource.Vungle, lastAdvertLocation);
        }
    }
}
