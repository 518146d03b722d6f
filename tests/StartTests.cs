using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void BootReachesTheTutorialOnTheCharacterScreenWithConfigStartValues()
	{
		Boot();
		Assert.Equal(ScreenType.CharacterScreen, ScreenManager.Instance.ActiveScreen._ScreenType);
		Assert.Equal(1, Player.Instance.Level);
		Assert.Equal(500, Player.Instance._Gold);
		Assert.Equal(20, Player.Instance._Gems);
		Assert.True(TutorialManager.Instance.IsPlayingTutorial);
	}
}
