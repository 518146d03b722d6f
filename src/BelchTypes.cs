/// <summary>
/// Belch sizes; values below 4 are an actual belch.
/// </summary>
public enum BelchTypes
{
	BelchVeryLarge = 0,
	BelchLarge = 1,
	BelchMedium = 2,
	BelchSmall = 3,
	BelchesRunOut = 4,
	BelchAnyType = 5
}
