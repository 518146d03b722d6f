/*
 * Represents one item the player owns: it holds a base item ID, loads the matching BaseItem lazily
 * on first access, and counts the uses left for consumables. UseItem checks the current character
 * against the item, then grants rewards, uses up a charge, and broadcasts messages and metrics.
 * CompareTo orders items for sorting, and SaveData packs the ID and remaining uses into one
 * integer.
 */
using System;
using WelteTix;
using UnityEngine;
using System.Collections.Generic;


public class GameItem : MonoBehaviour, IComparable<GameItem>, IEquatable<GameItem>
{
    /// <summary>
    /// The ToString of a reason is sent as the text parameter of an OnRejectItem message.
    /// </summary>
    public enum RejectGameItemReason
    {
        WrongCharacter,
        ItemNotUsefull,
        ItemNotEquipable,
        DroppedOutsideMouth,
        NotED
    }

    private int baseItemID = -1;
    private BaseItem mBaseItem;

    /// <summary>
    /// Used only by consumables; it is decremented on each successful use and is reset to zero by
    /// SaveData if it is negative.
    /// </summary>
    public int usesRemaining = 0;

    /// <summary>
    /// Copies of the same base item sort by uses left, with more uses first. Other items sort by
    /// purchase cost, with dearer items first. For example, costs 50 and 20 give -1, so the 50 item
    /// goes first. Different items with equal cost compare as 0.
    /// </summary>
    public int CompareTo(GameItem cf)
    {
        if (baseItem.id16 == cf.baseItem.id16)
        {
            if (usesRemaining < cf.usesRemaining)
                return 1;
            if (usesRemaining > cf.usesRemaining)
                return -1;
            return 0;
        }

        if (baseItem.purchaseCost < cf.baseItem.purchaseCost)
            return 1;
        if (baseItem.purchaseCost > cf.baseItem.purchaseCost)
            return -1;
        return 0;
    }

    /// <summary>
    /// Only the base items are compared, so two copies with different usesRemaining are equal here
    /// even though CompareTo tells them apart.
    /// </summary>
    public bool Equals(GameItem other)
    {
        if (other == null) return false;
        return baseItem == other.baseItem;
    }

    public BaseItem baseItem
    {
        get
        {
            // The lookup is repeated on every access until it returns a non-null item.
            if (mBaseItem == null)
            {
                mBaseItem = GameItemDatabase.FindByID(baseItemID);
            }

            return mBaseItem;
        }
    }

    /// <summary>
    /// Returns whether the database knows the ID. Once a base item has loaded, the call logs an
    /// error, keeps the old ID and still returns true.
    /// </summary>
    public bool SetBaseItem(int itemID)
    {
        if (mBaseItem == null)
        {
            baseItemID = itemID;
            return baseItem != null;
        }

        Debug.LogError("Base item already exist, are we trying to change this game item?");
        return true;
    }

    //Use the gameitem, if not consumable, can be used an infinite times
    public bool UseItem()
    {
        DebugLog.Info("GameItem.UseItem()", DebugType.Game);

        var character = GameModule.Instance.CurrentCharacter;

        if (!CanUse(character))
        {
            Debug.Log("Character can't use this item");
            MessageManager.SendToListeners(new Message(gameObject, MessageID.OnRejectItem,
                RejectGameItemReason.WrongCharacter.ToString()));
            return false;
        }

        // A used-up consumable is taken out of the player's list here and the use is refused.
        if (IsConsumable && usesRemaining == 0)
        {
            Debug.LogWarning("Consumable item should have been removed");
            Player.Instance.gameItems.Remove(this);
            MessageManager.SendToListeners(new Message(gameObject, MessageID.OnRejectItem));
            return false;
        }

        if (baseItem.itemType == BaseItem.ItemType.MiniGameObjects
            && character.IsTired)
        {
            MessageManager.SendToListeners(
                new Message(gameObject, MessageID.OnRejectItem, RejectGameItemReason.ItemNotUsefull.ToString()));
            return false;
        }

        if (baseItem.itemType == BaseItem.ItemType.MiniGameObjects
            && character.IsStarving)
        {
            MessageManager.SendToListeners(
                new Message(gameObject, MessageID.OnRejectItem, RejectGameItemReason.ItemNotUsefull.ToString()));
            return false;
        }


        if (baseItem.itemType == BaseItem.ItemType.Food && !(character.IsItemUseful(baseItem)))
        {
            Debug.Log("Item not usefull!");
            MessageManager.SendToListeners(
                new Message(gameObject, MessageID.OnRejectItem, RejectGameItemReason.ItemNotUsefull.ToString()));
            return false;
        }

        baseItem.GivePlayerRewards();
        baseItem.GiveCharacterRewards(character);

        // Rewards are granted before the charge is taken, and the item leaves the inventory when
        // its last charge goes.
        if (IsConsumable)
        {
            if (--usesRemaining == 0)
                Player.Instance.gameItems.Remove(this);
        }

        MessageManager.SendToListeners(new Message(gameObject, MessageID.GameItemsChanged));
        MessageManager.SendToListeners(new Message(gameObject, MessageID.GameItemObjectUsed, baseItem.id16));
        if (baseItem.actions.Count > 0)
        {
            MessageManager.SendToListeners(new Message(gameObject, MessageID.OnConsumeItemDoAction));
        }

        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add("ItemID", baseItem.id16.ToString());
        parameters.Add("ItemType", baseItem.itemType.ToString());
        parameters.Add("ItemDescLocalizationStr", baseItem.nameStrID);
        MetricsManager.Instance.TrackEvent(MetricsManager.TrackingEvent.UseItem, parameters, true);

        if (Player.Instance != null)
        {
            Player.Instance.SetItemAsUsed(baseItem.id16);
        }

        return true;
    }


    public bool IsConsumable
    {
        get { return baseItem.IsConsumable; }
    }

    public bool CanUse(Character character)
    {
        return (baseItem.usableCharacters.Contains(character.GetCharacterType())
                || baseItem.usableCharacters.Contains(CharacterType.AnyCharacter));
    }


    public int SaveData
    {
        get
        {
            if (usesRemaining < 0)
            {
                DebugLog.Warning("Invalid value for uses remaining", DebugType.Game);
                usesRemaining = 0;
            }

            // The ID fills the upper 16 bits and the uses fill the lower 16. For example, ID 3
            // with 2 uses gives 196608 + 2 = 196610. A value of 65536 uses or more carries into
            // the ID bits.
            int result = baseItemID << 16;
            result += usesRemaining;
            return result;
        }

    }
}
