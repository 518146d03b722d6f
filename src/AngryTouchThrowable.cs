using UnityEngine;

/// <summary>
/// Item thrown in the angry touch prototype; when its flight ends the character reacts to the
/// button that was tapped.
/// </summary>
public class AngryTouchThrowable : MonoBehaviour
{
	public GameObject controller;
	public AngryTouchButton button;

	// Called by iTween when the throw reaches its target.
	void FinishObject()
	{
		CharacterGameUI_AngryPokePrototype ui = controller.GetComponent<CharacterGameUI_AngryPokePrototype>();
		ui.HandleReaction(button);
		Destroy(gameObject);
	}
}
