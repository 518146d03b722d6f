using System.Collections.Generic; 
using System.Collections;
using UnityEngine;
using WeldaTro.Game;

/// <summary>
/// Displays a main store menu or a sub menu for a specific store. 
/// </summary>

public class StoreScreen : ScreenBase
{
    // Setup data values for StoreScreenState; the matching game opens the wish shop.
    public static class StoreScreenMode
    {
        public const int MatchingGame = (int)VendorType.WishShop;
    }

    public GameObject mainMenu;
    public UIScrollView mainMenuScrollView;

    public VendorMenu vendorMenu;

    public UISprite CloseButton;
    public GameObject TutorialFadeOut;
    
    // holds the item IDs that we want to show in the store, allow us to adde item id from elsewhere 
    // e.g could be used before entering house phase from character select 
    // item ids contained will be drawn in the store before other items 
    public static Dictionary<VendorType, List<int>> itemFilterDict = new Dictionary<VendorType, List<int>>();

    VendorButton[] ShopButtons;
 
    public override void OnTransitionIn()
    {
        if(TutorialManager.Instance != null && TutorialManager.Instance.IsPlayingTutorial)
        {
            ScreenManager.Instance.HideTutorialGuideOverlay(false);
        }
        base.OnTransitionIn();
    }

    public override void OnTransitionOut()
    {
        if (TutorialManager.Instance != null && TutorialManager.Instance.IsPlayingTutorial)
        {
            ScreenManager.Instance.HideTutorialGuideOverlay(true);
            ScreenManager.Instance.HideTutorialInfoOverlay(true);
        }
        base.OnTransitionOut();
    }

    public override void WarmUp()
    {
        base.WarmUp();

        vendorMenu.PreAllocatePoolTableItems(); 
    }

    void OnEnable()
    {
        // A setupData below 1 means no shop is chosen; any other value is read as a VendorType and
        // that shop opens directly.
        if (setupData < 1)
        {
            SetMainMenu(); 
        }
        else
        {
            Vendor selectedVendor = GameModule.Instance.Vendors.GetVendor((VendorType)setupData);
            SetVendorMenu(selectedVendor); 
        }

        // Disable scrolling if in tutorial to make sure user scrolls to store he should be buying from
        if (TutorialManager.Instance == null || !TutorialManager.Instance.IsPlayingTutorial)
        {
            mainMenuScrollView.enabled = true;
        }
    }

    
    /// <summary>
    /// True only when the screen state is a StoreScreenState with returnToPreviousScreen set;
    /// GetSetupState may replace the state before the check.
    /// </summary>
    bool HasToGoBackPreviousScreen()
    {
        if (GetSetupState() != null)
        {
            StoreScreenState storeState = screenState as StoreScreenState;

            if (storeState != null)
            {
                if (storeState.returnToPreviousScreen == true)
                {
                    return true; 
                }
            }
        }

        return false; 
    }

    void SetCurrentVendorScreenData(VendorType vendorT)
    {
        if (GetSetupState() != null)
        {
            StoreScreenState storeState = screenState as StoreScreenState;  

            if (storeState != null)
            {
                storeState.data = (int)vendorT;  
            }
        }
    }

