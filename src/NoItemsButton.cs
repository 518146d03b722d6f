/*
 * Holds the label text and target store for a button shown when there are no items. SetStoreVendor
 * picks a localized description for the vendor and stores it. OnClick closes the parent
 * CharacterScreen's item list and opens that vendor's store. Update fades that description into
 * the parent ItemList's name label as the button nears the scroll view's center.
 */
using UnityEngine;

public class NoItemsButton : MonoBehaviour {

	VendorType _StoreVendor;
	string buttonDesc;

	public void SetStoreVendor(VendorType vendor)
	{
		// Any other vendor only logs a warning and leaves buttonDesc as it was, but the vendor is
		// still stored.
		if (vendor == VendorType.Swamp || vendor == VendorType.Bakery)
		{
			buttonDesc = Localization.Get("COMMON_MORE_FOOD");
		}
		else if (vendor == VendorType.Workshop)
		{
			buttonDesc = Localization.Get("COMMON_MORE_GAMES");
		}
		else if (vendor == VendorType.SpellFactory)
		{
			buttonDesc = Localization.Get("COMMON_MORE_POTIONS");
		}
		else
		{
			Debug.LogWarning("Unhandled vendor type");
		}

		_StoreVendor = vendor;
	}

    public void OnClick()
	{
		// Clicks do nothing while a tutorial is playing.
		if (TutorialManager.Instance != null && TutorialManager.Instance.IsPlayingTutorial)
        {
            return;
        }

		CharacterScreen characterScreen = NGUITools.FindInParents<CharacterScreen>(this.gameObject);
		characterScreen.CloseGameItemList(null);
		ScreenManager.Instance.SetStoreScreen(_StoreVendor);
	}

	UIScrollView scrollView;

	public UIScrollView ScrollView {
		get{
			if (scrollView == null)
			{
				scrollView = NGUITools.FindInParents<UIScrollView>(this.gameObject);
			}
			return scrollView;
		}
	}

	void Update()
	{
		float alphaDelta = 0f;

		float xPos = ScrollView.transform.localPosition.x + transform.localPosition.x;

		// Alpha falls off linearly over 200 units from the center: xPos 50 gives 1 - 0.25 = 0.75,
		// and any |xPos| of 200 or more gives 0.
		alphaDelta = 1 - Mathf.Clamp01(Mathf.Abs(xPos / 200));

		// Only a button inside that range writes the name, so a button at alpha 0 never overwrites
		// another one's text.
		if (alphaDelta > 0f)
		{
			// Get name label to set and fade
			ItemList items = NGUITools.FindInParents<ItemList>(gameObject);
			items.currentItemName = buttonDesc;
			items.currentItemNameAlpha = alphaDelta;
		}
	}
}
