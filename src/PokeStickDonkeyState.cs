/*
 * Holds while the character's poke-stick flag is set. When the flag clears, it goes to tired,
 * hungry or idle, in that order, with tiredness and starving read from the current character.
 * begin leaves the animator alone. end clears the donkey IsPoking bool, so that parameter never
 * stays set after leaving.
 */
using UnityEngine;
using Prime31.StateKit;

public class PokeStickDonkeyState : SKMecanimState<ModelEventHandler>
{
	public PokeStickDonkeyState() : base( "Poke Stick.Poke Loop" )
	{}

	public override void reason()
	{
		if ( !_context.character.IsPokingStickDonkey && GameModule.Instance.CurrentCharacter.IsTired )
		{
			_machine.changeState<TiredState>();
		}
		else if (!_context.character.IsPokingStickDonkey && GameModule.Instance.CurrentCharacter.IsStarving)
		{
			_machine.changeState<HungryState>();
		}
		else if (!_context.character.IsPokingStickDonkey)
		{
			_machine.changeState<IdleState>();
		}
	}
	
	public override void update( float deltaTime, AnimatorStateInfo stateInfo )
	{
	}
	
	public override void begin()
	{
	}
	
	public override void end()
	{
		_machine.animator.SetBool( ModelEventHandler.DonkeyPokeParams.BOOL_IsPoking, false  );
	}
}
