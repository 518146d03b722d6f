/*
 * Describes one game item as serializable data: its catalogue fields, localized text, in-app
 * purchase lookups through Unibiller, and the rewards it hands out. Sorting goes through
 * CompareTo, while equality rests only on id16, which list lookups such as
 * GameItemDatabase.FindItemID depend on. The reward methods read global state: GivePlayerRewards
 * credits Player.Instance and takes XP through RewardXP, which asks GameModule's current character
 * whether a food item is useful. The in-app purchase members chain together, so CanPurchase checks
 * isInAppPurchase, then InAppPurchaseItem, then the purchase count.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BaseItem : System.IComparable<BaseItem>, System.IEquatable<BaseItem>
{
	public enum ItemType
	{
		NotSet = 0,
		MiniGameObjects = 1,
		Food = 2,
		Spells = 3,
		Potions = 4,
		UnlocksFeature = 5,
		IAPurchase = 6,
		PurchaseCurrency = 7,
		Background = 8,

		/// <summary>
		/// NumTypes sits one past the last real type, so it can serve as the count of values from
		/// NotSet to Background.
		/// </summary>
		NumTypes = 9,
	}

	/// <summary>
	/// Identifier within the owning database; GameItemDatabase packs it into the low 16 bits of a
	/// 32-bit ID, so it must stay within 0 to 65535 to round-trip.
	/// </summary>
	public int id16;
	public string nameStrID = string.Empty;
	public string descriptionStrID = string.Empty;
	public ItemType itemType = ItemType.NotSet;
	public UIAtlas iconAtlas = null;
	public string iconName = string.Empty;
	public List<CharacterType> usableCharacters = new List<CharacterType>();
	public List<Actions> actions = new List<Actions>();
	public int maxAllowed;
	public Color primaryColour = Color.white;
	public Color secondaryColour = Color.white;
	public string unlockFeature = string.Empty;
	public int purchaseCost = 0;
	public CurrencyTypes purchaseCurrency;
	public int purchaseEarlyCost = 0;
	public CurrencyTypes purchaseEarlyCurrencyType;
	public VendorType vendorType;
	public int unlockLevel = 0;
	public int hideUntilLevel = 0;
	public int rewardXP = 0;
	public int rewardXPBoost = 0;
	public int rewardGold = 0;
	public int rewardGems = 0;
	public int rewardStickers = 0;
	public int rewardEnergy = 0;
	public int rewardFood = 0;
	public int rewardCharacter1 = 0;
	public int onUseCustom1 = 0;
	/// <summary>
	/// A value above zero makes the item consumable and seeds usesRemaining when GameItemFactory
	/// creates a GameItem.
	/// </summary>
	public int numUses = 0;
	/// <summary>
	/// Zero or less lets a GameItemStack grow without a cap.
	/// </summary>
	public int stackLimit = 0;
	public int vendorOrder;
	public bool comingSoon = false;
	public bool consumeOnAquire = false;
	/// <summary>
	/// Deprecated items are left out of every GameItemDatabase query that builds a list, but
	/// FindByID, FindByName and the other single-item lookups still return them.
	/// </summary>
	public bool deprecated = false;
	/// <summary>
	/// A null or empty value marks the item as not being an in-app purchase.
	/// </summary>
	public string inAppPurchaseID;
	public PurchaseAction purchaseAction = null;
	
	/// <summary>
	/// Compares by vendorOrder, then purchaseCost, then unlockLevel, with the smaller value
	/// comparing greater at each step: vendorOrder 1 against 2 returns 1, and with equal
	/// vendorOrder a cost of 50 against 100 also returns 1.
	/// </summary>
	public int CompareTo(BaseItem cf)
	{
		// sorts acending
		if (vendorOrder != cf.vendorOrder)
		{
			if (vendorOrder < cf.vendorOrder)
			{
				return 1;
			}
			else if (vendorOrder > cf.vendorOrder)
			{
				return -1;
			}
		}

		if (purchaseCost != cf.purchaseCost)
		{
			if (purchaseCost < cf.purchaseCost)
			{
				return 1;
			}
			else
			{
				return -1;
			}
		}

		if (unlockLevel < cf.unlockLevel)
		{
			return 1;
		}
		else if (unlockLevel > cf.unlockLevel)
		{
			return -1;
		}

		return 0;
	}

	/// <summary>
	/// Only id16 is compared, so items from different databases that share an id16 are equal;
	/// List.Contains and IndexOf go through this.
	/// </summary>
	public bool Equals(BaseItem other) 
	{
		if (other == null) 
		{
			return false;
		}
		
		return this.id16 == other.id16;
	}

	public string Name
	{
		get { return Localization.Get(nameStrID); }
	}

	/// <summary>
	/// Prefers the key with _ALT appended and falls back to the plain name key when that key
	/// doesn't exist.
	/// </summary>
	public string NameAlt
	{
		get 
		{
			if(Localization.Exists(nameStrID + "_ALT"))
			{
				return Localization.Get(nameStrID + "_ALT"); 
			}
			return Localization.Get(nameStrID); 
		}
	}

	public string Description
	{
		get 
		{
			// Items flagged comingSoon show the shared coming-soon text in place of their own
			// description.
			if(comingSoon)
			{
				return Localization.Get("COMMON_COMING_SOON");
			}

			return Localization.Get(descriptionStrID); 
		}
	}

	public string StatDesc
	{
		get 
		{
			// Joins the non-zero XP, gold, energy and food rewards, adding " + " only once
			// something is already written: rewardXP 10 and rewardFood 3 give 10, the XP word, " +
			// ", 3 and the food word.
			string result = string.Empty;

			if(rewardXP != 0)
				result += (rewardXP + " " + Localization.Get("COMMON_XP"));

			if(rewardGold != 0)
				result += ((string.IsNullOrEmpty(result)? string.Empty : " + ") + rewardGold + " " + Localization.Get("COMMON_GOLD"));

			if(rewardEnergy != 0)
				result += ((string.IsNullOrEmpty(result)? string.Empty : " + ") + rewardEnergy + " " + Localization.Get("COMMON_ENERGY"));

			if(rewardFood != 0)
				result += ((string.IsNullOrEmpty(result)? string.Empty : " + ") + rewardFood+ " " + Localization.Get("COMMON_FOOD"));

			return result; 
		}
	}

	public bool isInAppPurchase
	{
		get
		{
			return !string.IsNullOrEmpty(inAppPurchaseID);
		}
	}

	public PurchasableItem InAppPurchaseItem 
	{
		get
		{
			// Unibiller is queried with the lowercased ID, and null comes back for items that
			// aren't in-app purchases.
			if(isInAppPurchase)
				return Unibiller.GetPurchasableItemById(inAppPurchaseID.ToLower());
			
			return null;
		}
	}

	public int GetPurchaseCount()
	{
		if (isInAppPurchase == true)
		{
			return Unibiller.GetPurchaseCount(this.InAppPurchaseItem);
		}
		// Items that aren't in-app purchases have no purchase count and always report 0.
		Debug.LogWarning("Not impletmented for non IAP");
		return 0;
	}

	public bool CanPurchase()
	{
		if (isInAppPurchase == false)
		{
			WelteTix.DebugLog.Warning("Not impletmented for non IAP", WelteTix.DebugType.IAP);
			return false;
		}
		
		// InAppPurchaseItem is looked up again on each access, so a missing Unibiller entry is
		// caught here before PurchaseType is read.
		if (InAppPurchaseItem == null)
		{
			WelteTix.DebugLog.Warning(Name + "Item is flaged as IAP in the game item data base but no IAP purchase exist in the unibiller database", WelteTix.DebugType.IAP);
			return false;
		}

		// Cannot purchase again if its unique
		if (InAppPurchaseItem.PurchaseType == PurchaseType.NonConsumable && GetPurchaseCount() > 0)
		{
			return false;
		}
		return true;
	}

	public bool IsConsumable
	{
		get { return numUses > 0; }
	}

	public bool Locked
	{
		// Recomputed from Player.Instance.Level on each read; the setter stores nothing, so
		// assigning has no effect.
		get { return unlockLevel > Player.Instance.Level; }
		set {;}
	}

	public bool GiftItemOnUnlock
	{
		get
		{	
			// Gifting applies only to items that are free, not of the IAPurchase type, not
			// consumable and not deprecated; GameItemDatabase.GetGiftedOnUnlockItems filters with
			// this.
			return 	itemType != ItemType.IAPurchase &&
					purchaseCost == 0 &&
					 !IsConsumable &&
					 !deprecated;
		}
	}
	
	public int RewardXP
	{
		// Gets affected by global bonus, plus if the character can digest items
		get 
		{ 
			// For food items a current character must be set, since it is dereferenced below;
			// other item types never touch it.
			Character currentChar = GameModule.Instance.CurrentCharacter;

			// Obviously you cant gain XP from eating something you cant digest
			if(itemType == BaseItem.ItemType.Food)
			{
				if(!currentChar.IsItemUseful(this))
				{
					return 0;
				}
			}
			return rewardXP; 
		}
	}

	/// <summary>
	/// Rewards from the current item the current active player
	/// </summary>
	public void GivePlayerRewards()
	{
		// XP goes through RewardXP so food the character can't digest gives none, while the boost,
		// gold, gems and stickers use the raw fields.
		Player.Instance.AddXP(RewardXP, 1);
		Player.Instance.AddXPBoost(rewardXPBoost);
		Player.Instance.AddGold(rewardGold, 1);
		Player.Instance.AddGems(rewardGems);
		Player.Instance.AddRandomStickers(rewardStickers);
	}

	/// <summary>
	/// Rewards from the current item a character
	/// </summary>
	public void GiveCharacterRewards(Character character)
	{
		// Mini-game objects skip energy and food but still grant rewardCharacter1.
		if(itemType != ItemType.MiniGameObjects)
		{
			character.AddEnergy(rewardEnergy);
			character.AddFood(rewardFood);
		}
		character.AddCustom1(rewardCharacter1);
	}
}
