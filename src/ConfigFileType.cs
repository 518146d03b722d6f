/// <summary>
/// Which CSV a config component reads; each names its file in Resources/Config.
/// </summary>
public enum ConfigFileType
{
	PlayerConfig = 0,
	LevelXPTable = 1,
	StoryBookData = 2,
	TutorialConfig = 3,
	ScheduledTaskConfig = 4,
	TimedQuestActivityConfig = 5,
	DailyRewards = 6,
	MagicMirrorLevelData = 7,
	CharacterDataConfig = 8
}
