/// <summary>
/// Optional widget of the status bar.
/// </summary>
public enum StatusBarOptionalWidget
{
	None,
	PlayerLives
}
