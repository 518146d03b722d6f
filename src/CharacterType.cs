/// <summary>
/// Playable characters; saved as int and used by name (bundles, prefs keys).
/// </summary>
public enum CharacterType
{
	Shrek = 0,
	Donkey = 1,
	Puss = 2,
	Fiona = 3,
	Gingy = 4,
	Pinoccio = 5,
	AnyCharacter = 6
}