    /// <summary>
    /// When the state asks to return, this leaves the store instead of showing the main list, so
    /// the shop data and the filter are left untouched.
    /// </summary>
    public void SetMainMenu()
    {
        if (HasToGoBackPreviousScreen())
        {
            ScreenManager.Instance.SetPreviousScreen(); 
        }
        else
        {

            // Writes NotSet into the state so the screen reopens on the main list rather than on
            // the last shop.
            SetCurrentVendorScreenData(VendorType.NotSet); 

            bool bIsPlayingTutorial = TutorialManager.Instance != null && TutorialManager.Instance.IsPlayingTutorial;

            // Show/hide the little fade up tutorial bit
            NGUITools.SetActive(TutorialFadeOut, bIsPlayingTutorial);

            // While the tutorial is on the close button or the buy step, the shop's items stay on
            // screen and the main list is not shown.
            if (TutorialManager.Instance != null && TutorialManager.Instance.IsPlayingTutorial)
            {
                if (TutorialManager.Instance.LastTutorialOverlay == TutorialOverlayType.TapCloseButton ||
                       TutorialManager.Instance.LastTutorialOverlay == TutorialOverlayType.BuyItemInTheShop)
                {
                    return;
                }
            }

            NGUITools.SetActive(mainMenu, true);
            NGUITools.SetActive(vendorMenu.gameObject, false);

            // The buttons are looked up again each time the main list is shown; SetTutorialState
            // and CenterOnShopButton read this array, and SetTutorialState fills it if the main
            // list has not been shown yet.
            ShopButtons = mainMenu.GetComponentsInChildren<VendorButton>();

            // this message needs to be sent after all the buttons have had their values updated, 
            // hence why I'v put it at the end because I know the code will be executed in order 
            MessageManager.SendToListeners(new Message(gameObject, MessageID.OnStoreMainMenuEntered)); 

            // The featured items apply to one visit only, so going back to the main list clears
            // them.
            if (itemFilterDict != null)
            {
                itemFilterDict.Clear(); 
            }
        }
    }

    /// <summary>
    /// A null vendor does nothing; the shop is written to the screen state and to the active
    /// screen's setupData, so OnEnable can open the same shop again.
    /// </summary>
    public void SetVendorMenu(Vendor vendor)
    {
        if (vendor != null)
        {
            SetCurrentVendorScreenData(vendor.vendorType); 

            vendorMenu.SetCurrentVendor(vendor);

            NGUITools.SetActive(mainMenu, false);
            NGUITools.SetActive(vendorMenu.gameObject, true);

            // The shop type goes with the message as an int so listeners can tell which shop was
            // entered.
            MessageManager.SendToListeners(new Message(gameObject, MessageID.OnStoreVendorMenuEntered, (int)vendor.vendorType)); 

            // store the state  
            ScreenManager.Instance.ActiveScreen.setupData = (int)vendor.vendorType;
        }
    }    
  
    public void RestoreTransactions()
    {
        Unibiller.restoreTransactions();
        return;  
    }

    public override void ShowTutorialGuideOverlay(TutorialOverlayType overlayType, int delay)
    {
        Debug.Log("StoreScreen.ShowTutorialGuideOverlay " + overlayType);

        Vector3 pos = Vector3.zero;
        UIWidget.Pivot pivot = UIWidget.Pivot.Top;
        HandAnimationType handAnimType = HandAnimationType.Pulse; 

        switch (overlayType)
        {
            case TutorialOverlayType.TapCloseButton:
                {
                    // The shop's own tutorial overlay and scrolling are only touched while its
                    // menu is active, so nothing is done when the main list is showing.
                    if (NGUITools.GetActive(vendorMenu.gameObject))
                    {
                        vendorMenu.HideTutorialOverlay(); 
                        vendorMenu.scrollView.enabled = false;  
                    }
                       
                    pos = CloseButton.gameObject.transform.position;
                    pivot = UIWidget.Pivot.TopRight;
                    handAnimType = HandAnimationType.PointingTopRight;

                    ScreenManager.Instance.ShowTutorialGuideOverlay(pos, pivot, handAnimType, delay, Vector3.zero);
                }
                break;

            case TutorialOverlayType.BuyItemInTheShop:
                {
                    ScreenManager.Instance.HideTutorialGuideOverlay(false);

                    if (NGUITools.GetActive(vendorMenu.gameObject))
                    {
                        vendorMenu.scrollView.enabled = false;
                        // The screen's own guide overlay is hidden first, so only the shop's
                        // overlay stays visible.
                        vendorMenu.ShowTutorialOverlay(23);
                    }
                }
                break;

            // None undoes both earlier steps: it turns shop scrolling back on and hides both
            // overlays.
            case TutorialOverlayType.None:
                {
                    if (NGUITools.GetActive(vendorMenu.gameObject))
                    {
                        vendorMenu.scrollView.enabled = true;
                        vendorMenu.HideTutorialOverlay(); 
                    }

                    ScreenManager.Instance.HideTutorialGuideOverlay(false);
                }
                break;

        }
        
        base.ShowTutorialGuideOverlay(overlayType, delay); 
    }

