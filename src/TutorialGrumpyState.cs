/*
 * Grumpy tutorial state shown through GrumpyBool. begin sets the bool and end clears it. reason
 * tests nearly the same priority list as the idle state, without the grumpy and scenario-action
 * checks. No branch tests IsGrumpy, so the state stays after grumpiness ends until one of the
 * listed conditions holds.
 */
using UnityEngine;
using Prime31.StateKit;

public class TutorialGrumpyState : SKMecanimState<ModelEventHandler>
{
	int grumpyParam;

	public TutorialGrumpyState() : base( "Base Layer.Grumpy" )
	{
		// cache off the hashed string for our animator parameter
		grumpyParam = Animator.StringToHash( "GrumpyBool" );
	}

	public override void begin()
	{
		_machine.animator.SetBool( grumpyParam, true );
		// Clearing the flag on entry means that, inside this state, the sleeping, tired and
		// starving gates in reason rest on CanInterupt alone unless the flag is set again.
		_context.SetStateImmediatly = false;
	}
	
	public override void end()
	{
		_machine.animator.SetBool( grumpyParam, false );
	}
	
	public override void reason()
	{
		// Only sleeping, tired and starving require CanInterupt or an immediate request. Every
		// other condition switches as soon as it holds, and the first true branch wins.
		if (GameModule.Instance.CurrentCharacter.IsSleeping && (_context.CanInterupt() || _context.SetStateImmediatly))
		{
			_machine.changeState<SleepingState>();
		}		
		else if (GameModule.Instance.CurrentCharacter.IsSnowing)
		{
			_machine.changeState<SnowingState>();
		}
		else if (_context.character.IsSnowing)
		{
			_machine.changeState<SnowingState>();
		}
		else if (_context.character.IsFlying)
		{
			_machine.changeState<FlyingState>();
		}
		else if (_context.character.IsRaining)
		{
			_machine.changeState<RainingState>();
		}
		else if (_context.character.IsFrosty)
		{
			_machine.changeState<FrostyState>();
		}
		else if (_context.character.IsWindy)
		{
			_machine.changeState<WindyState>();
		}
		else if (_context.character.IsEating)
		{
			_machine.changeState<FeedingState>();
		}
		else if (_context.character.IsPlayingMusicbox)
		{
			_machine.changeState<MusicboxState>();
		}
		else if (_context.character.IsPlayingMusicboxDream)
		{
			_machine.changeState<MusicboxDreamState>();
		}
		else if(_context.character.IsPlayingGetFit)
		{
			_machine.changeState<GetFitState>();
		}
		else if ( _context.character.isPlayingAngryGame)
		{
			_machine.changeState<AngryGameState>();
		}
		else if ( _context.character.IsBeingPoked )
		{
			_machine.changeState<PokingState>();
		}
		else if ( _context.character.IsBeingTickled )
		{
			_machine.changeState<TicklingState>();
		}
		else if ( _context.character.IsBeingScratched )
		{
			_machine.changeState<ScratchingState>();
		}
		else if (GameModule.Instance.CurrentCharacter.IsTired && (_context.CanInterupt() || _context.SetStateImmediatly))
		{	
			_machine.changeState<TiredState>();
		}
		else if (GameModule.Instance.CurrentCharacter.IsStarving && (_context.CanInterupt() || _context.SetStateImmediatly))
		{
			_machine.changeState<HungryState>();
		}
		else if (GameModule.Instance.CurrentCharacter.IsPlayingFionasFavor)
		{
			_machine.changeState<FionasFavorState>();
		}
		else if ( GameModule.Instance.CurrentCharacter.IsPokingStickDonkey )
		{
			_machine.changeState<PokeStickDonkeyState>();
		}
		else if ( GameModule.Instance.CurrentCharacter.isPlayingFrogBallooon )
		{
			_machine.changeState<FrogBalloonState>();
		}
		else if ( GameModule.Instance.CurrentCharacter.IsPlayingAngryPokeTrigger )
		{
			_machine.changeState<PokeAngryTriggerState>();
		}
	}
	
	public override void update( float deltaTime, AnimatorStateInfo stateInfo )
	{
	}
}
