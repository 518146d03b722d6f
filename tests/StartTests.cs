/*
 * Checks that a first boot lands on the character screen inside the tutorial, with level 1, 500
 * gold and 20 gems, and with Shrek available but Donkey not.
 */
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void BootReachesTheTutorialOnTheCharacterScreenWithConfigStartValues()
	{
		Boot();
		Assert.Equal(ScreenType.CharacterScreen, ScreenManager.Instance.ActiveScreen._ScreenType);
		Assert.Equal(1, P.Level);
		Assert.Equal(500, P._Gold);
		Assert.Equal(20, P._Gems);
		Assert.True(P.IsCharacterAvailable(CharacterType.Shrek) && !P.IsCharacterAvailable(CharacterType.Donkey));
		Assert.True(TutorialManager.Instance.IsPlayingTutorial);
	}
}
