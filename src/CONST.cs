public static class CONST
{
	public static class ITEMTYPE
	{
		// An item with no type gives no mini-game reward.
		public const BaseItem.ItemType NO_REWARD = BaseItem.ItemType.NotSet;
	}
}
