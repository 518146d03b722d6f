/// <summary>
/// Room backgrounds; Resources/Backgrounds/<name>. Any matches every background.
/// </summary>
public enum Backgrounds
{
	Default = 0,
	FarFarAway = 1,
	Any = 2
}
