using UnityEngine;
using Prime31.StateKit;

/// <summary>
/// Tickle loop driven by the "Tickling" animator bool. begin sets the bool and end clears it.
/// reason moves a donkey to heavy tickling while heavy-tickled. For any character, it returns to
/// idle when tickling stops. The heavy check comes first, so it wins even if ordinary tickling also
/// stopped.
/// </summary>
public class TicklingState : SKMecanimState<ModelEventHandler>
{
	int _tickleParam;
	
	public TicklingState() : base("Tickle.TickleLoop")
	{
		// cache off the hashed string for our animator parameter
		_tickleParam = Animator.StringToHash( "Tickling" );
	}

	public override void reason()
	{
		if( _context.character.GetCharacterType() == CharacterType.Donkey && _context.character.IsBeingHeavyTickled)
		{
			_machine.changeState<HeavyTicklingState>();
		}
		else if( !_context.character.IsBeingTickled )
		{
			_machine.changeState<IdleState>();
		}
	}

	public override void update( float deltaTime, AnimatorStateInfo stateInfo )
	{
	}

	public override void begin()
	{
		_machine.animator.SetBool( _tickleParam, true);
	}

	public override void end()
	{
		_machine.animator.SetBool( _tickleParam, false );
	}
}
