using UnityEngine;

/// <summary>
/// Empty game component; the behaviour comes from BaseCharacterGame.
/// </summary>
public class CharacterGame_AngryPokePrototype : BaseCharacterGame
{
	// Use this for initialization
	void Start()
	{
		base.Start();
	}

	// Update is called once per frame
	void Update()
	{
	}
}
