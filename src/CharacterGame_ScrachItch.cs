using UnityEngine;

/// <summary>
/// Scratch itch game: the ScratchItch UI scores the scratches and swarms; this ends the round,
/// stores the results and plays the character's finish.
/// </summary>
public class CharacterGame_ScrachItch : BaseCharacterGame
{
	public override void Finishgame()
	{
		IsRunning = false;
		CharacterGameUI_ScratchItch UIControl = UIScript as CharacterGameUI_ScratchItch;

		SetResults();
		// Each killed swarm already picked the bonus victory; a round without kills picks the plain one.
		if (UIControl.currentSwarmsKilled == 0)
		{
			MessageManager.SendToListeners(new Message(gameObject, MessageID.AnimEvent, Character.AnimEvent.SCRATCHITCH_ENDNOBONUS.ToString()));
		}
		UIControl.FinishUI();

		// Ending the scratch animation leads the character to the result screen.
		MessageManager.SendToListeners(new Message(gameObject, MessageID.AnimEvent, Character.AnimEvent.SCRATCHITCH_END.ToString()));
		Destroy(gameObject, 3.5f);
	}
}
