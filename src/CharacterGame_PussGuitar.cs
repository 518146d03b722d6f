/*
 * Starts the guitar game by enabling its UI script; on finish, it records results, runs the UI's
 * finish sequence and destroys itself 3.5 seconds later.
 */
using UnityEngine;

public class CharacterGame_PussGuitar : BaseCharacterGame
{
    CharacterGameUI_PussGuitar	UIControl;
	public GameObject handParent;
	public UISprite tutorialHand;

    void Start()
    {
        base.Start();
        UIControl = UIScript as CharacterGameUI_PussGuitar;
        UIControl.enabled = true;
    }

    public override void Finishgame()
    {
        SetResults();
        UIControl.OnFinishGame();
        Destroy(gameObject, 3.5f);
    }
}
