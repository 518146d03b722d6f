/*
 * Starts the food fall game by enabling its UI script; on finish, it records results, closes the
 * UI and destroys itself 3.5 seconds later.
 */
using UnityEngine;

public class CharacterGame_FoodFall : BaseCharacterGame
{
    CharacterGameUI_FoodFall UIControl;

    void Start()
    {
        base.Start();
        UIControl = UIScript as CharacterGameUI_FoodFall;
        UIControl.enabled = true;
    }

    public override void Finishgame()
    {
        SetResults();
        UIControl.FinishUI();
		Destroy(gameObject, 3.5f);
    }
}
