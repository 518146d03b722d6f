/// <summary>
/// Kind of timed quest; story quests come in order and never repeat.
/// </summary>
public enum QuestType
{
	Timed,
	Story
}
