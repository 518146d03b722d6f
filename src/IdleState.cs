/*
 * Default idle state of the character. begin sets per-character animation counts and broadcasts
 * OnEnterIdleState. Each reason call hands off to the first matching activity, weather or need, in
 * priority order. update does two things. Every randomIdleTime seconds, outside tutorials, it
 * fires the next random idle in a cycle. Each time the breath loop completes a pass, it picks a
 * random breath variant.
 */
using UnityEngine;
using Prime31.StateKit;

public class IdleState : SKMecanimState<ModelEventHandler>
{
	public IdleState() : base("Base Layer.IdleBreath")
	{

	}

	/// <summary>
	/// Index of the next random idle, cycling from 0 to maxIdleAnims minus 1. It persists across
	/// entries because the state object is kept.
	/// </summary>
	int iCurrentIdleAnim;

	int maxIdleAnims 		= 10;
	/// <summary>
	/// Seconds between random idles, measured against the context's LastRandomIdle with Time.time.
	/// </summary>
	float randomIdleTime 	= 24;

	/// <summary>
	/// Static hash, compared with stateInfo.nameHash to detect that the breath loop is playing.
	/// </summary>
	static int IdleBreath = Animator.StringToHash ("Base Layer.IdleBreath");
	int NumRandomBreathAnims = 10;
	/// <summary>
	/// Whole-number normalizedTime at which the next breath variant is chosen.
	/// </summary>
	int ChangeIdle = 1;

	public override void begin()
	{
		// Each character gets its own counts. Any other character logs an error and keeps the
		// current values, which are the field defaults or whatever an earlier begin set.
		switch(_context.character.GetCharacterType())
		{
			case CharacterType.Donkey:
			maxIdleAnims 			= 3;
			NumRandomBreathAnims 	= 9;
			break;
			
			case CharacterType.Shrek:
			maxIdleAnims = 10;
			NumRandomBreathAnims = 10;
			break;

			case CharacterType.Puss:
			maxIdleAnims 			= 7;
			NumRandomBreathAnims 	= 8;
			break;

			default:
			Debug.LogError("This character has no IdleState implemented");
			break;
		}

		// Send the message everyone is listening for when the state ccuhanges
		Message m = new Message( _context.gameObject, MessageID.OnEnterIdleState);
		MessageManager.SendToListeners( m );
	}

	public override void reason()
	{
		// Sleeping, tired and starving take over only when the context allows an interruption or
		// an immediate change was requested. Every other condition switches at once.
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
		else if (_context.character.IsPlayingGetFit)
		{
			_machine.changeState<GetFitState>();
		}
		else if ( _context.character.isPlayingAngryGame)
		{
			_machine.changeState<AngryGameState>();
		}
		else if( _context.character.IsGrumpy )
		{
			_machine.changeState<TutorialGrumpyState>();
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
		else if ( GameModule.Instance.CurrentCharacter.IsPlayingScenarioAction )
		{
			_machine.changeState<ScenarioActionState>();
		}
	}
	
	public override void update( float deltaTime, AnimatorStateInfo stateInfo )
	{
		if ((Time.time - _context.LastRandomIdle) > randomIdleTime)
		{
			// The timer is checked first. While a tutorial plays, LastRandomIdle is not reset, so
			// a random idle fires as soon as the tutorial ends.
			if (TutorialManager.Instance == null || !TutorialManager.Instance.IsPlayingTutorial)
			{
				_context.LastRandomIdle = Time.time;
				_context.GiveRewardPoking = false;
				// The current index is sent before it advances. With maxIdleAnims 3, successive
				// idles send 0, 1, 2, 0 and so on.
				_machine.animator.SetFloat("RandomIdle", iCurrentIdleAnim);
				iCurrentIdleAnim = (++iCurrentIdleAnim) % maxIdleAnims;

				// When interaction is constrained, the index still advances and the timer still
				// restarts, but no trigger fires and no message is sent.
				if(!GameModule.Instance.IsInteractionConstrained)
				{
					_machine.animator.SetTrigger("PlayRandomIdle");
					MessageManager.SendToListeners(new Message(_context.gameObject, MessageID.OnIdleAction) );
				}
			}
		}
		if (stateInfo.nameHash == IdleBreath)
		{
			// This resyncs after normalizedTime restarts near zero on re-entering the loop. With
			// ChangeIdle at 5 and normalizedTime at 0.2, the gap of 4.8 is more than 1, so
			// ChangeIdle becomes 1.
			if (ChangeIdle - stateInfo.normalizedTime > 1)
			{
				ChangeIdle = 1+ (int)stateInfo.normalizedTime;
			}
			// Once normalizedTime passes the target, for example 1.03 against 1, the target
			// becomes 2. A breath index is then drawn from 0 to NumRandomBreathAnims minus 1,
			// because the int overload of Random.Range excludes its upper bound.
			if (stateInfo.normalizedTime > ChangeIdle)
			{
				ChangeIdle =1+ (int)stateInfo.normalizedTime;
				_machine.animator.SetFloat("RandomBreath", Random.Range(0, NumRandomBreathAnims));
			}
		}
	}
}
