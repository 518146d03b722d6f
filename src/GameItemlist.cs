/*
 * Keeps one inventory category as a dictionary from a base item's id16 to its GameItemStack. A
 * stack is created on the first add and dropped once its last item is removed. Ownership queries
 * look up the stack by id16 and then search its items. Added items are reparented under this
 * component's transform.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameItemList : MonoBehaviour
{

	/// <summary>
	/// Keyed by BaseItem.id16; GameItems reads this directly for counting, saving and clearing.
	/// </summary>
	public Dictionary<int, GameItemStack> gameItemStacks = new Dictionary<int, GameItemStack>();

	public bool IsOwnedItem(GameItem item)
	{
		GameItemStack gameItemStack = GetItemStack(item.baseItem, false);
		if (gameItemStack == null || gameItemStack.items == null || gameItemStack.items.Count == 0)
		{
			return false;
		}

		// Matches this exact GameItem instance, not merely another item of the same base item.
		return gameItemStack.items.Contains(item);
	}

	public bool IsOwnedItem(BaseItem baseItem)
	{
		GameItemStack gameItemStack = GetItemStack(baseItem, false);
		if (gameItemStack == null || gameItemStack.items == null || gameItemStack.items.Count == 0)
		{
			return false;
		}
		for (int i = 0; i < gameItemStack.items.Count; i++)
		{
			if (gameItemStack.items[i].baseItem.id16 == baseItem.id16)
			{
				return true;
			}
		}
		return false;
	}

	public GameItem GetOwnedItem(BaseItem baseItem)
	{
		GameItemStack gameItemStack = GetItemStack(baseItem, false);
		if (gameItemStack == null || gameItemStack.items == null || gameItemStack.items.Count == 0)
		{
			return null;
		}
		for (int i = 0; i < gameItemStack.items.Count; i++)
		{
			if (gameItemStack.items[i].baseItem.id16 == baseItem.id16)
			{
				return gameItemStack.items[i];
			}
		}
		return null;
	}

	public bool AddItem(GameItem item)
	{
		if (item == null)
		{
			return false;
		}
		// createIfNeeded is true, so a stack always exists here; the stack itself decides whether
		// the add succeeds.
		GameItemStack itemStack = GetItemStack(item.baseItem, true);
		bool result = itemStack.AddItem(item);
		if (result)
		{
			item.transform.parent = base.transform;
		}
		return result;
	}

	public bool RemoveItem(GameItem item)
	{
		GameItemStack gameItemStack = GetItemStack(item.baseItem, false);
		if (gameItemStack == null)
		{
            Debug.Log("No such items exist to be removed remove");
			return false;
		}
		bool flag = gameItemStack.items.Remove(item);
		if (!flag)
		{
			Debug.LogError("Failed to remove game item from stack");
			return false;
		}
		// Empty stacks are dropped, so later lookups with createIfNeeded false return null for
		// that id16.
		if (gameItemStack.items.Count == 0)
		{
			gameItemStacks.Remove(item.baseItem.id16);
		}
		return true;
	}

	GameItemStack GetItemStack(BaseItem baseItem, bool createIfNeeded)
	{
		if (gameItemStacks.ContainsKey(baseItem.id16))
		{
			return gameItemStacks[baseItem.id16];
		}
		if (createIfNeeded)
		{
			GameItemStack gameItemStack = new GameItemStack(baseItem);
			gameItemStacks[baseItem.id16] = gameItemStack;
			return gameItemStack;
		}
		return null;
	}
}
