/// <summary>
/// Character state a tutorial step sets (tutorial config).
/// </summary>
public enum TutorialCharacterState
{
	Idle,
	Grumpy,
	Hungry,
	Sleeping,
	Tired,
	StopTickling,
	ExitTutorial,
	PlaySoundBite0Animation,
	PlaySoundBite1Animation,
	PlaySoundBite4Animation
}
