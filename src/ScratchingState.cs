using UnityEngine;
using Prime31.StateKit;

/// <summary>
/// Waits for the animator to report "Scratch.Finish", then shows the result screen once per entry.
/// begin resets the guard. reason never leaves this state.
/// </summary>
public class ScratchingState : SKMecanimState<ModelEventHandler>
{
	bool hasFinished = false;
	
    public ScratchingState() : base( "Scratch.Finish" )
    {
    }

    public override void reason()
    {
	}
	
	public override void update( float deltaTime, AnimatorStateInfo stateInfo )
	{
		if( hasFinished == false && stateInfo.nameHash == Animator.StringToHash( "Scratch.Finish" ) )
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
