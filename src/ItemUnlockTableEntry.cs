using UnityEngine;

/// <summary>
/// Row in the level reward table: an item unlocked at the level, or a gift with its count.
/// </summary>
public class ItemUnlockTableEntry : MonoBehaviour
{
	public UISprite itemIcon;
	public UILabel itemName;
	public GameObject giftIcon;
	public UILabel countLabel;

	public void SetItem(BaseItem item, bool isGift, int count)
	{
		itemIcon.atlas = item.iconAtlas;
		itemIcon.spriteName = item.iconName;
		itemName.text = item.Name;

		NGUITools.SetActive(giftIcon, isGift);
		NGUITools.SetActive(countLabel.gameObject, isGift);
		countLabel.text = "x" + count;
	}
}
