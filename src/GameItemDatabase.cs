/*
 * Holds a list of BaseItems under one databaseID and offers static lookups across every active
 * database in the scene. The static list is gathered once with FindObjectsOfType and reused until
 * any database is enabled or disabled, which marks it dirty. Items are addressed by a 32-bit ID
 * whose upper bits hold databaseID and lower 16 bits hold id16; FindItemID builds it and FindByID
 * splits it. The list-building queries skip deprecated items and each returns a fresh list.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("PocketShrek/Game Item Database")]
[ExecuteInEditMode]
public class GameItemDatabase : MonoBehaviour
{
	public int databaseID;
	public List<BaseItem> items = new List<BaseItem>();

	// Caching the global list. No need to make multiple expensive global searches.
	static bool mIsDirty = true;
	/// <summary>
	/// Shared by every database instance and filled on the first read of list.
	/// </summary>
	static GameItemDatabase[] mList;

	// Returns the global list of all databases
	public static GameItemDatabase[] list
	{
		get
		{
			if (mIsDirty)
			{	
				mIsDirty = false;
				// FindObjectsOfType returns only active objects, so a disabled database drops out
				// of every static lookup.
				mList = FindObjectsOfType(typeof(GameItemDatabase)) as GameItemDatabase[];
			}
			return mList;
		}
	}

	void OnEnable() { mIsDirty = true; }
	void OnDisable() { mIsDirty = true; }

	/// <summary>
	/// Linear scan returning the first item with this id16, or null.
	/// </summary>
	public BaseItem GetItem(int id16)
	{
		for (int i = 0, imax = items.Count; i < imax; ++i)
		{
			BaseItem item = items[i];
			if (item.id16 == id16) 
				return item;
		}

		return null;
	}

	public static int GetDatabaseItemCount(int dbID)
	{
		for (int i = 0, imax = list.Length; i < imax; ++i)
		{
			GameItemDatabase db= list[i];
			if (db.databaseID == dbID)
			{
				return db.items.Count;
			}
		}
		// -1 means no active database has that ID, which keeps it apart from an empty database's
		// 0.
		return -1;
	}

	static GameItemDatabase GetDatabase(int dbID)
	{
		for (int i = 0, imax = list.Length; i < imax; ++i)
		{
			GameItemDatabase db = list[i];
			if (db.databaseID == dbID) 
				return db;
		}
		return null;
	}

	public static BaseItem FindByID(int id32)
	{
		// Example: id32 131077 splits into databaseID 2 (131077 >> 16) and id16 5 (131077 &
		// 0xFFFF).
		GameItemDatabase db = GetDatabase(id32 >> 16);
		return (db != null) ? db.GetItem(id32 & 0xFFFF) : null;
	}
	
	public static BaseItem FindByName(string exact)
	{
		for (int d = 0, dmax = list.Length; d < dmax; ++d)
		{
			GameItemDatabase db = list[d];

			for (int i = 0, imax = db.items.Count; i < imax; ++i)
			{
				BaseItem item = db.items[i];
				// Compares the localized Name, so whether an item matches depends on the current
				// language.
				if (item.Name == exact) return item;
			}
		}
		return null;
	}

	/// <summary>
	/// Find the string label for an item with an appropriate id
	/// </summary>
	public static int FindItemID(BaseItem item)
	{
		for (int d = 0, dmax = list.Length; d < dmax; ++d)
		{
			GameItemDatabase db = list[d];
			
			// Contains uses BaseItem.Equals, which looks only at id16, so the first database
			// holding any item with that id16 is the one used.
			if (db.items.Contains(item))
			{
				// databaseID 2 and id16 5 give (2 << 16) | 5 = 131077.
				return ((db.databaseID << 16) | item.id16);
			}
		}
		return -1;
	}	
	
	/// <summary>
	/// Find the string label for an item with an appropriate in app purchase id
	/// </summary>
	public static BaseItem FindItemByInAppPurchaseID(string inAppPurchaseID)
	{
		// Only the argument is lowercased, so a stored inAppPurchaseID matches only if it is
		// already lowercase.
		string lowerCaseID = inAppPurchaseID.ToLowerInvariant();
		
		for (int d = 0, dmax = list.Length; d < dmax; ++d)
		{
			GameItemDatabase db = list[d];

			foreach(BaseItem item in db.items)
			{
				if(item.isInAppPurchase && item.inAppPurchaseID == lowerCaseID)
				{
					return item;
				}
			}
		}
		return null;
	}


	public static List<BaseItem> FindNewItemsForLevel(int level)
	{
		List<BaseItem> items = new List<BaseItem>();
		for (int d = 0, dmax = list.Length; d < dmax; ++d)
		{
			GameItemDatabase db = list[d];
			
			for (int i = 0; i < db.items.Count; i++)
			{
				BaseItem item = db.items[i];

				// Exact level match only; items unlocked at earlier levels are not included.
				if(item.unlockLevel == level && !item.deprecated)
				{
					items.Add(item);
				}
			}
		}

		return items;
	}

	// item satify the requested type
	public static List<BaseItem> GetItemsByType(BaseItem.ItemType itemType)
	{
		List<BaseItem> items = new List<BaseItem>();
		foreach(GameItemDatabase db in list)
		{	
			foreach (BaseItem item in db.items)
			{
				if(item.itemType == itemType && !item.deprecated)
				{
					items.Add(item);
				}
			}
		}

		return items;
	}

	// item satify the requested vendor type
	public static List<BaseItem> GetItemsByVendor(VendorType vendorType)
	{
		List<BaseItem> items = new List<BaseItem>();
		foreach(GameItemDatabase db in list)
		{	
			foreach (BaseItem item in db.items)
			{
				if(item.vendorType == vendorType && !item.deprecated)
				{
					items.Add(item);
				}
			}
		}
		
		return items;
	}

	public static List<BaseItem> GetGiftedOnUnlockItems(int uptoLevel)
	{
		List<BaseItem> items = new List<BaseItem>();
		foreach(GameItemDatabase db in list)
		{	
			foreach (BaseItem item in db.items)
			{
				// Takes every gift item whose unlock level is at or below uptoLevel, not just
				// those of that one level.
				if(item.GiftItemOnUnlock && item.unlockLevel <= uptoLevel && !item.deprecated)
				{
					items.Add(item);
				}
			}
		}
		return items;
	}
}
