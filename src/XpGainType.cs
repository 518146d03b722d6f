/// <summary>
/// Source of gained XP.
/// </summary>
public enum XpGainType
{
	Poke
}
