/*
 * Holds the player's items split into one GameItemList per BaseItem.ItemType, each on its own
 * child GameObject, and routes queries and changes to the list for the item's type. Adds and
 * removals broadcast a GameItemsChanged message to listeners. For saving, PreSave flattens owned
 * items into one int each, and Save and Load move that int list through the serialiser. PostLoad
 * then rebuilds items from it, gifts level-unlock items the player lacks and removes deprecated
 * ones.
 */
using System.Collections.Generic;
using UnityEngine;
using WelteTix;

/// <summary>
/// Holds the users current items (stickers, badges, etc), game items can be added and removed here.
/// </summary>
public class GameItems : MonoBehaviour, SaveGameEntity
{
    Message GameItemsChanged;

    private List<GameItemList> gameItemLists = new List<GameItemList>();
    /// <summary>
    /// Flat list of each item's SaveData int, filled by PreSave or Load and consumed by Save or
    /// PostLoad.
    /// </summary>
    private List<int> saveDatas = new List<int>();

    private string SaveDataIdentifier = "GameItemSaveData";

    void Awake()
    {
        // Index i equals the ItemType cast to int, which GetItemList relies on; each child is
        // named after its type.
        for (int i = 0; i < (int)BaseItem.ItemType.NumTypes; i++)
        {
            var newChild = NGUITools.AddChild(gameObject);
            var newGameList = newChild.AddComponent<GameItemList>();
            newChild.transform.name = ((BaseItem.ItemType)i).ToString();
            gameItemLists.Add(newGameList);
        }

        GameItemsChanged = new Message(gameObject, MessageID.GameItemsChanged);
    }

    public bool IsOwnedItem(GameItem gameItem)
    {
        // Searches every list rather than only the one for the item's type.
        for (int i = 0; i < gameItemLists.Count; i++)
        {
            if (gameItemLists[i].IsOwnedItem(gameItem))
            {
                return true;
            }
        }
        return false;
    }

    public bool IsOwnedItem(BaseItem baseItem)
    {
        var gameItemList = GetItemList(baseItem.itemType);
        if (gameItemList == null)
        {
            return false;
        }
        return gameItemList.IsOwnedItem(baseItem);
    }

    public GameItem GetOwnedItem(BaseItem baseItem)
    {
        var gameItemList = GetItemList(baseItem.itemType);
        if (gameItemList == null)
        {
            return null;
        }
        return gameItemList.GetOwnedItem(baseItem);
    }

    public bool AddItem(GameItem item)
    {
        var itemList = GetItemList(item.baseItem.itemType);
        bool success = itemList.AddItem(item);
        MessageManager.SendToListeners(GameItemsChanged);
        return success;
    }

    /// <summary>
    /// remove a game item from the user inventory
    /// </summary>
    public bool Remove(GameItem item)
    {
        // Detached before removal, and the GameObject is destroyed whether or not the list removal
        // succeeded.
        item.transform.parent = null;
        var itemList = GetItemList(item.baseItem.itemType);
        bool success = itemList.RemoveItem(item);
        GameObject.Destroy(item.gameObject);

        MessageManager.SendToListeners(GameItemsChanged);
        return success;
    }

    public int GetNumberOfItemsOwned(GameItem item)
    {
        return GetNumberOfItemsOwned(item.baseItem);
    }

	public int GetNumberOfItemsOwned(BaseItem baseItem)
	{
		var itemList = GetItemList(baseItem.itemType);
		
		// Only the stack keyed by this base item's id16 counts; an empty stack gives 0 rather than
		// its NumUses.
		foreach(KeyValuePair<int, GameItemStack> entry in itemList.gameItemStacks)
		{
			GameItemStack stack = entry.Value;
			
			if (stack.items.Count == 0 || entry.Key != baseItem.id16)
				continue;

			return stack.NumUses;
		}
		
		return 0;
	}

	public GameItemList GetItemList(BaseItem.ItemType itemType)
	{
		// No bounds check: a type outside 0..NumTypes-1 makes the list indexer throw.
		return gameItemLists[(int)itemType];
	}

    // --- --- --- SAVING RELATED --- --- --- //
    public void PreSave()
    {
        // Cleared first so repeated saves don't accumulate; Save writes whatever is left here, so
        // PreSave must run before Save to capture current items.
        saveDatas.Clear();
        foreach (var itemList in gameItemLists)
        {
            foreach (var itemStack in itemList.gameItemStacks)
            {
                var stack = itemStack.Value;
                foreach (var item in stack.items)
                {
                    saveDatas.Add(item.SaveData);
                }
            }
        }
    }

    public void InitDefault()
    {
        saveDatas.Clear();
    }

    public void Save(Serialiser serialiser)
    {
        serialiser.SetIntArray(SaveDataIdentifier, saveDatas.ToArray());
    }

    public void Load(Serialiser serialiser)
    {
        saveDatas.Clear();
        int[] loadedData;
        serialiser.GetIntArray(SaveDataIdentifier, out loadedData);
        if (loadedData != null)
        {
            saveDatas.AddRange(loadedData);
        }
    }

    public void PostLoad()
    {
        // Destroys current items before recreating, so loading replaces rather than merges; each
        // AddItem below also sends a change message.
        Clear();

        foreach (int saveData in saveDatas)
        {
            var item = GameItemFactory.Instance.CreateItem(null, saveData);
            AddItem(item);
        }

        ValidateDatabaseItems();
    }

    void ValidateDatabaseItems()
    {
        // Items gifted on unlock up to the player's level are added back if missing, then
        // deprecated items are stripped.
        var gifted = GameItemDatabase.GetGiftedOnUnlockItems(Player.Instance.Level);
        foreach (var item in gifted)
        {
            if (!Player.Instance.HasItem(item))
            {
                WelteTix.DebugLog.Warning("Data integrity - gifting player item: " + item.Name, WelteTix.DebugType.Game);
                Player.Instance.AddItem(item.id16);
            }
        }
        RemoveDeprecatedItems();
    }

    public void RemoveDeprecatedItems()
    {
        // Items are collected first because Remove edits the stacks and dictionaries, and changing
        // a collection while enumerating it throws.
        var itemsToRemove = new List<GameItem>();

        foreach(var list in gameItemLists)
        {
            foreach(var kvp in list.gameItemStacks)
            {
                var stack = kvp;
                foreach(var item in stack.Value.items)
                {
                    if(item.baseItem.deprecated)
                    {
                        itemsToRemove.Add(item);
                    }
                }
                
            }
        }

        foreach(var item in itemsToRemove)
        {
            WelteTix.DebugLog.Warning("Removing deprecated item from the users inventory: " + item.baseItem.Name, WelteTix.DebugType.Game);
            Remove(item);

        }
    }

    public void Clear()
    {
        var cacheItems = new List<GameItem>();
        foreach (var itemList in gameItemLists)
        {
            foreach (var itemStack in itemList.gameItemStacks)
            {
                var stack = itemStack.Value;
                cacheItems.AddRange(stack.items);
                stack.items.Clear();
            }
            itemList.gameItemStacks.Clear();
        }
        // Destruction happens after all stacks are emptied, so no list still refers to the items
        // being destroyed.
        while(cacheItems.Count > 0)
        {
            var item = cacheItems[0];
            cacheItems.RemoveAt(0);
            GameObject.Destroy(item.gameObject);
        }
    }
}
