using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Screen for previewing, buying and applying backgrounds. previewBackground is what is shown and
/// currentBackground is what is applied. Both are positions in backgroundUnlockItems.
/// </summary>
public class CustomizationScreen : ScreenBase
{
	public GameObject lockedWidget;
	public UILabel itemDesc;
	public UILabel itemCost;
	public GameObject purchaseWidget;
	public UILabel unlockLevelLabel;
	public GameObject backgroundSelection;
	public TweenScale backgroundSelectionGlowTween;
	public TweenScale backgroundSelectionCheckTween;
	private int currentBackground;
	private int previewBackground;
	public EarlyPurchaseBackground earlyPurchasePopUp;
	private List<BaseItem> backgroundUnlockItems = new List<BaseItem>();
	private bool currentItemOwned;

	public override void Awake()
	{
		base.Awake();

		//background selection list
		backgroundUnlockItems = GameItemDatabase.GetItemsByType(BaseItem.ItemType.Background);
		// Sort then Reverse leaves the list in the reverse of BaseItem's own ordering. Every
		// stored index, including the saved screen state, refers to this order, so changing it
		// shifts those indexes.
		backgroundUnlockItems.Sort();
		backgroundUnlockItems.Reverse();
	}

	int GetItemIndex(Backgrounds background)
	{
		for (int i=0; i < backgroundUnlockItems.Count; i++)
		{
			if (backgroundUnlockItems[i].onUseCustom1 == (int)background)
			{
				return i;
			}
		}
		// No match falls back to the first entry rather than signalling failure.
		return 0;
	}
	void OnEnable()
	{
		if (CustomizationManager.Instance == null)
		{
			return;
		}

		// While sign-posting, the preview jumps to the highest unlocked background instead of the
		// saved state. The early return also skips deactivating the pop-up object.
		if (SignPostManager.Instance.IsSignPostingMap())
		{
			SignPostManager.Instance.StopSignPostingMap();
			currentBackground = GetItemIndex(CustomizationManager.Instance.CurrentBackgroundType);
			previewBackground = backgroundUnlockItems.IndexOf(GetLastUnlockedBackground());
			SetBackgroundItem(previewBackground);
			return;
		}

		//get indexes on screen
		currentBackground = GetItemIndex(CustomizationManager.Instance.CurrentBackgroundType);
		CustomizationScreenState newState = screenState as CustomizationScreenState;
		if (newState != null) previewBackground = newState.backgroundPreviewIndex;
		else previewBackground = currentBackground;
		//update UI
		SetBackgroundItem(previewBackground);

		//reset pop-up
		earlyPurchasePopUp.gameObject.SetActive(false);
	}

	/// <summary>
	/// Picks the item with the highest unlockLevel not above the player's level. For example, with
	/// levels 1, 5 and 10 and player level 7, it returns the level 5 item. If none qualify it
	/// returns the highest-level item. An empty list throws.
	/// </summary>
	private BaseItem GetLastUnlockedBackground()
	{
		List<BaseItem> l = backgroundUnlockItems.OrderByDescending(x => x.unlockLevel).ToList();
		for (int i = 0; i < l.Count; i++)
		{
			if (l[i].unlockLevel <= Player.Instance.Level) return l[i];
		}
		return l[0];
	}

	void SetBackgroundItem(int index)
	{
		// Indexes past the end skip the UI update and the load, but the pop-up is still hidden.
		if (index < backgroundUnlockItems.Count)
		{
			//get item
			BaseItem item = backgroundUnlockItems[index];
			//set UI items;
			UpdateUI(item);
			//preview needs to load obviously
			CustomizationManager.Instance.LoadBackground((Backgrounds)item.onUseCustom1, true);
		}

		earlyPurchasePopUp.HidePopUp();
	}

	void UpdateUI(BaseItem item)
	{
		// Update the data based on the currently selected background.
		currentItemOwned = Player.Instance.HasItem(item);
		bool isLocked = Player.Instance.Level < item.unlockLevel;
		
		NGUITools.SetActive(lockedWidget, isLocked);
		NGUITools.SetActive(lockedWidget, !currentItemOwned);

		// This block sets the final state. The locked widget shows only when the player is below
		// the unlock level and does not own the item.
		if(isLocked)
		{
			NGUITools.SetActive(lockedWidget, true);
			if ( currentItemOwned == true )
			{
				NGUITools.SetActive(lockedWidget, false);
			}
		}
		else
		{
			NGUITools.SetActive(lockedWidget, false);
		}

		// Only show the purchase button if the item is not free and isn't already owned.
		NGUITools.SetActive( purchaseWidget, !currentItemOwned && item.purchaseCost != 0 );

		// Update the current selection info.
		SetCurrentSelectionUI();

		itemDesc.text = item.Name;
		itemCost.text = item.purchaseCost.ToString();
		unlockLevelLabel.text = item.unlockLevel.ToString();
	}
	void OnDisable()
	{
		//unload preview background when leave this screen
		if (currentBackground < backgroundUnlockItems.Count)
		{
			// Loads the applied entry, not the previewed one.
			if (CustomizationManager.Instance != null)
			{
				//reset current background to unloaded costume so we can reload when application regain focus
				CustomizationManager.Instance.LoadBackground((Backgrounds)backgroundUnlockItems[currentBackground].onUseCustom1,false);
			}
		}
	}

