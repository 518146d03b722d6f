/// <summary>
/// Kind of a tutorial step (tutorial config).
/// </summary>
public enum TutorialStepType
{
	WaitForTime,
	ChangeScreen,
	HideText,
	DisplayText,
	DisplayTextTick,
	DisplayGuideOverlay,
	WaitForPlayerToCompleteAction,
	SetCharacterState,
	DisplayUI,
	AddItem,
	ForceAddItem,
	LevelUp,
	PlayMusic
}