    public override void SetTutorialState(TutorialDisplayUI tutorialUI)
    {
        if (ShopButtons == null)
        {
            ShopButtons = mainMenu.GetComponentsInChildren<VendorButton>(true);
        }

        switch (tutorialUI)
        {
            case TutorialDisplayUI.SwampShop:

                // This is a hacky bit but moving the shop button around isn't really possible so move the store
                StartCoroutine(CenterOnShopButton(VendorType.Swamp));

                mainMenuScrollView.enabled = false;
                break;

            case TutorialDisplayUI.All:

                for(int i = 0; i < ShopButtons.Length; i++)
                {
                    ShopButtons[i].BlockedForTutorial = false;
                }
                    mainMenuScrollView.enabled = true;
                break;
        }
        base.SetTutorialState(tutorialUI); 
    }

    // This is a hacky bit but moving the shop button around isn't really possible so move the store
    private IEnumerator CenterOnShopButton(VendorType shop)
    {
        // Waits for the end of the frame so button positions are final before the offset is
        // measured.
        yield return new WaitForEndOfFrame();
        for (int i = 0; i < ShopButtons.Length; i++)
        {
          // Every button except the one for the target shop is blocked, so the player can only tap
          // that one.
          ShopButtons[i].BlockedForTutorial = ShopButtons[i].vendorType != shop;

            if (ShopButtons[i].vendorType == shop)
            {
                UIPanel panel = mainMenuScrollView.GetComponent<UIPanel>();
                // Negating the button's position in panel space moves the panel so the button sits
                // at its origin; a button at (120, -40) gives an offset of (-120, 40).
                Vector3 offset = -panel.cachedTransform.InverseTransformPoint(ShopButtons[i].transform.position);
                // On an axis that cannot scroll, the panel keeps its current position.
                if (!mainMenuScrollView.canMoveHorizontally)
                {
                    offset.x = panel.cachedTransform.localPosition.x;
                }
                if (!mainMenuScrollView.canMoveVertically)
                {
                    offset.y = panel.cachedTransform.localPosition.y;
                }

                panel.cachedGameObject.transform.localPosition = offset;
                Debug.Log("Centering on swamp shop " + offset);
            }
        }
    }

    /// <summary>
    /// Creates the list for a shop the first time it is used; later calls add to it, and duplicate
    /// IDs are kept.
    /// </summary>
    public static void AddItemsToAllowedFiter(VendorType vT, List<int> allowedItems)
    {
        if(itemFilterDict == null)
        {
            itemFilterDict = new Dictionary<VendorType, List<int>>(); 
        }

        if (!itemFilterDict.ContainsKey(vT))
        {
            itemFilterDict.Add(vT, new List<int>());
        }

        (itemFilterDict[vT]).AddRange(allowedItems); 
    }

    public static void ClearAllowedItemsFilter()
    {
        itemFilterDict.Clear();
    }

    /// <summary>
    /// Replaces a state of any other type, or a missing one, with a fresh StoreScreenState(0), so
    /// the callers that cast it to StoreScreenState never get null back.
    /// </summary>
    public override ScreenState GetSetupState()
    {
        // check if screen state is of the corret type 
        screenState = screenState as StoreScreenState;

        if (screenState == null)
        {
            // incorrect types of null 
            screenState = new StoreScreenState(0); // initalise with default values 
        }

        return screenState; 
    }
}
