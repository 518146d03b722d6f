/*
 * Tired state. begin logs the immediate-change flag, sets the tired animator bools, clears the
 * flag and broadcasts OnEnterTiredState. end clears both bools. Each reason call moves to the
 * first matching condition. Sleeping is checked first, then flying, weather, eating, poking, the
 * mini-games and scratching. Idle follows once the character is no longer tired.
 */
using UnityEngine;
using Prime31.StateKit;
using WelteTix;

public class TiredState : SKMecanimState<ModelEventHandler>
{
	int _tiredParam;
	int _immediateTiredParam;
	
    public TiredState() : base( "Tired.TiredLoop" )
    {
		// cache off the hashed string for our animator parameter
		_tiredParam = Animator.StringToHash( "TiredBool" );
		_immediateTiredParam = Animator.StringToHash( "ImmediateTiredBool" );
    }

    public override void reason()
    {
	
		// The order is the priority. The frog balloon and Fiona's favor branches are tested only
		// while the character is still tired, because the branch before them takes every non-tired
		// case.
		if (GameModule.Instance.CurrentCharacter.IsSleeping)
		{
			_machine.changeState<SleepingState>();
		}
		else if (_context.character.IsFlying)
		{
			_machine.changeState<FlyingState>();
		}
		else if (GameModule.Instance.CurrentCharacter.IsSnowing)
		{
			_machine.changeState<SnowingState>();
		}
		else if (GameModule.Instance.CurrentCharacter.IsSnowing)
		{
			_machine.changeState<SnowingState>();
		}
		else if (GameModule.Instance.CurrentCharacter.IsRaining)
		{
			_machine.changeState<RainingState>();
		}
		else if (GameModule.Instance.CurrentCharacter.IsFrosty)
		{
			_machine.changeState<FrostyState>();
		}
		else if (GameModule.Instance.CurrentCharacter.IsWindy)
		{
			_machine.changeState<WindyState>();
		}
		else if ( _context.character.IsEating )
		{
			_machine.changeState<FeedingState>();
		}
		else if (GameModule.Instance.CurrentCharacter.IsBeingPoked)
		{
			_machine.changeState<PokingState>();
		}
		else if ( _context.character.IsPlayingMusicbox )
		{
			_machine.changeState<MusicboxState>();
		}
		else if ( _context.character.IsPlayingMusicboxDream )
		{
			_machine.changeState<MusicboxDreamState>();
		}
		else if(_context.character.IsPlayingGetFit)
		{
			_machine.changeState<GetFitState>();
		}
		else if ( _context.character.IsBeingScratched )
		{
			_machine.changeState<ScratchingState>();
		}
		else if( !GameModule.Instance.CurrentCharacter.IsTired )
		{
			_machine.changeState<IdleState>();
		}
		else if ( GameModule.Instance.CurrentCharacter.isPlayingFrogBallooon )
		{
			_machine.changeState<FrogBalloonState>();
		}
		else if ( GameModule.Instance.CurrentCharacter.IsPlayingFionasFavor )
		{
			_machine.changeState<FionasFavorState>();
		}
	}
	
	public override void update( float deltaTime, AnimatorStateInfo stateInfo )
	{
	}
	
	public override void begin()
	{

		DebugLog.Info("tired state begin SetStateImmediatly ? " + _context.SetStateImmediatly,DebugType.Animation);
		
		// TiredBool is set on both paths. An immediate change additionally sets
		// ImmediateTiredBool. This differs from the hungry and sleeping states, which clear their
		// normal bool on the immediate path.
		if (_context.SetStateImmediatly)
		{
			_machine.animator.SetBool(_tiredParam, true);
			_machine.animator.SetBool( _immediateTiredParam, true );
		}
		else
		{
			_machine.animator.SetBool( _tiredParam, true );
			_machine.animator.SetBool( _immediateTiredParam, false );
		}
		// One-shot: later states see the flag false unless it is set again.
		_context.SetStateImmediatly = false;
		// Send the message everyone is listening for when the state ccuhanges
		Message m = new Message( _context.gameObject, MessageID.OnEnterTiredState);
		MessageManager.SendToListeners( m );
	}
	
	public override void end()
	{
		// Both bools are cleared on exit, whichever path begin took.
		_machine.animator.SetBool(_tiredParam, false );
		_machine.animator.SetBool( _immediateTiredParam, false );
	}
}
