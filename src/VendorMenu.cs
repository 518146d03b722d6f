/*
 * Lists the current vendor's items in a table built from a pool of item buttons. SetCurrentVendor
 * sets the title and calls PopulateTable, which hides every pooled button, filters and sorts the
 * item database, then reactivates or creates one button per visible item. The list is rebuilt on
 * enable, and through RefreshTable when a purchase completes or the cached videos change. The
 * tutorial methods ask each button to show or hide its overlay and switch the shared fade-out's
 * depth.
 */
using UnityEngine;
using System.Collections.Generic;

public class VendorMenu : MonoBehaviour {
	
	public StoreScreen storeScreen;
    public Vendor currentVendor;
    public string ShopName;
    public UILabel ShopNameLabel;
    public UITexture titleImage;
    public GameObject itemButtonPrefab;
    public UITable table;
    public GameObject screenWidthWidget;
    public UISprite TutorialFadeOut;
	public UIScrollView scrollView;
	public UIPanel scrollPanel;
	private List<int> ItemOverlayList = new List<int>();
	private List<VendorItemButton> vendorItemButtons = new List<VendorItemButton>();
	
	void Awake () {
		// Both messages call RefreshTable by name, which rebuilds only once a vendor is set.
		MessageManager.RegisterListener (new Listener(MessageID.PurchaseCompleteEvent, gameObject, "RefreshTable"));
		MessageManager.RegisterListener (new Listener(MessageID.CachedVideosChanged, gameObject, "RefreshTable"));

		if (transform.parent != null) {
			try {
				storeScreen = transform.parent.GetComponent<StoreScreen>();
			} catch {
				Debug.LogWarning ("StoreScreen not found");
			}
		}
	}

	public void PreAllocatePoolTableItems() {
		// Makes sure at least 16 buttons exist, because GetButton reuses inactive ones first, then
		// hides them all back into the pool.
		int pageSize = 16;
		for (int x = 0; x <pageSize ; x++) {
			GetButton();
		}
		ClearTable ();
	}

	public void SetCurrentVendor(Vendor vendor){
        if(vendor == null){
            return;
        }
        
        currentVendor = vendor;

        ShopName = vendor.VendorName;
        ShopNameLabel.text = vendor.VendorName;
		titleImage.mainTexture = LoadTextureUtility.Instance.GetBestTexture(currentVendor.image, true);
        
		PopulateTable();
	}

	public void RefreshTable() {
		if (currentVendor != null) {
			PopulateTable ();
		}
	}
	
	void OnEnable(){

		ItemOverlayList.Clear ();

		if (TutorialManager.Instance == null || !TutorialManager.Instance.IsPlayingTutorial) {
			scrollView.enabled = true;
		}
		if (currentVendor != null) {
			SetCurrentVendor (currentVendor);
		}
		bool active = TutorialManager.Instance != null && TutorialManager.Instance.IsPlayingTutorial;
		NGUITools.SetActive (TutorialFadeOut.gameObject, active);
	}

	void OnDisable() {
	}
	
	private void PopulateTable(){
		ClearTable();

		// Reset before building and again after flagging the table for reposition, so the view
		// starts at its origin for both the emptied and the refilled table.
		scrollView.ResetPosition ();

		BuildFromGameItemDatabase ();
	
		table.repositionNow = true;
		scrollView.ResetPosition ();
    }

