/*
 * Shows a "not enough currency" modal and routes its buttons to the store, the book screen or a
 * video ad. Awake picks the modal prefab from the cost type of the last prompt and from whether an
 * ad can be shown, and must do so before base.Awake builds the box. OnCustomResponse maps each
 * button's response string to a screen change or an ad call, and GoToBuyGems is shared by the gems
 * button and the skip path in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class PromptIAPPanel : MessageBoxBase 
{
	public GameObject goldModal;
	public GameObject goldModalWithVideo;

	public GameObject gemsModal;
	public GameObject gemsModalWithVideo;

	[Header("Gems Filter")]
	public VendorType gemFilterVendorType;
	public List<int> allowedItemsGemsID;

	[Header("Gold Filter")]
	public VendorType goldFilterVendorType;
	public List<int> allowedItemsGoldID;

	/// <summary>
	/// Called when the script is initialized, before Start.
	/// </summary>
	public override void Awake()
	{
		// Any cost type other than Gold or Gems leaves MessageBoxPrefab unchanged.
		switch(ScreenManager.Instance.LastPromptIAPOverlayPurchaseCostType)
		{
			case CurrencyTypes.Gold:
			{
				if (AdManager.Instance.CanDisplayAd(AdvertLocation.ShopScreenGold))
				{
					MessageBoxPrefab = goldModalWithVideo;
				}
				else
				{
					MessageBoxPrefab = goldModal;
				}
				break;
			}
			case CurrencyTypes.Gems:
			{
				if (AdManager.Instance.CanDisplayAd(AdvertLocation.ShopScreenGem))
				{
					MessageBoxPrefab = gemsModalWithVideo;
				}
				else
				{
					MessageBoxPrefab = gemsModal;
				}
				break;
			}
		}

		// Only the plain gems modal, without a video, can skip the prompt. If the store is already
		// open with setup value 5, the same value both store routes write into storeState.data,
		// the player goes straight to the gems store. base.Awake still runs afterwards in this
		// call.
		if(MessageBoxPrefab == gemsModal)
		{
			if(ScreenManager.Instance.ActiveScreen._ScreenType == ScreenType.StoreScreen &&
			   ScreenManager.Instance.ActiveScreen.setupData == 5)
			{
				GoToBuyGems();
				Destroy(this.gameObject);
			}
		}

		base.Awake();
	}

	// Use this for initialization
	void Start () 
	{
		
	}

	/// <summary>
	/// Called when there is a custom response
	/// </summary>
	/// <returns><c>true</c>, if the MessageBox should close, <c>false</c> otherwise.</returns>
	/// <param name="customResponse">Custom response.</param>
	public override bool OnCustomResponse (string customResponse)
 	{
		switch(customResponse)
		{
			case("BuyGold"):
			{
				// Builds a store state limited to the gold vendor's allowed item IDs. It is marked
				// to return to the previous screen when closed.
				StoreScreenState storeState = new StoreScreenState(0);

				storeState.AddItemsToAllowedFiter(goldFilterVendorType, allowedItemsGoldID);

				storeState.data = 5;
				storeState.returnToPreviousScreen = true;

				ScreenManager.ChangeScreenData changeScreenData = new ScreenManager.ChangeScreenData(ScreenType.StoreScreen, storeState);
				ScreenManager.Instance.SetScreen(changeScreenData);
				break;
			}
			case("BuyGems"):
			{
				GoToBuyGems();
				break;
			}
			case("PlayBook"):
			{
				ScreenManager.Instance.SetScreen(ScreenType.BookScreen, 0);
				break;
			}
			case("PlayVideo"):
			{
				AdManager.Instance.DisplayAd(AdvertLocation.ShopScreenGem, false);
				WelteTix.DebugLog.Info("Should Play Video Ad to get GEMs", WelteTix.DebugType.Advertising);
				break;
			}
			case("PlayGoldVideo"):
			{
				AdManager.Instance.DisplayAd(AdvertLocation.ShopScreenGold, false);
				WelteTix.DebugLog.Info("Should Play Video Ad to get GOLD", WelteTix.DebugType.Advertising);
				break;
			}
		}
		// Every response closes the box, including strings that match no case.
		return true;
	}

	private void GoToBuyGems()
	{
		StoreScreenState storeState = new StoreScreenState(0);
		storeState.AddItemsToAllowedFiter(gemFilterVendorType, allowedItemsGemsID);
		storeState.data = 5;
		storeState.returnToPreviousScreen = true;
		
		ScreenManager.ChangeScreenData changeScreenData = new ScreenManager.ChangeScreenData(ScreenType.StoreScreen, storeState);
		ScreenManager.Instance.SetScreen(changeScreenData);
	}
	
	/// <summary>
	/// Called when the OK button is clicked.
	/// </summary>
	/// <returns>Returns true to close MessageBox, return false to keep open.</returns>
	public override bool OnOK()
	{
		// OK ignores the currency type and always opens the WishShop store.
		ScreenManager.Instance.SetStoreScreen(VendorType.WishShop);
		return true;
	}
}
