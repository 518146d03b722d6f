/*
 * Button for one vendor on the store screen. On enable it looks up the vendor by vendorType and
 * copies its name and icons, resets the tutorial visuals when no tutorial is playing, and shows
 * the signpost when the vendor has a new unlock. A click hands the vendor to the parent
 * StoreScreen unless the button is blocked for the tutorial.
 */
using UnityEngine;

public class VendorButton : MonoBehaviour {

	public string shopName;
	public string backgroundImage;
	public string forgroundImage;
	public string icon1;
	public string icon2;
	public string icon3;
	public VendorType vendorType;
	public UISprite TutorialHand;
	public UISprite TutorialFadeOut;
	private Vendor vendor;
	
    private bool _blockedForTutorial = false;
    public bool BlockedForTutorial {
        get {
            return _blockedForTutorial;
        }
        set {
            _blockedForTutorial = value;
            // Hand and fade-out are switched to opposite states: the hand shows while unblocked,
            // the fade-out while blocked.
            NGUITools.SetActive (TutorialHand.gameObject, !_blockedForTutorial);
            NGUITools.SetActive (TutorialFadeOut.gameObject, _blockedForTutorial);
        }
    }

    public GameObject signPost;
	private void SetValues(){

        vendor = GameModule.Instance.Vendors.GetVendor (vendorType);

        if(vendor == null){

			Debug.LogError("couldn't find the vendor type from type");
			return;
		}	

		shopName = vendor.VendorName;
		icon1 = vendor.icon1;
		icon2 = vendor.icon2;
		icon3 = vendor.icon3;
	}

	void Update () {
	
	}
	
	void OnEnable() {
		SetValues();

        if (TutorialManager.Instance == null || !TutorialManager.Instance.IsPlayingTutorial)
        {
            // Sets the field directly, bypassing the setter, so the hand and the fade-out both end
            // hidden instead of one being shown.
            _blockedForTutorial = false;
            NGUITools.SetActive (TutorialHand.gameObject, false);
            NGUITools.SetActive (TutorialFadeOut.gameObject, false);
        }

        if (SignPostManager.Instance.VendorHasNewUnlock(vendorType))
        {
            signPost.SetActive(true);
        }
        else
        {
            signPost.SetActive(false);
        }
    }
	
	public void OnGotoVendorMenu() {
        if (BlockedForTutorial) {
            return;
        }
        StoreScreen store = NGUITools.FindInParents<StoreScreen>(gameObject);
        store.SetVendorMenu(vendor);
	}
}
