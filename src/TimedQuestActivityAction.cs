/// <summary>
/// What a timed quest step asks for (quest config).
/// </summary>
public enum TimedQuestActivityAction
{
	None,
	PlayMiniGame,
	Eat,
	Feed,
	Belch,
	Fart,
	Poke,
	Boredom,
	Tickle,
	UseItem
}
