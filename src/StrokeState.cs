/*
 * Animation state for the stroke-tickle loop. While active it holds the Tickling animator flag on.
 * It moves a donkey being heavily tickled into HeavyTicklingState and any character no longer
 * being tickled into IdleState.
 */
using UnityEngine;
using Prime31.StateKit;

public class StrokeState : SKMecanimState<ModelEventHandler>
{
	int _tickleParam;
	
	public StrokeState()
		: base("Tickle.StrokeLoop")
	{
		// The parameter hash is computed once and reused on every enter and exit.
		_tickleParam = Animator.StringToHash("Tickling");
	}
	
	public override void reason()
	{
		// The heavy-tickle check comes first, so it wins over returning to idle.
		if (_context.character.GetCharacterType() == CharacterType.Donkey && _context.character.IsBeingHeavyTickled) {
			_machine.changeState<HeavyTicklingState>();
		} else if (!_context.character.IsBeingTickled) {
			_machine.changeState<IdleState>();
		}
	}
	
	public override void update( float deltaTime, AnimatorStateInfo stateInfo )
	{
	}
	
	public override void begin()
	{
		_machine.animator.SetBool( _tickleParam, true );
		_machine.animator.SetInteger ("TickleTypeInt", 1);
	}
	
	public override void end()
	{
		// Clearing the flag on exit keeps the animator from staying in the loop after the state
		// changes.
		_machine.animator.SetBool( _tickleParam, false );
	}
}
