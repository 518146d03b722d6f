/// <summary>
/// Sticker rarity; Num means none chosen yet.
/// </summary>
public enum Rarity
{
	Any,
	Common,
	Rare,
	Epic,
	Num
}
