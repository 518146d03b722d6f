/*
 * Runs in-app purchases through Unibiller and reports each outcome in a popup. Awake creates the
 * feedback popup, the in-progress modal and the not-ready modal under the UI root, hides them all,
 * and subscribes to the library's purchase, cancel, fail, refund and restore events.
 * InitiatePurchase shows one of the modals and starts the purchase, and each result handler
 * reports through SetInAppPurchaseFeedback, which also hides the in-progress modal. Completed and
 * restored purchases go through UnlockItem, which maps the product id, with bundleID stripped, to
 * a player unlock or a currency transfer.
 */
using UnityEngine;

public class InAppPurchaseManager : Singleton<InAppPurchaseManager> 
{
	public GameObject inAppPurchaseFeedbackPrefab;
	
	GameObject uiRoot;
	InAppPurchaseFeedback inAppPurchaseFeedback;

	public GameObject IAPInProgressPrefab;
	public GameObject IAPNotReadyPrefab;
	
	GameObject IAPInProgressModalDialog;
	GameObject IAPNotReadyModalDialog;

	/// <summary>
	/// Localization keys for the popup's title and body, one pair per outcome; restoring has one
	/// title and three possible bodies.
	/// </summary>
	public string purchaseCompleteTitleStrID = "IAP_PURCHASE_COMPLETE_TITLE";
	public string purchaseCompleteBodyStrID = "IAP_PURCHASE_COMPLETE_DESCRIPION";
	
	public string purchaseCancelledTitleStrID = "IAP_PURCHASE_CANCELLED_BY_USER_TITLE";
	public string purchaseCancelledBodyStrID = "IAP_PURCHASE_CANCELLED_BY_USER_DESCRIPION";	
	
	public string purchaseFailedTitleStrID = "IAP_PURCHASE_FAILED_TITLE";
	public string purchaseFailedBodyStrID = "IAP_PURCHASE_FAILED_DESCRIPION";	

	public string transactionsRestoredTitleStrID = "IAP_TRANSACTIONS_RESTORED_TITLE";
	public string transactionsRestoredSuccessBodyStrID = "IAP_TRANSACTIONS_RESTORED_DESCRIPION_SUCCESS";	
	public string transactionsRestoredFailBodyStrID = "IAP_TRANSACTIONS_RESTORED_DESCRIPION_FAIL";
	public string transactionsRestoredNoPurchasesBoughtBodyStrID = "IAP_TRANSACTIONS_RESTORED_DESCRIPION_NO_PURCHASES";

	public string purchaseRefundedTitleStrID = "IAP_PURCHASE_REFUNDED_TITLE";
	public string purchaseRefundedBodyStrID = "IAP_PURCHASE_REFUNDED_DESCRIPION";	

	/// <summary>
	/// Prefix removed from product ids before matching, so the switch cases compare only the
	/// remaining suffix.
	/// </summary>
	string bundleID = "com.bratelix.pocketshrek." ;
	
	/// <summary>
	/// Once OnFirstRunOfGame sets this it stays true, so every later restore result skips the
	/// failure text and the popup.
	/// </summary>
	bool restoringTransactionsOnFirstRun;
	
	/// <summary>
	/// Casts the base lookup, which finds the existing scene instance and returns null when there
	/// is none.
	/// </summary>
	public static InAppPurchaseManager Instance { 
		get {
       		return (InAppPurchaseManager)mInstance;
		}
		set {
			mInstance = value;
		}
	}

