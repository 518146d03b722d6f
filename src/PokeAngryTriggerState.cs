/*
 * Waits for the animator to reach "Poke Trigger Angry.Finish". Then, once per entry, it returns to
 * the character screen and forces the current character's handler into the idle state. reason is
 * empty, so that forced change is how this state ends. begin resets the once-only guard each time
 * the state is entered.
 */
using UnityEngine;
using Prime31.StateKit;

public class PokeAngryTriggerState : SKMecanimState<ModelEventHandler>
{
	bool hasFinished = false;
	
   public PokeAngryTriggerState() : base( "Poke Trigger Angry.Finish" ){}

    public override void reason()
    {
	}
	
	public override void update( float deltaTime, AnimatorStateInfo stateInfo )
	{
		// Wait until we finish the animation
		if(hasFinished == false && stateInfo.nameHash == Animator.StringToHash("Poke Trigger Angry.Finish"))
		{
			ScreenManager.Instance.SetScreen(ScreenType.CharacterScreen);
			GameModule.Instance.CurrentCharacter.GetComponent<ModelEventHandler>().ForceIdleState();			
			hasFinished = true;
		}
	}
	
	public override void begin()
	{
		hasFinished = false;
	}
	
	public override void end()
	{
	}
}
