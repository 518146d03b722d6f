/// <summary>
/// How a quest's gold or XP bonus is given.
/// </summary>
public enum RewardBonusType
{
	UnlockRewardCompletion,
	MiniGameMultiplier,
	GlobalXPModifier
}
