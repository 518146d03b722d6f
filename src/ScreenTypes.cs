/// <summary>
/// Screen names Player compares with the active screen's type: the hub is the character screen.
/// </summary>
public static class ScreenTypes
{
	public const ScreenType Hub = ScreenType.CharacterScreen;
}