	/// <summary>
	/// Expects a GameObject named UI Root. The popups are created as its children and hidden so the
	/// handlers can show them later.
	/// </summary>
	void Awake()
	{
		uiRoot = GameObject.Find("UI Root");
		GameObject title = NGUITools.AddChild(uiRoot, inAppPurchaseFeedbackPrefab);
		NGUITools.SetActive(title, false);
		inAppPurchaseFeedback = title.GetComponent<InAppPurchaseFeedback>();
		
		IAPInProgressModalDialog = NGUITools.AddChild(uiRoot, IAPInProgressPrefab);
		NGUITools.SetActive(IAPInProgressModalDialog, false);
		
		IAPNotReadyModalDialog = NGUITools.AddChild(uiRoot, IAPNotReadyPrefab);
		NGUITools.SetActive(IAPNotReadyModalDialog, false);
		
		Unibiller.onPurchaseCompleteEvent += OnPuchaseCompleteEvent;
		Unibiller.onPurchaseCancelled += OnPurchaseCancelled;
		Unibiller.onPurchaseFailed += OnPurchaseFailed;
		Unibiller.onPurchaseRefunded += OnPurchaseRefunded;
		Unibiller.onTransactionsRestored += OnTransactionRestored;
		
		// The first-run message starts a restore of earlier purchases.
		MessageManager.RegisterListener(new Listener(MessageID.FirstRunOfGame, gameObject, "OnFirstRunOfGame"));
		MessageManager.RegisterListener(new Listener(MessageID.PurchaseInitiated, gameObject, "PurchaseInitiated"));
	}
	
	/// <summary>
	/// Returns false and shows the not-ready modal when the library is not initialised. It returns
	/// false with no UI for a non-consumable already bought. Otherwise it shows the in-progress
	/// modal and returns true; the outcome arrives later through the event handlers.
	/// </summary>
	public bool InitiatePurchase(BaseItem item)
	{
		WelteTix.DebugLog.Info("InitiatePurchase:" + item.Description, WelteTix.DebugType.IAP);
		
		if(!Unibiller.Initialised)
		{
            WelteTix.DebugLog.Info("InitiatePurchase: Unibiller not intialised. Displaying Not Ready Dialog", WelteTix.DebugType.IAP);
			NGUITools.SetActive(IAPNotReadyModalDialog, true);
			return false;
		}

	    /* earlier checks verify that the non consumeable product hasn't already been bought */
	    if (HasAlreadyPurchasedNonConsumable(item.InAppPurchaseItem)) 
		{ 
			return (false);
		}

		NGUITools.SetActive(IAPInProgressModalDialog, true);
		Unibiller.initiatePurchase(item.InAppPurchaseItem, string.Empty);
		return true;
		
	}
    
	/// <summary>
	/// The feedback is set first, which hides the in-progress modal. The item is then unlocked and
	/// tracked, the success audio plays, and the completion and hard-save messages go out after the
	/// unlock.
	/// </summary>
	public void OnPuchaseCompleteEvent(PurchaseEvent purchaseEvent) 
	{
		SetInAppPurchaseFeedback(purchaseCompleteTitleStrID, purchaseCompleteBodyStrID);
		
		PurchasableItem purchasedItem = purchaseEvent.PurchasedItem;
		UnlockItem(purchasedItem);
		MetricsManager.Instance.TrackEventIAP(purchasedItem);
		Player.Instance.PlayPuchaseSuccessAudio();
		MessageManager.SendToListeners(new Message(this.gameObject, MessageID.PurchaseCompleteEvent));
		MessageManager.SendToListeners(new Message(this.gameObject, MessageID.HardSave));
	}
	
	/// <summary>
	/// Tracks the key pair as a single "title:body" metric. It then fills the popup with localized
	/// text, upper-casing the title, shows the popup and hides the in-progress modal.
	/// </summary>
	void SetInAppPurchaseFeedback(string localizeStringTitle, string localizeStringBody)
	{
		MetricsManager.Instance.TrackEvent(MetricsManager.TrackingEvent.IAPsPurchaseFeedback, localizeStringTitle + ":" + localizeStringBody);
		inAppPurchaseFeedback.title.text = Localization.Get(localizeStringTitle).ToUpper();
		inAppPurchaseFeedback.messageBody.text = Localization.Get(localizeStringBody);
		NGUITools.SetActive(inAppPurchaseFeedback.gameObject, true);
		NGUITools.SetActive(IAPInProgressModalDialog, false);
	}
	
	public void OnPurchaseCancelled(PurchasableItem item)
	{
		SetInAppPurchaseFeedback(purchaseCancelledTitleStrID, purchaseCancelledBodyStrID);
	}
	
