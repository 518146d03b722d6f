using UnityEngine;

/// <summary>
/// A spot button of the angry touch prototype; a tap throws an item at it.
/// </summary>
public class AngryTouchButton : MonoBehaviour
{
	public CharacterGameUI_AngryPokePrototype controller;
	public CharacterGameUI_AngryPokePrototype.ButtonPlacement placement;
	public CharacterGameUI_AngryPokePrototype.ButtonType btype;

	void OnClick()
	{
		controller.HandleHit(this);
	}
}
