/*
 * Popup that offers a background before its unlock level. Setup shows the level and the early
 * price. Purchase tries the early buy and then either prompts for more gold or gems or tells the
 * customization screen about the unlock.
 */
using UnityEngine;

public class EarlyPurchaseBackground : MonoBehaviour 
{
	public UILabel levelLabel;
	public UILabel priceLabel;
    public BaseItem item;
    private CustomizationScreen screen;

    public void Setup(BaseItem baseItem, CustomizationScreen cs)
    {
        item = baseItem;
        levelLabel.text = item.unlockLevel.ToString();
        priceLabel.text = item.purchaseEarlyCost.ToString();
        screen = cs;
    }

    public void Purchase()
    {
        Player.PurchaseResult result = Player.Instance.PurchaseItem(item, true);
        if(result == Player.PurchaseResult.FailNotEnoughGold)
        {
            ScreenManager.Instance.ShowPromptIAPOverlay(CurrencyTypes.Gold);
        }
        else if(result == Player.PurchaseResult.FailNotEnoughGems)
        {
            ScreenManager.Instance.ShowPromptIAPOverlay(CurrencyTypes.Gems);
        }
        else if(result == Player.PurchaseResult.Success)
        {
            screen.OnUnlockBackground(item);
        }
        // The popup hides after every outcome, including results not handled above.
        HidePopUp();
    }

    public void ShowPopUp()
    {
        TweenAlpha alpha = GetComponent<TweenAlpha>();
        alpha.PlayForward();
        alpha.ResetToBeginning();
        alpha.PlayForward();
    }

    public void HidePopUp()
    {
        TweenAlpha alpha = GetComponent<TweenAlpha>();
        alpha.PlayForward();
        alpha.ResetToBeginning();
        alpha.PlayReverse();

        // DisablePopUp is called by name, so renaming it breaks this call; the 0.5 s delay lets
        // the fade play before the object is deactivated.
        Invoke("DisablePopUp", 0.5f);
    }

    public void DisablePopUp()
    {
        this.gameObject.SetActive(false);
    }
}
