using UnityEngine;

// used while grooming the character
public class PussGroomingState : Prime31.StateKit.SKMecanimState<ModelEventHandler>
{
	public bool hasFinished;

	public PussGroomingState() : base( "Grooming.Finish" )
	{}
	
	public override void reason()
	{}

	
	public override void update( float deltaTime, AnimatorStateInfo stateInfo )
	{
		// automatically go back to the idle state when we are finished with the grooming animation
		if( !hasFinished && stateInfo.nameHash == Animator.StringToHash( "Grooming.Finish" ) )
		{
			MessageManager.SendToListeners( new Message( null, MessageID.OnFinishCharacterGameGrooming, 0 ) );

			ScreenManager.Instance.SetScreen( ScreenType.CharacterScreen, 0, false );

			_context.ForceIdleState( false );

			// Update runs every frame during the finish animation; this flag limits the message,
			// screen change and idle switch to one firing.
			hasFinished = true;
		}

	}


	public override void begin()
	{
		// Re-armed for each new grooming session.
		hasFinished = false;
	}

	
	public override void end()
	{}
}
