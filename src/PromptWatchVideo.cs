/*
 * Modal offering a rewarded video for gold or gems. Awake labels both reward buttons with the
 * configured reward amounts and shows only the one matching rewardType. OK starts the ad for that
 * currency when AdManager allows it, and Cancel broadcasts WatchVideoModalClosed.
 */
using UnityEngine;

public class PromptWatchVideo : MessageBoxBase
{
    public GameObject watchVideoModal;
    GameObject getGold;
    GameObject getGems;

    public CurrencyTypes rewardType = CurrencyTypes.Gems;

    public override void Awake()
    {
        // Assigned before base.Awake runs; messageBox is read only after base.Awake returns.
        MessageBoxPrefab = watchVideoModal;
        base.Awake();

        // Both child paths must exist under the modal; otherwise Find returns null and reading
        // .gameObject throws.
        getGold = messageBox.transform.Find("Background/PlayVideoButton/GetGold").gameObject;
        getGems = messageBox.transform.Find("Background/PlayVideoButton/GetGems").gameObject;

        int goldAmount = AdManager.Instance.adManagerConfig.GetConfigData(AdvertLocation.ShopScreenGold).rewardAmount;
        int gemsAmount = AdManager.Instance.adManagerConfig.GetConfigData(AdvertLocation.ShopScreenGem).rewardAmount;

        // The label text is the localized prefix followed by the amount; for example, an amount of
        // 10 appends "10".
        getGold.transform.Find("Label").GetComponent<UILabel>().text = Localization.Get("WATCH_VIDEO_FOR_PLUS") + goldAmount;
        getGems.transform.Find("Label").GetComponent<UILabel>().text = Localization.Get("WATCH_VIDEO_FOR_PLUS") + gemsAmount;

        SetRewardType(rewardType);
    }

    /// <summary>
    /// Can be called again at any time to switch the visible button; a currency other than Gold or
    /// Gems hides both.
    /// </summary>
    public void SetRewardType(CurrencyTypes curency)
    {
        rewardType = curency;
        NGUITools.SetActive(getGold, ShowGold);
        NGUITools.SetActive(getGems, ShowGems);

    }

    public bool ShowGems
    {
        get { return (rewardType == CurrencyTypes.Gems); }
    }
    public bool ShowGold
    {
        get { return (rewardType == CurrencyTypes.Gold); }
    }

    //call when the 'yes' button is selected
    public override bool OnOK()
    {
        // When the ad for the selected currency cannot be shown, nothing happens, but true is
        // still returned.
        if (ShowGems && AdManager.Instance.CanDisplayAd(AdvertLocation.ShopScreenGem))
        {
            AdManager.Instance.DisplayAd(AdvertLocation.ShopScreenGem, false);
            WelteTix.DebugLog.Info("Should Play Video Ad to get GEMs", WelteTix.DebugType.Advertising);
        }
        else if (ShowGold && AdManager.Instance.CanDisplayAd(AdvertLocation.ShopScreenGold))
        {
            AdManager.Instance.DisplayAd(AdvertLocation.ShopScreenGold, false);
            WelteTix.DebugLog.Info("Should Play Video Ad to get gold", WelteTix.DebugType.Advertising);
        }

        return true;
    }
    //call when the 'no' button is selected
    public override bool OnCancel()
    {

        MessageManager.SendToListeners(new Message(gameObject, MessageID.WatchVideoModalClosed));
        return true;
    }
}
