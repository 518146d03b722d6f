/*
 * Changes to the configured screen when clicked, with limits on when a click counts. During a
 * tutorial, clicks aimed at the matching game or the store are ignored unless the last tutorial
 * overlay asked for that tap. Clicks and the click sound are also ignored for 0.6 seconds after
 * the button is enabled. A non-empty allowedWishShopItems list opens the store filtered to those
 * wish shop items.
 */
using System.Collections.Generic;
using WelteTix;
using UnityEngine;

public class ChangeScreenButton : MonoBehaviour
{
    public ScreenType screenType;
    public int data;
    
    [Header("Store Item Filtering Options")]
    public bool goBackToCharacterScreen;
    public List<int> allowedWishShopItems;

    SoundShot soundShot;

    public void OnClick()
    {
        if (TutorialManager.Instance != null && TutorialManager.Instance.IsPlayingTutorial)
        {
            // Only the close-button overlay lets this button go to the matching game, and only the
            // shop-button overlay lets it open the store.
            if (screenType == ScreenType.MatchingGameScreen && TutorialManager.Instance.LastTutorialOverlay != TutorialOverlayType.TapCloseButton)
            {
                return;
            }
            if (screenType == ScreenType.StoreScreen && TutorialManager.Instance.LastTutorialOverlay != TutorialOverlayType.TapShopButton)
            {
                return;
            }
        }

        // Clicks that come within enableAfterTime of OnEnable are dropped.
        if (Time.time > enableTime)
        {
            // allowedWishShopItems must not be null here, because Count is read on every click
            // that passes the time check.
            if (allowedWishShopItems.Count > 0)
            {
                if (screenType == ScreenType.StoreScreen)
                {
                    StoreScreenState setting = new StoreScreenState(StoreScreen.StoreScreenMode.MatchingGame);
                    setting.AddItemsToAllowedFiter(VendorType.WishShop, allowedWishShopItems);
                    // When the flag is set, the store returns to the previous screen.
                    setting.returnToPreviousScreen = goBackToCharacterScreen;
                    setting.data = 5;
                    ScreenManager.ChangeScreenData change = new ScreenManager.ChangeScreenData(ScreenType.StoreScreen, setting);
                    ScreenManager.Instance.SetScreen(change);
                }
                else
                {
                    WelteTix.DebugLog.Warning("Trying to Filter items on a screen that is not the StoreScreen", WelteTix.DebugType.General);
                    // A filter list on a non-store screen is ignored, and the plain screen change
                    // goes ahead.
                    ScreenManager.Instance.SetScreen(screenType, data);
                }
            }
            else
            {
                ScreenManager.Instance.SetScreen(screenType, data);
            }
        }
    }

    void Awake()
    {
        soundShot = GetComponent<SoundShot>();
    }

    void OnEnable()
    {
        // Resets the click delay each time the button is enabled; for example, enabling at time
        // 10.0 accepts clicks only after 10.6.
        enableTime  = Time.time + enableAfterTime;
        if (soundShot != null)
        { 
            soundShot.enabled = false;
            // The sound stays off for the same delay, so a dropped click makes no sound.
            Invoke("EnableSoundShot", enableAfterTime);
        }
    }

    void EnableSoundShot()
    {
        soundShot.enabled = true;
    }

    private float enableTime;
    private float enableAfterTime   = 0.6f;
}
