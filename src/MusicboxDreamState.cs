/*
 * Runs while the animator plays the music box sequence. Once the animator reports the "Music Box
 * Game.Finish" state, update switches to the result screen, once per entry, with begin resetting
 * the guard. reason never changes state, so leaving this state depends on other code.
 */
using UnityEngine;
using Prime31.StateKit;

public class MusicboxDreamState : SKMecanimState<ModelEventHandler>
{
	bool hasFinished = false;
	
    public MusicboxDreamState() : base( "Music Box Game.Finish" )
    {
    }

    public override void reason()
    {
	}
	
	public override void update( float deltaTime, AnimatorStateInfo stateInfo )
	{
		if( hasFinished == false && stateInfo.nameHash == Animator.StringToHash( "Music Box Game.Finish" ) )
		{
			ScreenManager.Instance.SetScreen(ScreenType.ResultScreen);
			hasFinished = true;
		}
	}
	
	public override void begin()
	{
		hasFinished = false;
	}
	
	public override void end()
	{
	}
}
