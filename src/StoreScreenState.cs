/*
 * Store screen state holding allowed item ids per vendor type plus a return-to-previous-screen
 * flag; equality requires a StoreScreenState, then defers to the base comparison.
 */
using System;
using System.Collections.Generic;

public class StoreScreenState : ScreenState
{
    public bool returnToPreviousScreen;
    public Dictionary<VendorType, List<int>> itemFilterDict = new Dictionary<VendorType, List<int>>();

	public StoreScreenState(int data)
        : base(data)
	{
        itemFilterDict = new Dictionary<VendorType, List<int>>();
        returnToPreviousScreen = false;
    }

    public void AddItemsToAllowedFiter(VendorType vT, List<int> allowedItems)
    {
        if (itemFilterDict == null)
        {
            itemFilterDict = new Dictionary<VendorType, List<int>>();
        }

        if (!itemFilterDict.ContainsKey(vT))
        {
            itemFilterDict.Add(vT, new List<int>());
        }

        // Repeated calls for one vendor type append to its list, so duplicate ids are kept rather
        // than merged.
        itemFilterDict[vT].AddRange(allowedItems);
    }

    public override bool Equals(ScreenState other)
    {
        if (other == null)
        {
            return false;
        }

        var state = other as StoreScreenState;

        if (state == null)
        {
            return false;
        }

        // Neither the item filters nor the flag are compared here.
        return base.Equals(state);
    }
}
