/*
 * Animation state that waits for the animator to reach PussGuitar.Finish, then shows the result
 * screen once per entry into the state.
 */
using UnityEngine;
using Prime31.StateKit;

public class PussGuitarState : SKMecanimState<ModelEventHandler>
{
	public bool hasFinished;
	
	public PussGuitarState()
		:base("PussGuitar.Finish")
	{
		
	}
	
	public override void reason()
	{
		
	}
	
	public override void update( float deltaTime , AnimatorStateInfo stateInfo )
	{
		// Compares hashes, so the full layer-qualified state name must match exactly.
		bool isRightState = stateInfo.nameHash == Animator.StringToHash("PussGuitar.Finish");
		if (!hasFinished && isRightState) {
            ScreenManager.Instance.SetScreen(ScreenType.ResultScreen);
            hasFinished = true;
		}
	}
	
	public override void begin()
	{
		// Resetting here lets each new entry into the state trigger the screen change again.
		hasFinished = false;
	}
	
	public override void end()
	{
		
	}
}
