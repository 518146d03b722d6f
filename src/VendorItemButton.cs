/*
 * Shop entry for a single item. SetGameItem fills the icon, texts, colours, background and price
 * from the item and its vendor, and it runs again after a purchase and when the billing-ready
 * message arrives. OnPurchase routes a click to an in-app purchase, a reward-video prompt or an
 * in-game currency purchase, based on the item's settings. The tutorial methods show a delayed
 * pointing hand on the highlighted item and a fade-out over the others, and the fade-out blocks
 * purchases while a tutorial plays.
 */
using UnityEngine;

public class VendorItemButton : MonoBehaviour {

    // atlas name + name inside that atlas
    public UISprite itemIcon;
    public UILabel itemName;
    public UILabel itemDescription;
    public UISprite shopBackSprite;
    public PriceWidget priceWidget;
    public GameObject TutorialFadeOut;
	public Color defaultFontColor;
    public GameObject signPost;
    private BaseItem item;
    private Vendor vendor;

    void Awake () {
		// Registered here and removed in OnDestroy; the message calls OnUniBillerReadyCallback by
		// name.
		MessageManager.RegisterListener (new Listener(MessageID.OnUniBillerReadyCallback, gameObject, "OnUniBillerReadyCallback"));
	}
	
    public void SetGameItem(BaseItem gameItem, Vendor setVendor){
        item = gameItem;
        vendor = setVendor;

        itemIcon.atlas = item.iconAtlas;
        itemIcon.spriteName = item.iconName;
        itemName.text = item.Name.ToUpper();
        itemDescription.text = item.Description;
        shopBackSprite.spriteName = vendor.vendorBackSpriteName;

        // White counts as no colour set, so the label falls back to defaultFontColor.
        if (item.primaryColour!=Color.white){
        	itemName.color = item.primaryColour;
        }
		else{
			itemName.color = defaultFontColor;
		}

		if (item.secondaryColour!=Color.white){
        	itemDescription.color = item.secondaryColour;
        }
		else{
			itemDescription.color = defaultFontColor;
		}
		
		priceWidget.SetGameItem(gameItem);
		priceWidget.transform.localScale = Vector3.one;
		// Every call hides the fade-out, including the refresh at the end of OnPurchase.
		NGUITools.SetActive(TutorialFadeOut, false);

    }
	
	private void OnUniBillerReadyCallback() {
		// Does nothing until SetGameItem has been called once.
		if (item != null) {
			SetGameItem (item, vendor);
		}
	}

	void OnDestroy() {
		MessageManager.UnregisterListeners (gameObject);
	}

    void OnEnable(){
        if (item == null || SignPostManager.Instance == null) {
            return;
        }

        // Wish-shop items never show the new-unlock signpost.
        if (SignPostManager.Instance.IsItemNewUnlock(item) && vendor.vendorType!=VendorType.WishShop)
        {
            signPost.SetActive(true);
        }
        else
        {
            signPost.SetActive(false);
        }
	}

	public BaseItem GetGameItem(){
		return item;
	}

	public void ShowTutorialOverlay(bool show){
		if (show) {
			// The hand appears half a second later; the highlighted item drops its fade-out while
			// the others keep theirs.
			Invoke("ShowHand", 0.5f);
		}

		NGUITools.SetActive(TutorialFadeOut, !show);
	}

	private void ShowHand() {
		Vector3 showPosition = priceWidget.transform.position;
		UIWidget.Pivot pivot = UIWidget.Pivot.TopRight;
		HandAnimationType type = HandAnimationType.PointingTopRight;

		ScreenManager.Instance.ShowTutorialGuideOverlay (showPosition, pivot, type);
    }
    
    public void OnPurchase(){
		// During a tutorial, only an item without an active fade-out accepts a purchase.
		if (TutorialManager.Instance != null && TutorialManager.Instance.IsPlayingTutorial && NGUITools.GetActive(TutorialFadeOut)) {
			return;
		}

		if (item != null) {

			if (item.isInAppPurchase) {
				MetricsManager.Instance.TrackEvent(MetricsManager.TrackingEvent.IAPsDidClickPurchase, item.descriptionStrID);
	
				// Items below the unlock level, or marked coming soon, only play the failure
				// sound.
				if (Player.Instance.Level>=item.unlockLevel && !item.comingSoon) {
					InAppPurchaseManager.Instance.InitiatePurchase(item);
	
				} else {
					Player.Instance.PlayPuchaseFailAudio();
				}
			
			} else if(item.purchaseAction == PurchaseAction.PlayGemRewardVideo) {

				if (AdManager.Instance.CanDisplayAd(AdvertLocation.ShopScreenGem)) {
					ScreenManager.Instance.ShowPromptWatchVideo(CurrencyTypes.Gems);
				}
			} else if(item.purchaseAction == PurchaseAction.PlayGoldRewardVideo) {

				if (AdManager.Instance.CanDisplayAd(AdvertLocation.ShopScreenGold)) {
					ScreenManager.Instance.ShowPromptWatchVideo(CurrencyTypes.Gold);
				}
			}
			else {
				Player.PurchaseResult pr = Player.Instance.PurchaseItem(item);
				
				if(pr==Player.PurchaseResult.FailNotEnoughGold) {
					ScreenManager.Instance.ShowPromptIAPOverlay(CurrencyTypes.Gold);
				}
				if(pr==Player.PurchaseResult.FailNotEnoughGems) {
					ScreenManager.Instance.ShowPromptIAPOverlay(CurrencyTypes.Gems);
				}
				
				if(pr==Player.PurchaseResult.Success) {
					
					// Starts 10% larger and bounces back to normal size.
					priceWidget.transform.localScale = Vector3.one*1.1f;
					TweenScale.Begin(priceWidget.gameObject,0.2f,Vector3.one).method = UITweener.Method.BounceIn;
				}
				Debug.Log("PurchaseResult  : "+pr);
			}
		}
        SetGameItem(item, vendor);
    }
    
}
