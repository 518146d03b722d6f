/*
 * Animator-driven state for the hungry animation. begin sets one of two animator bools, chosen by
 * the context's immediate-change flag, then clears that flag and broadcasts OnEnterHungryState.
 * end clears both bools. Each reason call moves to the first state whose condition holds, checked
 * in a fixed priority order. The character stays hungry while it is still starving and no other
 * condition applies.
 */
using UnityEngine;
using Prime31.StateKit;

public class HungryState : SKMecanimState<ModelEventHandler>
{
	int _hungryParam;
	int _immediateHungryParam;
	
    public HungryState() : base( "Hungry.HungryLoop" )
    {
		// cache off the hashed string for our animator parameter
		_hungryParam = Animator.StringToHash( "HungryBool" );
		// Both parameter hashes are computed once here, so begin and end can pass ints to the
		// animator instead of strings.
		_immediateHungryParam = Animator.StringToHash( "ImmediateHungryBool" );
    }
	
	public override void reason()
	{
		// The order of the checks is the priority: the first true condition wins, so sleeping
		// beats every activity, weather and interaction. The frog balloon branch is only tested
		// while the character is still starving, because the branch before it takes every
		// non-starving case.
		if (GameModule.Instance.CurrentCharacter.IsSleeping)
		{
			_machine.changeState<SleepingState>();
		}
		else if(_context.character.IsPlayingMusicbox)
		{
			_machine.changeState<MusicboxState>();
		}
		else if(_context.character.IsPlayingGetFit)
		{
			_machine.changeState<GetFitState>();
		}
		else if (_context.character.IsFlying)
		{
			_machine.changeState<FlyingState>();
		}
		else if ( _context.character.IsEating )
		{
			_machine.changeState<FeedingState>();
		}
		else if (GameModule.Instance.CurrentCharacter.IsSnowing)
		{
			_machine.changeState<SnowingState>();
		}
		else if (GameModule.Instance.CurrentCharacter.IsSnowing)
		{
			_machine.changeState<SnowingState>();
		}
		else if (GameModule.Instance.CurrentCharacter.IsFrosty)
		{
			_machine.changeState<FrostyState>();
		}
		else if (GameModule.Instance.CurrentCharacter.IsRaining)
		{
			_machine.changeState<RainingState>();
		}
		else if (GameModule.Instance.CurrentCharacter.IsWindy)
		{
			_machine.changeState<WindyState>();
		}
		else if (GameModule.Instance.CurrentCharacter.IsBeingPoked)
		{
			_machine.changeState<PokingState>();
		}
		else if ( _context.character.IsBeingScratched )
		{
			_machine.changeState<ScratchingState>();
		}
		else if ( GameModule.Instance.CurrentCharacter.IsTired )
		{
			_machine.changeState<TiredState>();
		}
		else if (!GameModule.Instance.CurrentCharacter.IsStarving)
		{
			_machine.changeState<IdleState>();
		}
		else if ( GameModule.Instance.CurrentCharacter.isPlayingFrogBallooon )
		{
			_machine.changeState<FrogBalloonState>();
		}
	}
	
	public override void update( float deltaTime, AnimatorStateInfo stateInfo )
	{
	}
	
	public override void begin()
	{
		// Only one of the two bools ends up true. An immediate change sets only
		// ImmediateHungryBool, and a normal change sets only HungryBool.
		if (_context.SetStateImmediatly)
		{
				_machine.animator.SetBool(_hungryParam, false);
				_machine.animator.SetBool( _immediateHungryParam, true );
		}
		else
		{
			_machine.animator.SetBool( _hungryParam, true );
			_machine.animator.SetBool( _immediateHungryParam, false );
		}
		// Clearing the flag makes an immediate request apply to a single entry. Later states see
		// false unless the flag is set again.
		_context.SetStateImmediatly = false;
		// Send the message everyone is listening for when the state ccuhanges
		Message m = new Message( _context.gameObject, MessageID.OnEnterHungryState);
		MessageManager.SendToListeners( m );
	}
	
	public override void end()
	{
		// Both bools are cleared, whichever path begin took, so no hungry parameter stays set
		// after this state is left.
		_machine.animator.SetBool( _hungryParam, false );
		_machine.animator.SetBool( _immediateHungryParam, false );
	}
}
