/*
 * Rain state. begin sets the context's weather to rain, sets RainingBool and clears the
 * immediate-change flag. While the current character reports rain, reason keeps this state. Once
 * rain stops, it goes to sleeping, tired, hungry or idle, in that priority. end clears
 * RainingBool.
 */
using UnityEngine;
using Prime31.StateKit;

public class RainingState : SKMecanimState<ModelEventHandler>
{
	int _rainingParam;
	
    public RainingState() : base( "Raining.Raining" )
    {
		// cache off the hashed string for our animator parameter
		_rainingParam = Animator.StringToHash( "RainingBool" );
    }

    public override void reason()
    {
		// Every branch repeats the not-raining test, so the order alone decides which need wins
		// after rain ends.
		if ( !GameModule.Instance.CurrentCharacter.IsRaining && GameModule.Instance.CurrentCharacter.IsSleeping )
		{
			_machine.changeState<SleepingState>();
		}
		else if ( !GameModule.Instance.CurrentCharacter.IsRaining && GameModule.Instance.CurrentCharacter.IsTired )
		{
			_machine.changeState<TiredState>();
		}
		else if ( !GameModule.Instance.CurrentCharacter.IsRaining && GameModule.Instance.CurrentCharacter.IsStarving )
		{
			_machine.changeState<HungryState>();
		}
		else if (  !GameModule.Instance.CurrentCharacter.IsRaining )
		{
			_machine.changeState<IdleState>();
		}
	}
	
	public override void update( float deltaTime, AnimatorStateInfo stateInfo )
	{
	}
	
	public override void begin()
	{
		_context.SetWeather(WeatherType.Rain);
		_machine.animator.SetBool( _rainingParam, true );
		_context.SetStateImmediatly = false;
	}
	
	public override void end()
	{
		_machine.animator.SetBool( _rainingParam, false );
	}
}
