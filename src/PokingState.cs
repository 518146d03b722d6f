/*
 * Poked, pre-angry state. begin sets PokingBool and restarts the timer. update fires a
 * poke-warning trigger every randomIdleTime seconds. reason moves to the angry game when it
 * starts, or to idle when poking stops.
 */
using UnityEngine;
using Prime31.StateKit;

public class PokingState : SKMecanimState<ModelEventHandler>
{
	int iCurrentIdleAnim;

	int _pokingParam;
	int maxIdleAnims 			= 2;
	float randomIdleTime	 	= 8;

    public PokingState() : base( "Pokes.PreAngryIdle" )
    {
		// cache off the hashed string for our animator parameter
		_pokingParam = Animator.StringToHash( "PokingBool" );
    }

    public override void reason()
    {
		if (_context.character.isPlayingAngryGame)
		{
			_machine.changeState<AngryGameState>();
		}
		else if (!_context.character.IsBeingPoked)
		{
			_machine.changeState<IdleState>();
		}
	}
	
	public override void update( float deltaTime, AnimatorStateInfo stateInfo )
	{
		if ((Time.time - _context.LastRandomIdle) > randomIdleTime )
		{
			_context.LastRandomIdle = Time.time;
			// The index advances before use, so from 0 the first warning is
			// "PlayPokeWarningTrigger1", then "PlayPokeWarningTrigger0", alternating. Because
			// begin restarts LastRandomIdle, the first warning comes 8 seconds after entry.
			iCurrentIdleAnim = (++iCurrentIdleAnim) % maxIdleAnims;

			string triggerName = "PlayPokeWarningTrigger" + Mathf.RoundToInt( iCurrentIdleAnim );
			_machine.animator.SetTrigger( triggerName);
		}
	}
	
	public override void begin()
	{
		_context.LastRandomIdle = Time.time;
		_machine.animator.SetBool( _pokingParam, true );
	}
	
	public override void end()
	{
		_machine.animator.SetBool( _pokingParam, false );
	}
}
