/*
 * Shows one store item's local price on a button and starts its purchase when clicked. Start or
 * Set looks up the item by inAppPurchaseID. UpdateLabel runs on enable and again when the
 * store-ready message arrives, switching between the waiting sprite and the price label.
 */
using UnityEngine;

public class IAPButton : MonoBehaviour 
{
	public string inAppPurchaseID;
	public UILabel costLabel;
	public UISprite waitingImage;
	private BaseItem item;
	
	void Start () 
	{
		item = GameItemDatabase.FindItemByInAppPurchaseID(inAppPurchaseID);
		if (item == null)
		{
			WelteTix.DebugLog.Error ("Couldn't find in app purchase id: " + inAppPurchaseID, WelteTix.DebugType.UI);
		}
		
		MessageManager.RegisterListener(new Listener(MessageID.OnUniBillerReadyCallback, gameObject, "UpdateLabel"));
	}
	
	void OnDestroy()
	{
		MessageManager.UnregisterListeners(gameObject);
	}
	
	void OnEnable()
	{
		UpdateLabel();	
	}
	
	public void UpdateLabel()
	{
		if (item == null)
		{
			item = GameItemDatabase.FindItemByInAppPurchaseID(inAppPurchaseID);
			if (item == null)
			{
				WelteTix.DebugLog.Error ("Couldn't find in app purchase id: " + inAppPurchaseID, WelteTix.DebugType.UI);
			}
			
			MessageManager.RegisterListener(new Listener(MessageID.OnUniBillerReadyCallback, gameObject, "UpdateLabel"));
		}
		
		// A priceInLocalCurrency of exactly 1 shows the waiting sprite instead of the price text.
		if (item.InAppPurchaseItem.priceInLocalCurrency == 1)
		{
			NGUITools.SetActive(waitingImage.gameObject, true);
			NGUITools.SetActive(costLabel.gameObject, false);
		}
		else
		{
			NGUITools.SetActive(waitingImage.gameObject, false);
			NGUITools.SetActive(costLabel.gameObject, true);
			costLabel.text = item.InAppPurchaseItem.localizedPriceString;
		}
	}

	/// <summary>
	/// Rebinds the button to another product and refreshes the label immediately.
	/// </summary>
	public void Set(string productId)
	{
		inAppPurchaseID = productId;
		item = GameItemDatabase.FindItemByInAppPurchaseID(productId);
		UpdateLabel();
	}

    /// <summary>
    /// The click is tracked before the level and coming-soon check, so blocked attempts are counted
    /// too; a blocked attempt plays the fail sound instead of buying.
    /// </summary>
    void OnClick()    
    {    
		MetricsManager.Instance.TrackEvent(MetricsManager.TrackingEvent.IAPsDidClickPurchase, item.descriptionStrID);
		
		/* Should never be possible to see this IAPButton while locked, but just in case... */
		if(Player.Instance.Level >= item.unlockLevel && item.comingSoon == false)
		{
            InAppPurchaseManager.Instance.InitiatePurchase(item);
		}
		else
		{
			Player.Instance.PlayPuchaseFailAudio();
		}
    }
}
