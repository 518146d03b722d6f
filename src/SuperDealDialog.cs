/*
 * Popup for one in-app purchase item. Start shows the item's localized price and subscribes so
 * that a completed purchase or an expired special fades the dialog out and destroys it. Every
 * frame it mirrors the shared Specials countdown, and its purchase button hands the same item to
 * the purchase manager.
 */
using UnityEngine;

public class SuperDealDialog : MonoBehaviour
{
	public TweenAlpha tweenAlpha;

	public UILabel timeLeftLabel;
	public UILabel costLabel;
	public UILabel timeRemaining;

	public string localizedTimedLeftStringIDs1;
	public string localizedTimedLeftStringIDs2;
	public string localizedTimedLeftStringIDs3;

	int purchaseItemID = 99;

	void Start()
	{
		MessageManager.RegisterListener( new Listener( MessageID.PurchaseCompleteEvent, gameObject, "OnCloseDialog" ) );
		MessageManager.RegisterListener( new Listener( MessageID.OnSpecialExpired, gameObject, "OnCloseDialog" ) );
		BaseItem item = GameItemDatabase.FindByID( purchaseItemID );
		costLabel.text = item.InAppPurchaseItem.localizedPriceString;
	}

	public void SetPromoState( int state )
	{
		// States 0 and 1 choose the first two caption IDs; any other value, including a negative
		// one, chooses the third.
		if( state == 0 )
		{
			timeLeftLabel.text = Localization.Get( localizedTimedLeftStringIDs1 );
		}
		else if( state == 1 )
		{
			timeLeftLabel.text = Localization.Get( localizedTimedLeftStringIDs2 );
		}
		else
		{
			timeLeftLabel.text = Localization.Get( localizedTimedLeftStringIDs3 );
		}
	}

	void OnDestroy()
	{
		// Removes every listener on this object so no message reaches it after it is destroyed.
		MessageManager.UnregisterListeners( gameObject );
	}

	void Update()
	{
		timeRemaining.text = Specials.TimeLeft;
	}

	public void OnCloseDialog()
	{
		tweenAlpha.PlayReverse();
		// The delay equals the tween's duration, so the object is destroyed only once the fade-out
		// ends.
		Invoke( "OnFinishTweenOut", tweenAlpha.duration );
	}

	void OnFinishTweenOut()
	{
		Destroy( gameObject );
	}

	public void OnClickPurchase()
	{
		BaseItem item = GameItemDatabase.FindByID( purchaseItemID );
		InAppPurchaseManager.Instance.InitiatePurchase( item );
	}
}
