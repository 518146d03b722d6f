/// <summary>
/// Screen slot of ScreenManager (below 16, one prefab each); the later names are other names for the same screens.
/// </summary>
public enum ScreenType
{
	LoadingScreen = 0,
	CharacterScreen = 1,
	CharacterMiniGameScreen = 2,
	ResultScreen = 3,
	MiniGameScreen = 4,
	StoreScreen = 5,
	DailyRewardScreen = 6,
	BookScreen = 7,
	LevelUpScreen = 8,
	SettingsScreen = 9,
	CustomizationScreen = 10,
	DebugScreen = 11,
	Match3Screen = 12,
	LevelMapScreen = 13,
	CoverScreen = 14,
	DailyPrizeScreen = 15,
	Character = CharacterScreen,
	CurrentCharacterScreen = CharacterScreen,
	MenuScreen = CharacterScreen,
	MatchingGameScreen = CharacterScreen,
	ReferralScreen = CharacterScreen,
	DailyReward = DailyRewardScreen,
	DailyGoldScreen = DailyRewardScreen
}
