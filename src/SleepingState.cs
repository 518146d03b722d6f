/*
 * Sleep state, including room lighting. begin resets the sleeping poke. An immediate change turns
 * the lights off at once and sets only ImmediateSleepBool. A normal change turns the lights off,
 * sets only SleepingBool and plays the sleep music if one is assigned. reason leaves only once the
 * character wakes, preferring tired, hungry, grumpy, then idle.
 */
using UnityEngine;
using Prime31.StateKit;

public class SleepingState : SKMecanimState<ModelEventHandler>
{
	int _sleepingParam;
	int _immediateSleepParam;
	
    public SleepingState() : base( "Sleeping.Sleeping" )
    {
		// cache off the hashed string for our animator parameter
		_sleepingParam = Animator.StringToHash( "SleepingBool" );
		_immediateSleepParam = Animator.StringToHash( "ImmediateSleepBool" );
    }

    public override void reason()
    {
		if ( !GameModule.Instance.CurrentCharacter.IsSleeping && GameModule.Instance.CurrentCharacter.IsTired )
		{
			_machine.changeState<TiredState>();
		}
		else if ( !GameModule.Instance.CurrentCharacter.IsSleeping && GameModule.Instance.CurrentCharacter.IsStarving )
		{
			_machine.changeState<HungryState>();
		}
		else if ( !GameModule.Instance.CurrentCharacter.IsSleeping && GameModule.Instance.CurrentCharacter.IsGrumpy )
		{
			_machine.changeState<TutorialGrumpyState>();
		}
		else if (  !GameModule.Instance.CurrentCharacter.IsSleeping )
		{
			_machine.changeState<IdleState>();
		}
	}
	
	public override void update( float deltaTime, AnimatorStateInfo stateInfo )
	{
	}
	
	public override void begin()
	{
		// The sleeping poke is reset before the lights or animation change, on both paths.
		_context.ResetSleepingPoke();
		
		if (_context.SetStateImmediatly)
		{
			_context.TurnOffLightsImmediatly();		
			
			_machine.animator.SetBool(_sleepingParam, false);
			_machine.animator.SetBool( _immediateSleepParam, true );
		}
		else
		{
			_context.TurnOffLights();
			
			_machine.animator.SetBool(_sleepingParam, true);
			_machine.animator.SetBool( _immediateSleepParam, false );

			if(_context._SleepMusic != null)
			{
				SoundManager.Instance.PlayMusic( _context._SleepMusic, false );
			}

		}
		// The flag is cleared here, so end sees true only if it was set again while this state was
		// active.
		_context.SetStateImmediatly = false;
	}
	
	public override void end()
	{
		// With that flag set, end restores the lights immediately and does not restart the
		// background music. Otherwise it replays the background music and turns the lights on
		// normally.
		if (_context.SetStateImmediatly)
		{
			_context.TurnOnLightsImmediatly();
		}
		else
		{
			ScreenManager.Instance.PlayBackgroundMusic();			
			_context.TurnOnLights();
		}
		
		// Both bools are cleared on every exit, whichever begin path was taken.
		_machine.animator.SetBool(_sleepingParam, false );
		_machine.animator.SetBool( _immediateSleepParam, false );
	}
}