	public void OnPurchaseFailed(PurchasableItem item)
	{
		Player.Instance.PlayPuchaseFailAudio();
		SetInAppPurchaseFeedback(purchaseFailedTitleStrID, purchaseFailedBodyStrID);
	}

	public void OnPurchaseRefunded(PurchasableItem item)
	{
		SetInAppPurchaseFeedback(purchaseRefundedTitleStrID, purchaseRefundedBodyStrID);
	}
	
	/// <summary>
	/// Always sets the title. When failQuietly is false and restored is false, it sets the fail
	/// body and returns without activating the popup. When restored is true, it unlocks each
	/// non-consumable with a purchase count above zero. The success or nothing-bought body and the
	/// popup appear only when failQuietly is false.
	/// </summary>
	public void OnTransactionRestored(bool restored)
	{
		bool failQuietly = false;
		if(restoringTransactionsOnFirstRun == true) { failQuietly = true; }
		
		inAppPurchaseFeedback.title.text = Localization.Get(transactionsRestoredTitleStrID).ToUpper();
		
		if(failQuietly == false && !restored) 
		{
			inAppPurchaseFeedback.messageBody.text = Localization.Get(transactionsRestoredFailBodyStrID);
			return;
		}
		
		// Unlock our content
		bool purchasesMade = false;
		if(restored) 
		{
			PurchasableItem[] items = Unibiller.AllNonConsumablePurchasableItems;
			foreach(PurchasableItem item in items)
			{
				if(Unibiller.GetPurchaseCount(item) > 0)
				{
					purchasesMade = true;
					UnlockItem(item);
				}
			}			
		}
		
		if(failQuietly == false) 
		{ 
			if(purchasesMade)
			{
				inAppPurchaseFeedback.messageBody.text = Localization.Get(transactionsRestoredSuccessBodyStrID);
			}
			else
			{
				inAppPurchaseFeedback.messageBody.text = Localization.Get(transactionsRestoredNoPurchasesBoughtBodyStrID);
			}
		
			NGUITools.SetActive(inAppPurchaseFeedback.gameObject, true); 
		}
	}
	
	/// <summary>
	/// True only when the item has been bought at least once and is non-consumable, so consumables
	/// can always be bought again.
	/// </summary>
	public bool HasAlreadyPurchasedNonConsumable(PurchasableItem item)
	{
		if(Unibiller.GetPurchaseCount (item) > 0 && item.PurchaseType == PurchaseType.NonConsumable){ return (true); }	
		return (false);
	}
	
	void OnFirstRunOfGame()
	{
		restoringTransactionsOnFirstRun = true;
		Unibiller.restoreTransactions();
	}
	
	/// <summary>
	/// Calls SetNoAds first for every id, even one that matches no case. An unmatched id containing
	/// neither "gold." nor "gems." is only logged as an error.
	/// </summary>
	public void UnlockItem(PurchasableItem item)
	{
		SetNoAds();

		string itemID = item.Id.Replace(bundleID, string.Empty);
		switch (itemID)
		{
		case "unlockdonkey":
			Player.Instance.UnlockCharacter(CharacterType.Donkey);
            break;
		case "unlockpuss":
			Player.Instance.UnlockCharacter(CharacterType.Puss);
			break;
		case "unlockfiona":
			Player.Instance.UnlockCharacter(CharacterType.Fiona);
			break;
		case "shrekxpboost": 
			Player.Instance.UnlockShrekXPBoost();
			break;
			
		case "fairygmfactory":
			Player.Instance.UnlockFairyGodMotherFactory();
			break;
		case "workshop":
			Player.Instance.UnlockToyWorkshop();
			break;
		case "doublecoinrewardboost":
			Player.Instance.UnlockDoubleCoinReward();
			break;

		// Unlocks a character and also moves any library currency balance to the player.
		case "starterpack": // A premium purchase
			Player.Instance.UnlockCharacter(CharacterType.Donkey);
			HandleCurrencyPurchase(item);
			break;
		case "boosterpack": // A premium purchase
			Player.Instance.UnlockShrekXPBoost();
			Player.Instance.UnlockDoubleCoinReward();
			break;
		default:
			// Currency packs are recognised by substring, so any suffix containing "gold." or
			// "gems." is handled here.
			if(itemID.Contains("gold.") || itemID.Contains("gems."))
			{
				HandleCurrencyPurchase(item);
			}
			else
			{
				Debug.LogError ("Unhandled in app purchase: " + itemID);
			}
			break;
		}
	}
	
