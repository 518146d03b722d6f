/// <summary>
/// Where the Serialiser keeps the save: local PlayerPrefs or the Parse user.
/// </summary>
public enum Mode
{
	LocalPlayerPrefs = 0,
	Parse = 1
}
