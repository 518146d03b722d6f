/*
 * Opens a minigame for the current item each time the screen is enabled, and removes it again when
 * the screen is disabled. On enable, a coroutine looks up the item from the screen's setupData and
 * reads the current character's type. It hands the item to that character's lookup method, which
 * returns a prefab field matching the item's first recognised action. The prefab is instantiated
 * as a child of the screen and kept in currentMiniGame. OnDisable destroys that instance, so each
 * enable builds a fresh one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterMiniGameScreen : ScreenBase
{
    /// <summary>
    /// Members take values by position, starting at zero: FrogBalloon_Tier1 is 0, Puss_Grooming is
    /// 37, None is 38 and NumTypes is 39. Inserting a member anywhere before NumTypes shifts every
    /// value after it.
    /// </summary>
    public enum CharacterGameType
    {
        FrogBalloon_Tier1,
        FrogBalloon_Tier2,
		MusicBoxDW_Donkey,
		MusicBoxDuloc_Donkey,
		GetFit_Donkey,
		FrogBallon_Donkey,
		SnakeBallon_Donkey,
        GetFit_Tier1_Donkey,
        GetFit_Tier2_Donkey,
        GetFit_Tier3_Donkey,

		MusicBox_Shrek,
		MusicBoxDuloc_Shrek,
		GetFit_Shrek,
		FrogBallon_Shrek,
		SnakeBallon_Shrek,
        Angrygame_Shrek,
        Angrygame_Shrek_Tier1,
        Angrygame_Shrek_Tier2,
        Angrygame_Shrek_Tier3,
        ScratchItch_Shrek,
        GetFit_Tier1_Shrek,
        GetFit_Tier2_Shrek,
        GetFit_Tier3_Shrek,
        AngryTouchV1,
        AngryTouchV2,
        PokeAngryTrigger_Tier1_Shrek,
        PokeAngryTrigger_Tier2_Shrek,
        PokeAngryTrigger_Tier3_Shrek,
        PokeAngryTrigger_Tier1_Donkey,
        PokeAngryTrigger_Tier2_Donkey,
        PokeAngryTrigger_Tier3_Donkey,
        FionaFavor_Donkey,
        FlyPotion_Donkey,
	    ScratchItch_Donkey,
        FionaFavor_Shrek,
        FlyPotion_Shrek,
        FionaFavor_Puss,
        Puss_Grooming,

        None,

        //make sure to always add new game types last. else other code might consider your 
        //new gametype to represent another type of minigame
        NumTypes,
        /// <summary>
        /// MaxCount is an alias with the same value as NumTypes, so both count the members that
        /// come before NumTypes, None included.
        /// </summary>
        MaxCount = NumTypes
    };

    /// <summary>
    /// Holds the spawned instance, not a prefab. EnableRoutine sets it and OnDisable destroys it.
    /// </summary>
    public GameObject currentMiniGame;

    /// <summary>
    /// The fields below are prefabs assigned in the inspector and only read by the lookup methods.
    /// The frog balloon, angry game and angry touch prefabs are shared by every character's lookup,
    /// while the others are specific to one character.
    /// </summary>
    [Header("FrogBalloon")]
    public GameObject frogBalloon_Tier1;
    public GameObject frogBalloon_Tier2;

    [Header("Donkey UI Prefabs")]
	public GameObject musicBoxDW_Donkey;
	public GameObject musicBoxDuloc_Donkey;
	public GameObject getFit_Tier1_Donkey;
	public GameObject getFit_Tier2_Donkey;
	public GameObject getFit_Tier3_Donkey;
    public GameObject frogBalloon_Donkey;
	
    [Header("Shrek UI Prefabs")]
	public GameObject musicBoxDW_Shrek;
	public GameObject musicBoxDuloc_Shrek;
	public GameObject getFit_Tier1_Sherk;
	public GameObject getFit_Tier2_Sherk;
	public GameObject getFit_Tier3_Sherk;
    public GameObject angrygame_Shrek;
    public GameObject scratchItch_Shrek;
    public GameObject angryGame_Tier1;
    public GameObject angryGame_Tier2;
    public GameObject angryGame_Tier3;

    [Header("Shrek Poke Angry Game Triggers")]
    public GameObject pokeTrigger_Tier1_Shrek;
    public GameObject pokeTrigger_Tier2_Shrek;
    public GameObject pokeTrigger_Tier3_Shrek;

    [Header("Donkey Poke Angry Game")]
    public GameObject pokeTrigger_Tier1_Donkey;
    public GameObject pokeTrigger_Tier2_Donkey;
    public GameObject pokeTrigger_Tier3_Donkey;

    [Header("Shrek Events")]
    public GameObject fionasFavor_Shrek;
    public GameObject flyPotion_Shrek;
	
    [Header("Donkey Events")]
    public GameObject fionasFavor_Donkey;
    public GameObject flyPotion_Donkey;
    public GameObject scratchItch_Donkey;
	
    [Header("Puss Events")]
    public GameObject fionsFavor_Puss;

    [Header("Prototypes")]
    public GameObject angryTouchV1;
    public GameObject angryTouchV2;

    /// <summary>
    /// Coroutines are started and stopped by string name here, because StopCoroutine with a string
    /// only stops coroutines that were started with that same string. Stopping first means a quick
    /// disable and re-enable cannot leave two EnableRoutine runs overlapping.
    /// </summary>
    void OnEnable()
    {
        StopCoroutine("EnableRoutine");
        StartCoroutine("EnableRoutine");
    }

	/// <summary>
	/// Walks item.actions in list order and returns the prefab for the first action that has a
	/// case. For example, with the actions [a non-minigame action, EnterMiniGame_GetFit], the first
	/// action is skipped and getFit_Tier1_Sherk is returned.
	/// </summary>
	private GameObject GetGamePrefabShrek(BaseItem item)
	{
		foreach(var iAction in item.actions)
		{
		    // Potion_Fly is let through on its own, so it reaches its case even when
		    // Player.IsMiniGameAction rejects it.
		    if(!Player.IsMiniGameAction(iAction) && iAction != Actions.Potion_Fly)
				continue;

			switch(iAction)
			{
                case Actions.EnterMiniGame_MusicBox:
                    return musicBoxDW_Shrek;
                
                case Actions.EnterMiniGame_MusicBoxDulloc:
                    return musicBoxDuloc_Shrek;

                // The untiered GetFit action opens the same prefab as the Tier1 action.
                case Actions.EnterMiniGame_GetFit:
                    return getFit_Tier1_Sherk;

                case Actions.EnterMiniGame_FrogBalloon:
                    return frogBalloon_Tier1;

                case Actions.EnterMiniGame_FionasFavor:
                    return fionasFavor_Shrek;

                case Actions.Potion_Fly:
                    return flyPotion_Shrek;
					
                case Actions.EnterMiniGame_GetFit_Tier1:
                    return getFit_Tier1_Sherk;

                case Actions.EnterMiniGame_GetFit_Tier2:
                    return getFit_Tier2_Sherk;

                case Actions.EnterMiniGame_GetFit_Tier3:
                    return getFit_Tier3_Sherk;

                case Actions.EnterMiniGame_AngryTouchV1:
                    return angryTouchV1;

                case Actions.EnterMiniGame_AngryTouchV2:
                    return angryTouchV2;

                case Actions.EnterMiniGame_PokeAngryTrigger_Tier1:
                    return pokeTrigger_Tier1_Shrek;

                case Actions.EnterMiniGame_PokeAngryTrigger_Tier2:
                    return pokeTrigger_Tier2_Shrek;

                case Actions.EnterminiGame_PokeAngryTrigger_Tier3:
                    return pokeTrigger_Tier3_Shrek;

                case Actions.EnterMiniGame_AngryGameTier1:
                    return angryGame_Tier1;
						
                case Actions.EnterMiniGame_AngryGameTier2:
                    return angryGame_Tier2;

                case Actions.EnterMiniGame_AngryGameTier3:
                    return angryGame_Tier3;

                case Actions.EnterMiniGame_ScratchItch:
                    return scratchItch_Shrek;

                case Actions.EnterMinigame_FrogBalloon_Tier1:
                    return frogBalloon_Tier1;

                case Actions.EnterMinigame_FrogBalloon_Tier2:
                    return frogBalloon_Tier2;
					
    			// This break leaves only the switch. The foreach carries on to the next action
    			// after logging.
    			default:
    				Debug.LogError("Unhandled MiniGame item action");
    				break;
			}
		}

		// Reached when item.actions is empty or no action in it has a case.
		return null;
	}
	
	/// <summary>
	/// Works the same way as the Shrek lookup, with the same filter and first-match rule. The
	/// difference is that the music box, GetFit, poke trigger, Fiona's favor, fly potion and
	/// scratch itch actions map to the Donkey prefabs.
	/// </summary>
	private GameObject GetGamePrefabDonkey(BaseItem item)
	{
		foreach(var iAction in item.actions)
		{
		    if(!Player.IsMiniGameAction(iAction) && iAction != Actions.Potion_Fly)
				continue;

			switch(iAction)
			{
                case Actions.EnterMiniGame_MusicBox:
                    return musicBoxDW_Donkey;

                case Actions.EnterMiniGame_MusicBoxDulloc:
                    return musicBoxDuloc_Donkey;

                case Actions.EnterMiniGame_GetFit:
                    return getFit_Tier1_Donkey;

                case Actions.EnterMiniGame_FrogBalloon:
                    return frogBalloon_Tier1;

                case Actions.EnterMiniGame_FionasFavor:
                    return fionasFavor_Donkey;

                case Actions.Potion_Fly:
                    return flyPotion_Donkey;
					
				case Actions.EnterMiniGame_GetFit_Tier1:
                    return getFit_Tier1_Donkey;

                case Actions.EnterMiniGame_GetFit_Tier2:
                    return getFit_Tier2_Donkey;

                case Actions.EnterMiniGame_GetFit_Tier3:
                    return getFit_Tier3_Donkey;
					
                case Actions.EnterMiniGame_AngryTouchV1:
                    return angryTouchV1;

                case Actions.EnterMiniGame_AngryTouchV2:
                    return angryTouchV2;

                case Actions.EnterMiniGame_PokeAngryTrigger_Tier1:
                    return pokeTrigger_Tier1_Donkey;

                case Actions.EnterMiniGame_PokeAngryTrigger_Tier2:
                    return pokeTrigger_Tier2_Donkey;

                case Actions.EnterminiGame_PokeAngryTrigger_Tier3:
                    return pokeTrigger_Tier3_Donkey;

				case Actions.EnterMiniGame_AngryGameTier1:
                    return angryGame_Tier1;
						
                case Actions.EnterMiniGame_AngryGameTier2:
                    return angryGame_Tier2;

                case Actions.EnterMiniGame_AngryGameTier3:
                    return angryGame_Tier3;

                case Actions.EnterMiniGame_ScratchItch:
                    return scratchItch_Donkey;

                case Actions.EnterMinigame_FrogBalloon_Tier1:
                    return frogBalloon_Tier1;

                case Actions.EnterMinigame_FrogBalloon_Tier2:
                    return frogBalloon_Tier2;
					
    			default:
    				Debug.LogError("Unhandled MiniGame item action");
    				break;
			}
		}

		return null;
	}

    /// <summary>
    /// Unlike the other two lookups, there is no Potion_Fly exception here and no case for it. Only
    /// the listed actions return a prefab; any other action that passes the filter logs an error.
    /// </summary>
    private GameObject GetGamePrefabPuss(BaseItem item)
    {
        foreach (var iAction in item.actions)
        {
            if (!Player.IsMiniGameAction(iAction))
                continue;

            switch (iAction)
            {
                case Actions.EnterMiniGame_FrogBalloon:
                    return frogBalloon_Tier1;

                case Actions.EnterMiniGame_FionasFavor:
                    return fionsFavor_Puss;

                case Actions.EnterMiniGame_AngryTouchV1:
                    return angryTouchV1;

                case Actions.EnterMiniGame_AngryTouchV2:
                    return angryTouchV2;

                case Actions.EnterMiniGame_AngryGameTier1:
                    return angryGame_Tier1;
						
                case Actions.EnterMiniGame_AngryGameTier2:
                    return angryGame_Tier2;

                case Actions.EnterMiniGame_AngryGameTier3:
                    return angryGame_Tier3;

                case Actions.EnterMinigame_FrogBalloon_Tier1:
                    return frogBalloon_Tier1;

                case Actions.EnterMinigame_FrogBalloon_Tier2:
                    return frogBalloon_Tier2;

                default:
                    Debug.LogError("Unhandled MiniGame item action");
                    break;
            }
        }

        return null;
    }
    /// <summary>
    /// Runs on every enable. It depends on setupData having been set before the screen is turned
    /// on.
    /// </summary>
    IEnumerator EnableRoutine()
    {
        BaseItem item = GameModule.Instance.GameItemDatabase.GetItem(setupData);

        // This check and the action count check below only log. The routine continues with
        // whatever item it got.
        if(item.itemType != BaseItem.ItemType.MiniGameObjects)
		{
			WelteTix.DebugLog.Warning("Bad item type - expected a minigame item", WelteTix.DebugType.General);
		}

        // With more than one action, the lookup still returns the prefab for the first mapped
        // action in the list.
        if(item.actions.Count > 1)
        {
			WelteTix.DebugLog.Error("Unexpected num actions on minigame item", WelteTix.DebugType.General);
        }

        GameObject miniGamePrefab = null;
		// The character type chosen at the moment of enabling decides which set of prefabs is
		// used.
		switch(GameModule.Instance.CurrentCharacter.GetCharacterType())
		{
		case CharacterType.Shrek:
			miniGamePrefab = GetGamePrefabShrek(item);
			break;
		case CharacterType.Donkey:
			miniGamePrefab = GetGamePrefabDonkey(item);
			break;
        case CharacterType.Puss:
            miniGamePrefab = GetGamePrefabPuss(item);
            break;
		// For an unlisted character, miniGamePrefab stays null when it reaches AddChild.
		default:
			WelteTix.DebugLog.Error("Unhandled character type", WelteTix.DebugType.Game);
			break;
		}

        // The instance is parented under this screen's GameObject, so it is placed within the
        // screen's hierarchy.
        currentMiniGame = NGUITools.AddChild(gameObject, miniGamePrefab);
        // Waits one frame and then ends. The instantiation above has already happened
        // synchronously.
        yield return null;
    }

    void OnDisable()
    {
        // Uses Unity's overloaded bool test on the object, which is false both when the field is
        // unset and when the object has already been destroyed.
        if (currentMiniGame)
        {
            Destroy(currentMiniGame);
        }
    }
}