	/// <summary>
	/// Reports whether the player already owns a product's content. The starter pack is checked by
	/// character availability before the purchase-type check, and any other non-NonConsumable
	/// returns false. The booster pack counts as owned if either of its two boosts is unlocked.
	/// Unknown ids log an error and return false.
	/// </summary>
	public bool IsAlreadyUnlocked(PurchasableItem item)
	{
		string itemID = item.Id.Replace(bundleID, string.Empty);
		
		// Starter pack was charcter unlock but without being personalised data, hence special case
		if(itemID == "starterpack")
		{
			if(Player.Instance.IsCharacterAvailable(CharacterType.Donkey))
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		
		if(item.PurchaseType != PurchaseType.NonConsumable)
		{
			return false;
		}

		switch (itemID)
		{
		case "unlockdonkey":
			if (Player.Instance.IsCharacterAvailable(CharacterType.Donkey))
			{
				return true;
			}
            break;
		case "unlockpuss":
			if (Player.Instance.IsCharacterAvailable(CharacterType.Puss))
			{
				return true;
			}
			break;
		case "unlockfiona":
			if (Player.Instance.IsCharacterAvailable(CharacterType.Fiona))
			{
				return true;
			}
			break;
		case "shrekxpboost":
			if (Player.Instance.ShrekXPBoostUnlock)
			{
				return true;
			}
			break;
		case "fairygmfactory":
			if (Player.Instance.FairyGodMotherFactoryUnlocked)
			{
				return true;
			}
			break;
		case "workshop":
			if (Player.Instance.ToyWorkshopUnlocked)
			{
				return true;
			}
			break;
		case "doublecoinrewardboost":
			if (Player.Instance.DoubleCoinReward)
			{
				return true;
			}
			break;
		case "boosterpack":
			if (Player.Instance.DoubleCoinReward || Player.Instance.ShrekXPBoostUnlock)
			{
				return true;
			}
			break;
		default:
			WelteTix.DebugLog.Error ("Unhandled purchase type: " + itemID, WelteTix.DebugType.IAP);
			break;
		}
		
		return false;
	}
	
	/// <summary>
	/// Moves the library's whole Gold and Gems balances to the player, debiting each one before
	/// granting it; a zero balance is skipped. For example, a Gold balance of 500 is debited by 500
	/// and 500 gold is added. A non-consumable item logs an error and grants nothing.
	/// </summary>
	void HandleCurrencyPurchase(PurchasableItem item)
	{
		if(item.PurchaseType != PurchaseType.Consumable)
		{
			Debug.LogError("Unexpected purchase type");
			return;
		}
		
		int goldBalance = (int)Unibiller.GetCurrencyBalance("Gold");
		if (goldBalance != 0)
		{
	    	Unibiller.DebitBalance("Gold", goldBalance);
			Player.Instance.AddGold (goldBalance, 1);
			Debug.Log("Processing gold purchase");
		}
		
		int gemsBalance = (int)Unibiller.GetCurrencyBalance("Gems");
		if (gemsBalance != 0)
		{
			Unibiller.DebitBalance("Gems", gemsBalance);
			Player.Instance.AddGems(gemsBalance);
			Debug.Log("Processing gems purchase");
		}
	}
	
	/// <summary>
	/// Runs on every unlock from a purchase or restore, so any purchase removes ads unless the
	/// check below blocks it.
	/// </summary>
	void SetNoAds()
	{
		// NHPROD-1718 Do not provide 'no ads' option if device is jail broken.
		if(!SystemModule.Instance.IsJailBrokenDevice) 
		{
			Player.Instance.UnlockNoAd();
			ScreenManager.Instance.TurnOffAdvertising();
		}
	}
}
