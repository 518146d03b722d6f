/*
 * Holds the character in a scenario action. begin and end set and clear the "ScenarioAction"
 * animator bool. While the current character plays a scenario action, reason stays put. When the
 * action ends, reason goes to sleeping, tired, hungry or idle, in that priority, each branch
 * repeating the same not-playing test.
 */
using UnityEngine;
using Prime31.StateKit;

public class ScenarioActionState : SKMecanimState<ModelEventHandler>
{
	public ScenarioActionState() : base( "ScenarioAction.Loop" )
	{
	}

	public override void reason()
	{
		if( !GameModule.Instance.CurrentCharacter.IsPlayingScenarioAction && GameModule.Instance.CurrentCharacter.IsSleeping )
		{
			_machine.changeState<SleepingState>();
		}
		else if( !GameModule.Instance.CurrentCharacter.IsPlayingScenarioAction && GameModule.Instance.CurrentCharacter.IsTired )
		{
			_machine.changeState<TiredState>();
		}
		else if( !GameModule.Instance.CurrentCharacter.IsPlayingScenarioAction && GameModule.Instance.CurrentCharacter.IsStarving )
		{
			_machine.changeState<HungryState>();
		}
		else if( !GameModule.Instance.CurrentCharacter.IsPlayingScenarioAction )
		{
			_machine.changeState<IdleState>();
		}
	}
	
	public override void update( float deltaTime, AnimatorStateInfo stateInfo )
	{
	}
	
	public override void begin()
	{
		_machine.animator.SetBool( "ScenarioAction", true );
	}
	
	public override void end()
	{
		_machine.animator.SetBool( "ScenarioAction", false );
	}
}
