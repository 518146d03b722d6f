/// <summary>
/// What buying an item does instead of a normal purchase: an item's purchaseAction is null, or one
/// of these two values. Serialized with the item, so a copied item still compares equal by id.
/// </summary>
[System.Serializable]
public class PurchaseAction
{
	public static readonly PurchaseAction PlayGemRewardVideo = new PurchaseAction(1);
	public static readonly PurchaseAction PlayGoldRewardVideo = new PurchaseAction(2);

	[UnityEngine.SerializeField]
	private int id;

	private PurchaseAction(int id)
	{
		this.id = id;
	}

	public static bool operator ==(PurchaseAction a, PurchaseAction b)
	{
		return ReferenceEquals(a, b) || (!ReferenceEquals(a, null) && !ReferenceEquals(b, null) && a.id == b.id);
	}

	public static bool operator !=(PurchaseAction a, PurchaseAction b)
	{
		return !(a == b);
	}

	public override bool Equals(object obj)
	{
		return this == obj as PurchaseAction;
	}

	public override int GetHashCode()
	{
		return id;
	}
}
