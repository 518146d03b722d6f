/// <summary>
/// Ad placement; Num is the count. GetGems is the gem video shown at the shop.
/// </summary>
public enum AdvertLocation
{
	ShopScreenGem = 0,
	ShopScreenGold = 1,
	CharacterScreenTop = 2,
	CharacterScreenBottom = 3,
	CharacterMinigameFinish = 4,
	MinigameFinish = 5,
	CharacterSleep = 6,
	Num = 7,
	GetGems = ShopScreenGem
}
