/*
 * Wind state. begin sets the context's weather to wind, sets WindyBool and clears the
 * immediate-change flag. While the current character reports wind, reason keeps this state. Once
 * wind stops, it goes to sleeping, tired, hungry or idle, in that priority. end clears WindyBool.
 */
using UnityEngine;
using Prime31.StateKit;

public class WindyState : SKMecanimState<ModelEventHandler>
{
	int _windyParam;
	
    public WindyState() : base( "Windy.Windy" )
    {
		// cache off the hashed string for our animator parameter
		_windyParam = Animator.StringToHash( "WindyBool" );
    }

    public override void reason()
    {
		// Every branch repeats the not-windy test, so the order alone decides which need wins
		// after wind ends.
		if ( !GameModule.Instance.CurrentCharacter.IsWindy && GameModule.Instance.CurrentCharacter.IsSleeping )
		{
			_machine.changeState<SleepingState>();
		}
		else if ( !GameModule.Instance.CurrentCharacter.IsWindy && GameModule.Instance.CurrentCharacter.IsTired )
		{
			_machine.changeState<TiredState>();
		}
		else if ( !GameModule.Instance.CurrentCharacter.IsWindy && GameModule.Instance.CurrentCharacter.IsStarving )
		{
			_machine.changeState<HungryState>();
		}
		else if (  !GameModule.Instance.CurrentCharacter.IsWindy )
		{
			_machine.changeState<IdleState>();
		}
	}
	
	public override void update( float deltaTime, AnimatorStateInfo stateInfo )
	{
	}
	
	public override void begin()
	{
		_context.SetWeather(WeatherType.Wind);
		_machine.animator.SetBool( _windyParam, true );
		_context.SetStateImmediatly = false;
	}
	
	public override void end()
	{
		_machine.animator.SetBool( _windyParam, false );
	}
}
