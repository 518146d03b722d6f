/*
 * Holds inspector-filled lists of BaseCharacterGame, CharacterGameUI_PokeAngryGameTrigger and
 * MiniGameBaseEvent entries, and has no behaviour of its own.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterGameDatabase : MonoBehaviour {

	public List<BaseCharacterGame> gameList = new List<BaseCharacterGame>();

	public List<CharacterGameUI_PokeAngryGameTrigger> pokeAngryList;
	public List<MiniGameBaseEvent> eventList = new List<MiniGameBaseEvent>();

}
