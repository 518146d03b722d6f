/// <summary>
/// Dialogs of the Match3 screen.
/// </summary>
public enum Match3DialogType
{
	StartGame,
	EndGameLost,
	EndGameWon,
	ContinuePlay,
	None
}
