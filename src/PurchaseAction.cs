/// <summary>
/// What buying an item does instead of a normal purchase: an item's purchaseAction is null, or one
/// of these two values.
/// </summary>
public class PurchaseAction
{
	public static readonly PurchaseAction PlayGemRewardVideo = new PurchaseAction();
	public static readonly PurchaseAction PlayGoldRewardVideo = new PurchaseAction();

	private PurchaseAction()
	{
	}
}
