/*
 * Drives a button bound to one PotionAction that offers the matching potion, showing a Use label
 * when the player owns it or its price and currency when not. IsPotionAvailable runs on enable and
 * on level-up or item-change messages; it first applies gating rules and then calls RefreshPotion
 * to look up the item and update the display. OnPurchaseItem uses an owned potion, or buys one and
 * uses it immediately. It then blocks further taps until EnableAbilityToBuyPotion clears
 * potionJustUsed.
 */
using UnityEngine;

public class SuggestedPotionButton : MonoBehaviour
{
	private BaseItem item;
	public UISprite ItemIcon;
	public UILabel PriceLabel;
	public UILabel UseLabel;
	public UISprite CoinIcon;
	public UISprite GemsIcon;
	public Actions PotionAction;
	private bool potionIsOwned;
	/// <summary>
	/// Set after each use and cleared only by EnableAbilityToBuyPotion; while true, taps do
	/// nothing.
	/// </summary>
	private bool potionJustUsed;
	public bool BlockedForTutorial;
	
	// Use this for initialization
	void Start ()
	{
		MessageManager.RegisterListener(new Listener(MessageID.OnLevelUp,this.gameObject,"IsPotionAvailable"));
		MessageManager.RegisterListener(new Listener(MessageID.GameItemsChanged,this.gameObject,"IsPotionAvailable"));
	}
	
	void OnEnable()
	{
		IsPotionAvailable();
	}
	
	public bool IsPotionAvailable()
	{
		// Each early false return skips RefreshPotion, so labels and icons keep whatever the last
		// refresh set.
		if(BlockedForTutorial)
		{
			return false;	
		}
		
		if (GameModule.Instance == null || GameModule.Instance.CurrentCharacter == null)
		{
			return false;
		}
		
		// A sleeping character is only offered the wake-up potion.
		if (GameModule.Instance.CurrentCharacter.IsSleeping && PotionAction != Actions.Potion_WakeUp)
		{
			return false;
		}
		
		// Wake-up is withheld while energy is strictly above 0.75; at exactly 0.75 the lookup
		// still runs.
		if (PotionAction == Actions.Potion_WakeUp && GameModule.Instance.CurrentCharacter.Energy > 0.75f)
		{
			return false;
		}
		
		return RefreshPotion();
	}
	
	public bool RefreshPotion()
	{
		GameItemDatabase gid = GameModule.Instance.GameItemDatabase;
		foreach(BaseItem baseItem in gid.items)
		{
			// The first item in database order that matches the action, level, coming-soon flag
			// and current character is used.
			if (baseItem.actions.Contains(this.PotionAction) && Player.Instance.Level >= baseItem.unlockLevel && !baseItem.comingSoon && baseItem.usableCharacters.Contains(GameModule.Instance.CurrentCharacter.GetCharacterType()))	
			{
				item = baseItem;
				ItemIcon.atlas = item.iconAtlas;
				ItemIcon.spriteName = item.iconName;
				PriceLabel.text = "" + item.purchaseCost;

				potionIsOwned = Player.Instance.gameItems.IsOwnedItem(baseItem);
				
				// An owned potion hides the price and both currency icons and shows only the Use
				// label.
				if (potionIsOwned==true)
				{
					NGUITools.SetActive(PriceLabel.gameObject,false);
					NGUITools.SetActive(GemsIcon.gameObject,false);
					NGUITools.SetActive(CoinIcon.gameObject,false);
					
					NGUITools.SetActive(UseLabel.gameObject,true);
				}
				else
				{
					NGUITools.SetActive(UseLabel.gameObject,false);

					NGUITools.SetActive(GemsIcon.gameObject,baseItem.purchaseCurrency == CurrencyTypes.Gems);
					NGUITools.SetActive(CoinIcon.gameObject,baseItem.purchaseCurrency != CurrencyTypes.Gems);	
					
					NGUITools.SetActive(PriceLabel.gameObject,true);
				}
				
				return true;
			}
		}
		
		WelteTix.DebugLog.Warning("SuggestedPotionButton cannot find item for action: " + PotionAction.ToString(),WelteTix.DebugType.Game);
		// Ownership is cleared, but item keeps the previous match, so a later purchase tap can
		// still act on it.
		potionIsOwned = false;
		return false;
	}
	
	public bool IsPotionOwned()
	{
		return potionIsOwned;
	}
	
	public void EnableAbilityToBuyPotion()
	{	
		potionJustUsed = false;
	}
	
	public void OnPurchaseItem()
	{
		Debug.Log("Purchase / use potion");
		if(GameModule.Instance.IsInteractionConstrained || potionJustUsed)
		{
			return;
		}
		
		if (potionIsOwned)
		{	
			// Ownership comes from the last refresh, so the instance is looked up again here; if
			// it is missing, nothing is used.
			GameItem itemUsed = Player.Instance.gameItems.GetOwnedItem(item);
			if(itemUsed==null)
			{
				Debug.LogError("potion Is Owned but cannot find it!");
				return;
			}
			
			itemUsed.UseItem();
			// Pops the button to 110% scale and tweens it back to full size over 0.2 s with a
			// bounce.
			transform.localScale = Vector3.one * 1.1f;
			TweenScale tween = TweenScale.Begin(this.gameObject,0.2f,Vector3.one);
			tween.method = UITweener.Method.BounceIn;
			
			potionJustUsed = true;
			
			return;
		} 
		
		
		if(item != null)
		{
			if(item.isInAppPurchase)
			{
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
				
				if(purchaseResult == Player.PurchaseResult.Success && newLocalItem != null)
				{
					newLocalItem.UseItem();
				
					transform.localScale = Vector3.one * 1.1f;
					TweenScale tween = TweenScale.Begin(this.gameObject,0.2f,Vector3.one);
					tween.method = UITweener.Method.BounceIn;
					
					potionJustUsed = true;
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
}
