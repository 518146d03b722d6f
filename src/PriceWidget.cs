/*
 * Shows the price area of a shop item. SetGameItem picks one DisplayMode from the item's state,
 * and SetDisplayMode turns on the NGUI objects for that mode and turns the others off; SetGameItem
 * then fills the cost or price labels. ShowTutorialGuide toggles a hand icon independently of the
 * mode.
 */
using UnityEngine;

public class PriceWidget : MonoBehaviour
{
    public enum DisplayMode
    {
        Gold,
        Gems,
        IAP,
        Locked,
        Purchased,
        ComingSoon,
        Free,
        FreeGems,
        FreeGold
    }

    public GameObject costWidget;
    public GameObject inAppPurchaseWidget;
    public GameObject lockedWidget;
    public GameObject freeWidget;
    public GameObject purchasedWidget;
    public GameObject buyButton;
    public GameObject comingSoon;
    public GameObject freeGems;
    public GameObject freeGold;
    public UILabel costLabel;
    public UILabel inAppPurchaseCostLabel;
    public GameObject iapNoInternetConnection;
    public UILabel lockedLevelLabel;

    public UISprite gemIcon;
    public UISprite goldIcon;
    public UISprite handIcon;
    

    /// <summary>
    /// Checks conditions in priority order: coming soon, locked, in-app purchase, gem reward video,
    /// gold reward video, already-owned non-consumable, then priced by currency. The first match
    /// decides the mode, so a locked in-app purchase item shows as Locked.
    /// </summary>
    public void SetGameItem(BaseItem item)
    {
        if (item.comingSoon)
        {
            SetDisplayMode(DisplayMode.ComingSoon);
        }
        else 
            if (item.Locked)
        {
            SetDisplayMode(DisplayMode.Locked);
        }
        else if (item.isInAppPurchase)
        {
            SetDisplayMode(DisplayMode.IAP);
            string cost = item.InAppPurchaseItem.localizedPriceString;
            if(string.IsNullOrEmpty(cost))
            {
                cost = item.InAppPurchaseItem.priceInLocalCurrency.ToString();
            }
            
            //Previously, LocalizedPriceString nd Price_In_Local_Currency returned null sometimes on Android.
            //In our new IAP provider (Unibiller), I've started setting it to "1" if it's null.
            //Code here added to fix any unfortunate UI issues. e.g. we should presently not see "1! or "$1" appearing anywhere, when user has no internet connection.
            bool productDetailsAvailable = !(cost == "1"); //ignore when value is 1 (set when IAP information is not available)
            NGUITools.SetActive(inAppPurchaseCostLabel.gameObject, productDetailsAvailable);
            NGUITools.SetActive(iapNoInternetConnection, !productDetailsAvailable);

            inAppPurchaseCostLabel.text = cost;
        }
        else if (item.purchaseAction == PurchaseAction.PlayGemRewardVideo)
        {
            SetDisplayMode(DisplayMode.FreeGems);
        }
        else if (item.purchaseAction == PurchaseAction.PlayGoldRewardVideo)
        {
            SetDisplayMode(DisplayMode.FreeGold);
        }
        else if (!item.IsConsumable && Player.Instance.HasItem(item))
        {
            SetDisplayMode(DisplayMode.Purchased);
        }
        else
        {
            // A currency other than Gold or Gems sets no mode here, leaving the widgets as a
            // previous call left them.
            if (item.purchaseCurrency == CurrencyTypes.Gold)
            {
                SetDisplayMode(DisplayMode.Gold);
            }
            else if (item.purchaseCurrency == CurrencyTypes.Gems)
            {
                SetDisplayMode(DisplayMode.Gems);
            }

            // A discount that brings the cost to 0 replaces the mode just set with Free, which
            // hides the cost widget and both currency icons; otherwise the cost label shows
            // item.purchaseCost.
            if (Player.Instance.IsDiscounted(item) && Player.Instance.GetDiscountedPurchaseCost(item) == 0)
            {
                SetDisplayMode(DisplayMode.Free);
            }
            else
            {
                costLabel.text = item.purchaseCost.ToString();
            }
        }

        // Set for every item, including owned or priced ones; it is blank only for coming-soon
        // items.
        lockedLevelLabel.text = item.comingSoon ? string.Empty : item.unlockLevel.ToString();
    }

    /// <summary>
    /// Each widget is active only for its own mode, except the cost widget, which shows for both
    /// Gold and Gems, and the buy button, which stays visible in every mode except Purchased,
    /// including Locked and ComingSoon.
    /// </summary>
    private void SetDisplayMode(DisplayMode displayMode)
    {
        bool showCost = displayMode == DisplayMode.Gold || displayMode == DisplayMode.Gems;

        NGUITools.SetActive(costWidget, showCost);
        NGUITools.SetActive(lockedWidget, displayMode == DisplayMode.Locked);
        NGUITools.SetActive(inAppPurchaseWidget, displayMode == DisplayMode.IAP);
        NGUITools.SetActive(freeWidget, displayMode == DisplayMode.Free);
        NGUITools.SetActive(comingSoon, displayMode == DisplayMode.ComingSoon);
        NGUITools.SetActive(purchasedWidget, displayMode == DisplayMode.Purchased);

        NGUITools.SetActive(gemIcon.gameObject, displayMode == DisplayMode.Gems);
        NGUITools.SetActive(goldIcon.gameObject, displayMode == DisplayMode.Gold);

        NGUITools.SetActive(buyButton, (displayMode != DisplayMode.Purchased));

        NGUITools.SetActive(freeGems, displayMode == DisplayMode.FreeGems);
        NGUITools.SetActive(freeGold, displayMode == DisplayMode.FreeGold);
    }

    public void ShowTutorialGuide(bool show)
    {
        NGUITools.SetActive(handIcon.gameObject, show);
    }
}
