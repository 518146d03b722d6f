/// <summary>
/// Weather around the character.
/// </summary>
public enum WeatherType
{
	Clear,
	Rain,
	Snow,
	Frost,
	Wind
}
