/*
 * Shows a discounted offer dialog. SetPromoItem fills the labels and purchase button from the item
 * found by ID, reads the discount from a suffix in its purchase ID, and looks up the undiscounted
 * item to show its price. The purchase-complete and special-expired messages fade the dialog out
 * and then destroy it, while the billing-ready message re-runs SetPromoItem with the stored ID.
 */
using UnityEngine;

public class GemSaveDialog : MonoBehaviour {

    public TweenAlpha tweenAlpha;
    public UILabel timeRemaining;
    public UILabel SpecialTitle;
    public UILabel SpecialDesc;
    public UISprite itemIcon;
    public IAPButton purchaseButton;
    public UILabel savePercent;
    public UILabel originalPriceLabel;

    public int currentItemID;

    void Start()
    {
        // These listeners are keyed to gameObject, so OnDestroy removes all of them with one call.
        MessageManager.RegisterListener(new Listener(MessageID.PurchaseCompleteEvent, gameObject, "OnCloseDialog"));
        MessageManager.RegisterListener(new Listener(MessageID.OnSpecialExpired, gameObject, "OnCloseDialog"));
        MessageManager.RegisterListener(new Listener(MessageID.OnUniBillerReadyCallback, gameObject, "OnUnibillerReady"));

    }

    public void OnUnibillerReady()
    {
        SetPromoItem(currentItemID);
    }

    public void SetPromoItem(int itemID)
    {
        // Stored so OnUnibillerReady can fill the dialog again later with the same item.
        currentItemID = itemID;

        var item = GameItemDatabase.FindByID(itemID);

        purchaseButton.Set(item.inAppPurchaseID);
        SpecialTitle.text = item.Name;
        SpecialDesc.text = item.Description;
        itemIcon.spriteName = item.iconName;
        itemIcon.atlas = item.iconAtlas;


       

        string originalID = string.Empty;

        // The first matching suffix wins and is removed to get the undiscounted ID, e.g.
        // "a.save60" gives "a" and "-60%". With no match, originalID stays empty and savePercent
        // keeps its old text.
        if(item.InAppPurchaseItem.Id.Contains(".save60"))
        {
            originalID = item.InAppPurchaseItem.Id.Replace(".save60", "");
            savePercent.text = "-60%";
        }else if(item.InAppPurchaseItem.Id.Contains(".save70"))
        {
            originalID = item.InAppPurchaseItem.Id.Replace(".save70", "");
            savePercent.text = "-70%";
        }else if(item.InAppPurchaseItem.Id.Contains(".save85"))
        {
            originalID = item.InAppPurchaseItem.Id.Replace(".save85", "");
            savePercent.text = "-85%";
        }else if(item.InAppPurchaseItem.Id.Contains(".sale50"))
        {
            originalID = item.InAppPurchaseItem.Id.Replace(".sale50", "");
            savePercent.text = "-50%";
        }else if(item.InAppPurchaseItem.Id.Contains(".sale75"))
        {
            originalID = item.InAppPurchaseItem.Id.Replace(".sale75", "");
            savePercent.text = "-75%";
        }else if(item.InAppPurchaseItem.Id.Contains(".sale25"))
        {
            originalID = item.InAppPurchaseItem.Id.Replace(".sale25", "");
            savePercent.text = "-25%";
        }else
        {
            Debug.LogError("Unhandled percentage type");

        }


        BaseItem originalItem  = GameItemDatabase.FindItemByInAppPurchaseID(originalID);
        if(originalItem != null)
        {
            originalPriceLabel.text = originalItem.InAppPurchaseItem.localizedPriceString;
            // The original price label is hidden when the price string is empty.
            NGUITools.SetActive(originalPriceLabel.gameObject, !string.IsNullOrEmpty(originalPriceLabel.text));
            
        }


    }


    void OnDestroy()
    {
        MessageManager.UnregisterListeners(gameObject);
    }

	void Update () 
    {
        // Refreshed every frame so the countdown stays current.
        timeRemaining.text = Specials.TimeLeft;
	}

    public void OnCloseDialog()
    {
        tweenAlpha.PlayReverse();

        // Destroy waits one tween duration so the fade-out can finish first.
        Invoke("OnFinishTweenOut", tweenAlpha.duration);
    }

    void OnFinishTweenOut()
    {
        Destroy(gameObject);
    }
}
