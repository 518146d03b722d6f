/// <summary>
/// Shops; passed as the store screen's setupData, so NotSet is 0.
/// </summary>
public enum VendorType
{
	NotSet = 0,
	Swamp = 1,
	Bakery = 2,
	Workshop = 3,
	SpellFactory = 4,
	WishShop = 5
}
