/*
 * Fills a UITable with one button per non-empty stack of the configured item types, followed by a
 * go-to-vendor button outside tutorials. It rebuilds the table on enable and whenever a
 * GameItemsChanged message arrives. Scroll position is kept in two slots, one for lists holding
 * mini-game objects, spells or potions and one for all others; it is saved on disable and restored
 * on enable. Disabling also clears the table, resets the width tween and narrows the clip region.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemList : MonoBehaviour
{
    public List<BaseItem.ItemType> itemTypes;
	public bool currentCharacterOnly = false;
    
    public UITable itemTable;
    public GameObject gameItemButtonPrefab;
	public GameObject NoItemsButtonPrefab;
	public GameObject NoFoodButtonPrefab;
	
    public TweenWidth tweenWidth;
    public UIPanel scrollViewPanel;
	public GameObject DeselectButton;
	private UIRoot mUIRoot;
	
	public string currentItemName;
	public float currentItemNameAlpha;
    
    private Vector3 lastFoodPos = Vector3.zero;
    private Vector3 lastItemPos = Vector3.zero;
	
	void Start()
	{
        MessageManager.RegisterListener(new Listener(MessageID.GameItemsChanged, gameObject, "GameItemsChanged"));          
	}

    void OnEnable()
    {
        AddItems();
    }

    void OnDisable()
    {
        StoreScrollPosition();

        Clear();
        tweenWidth.ResetToBeginning();
        
        Vector4 baseClip = scrollViewPanel.baseClipRegion;
        // z is the clip region's width; shrinking it to 2 makes the panel start collapsed the next
        // time it opens.
        baseClip.z = 2f;
        scrollViewPanel.baseClipRegion = baseClip;
              
    }
	
    void Clear()
    {
		itemTable.transform.DestroyChildren();
    }
    
    /// <summary>
    /// Rebuilds without restoring the scroll position, so the view stays where the player left it.
    /// </summary>
    public void GameItemsChanged()
    {
        AddItems(false);
    }
	
	public void AddItems(bool restorePosition = true)
	{
        if (itemTypes == null || Player.Instance == null)
            return;
		
        Clear();

		int counter = 0;
		Character character = GameModule.Instance.CurrentCharacter;
        foreach(BaseItem.ItemType itemType in itemTypes)
        {
		    GameItemList gameItemList = Player.Instance.gameItems.GetItemList(itemType);
            Dictionary<int, GameItemStack> gameItemStacks = gameItemList.gameItemStacks;
            foreach(KeyValuePair<int, GameItemStack> kvp in gameItemStacks )
            {
                GameItemStack stack = kvp.Value;
                
                // Empty stacks are logged and skipped, so no button is created for them.
                if (stack.items.Count == 0)
                {
                    // The stack should have been deleted from the player's inventory when the last item was removed
                    Debug.LogError("Empty stack found - this should have been deleted");
                    continue;
                }

				// With currentCharacterOnly, a stack is shown only if its first item can be used
				// by the current character.
				if(currentCharacterOnly && !stack.items[0].CanUse(character))
					continue;

                GameObject gameItemButtonGO = NGUITools.AddChild(itemTable.gameObject, gameItemButtonPrefab);          
                gameItemButtonGO.transform.localPosition = new Vector3(0f,0f,-1f);
                
                GameItemButton gameItemButton = gameItemButtonGO.GetComponent<GameItemButton>();
                
                // they are all the same item type so just grab the first
                GameItem gameItem = stack.items[0];
                
                // set the stack and its count, NOT the gameItem itself
                gameItemButton.SetGameItem(gameItem, stack.NumUses);
				counter++;
            }
            
        }
	
		// The vendor button is left out while a tutorial is playing.
		if(TutorialManager.Instance == null || !TutorialManager.Instance.IsPlayingTutorial)
		AddGoToVendorButtons ();

		itemTable.Reposition();

        if (restorePosition)
            RestoreScrollPosition();
    }

    private void RestoreScrollPosition()
    {
        if (itemTypes == null)
            return;

        // A list containing any of these three types uses the item slot, even when it holds food
        // types as well.
        if (itemTypes.Contains(BaseItem.ItemType.MiniGameObjects) || 
            itemTypes.Contains(BaseItem.ItemType.Spells) || 
            itemTypes.Contains(BaseItem.ItemType.Potions))
        {
            scrollViewPanel.transform.localPosition = lastItemPos;
            // Setting the clip offset to the negated position keeps the visible region over the
            // same content after the panel moves.
            scrollViewPanel.clipOffset = -lastItemPos;
        }
        else
        {
            scrollViewPanel.transform.localPosition = lastFoodPos;            
            scrollViewPanel.clipOffset = -lastFoodPos;            
        }
    }

    public void StoreScrollPosition()
    {
        if (itemTypes == null)
            return;

        if(itemTypes.Contains(BaseItem.ItemType.MiniGameObjects) || 
            itemTypes.Contains(BaseItem.ItemType.Spells) || 
            itemTypes.Contains(BaseItem.ItemType.Potions))
        {
            lastItemPos = scrollViewPanel.transform.localPosition;
        }
        else
        {
            lastFoodPos = scrollViewPanel.transform.localPosition;
        }

    }
    
	private void AddGoToVendorButtons()
	{
		// Defaults to Swamp with the food prefab; a Donkey character switches the vendor to
		// Bakery, and any of the item types overrides both with SpellFactory and the no-items
		// prefab.
		VendorType vendorType = VendorType.Swamp;
		bool isFood = true;
		if(GameModule.Instance != null && GameModule.Instance.CurrentCharacter.GetCharacterType() == CharacterType.Donkey)
		{
			vendorType = VendorType.Bakery;
		}
		if(itemTypes.Contains(BaseItem.ItemType.MiniGameObjects) || 
			itemTypes.Contains(BaseItem.ItemType.Spells) || 
			itemTypes.Contains(BaseItem.ItemType.Potions))
		{
			isFood = false;
			vendorType = VendorType.SpellFactory;
		}		
		
        GameObject gameItemButtonGO = NGUITools.AddChild(itemTable.gameObject, (isFood ? NoFoodButtonPrefab : NoItemsButtonPrefab));          
		NoItemsButton noItemButton = gameItemButtonGO.GetComponent<NoItemsButton>();
		noItemButton.SetStoreVendor(vendorType);
	}
    
    public void DoTween()
    {
        this.tweenWidth.ResetToBeginning();
        this.tweenWidth.PlayForward();
        
        this.tweenWidth.ResetToBeginning();
    }
}
