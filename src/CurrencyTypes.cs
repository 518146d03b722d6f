/// <summary>
/// Currencies an item can cost or give.
/// </summary>
public enum CurrencyTypes
{
	Gold = 0,
	Gems = 1
}
