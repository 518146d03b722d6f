/*
 * Shows a pop-up offering a remedy item whenever the current character is tired, starving or has
 * an empty custom need, and lets the player buy and use it in one tap. Every registered message
 * routes to OnChangedAnimationState, which picks the action by that priority. DisplayItemForAction
 * then fills the icon, price and currency from the first suitable database item, or the panel
 * closes. OnPurchaseItem acts on the item stored by the last successful lookup.
 */
using UnityEngine;
using System.Collections.Generic;
public class SmartItemController : MonoBehaviour
{
	public GameObject Inner;
	public UISprite ItemIcon;
	public UILabel PriceLabel;
	public TweenAlpha AlphaTween;
	public UISprite CoinIcon;
	public UISprite GemsIcon;

	private BaseItem item;

	/// <summary>
	/// Kept so OnDestroy can unregister exactly the listener objects registered in Start.
	/// </summary>
	private List<Listener> SmartItemListenersList = new List<Listener>();
	
	// Use this for initialization
	void Start ()
	{
		NGUITools.SetActive(Inner,false);
		SmartItemListenersList.Add(new Listener(MessageID.OnCharacterChangedAnimationState,this.gameObject,"OnChangedAnimationState"));
		SmartItemListenersList.Add(new Listener(MessageID.OnCharacterFart,this.gameObject,"OnChangedAnimationState"));
		SmartItemListenersList.Add(new Listener(MessageID.OnCharacterBelch,this.gameObject,"OnChangedAnimationState"));
		SmartItemListenersList.Add(new Listener(MessageID.OnCharacterReleaseBoredom,this.gameObject,"OnChangedAnimationState"));
		SmartItemListenersList.Add(new Listener(MessageID.OnConsumeItemDoAction,this.gameObject,"OnChangedAnimationState"));
		SmartItemListenersList.Add(new Listener(MessageID.OnCharacterDataChanged,this.gameObject,"OnChangedAnimationState"));
		SmartItemListenersList.Add(new Listener(MessageID.OnScreenChanged, gameObject,"OnChangedAnimationState"));
		
		for (int i = 0 ; i < SmartItemListenersList.Count ; i++)
		{
			MessageManager.RegisterListener(SmartItemListenersList[i]);
		}
		
		// Evaluates the character's state once at start when a character is already loaded,
		// instead of waiting for the first message.
		if (GameModule.Instance.CurrentCharacter != null)
		{
			OnChangedAnimationState();	
		}
	}
	
	private void DisplayItemForAction(Actions action)
	{
		NGUITools.SetActive(Inner,true);
		GameItemDatabase gid = GameModule.Instance.GameItemDatabase;
		foreach(BaseItem baseItem in gid.items)
		{
			// The first item in database order that has the action, is unlocked at the player's
			// level, is not marked coming soon and suits the current character wins; later matches
			// are ignored.
			if (baseItem.actions.Contains(action) && Player.Instance.Level >= baseItem.unlockLevel && !baseItem.comingSoon && baseItem.usableCharacters.Contains(GameModule.Instance.CurrentCharacter.GetCharacterType()))	
			{
				this.item = baseItem;
				ItemIcon.atlas = this.item.iconAtlas;
				ItemIcon.spriteName = this.item.iconName;
				PriceLabel.text = "" + this.item.purchaseCost;
				
				// Exactly one currency icon shows; any currency other than Gems shows the coin
				// icon.
				NGUITools.SetActive(GemsIcon.gameObject,baseItem.purchaseCurrency == CurrencyTypes.Gems);
				NGUITools.SetActive(CoinIcon.gameObject,baseItem.purchaseCurrency != CurrencyTypes.Gems);
				return;
			}
		}
		// On no match the panel is hidden, but item keeps whatever an earlier lookup stored.
		Debug.LogWarning("Smart item cannot find item for action " + action);
		NGUITools.SetActive(Inner,false);
	}
	
	public void OnPurchaseItem()
	{
		if(item != null)
		{
			if(item.isInAppPurchase)
			{
				// Level and coming-soon flags are checked again at tap time; a failing check only
				// plays the failure sound.
				if(Player.Instance.Level >= item.unlockLevel && !item.comingSoon)
				{
					InAppPurchaseManager.Instance.InitiatePurchase(item);
				}
				else
				{
					Player.Instance.PlayPuchaseFailAudio();	
				}
				
			}
			else
			{
				GameItem newLocalItem = null;
				Player.PurchaseResult purchaseResult = Player.Instance.PurchaseItem(item, out newLocalItem, false);
				Debug.Log("purchaseResult : " + purchaseResult);
				
				// A successful purchase is used at once and the panel closes; results other than
				// the two currency shortfalls are only logged.
				if(purchaseResult == Player.PurchaseResult.Success && newLocalItem != null)
				{
					newLocalItem.UseItem();	
					OnClose();
				}
				else if (purchaseResult == Player.PurchaseResult.FailNotEnoughGold)
				{
					ScreenManager.Instance.ShowPromptIAPOverlay(CurrencyTypes.Gold);
				}
				else if (purchaseResult == Player.PurchaseResult.FailNotEnoughGems)
				{
					ScreenManager.Instance.ShowPromptIAPOverlay(CurrencyTypes.Gems);
				}
			}
		}
	}
	
	public void OnClose()
	{
		NGUITools.SetActive(Inner,false);	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

    void OnDestroy()
    {
        for (int i = 0; i < SmartItemListenersList.Count; i++)
        {
            MessageManager.UnregisterListener(SmartItemListenersList[i]);
        }
    }

	void OnChangedAnimationState()
	{
		// Tired is tested before starving and starving before custom empty, so only the
		// highest-priority need gets an offer.
		if (GameModule.Instance.CurrentCharacter.IsTired)
		{
			DisplayItemForAction(Actions.Potion_WakeUp);
		}
		else if (GameModule.Instance.CurrentCharacter.IsStarving)
		{
			DisplayItemForAction(Actions.Potion_Fill_Up_Food);
		}
		else if (GameModule.Instance.CurrentCharacter.IsCustomEmpty)
		{
			DisplayItemForAction(Actions.Potion_Fill_Up_Custom);
		}
		else
		{
			OnClose();	
		}
	}
}