	public void OnSetCurrentBackgroundActive()
	{
		// When we do an active, we save the current background as the one we're currently previewing.
		if (currentBackground != previewBackground)
		{
			SoundShot.PlaySoundShot(GameUISounds.SoundFXs.ItemClick);
		}
		currentBackground = previewBackground;
		SetCurrentSelectionUI();
	}

	/// <summary>
	/// Reads currentItemOwned, so UpdateUI must refresh that flag before this runs.
	/// </summary>
	private void SetCurrentSelectionUI()
	{
		// If the current preview is the actual background, show the glow, otherwise show the tick.
		bool useGlow = currentBackground == previewBackground;
		NGUITools.SetActive(backgroundSelection, currentItemOwned);
		
		if (currentItemOwned == false)
		{
			return;
		}

		NGUITools.SetActive( backgroundSelectionGlowTween.gameObject, useGlow );
		if (useGlow)
		{
			// Resetting between the two plays restarts the glow from the beginning even if it was
			// already running.
			backgroundSelectionGlowTween.PlayForward();
			backgroundSelectionGlowTween.ResetToBeginning();
			backgroundSelectionGlowTween.PlayForward();

			backgroundSelectionCheckTween.enabled = false;
			backgroundSelectionCheckTween.transform.localScale = Vector3.one * 1.4f;
		}
		else
		{
			backgroundSelectionCheckTween.PlayForward();
		}
	}

	public void OnNextBackground()
	{
		//set previewed background + 1
		previewBackground++;
		//clamp index if highest items
		if (previewBackground >= backgroundUnlockItems.Count)
		{
			// Wraps to the first entry instead of clamping.
			previewBackground = 0;
		}
		//perform load of background
		SetBackgroundItem(previewBackground);
	}

	public void OnPrevBackground()
	{
		//set previewed background -1
		previewBackground--;
		//clamp index if lowest items
		if (previewBackground <= -1)
		{
			// Wraps to the last entry.
			previewBackground = backgroundUnlockItems.Count-1;
		}
		//perform load of background
		SetBackgroundItem(previewBackground);
	}

	public void OnPurchasePreviewBackground()
	{
		// previewBackground must be a valid index here, otherwise the lookup throws.
		BaseItem item = backgroundUnlockItems[previewBackground];
		// Below the unlock level, the purchase goes through the early-purchase pop-up. Purchase
		// results other than the three handled below are ignored.
		if(item.unlockLevel > Player.Instance.Level)
		{
			earlyPurchasePopUp.gameObject.SetActive(true);
			earlyPurchasePopUp.Setup(item,this);
			earlyPurchasePopUp.ShowPopUp();
		}
		else
		{
			Player.PurchaseResult result = Player.Instance.PurchaseItem( item, false );
			if ( result == Player.PurchaseResult.Success )
			{
				OnUnlockBackground(item);
			}
			else if ( result == Player.PurchaseResult.FailNotEnoughGems )
			{
				ScreenManager.Instance.ShowPromptIAPOverlay( CurrencyTypes.Gems );
			}
			else if ( result == Player.PurchaseResult.FailNotEnoughGold )
			{
				ScreenManager.Instance.ShowPromptIAPOverlay( CurrencyTypes.Gold );
			}
		}
	}

	public override ScreenState GetSetupState()
	{
		// Only the preview index is saved. currentBackground is recomputed from the manager on
		// enable.
		return new CustomizationScreenState(previewBackground);//I only need background preview to start from here later on
	}

	public void OnUnlockBackground (BaseItem baseItem) 
	{
		SoundShot.PlaySoundShot(GameUISounds.SoundFXs.Unlocked);
		// A bought background becomes the applied one.
		currentBackground = previewBackground;
		UpdateUI(baseItem);
		MessageManager.SendToListeners(new Message(gameObject, MessageID.OnUnlockBackground));
	}
}

/// <summary>
/// Saved state for CustomizationScreen. Two states are equal only with the same preview index and
/// equal base state.
/// </summary>
public class CustomizationScreenState : ScreenState
{
	public int backgroundPreviewIndex;

	public CustomizationScreenState(int backgroundIndex) : base(0)
	{
		backgroundPreviewIndex = backgroundIndex;
	}
	
	public override bool Equals(ScreenState other)
	{
		if (other == null)
		{
			return false;
		}
		
		CustomizationScreenState otherState = other as CustomizationScreenState;
		if (otherState == null)
		{
			return false;
		}
		
		if (backgroundPreviewIndex != otherState.backgroundPreviewIndex)
		{
			return false;
		}
		
		return base.Equals(other);
	}
}
