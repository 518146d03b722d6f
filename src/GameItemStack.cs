/*
 * Groups GameItems that share one base item's id16, up to that item's stackLimit, and totals their
 * remaining uses.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameItemStack
{
	public List <GameItem> items = new List<GameItem>();
	private int id16;
	
	public GameItemStack(BaseItem baseItem)
	{
		this.id16 = baseItem.id16;
	}

	public int NumUses
	{
		get
		{
			int total = 0;
			foreach(GameItem item in items)
			{
				total += item.usesRemaining;
			}
			return total;
		}
	}

	public bool AddItem(GameItem item)
	{
		if(item.baseItem.id16 != this.id16)
		{
			return false;
		}

		// A stackLimit of zero or less means no cap; with a limit of 3, a fourth item is refused.
		if(item.baseItem.stackLimit <= 0 || items.Count < item.baseItem.stackLimit)
		{
			items.Add(item);
			return true;
		}
		return false;
	}

}
