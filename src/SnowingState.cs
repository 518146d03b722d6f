/*
 * Snow state. begin sets the context's weather to snow, sets SnowingBool and clears the
 * immediate-change flag. While the current character reports snow, reason keeps this state. Once
 * snow stops, it goes to sleeping, tired, hungry or idle, in that priority. end clears
 * SnowingBool.
 */
using UnityEngine;
using Prime31.StateKit;

public class SnowingState : SKMecanimState<ModelEventHandler>
{
	int _snowingParam;
	
    public SnowingState() : base( "Snowing.Snowing" )
    {
		// cache off the hashed string for our animator parameter
		_snowingParam = Animator.StringToHash( "SnowingBool" );
    }

    public override void reason()
    {
		// Every branch repeats the not-snowing test, so the order alone decides which need wins
		// after snow ends.
		if ( !GameModule.Instance.CurrentCharacter.IsSnowing && GameModule.Instance.CurrentCharacter.IsSleeping )
		{
			_machine.changeState<SleepingState>();
		}
		else if ( !GameModule.Instance.CurrentCharacter.IsSnowing && GameModule.Instance.CurrentCharacter.IsTired )
		{
			_machine.changeState<TiredState>();
		}
		else if ( !GameModule.Instance.CurrentCharacter.IsSnowing && GameModule.Instance.CurrentCharacter.IsStarving )
		{
			_machine.changeState<HungryState>();
		}
		else if (  !GameModule.Instance.CurrentCharacter.IsSnowing )
		{
			_machine.changeState<IdleState>();
		}
	}
	
	public override void update( float deltaTime, AnimatorStateInfo stateInfo )
	{
	}
	
	public override void begin()
	{
		_context.SetWeather(WeatherType.Snow);
		_machine.animator.SetBool( _snowingParam, true );
		_context.SetStateImmediatly = false;
	}
	
	public override void end()
	{
		_machine.animator.SetBool( _snowingParam, false );
	}
}
