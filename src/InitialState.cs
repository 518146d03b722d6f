/*
 * Do-nothing state: all four hooks are empty, so the machine stays here until something outside
 * changes the state.
 */
using UnityEngine;
using Prime31.StateKit;

public class InitialState : SKMecanimState<ModelEventHandler>
{
	public InitialState() : base( "Nothing.Really" )
	{
	}

	public override void reason() {}
	public override void update(float deltaTime, AnimatorStateInfo stateInfo ){}
	public override void begin (){}
	public override void end (){}
}