    private void BuildFromGameItemDatabase(){

		storeScreen = transform.parent.GetComponent<StoreScreen>();
    	var gameItemList = new List<BaseItem>();

		var gameItemDatabase = GameModule.Instance.GameItemDatabase;
		foreach (var item in gameItemDatabase.items){

			// An item is skipped if it belongs to another vendor or is deprecated; in-app items
			// are also skipped unless they can be purchased and are not already unlocked.
			if(item.vendorType != currentVendor.vendorType) {continue;}

			if(item.deprecated) {continue;}

			if(item.isInAppPurchase){
				if (!item.CanPurchase())	{ continue; }
				if(InAppPurchaseManager.Instance.IsAlreadyUnlocked(item.InAppPurchaseItem))	{ continue; }
			}

			//quest check which items are not supposed to be shown
			var storeTransitionState = storeScreen.GetSetupState();
			if (storeTransitionState != null) {
				StoreScreenState state = storeTransitionState as StoreScreenState;
				if (state != null ) {
					// A vendor with an entry in the state's filter shows only the listed ids;
					// vendors without an entry are not restricted.
					if (state.itemFilterDict.ContainsKey(currentVendor.vendorType) &&  !state.itemFilterDict[currentVendor.vendorType].Contains(item.id16)) {
						continue;
					}
				}
			}
		
			gameItemList.Add (item);
		}

		SortList (gameItemList);

		foreach (var item in gameItemList) {
			
			// Items above the player's level, and reward-video items whose video isn't cached, get
			// no button.
			if(Player.Instance.Level < item.hideUntilLevel) {continue;}
			if(item.purchaseAction == PurchaseAction.PlayGemRewardVideo && AdManager.Instance.GetIsCached(AdvertLocation.ShopScreenGem) == false) { continue; }
			if(item.purchaseAction == PurchaseAction.PlayGoldRewardVideo && AdManager.Instance.GetIsCached(AdvertLocation.ShopScreenGold) == false) { continue; }

			var btn = GetButton();
			btn.SetGameItem(item,currentVendor);

			UISprite icon =  btn.gameObject.GetComponent<UISprite>();
			// Anchoring both sides to screenWidthWidget stretches the button across it, with the
			// anchors updated on enable.
			icon.updateAnchors = UIRect.AnchorUpdate.OnEnable;
			icon.leftAnchor.target = screenWidthWidget.transform;
			icon.rightAnchor.target = screenWidthWidget.transform;

            icon.ResetAnchors();
		}
    }

	private void SortList(List<BaseItem> items){
		// Uses BaseItem's own ordering, then moves owned non-consumables to the end and keeps
		// their sorted order: [A, B owned, C] becomes [A, C, B].
		items.Sort ();

		List <BaseItem> purchaseItems = new List<BaseItem>();
		foreach (var item in items) {
			if(item.IsConsumable == false) {
				if (Player.Instance.HasItem(item)) {
					purchaseItems.Add(item);
				}
			}
		}
		foreach (var item in purchaseItems) {
			items.Remove(item);
		}

		items.AddRange(purchaseItems);
	}

    private VendorItemButton GetButton(){
		VendorItemButton ret = null;

		foreach (var item in vendorItemButtons) {
			// Reuses the first inactive pooled button; otherwise a new one is made as a child of
			// the table and added to the pool, which only grows.
			if(item.gameObject.activeSelf == false) {
				ret = item;
				NGUITools.SetActiveSelf( ret.gameObject, true);
				break;
			}
		}

		if (ret == null) {
			var newItem = NGUITools.AddChild(table.gameObject, itemButtonPrefab);
			ret = newItem.GetComponent<VendorItemButton>();
			this.vendorItemButtons.Add(ret);
		}
	
		return ret;
    }

    private void ClearTable(){

		foreach (var item in vendorItemButtons) {
			// Buttons are hidden, not destroyed, so GetButton can reuse them.
			NGUITools.SetActiveSelf(item.gameObject,false);
		}
    }

	public void ShowTutorialOverlay(int itemId) {
		for (int i = 0; i < vendorItemButtons.Count; i++) {
			// Every button is updated, so only the matching item gets the hand and the others keep
			// their fade-out.
			bool show = vendorItemButtons[i].GetGameItem() != null && vendorItemButtons[i].GetGameItem().id16 == itemId;
			vendorItemButtons[i].ShowTutorialOverlay(show);
		}

		// Depth is 7 while an item is highlighted; HideTutorialOverlay sets it back to 4.
		TutorialFadeOut.depth = 7; 
	}

	private void ShowAllHandOverlays () {
		if (TutorialManager.Instance == null || !TutorialManager.Instance.IsPlayingTutorial) {return;}

		for (int i = 0; i < ItemOverlayList.Count ; i++) {
			ShowHandForItem(ItemOverlayList[i]);
		}
		TutorialFadeOut.depth = 7;
	}

	private void ShowHandForItem(int itemId) {
		for (int i = 0; i < vendorItemButtons.Count; i++) {
			bool show = vendorItemButtons[i].GetGameItem() != null && vendorItemButtons[i].GetGameItem().id16 == itemId;
			vendorItemButtons[i].ShowTutorialOverlay(show);
		}
	}

	public void HideTutorialOverlay() {
		for (int i = 0; i < vendorItemButtons.Count; i++) {
			vendorItemButtons[i].ShowTutorialOverlay(false);
		}

		TutorialFadeOut.depth = 4;
	}
}
