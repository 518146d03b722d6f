/// <summary>
/// Fart sizes; values below 4 are an actual fart.
/// </summary>
public enum FartTypes
{
	FartVeryLarge = 0,
	FartLarge = 1,
	FartMedium = 2,
	FartSmall = 3,
	FartRunOut = 4,
	FartAnyType = 5
}
