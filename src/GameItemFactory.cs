/*
 * Creates GameItem objects as children of a given parent, either from an ID or from a packed value
 * whose upper 16 bits give the ID and lower 16 bits give the remaining uses. The factory object
 * persists across scene loads.
 */
using UnityEngine;

public class GameItemFactory : Singleton<GameItemFactory>
{
	public static GameItemFactory Instance 
	{
		get
		{
			return mInstance;
		}
		set
		{
			mInstance = value;
		}
	}
	
	void Awake()
	{
		DontDestroyOnLoad(transform.gameObject);
	}

	public GameItem CreateNewGameItem(GameObject parent, int gameItemID)
	{
		GameObject gameItemGO  = NGUITools.AddChild(parent);
		
		if(gameItemGO == null)
		{
			Debug.LogError("Failed to instantiate game item");
			return null;
		}
		
		GameItem gameItem = gameItemGO.AddComponent<GameItem>();

		if(gameItem == null)
		{
			Debug.LogWarning("Failed to add GameItem component to gameObject");
			return gameItem;
		}

		// Delegate to base item based on id
		if(gameItem.SetBaseItem(gameItemID))
		{
			// Reset the number of uses initially
			gameItem.usesRemaining = gameItem.baseItem.numUses;	
			// Names the object from the item type and localized name, such as Food_ followed by
			// the item's name.
			gameItemGO.transform.name = gameItem.baseItem.itemType.ToString() + "_" + gameItem.baseItem.Name;
		}
		else
		{
			// On an unresolved ID the GameItem is still returned, with no uses or name set.
			Debug.LogError("Can't resolve the ID of " + gameItemID);
		}
		
		return gameItem;
	}

	public GameItem CreateItem(GameObject parent, int data)
	{
		if (data <= 0)
			return null;

		// Example: data 196613 is (3 << 16) | 5, giving upperBits 3, fullUses 196608 and
		// usesRemaining 5, which replaces the numUses set during creation.
		int totalUses = data;
		int upperBits = (totalUses >> 16); 

		// drop last significant digits
		int fullUses = upperBits << 16;

		GameItem gi = CreateNewGameItem( parent, upperBits );

		// Upper bits contain ID
		gi.usesRemaining = (totalUses - fullUses);

		return gi;
	}
}
