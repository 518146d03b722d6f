/*
 * Drives the Donkey character from three inputs: animation-event messages, consumed game items and
 * stick pokes. Animation events toggle the idle-action flag, set play-state flags inherited from
 * Character and drive animator parameters. Consumed items map each of their actions to a food
 * animation, a stat change, a weather flag or a screen switch into a mini game. A poke from
 * DonkeyReactStick starts a timer that Update finishes by granting a reward and playing a
 * reaction, unless IdleOccured, registered in Awake for OnIdleAction, cancels it first. A boredom
 * level derived from the Custom stat is read through GetBoredomLevel and advanced by
 * IncreaseBoredomLevel, which broadcasts each new value.
 */
using UnityEngine;

public class Donkey : Character
{
    [Header("Idle Stuff")]
    public float idleCounter = 0;
    public int idleActionInterval;
    /// <summary>
    /// Written only through ToggleIdleAction: false from a mini game's start event until its end
    /// event.
    /// </summary>
    public bool canIdleAction;

    [Header("Poke Stick")]
    public bool hasBeenPoked = false;
    /// <summary>
    /// Seconds, summed from Time.deltaTime, that must pass after the latest poke before Update
    /// plays the reaction.
    /// </summary>
    public float reactTime;
    public float currentReactTime = 0;
    /// <summary>
    /// Sent to the animator as the reaction index and then incremented. It wraps to 0 when it
    /// equals maxAnger. With maxAnger 3, successive reactions use 0, 1, 2, 0, 1, 2.
    /// </summary>
    public int anger = 0;
    public int maxAnger;

    public enum DonkeyItem
    {
        MUSIC_BOX,
        RAIN_POTION,
        WIND_POTION,
        FROST_SPELL,
        FLUTE,
        FLIGHT_POTION,
        SCRATCH_POTION,
        FIONAS_FAVOR
    }

    public override string GetCustomStatName()
    {
        return "donkey";
    }

    public override void TriggerCustomAction()
    {
        AnimationController.ReleaseDonkeyBoredom();
    }

    public override CharacterType GetCharacterType()
    {
        return CharacterType.Donkey;
    }

    /// <summary>
    /// Custom scaled to a whole-number percentage, e.g. Custom 0.734 gives 73.
    /// </summary>
    private int Boredom
    {
        get{
            return Mathf.RoundToInt(Custom * 100);
        }
    }

    /// <summary>
    /// Starts at 100, so the first call resets the level only if Boredom is already above 100.
    /// </summary>
    private int _BoredomCached = 100;
    /// <summary>
    /// Kept in the range 0 to 7 by IncreaseBoredomLevel and by the forced value in GetBoredomLevel.
    /// </summary>
    private int _BoredomLevel = 0;
    /// <summary>
    /// Reading has side effects: a rise since the previous call resets the level to 0, and the
    /// cache is updated on every call. Below the minimum the level is forced to 7 and stored, so it
    /// stays 7 until boredom rises again. Example with a minimum of 20: cache 40, Boredom 55
    /// returns 0. A following call with Boredom 15 caches 15 and returns 7.
    /// </summary>
    public int GetBoredomLevel()
    {

        if( Boredom > _BoredomCached )
        {
            _BoredomLevel = 0;
        }

        _BoredomCached = Boredom;

        if( Boredom < DonkeyReleaseBordeomMinimumValue )
        {
            _BoredomLevel = 7;
        }
        return _BoredomLevel;
    }

    /// <summary>
    /// Clamped at 7, and the message is still sent when the level was already 7. From 7 it becomes
    /// 8, is clamped back to 7, and "7" is sent as the message value.
    /// </summary>
    public void IncreaseBoredomLevel()
    {
        _BoredomLevel++;
        if( _BoredomLevel > 7 )
        {
            _BoredomLevel = 7;
        }
        MessageManager.SendToListeners(new Message(gameObject,MessageID.OnCharacterReleaseBoredom, _BoredomLevel.ToString ()));
    }

    /// <summary>
    /// Part 0 picks poke type 0 or 1 at random, since the integer Random.Range excludes its upper
    /// bound. Any other part uses type 2. Both branches restart the timer, so repeated pokes within
    /// reactTime push the single reaction back.
    /// </summary>
    public override void DonkeyReactStick(int part)
    {
        if ( part == 0)
        { 
            currentReactTime = 0;
            AnimationController.animator.SetInteger(ModelEventHandler.DonkeyPokeParams.INT_StickPokeType, Random.Range(0,2));
            AnimationController.animator.SetTrigger(ModelEventHandler.DonkeyPokeParams.TRG_StickPoke);
            hasBeenPoked = true;
        }
        else
        {
            currentReactTime = 0;
            AnimationController.animator.SetInteger(ModelEventHandler.DonkeyPokeParams.INT_StickPokeType, 2);
            AnimationController.animator.SetTrigger(ModelEventHandler.DonkeyPokeParams.TRG_StickPoke);
            hasBeenPoked = true;
        }
    }

    public override void OnAnimationEvent(Message message)
    {
        // Enum.Parse throws when MessageValue is not an AnimEvent member name, and the match is
        // case-sensitive.
        AnimEvent ae = (AnimEvent)System.Enum.Parse(typeof(AnimEvent), message.MessageValue);
        switch (ae)
        {
            // Events with no case here are only logged, with no state change.
            default:
                Debug.Log("Animation Event " + ae.ToString() + " not implemented by this character");
                break;
            case AnimEvent.MUSICBOX_START:
                Debug.LogError("There is no generic type of Music Box");
                break;
            // The two music-box starts differ only in which flag they set and the type value, 0
            // for this event and 1 for the dream variant.
            case AnimEvent.MUSICBOX_START_DULOC:
                ToggleIdleAction(false);
                IsPlayingMusicbox = true;
                AnimationController.animator.SetInteger(ModelEventHandler.MusicBoxParams.BOOL_MusicBoxTypeInt, 0);
                AnimationController.animator.SetBool(ModelEventHandler.MusicBoxParams.BOOL_MusicBoxIsPlaying, true);
                break;
            case AnimEvent.MUSICBOX_START_DW:
                IsPlayingMusicboxDream = true;
                ToggleIdleAction(false);
                AnimationController.animator.SetInteger(ModelEventHandler.MusicBoxParams.BOOL_MusicBoxTypeInt, 1);
                AnimationController.animator.SetBool(ModelEventHandler.MusicBoxParams.BOOL_MusicBoxIsPlaying, true);
                break;
            case AnimEvent.MUSICBOX_END:
                ToggleIdleAction(true);
                AnimationController.animator.SetBool(ModelEventHandler.MusicBoxParams.BOOL_MusicBoxIsPlaying, false);
                // Stamps the current time into LastRandomIdle, as the GetFit end event also does.
                AnimationController.LastRandomIdle = Time.time;
                idleCounter = 0;
                break;
            case AnimEvent.MUSICBOX_GOOD_REACT:
                AnimationController.animator.SetTrigger(ModelEventHandler.MusicBoxParams.TRG_MusicBoxReactSucc);
                break;
            case AnimEvent.MUSICBOX_BAD_REACT:
                AnimationController.animator.SetTrigger(ModelEventHandler.MusicBoxParams.TRG_MusicBoxReactMiss);
                break;


            // The start trigger and the running bool are set together. The bool keeps the run
            // going until GETFIT_END clears it.
            case AnimEvent.GETFIT_START:
                ToggleIdleAction(false);
                AnimationController.animator.SetTrigger(ModelEventHandler.MecanimParams.TRG_StartRun);
                AnimationController.animator.SetBool(ModelEventHandler.MecanimParams.BOOL_isRunning, true);
                IsPlayingGetFit = true;
                break;
            case AnimEvent.GETFIT_MISTAKE:
                AnimationController.GetFit_Mistake();
                break;
            case AnimEvent.GETFIT_END:
                ToggleIdleAction(true);
                idleCounter = 0;
                AnimationController.animator.SetBool(ModelEventHandler.MecanimParams.BOOL_isRunning, false);
                AnimationController.LastRandomIdle = Time.time;
                break;

            case AnimEvent.FIONA_START:
                ToggleIdleAction(false);
                AnimationController.animator.SetBool(ModelEventHandler.MecanimParams.BOOL_FionasFavor, true);
                IsPlayingFionasFavor = true;
                break;
            case AnimEvent.FIONA_DONKEY_TYPE1:
                IsPlayingFionasFavor = true;
                AnimationController.animator.SetInteger(ModelEventHandler.MecanimParams.INT_FionasFavorType, 0); //this has to be set first para matakabasag bytes sa 3rd minigame
                AnimationController.animator.SetBool(ModelEventHandler.MecanimParams.BOOL_FionasFavor, false);    
                AnimationController.animator.SetTrigger(ModelEventHandler.MecanimParams.TRG_FionasFavor);              
                break;
            case AnimEvent.FIONA_DONKEY_TYPE2:
                IsPlayingFionasFavor = true;
                AnimationController.animator.SetBool(ModelEventHandler.MecanimParams.BOOL_FionasFavor, false);     //this has to be set first para matakabasag bytes sa 3rd minigame
                AnimationController.animator.SetInteger(ModelEventHandler.MecanimParams.INT_FionasFavorType, 1);
                AnimationController.animator.SetTrigger(ModelEventHandler.MecanimParams.TRG_FionasFavor);               
                break;
            // The Fiona, scratch and fly end events all return to idle through ForceIdleState
            // instead of clearing an animator bool.
            case AnimEvent.FIONA_END:
                ToggleIdleAction(true);
                AnimationController.ForceIdleState();
                idleCounter = 0;
                break;


            case AnimEvent.SCRATCHITCH_START:
                ToggleIdleAction(false);
                IsBeingScratched = true;
                AnimationController.animator.SetTrigger(ModelEventHandler.MecanimParams.TRG_ScratchItch);
                break;
            case AnimEvent.SCRATCHITCH_END:
                ToggleIdleAction(true);
                AnimationController.ForceIdleState();
                idleCounter = 0;
                break;


            case AnimEvent.FLY_START:
                ToggleIdleAction(false);
                IsFlying = true;
                AnimationController.animator.SetTrigger(ModelEventHandler.MecanimParams.TRG_Fly);
                break;
            case AnimEvent.FLY_END:
                ToggleIdleAction(true);
                AnimationController.ForceIdleState();
                idleCounter = 0;
                break;

            case AnimEvent.FROGBALLOON_START:
                ToggleIdleAction(false);
                // The bool holds the frog state until FROGBALLOON_END clears it. Good and bad
                // reactions are triggers that fire while it is held.
                isPlayingFrogBallooon = true;
                AnimationController.animator.SetBool(ModelEventHandler.MecanimParams.BOOL_FrogIsPlaying, true);
                break;
            case AnimEvent.FROGBALLOON_REACT_GOOD:
                AnimationController.animator.SetTrigger(ModelEventHandler.MecanimParams.TRG_FrogReactGood);
                break;
            case AnimEvent.FROGBALLOON_REACT_BAD:
                AnimationController.animator.SetTrigger(ModelEventHandler.MecanimParams.TRG_FrogReactBad);
                break;
            case AnimEvent.FROGBALLOON_END:
                ToggleIdleAction(true);
                AnimationController.animator.SetBool(ModelEventHandler.MecanimParams.BOOL_FrogIsPlaying, false);
                idleCounter = 0;
                break;


            // Unlike the tiered variants, this start does not write PokeTrigger_Tier_Float, so the
            // animator keeps whatever tier was set last.
            case AnimEvent.ANGRYTRIGGER_POKE_START:
                IsPlayingAngryPokeTrigger = true;
                AnimationController.animator.SetTrigger("PokeTrigger_Trigger");
                AnimationController.animator.SetBool("PokeTrigger_Bool", true);
                break;
            case AnimEvent.ANGRYTRIGGER_POKE_START_TIER1:
                IsPlayingAngryPokeTrigger = true;    
                AnimationController.animator.SetTrigger("PokeTrigger_Trigger");
                AnimationController.animator.SetBool("PokeTrigger_Bool", true);
                // The tier float selects the tier: 0, 1 and 2 for tiers 1, 2 and 3.
                AnimationController.animator.SetFloat("PokeTrigger_Tier_Float", 0);
                break;
            case AnimEvent.ANGRYTRIGGER_POKE_START_TIER2:
                IsPlayingAngryPokeTrigger = true;
                AnimationController.animator.SetTrigger("PokeTrigger_Trigger");
                AnimationController.animator.SetBool("PokeTrigger_Bool", true);
                AnimationController.animator.SetFloat("PokeTrigger_Tier_Float", 1);
                break;
            case AnimEvent.ANGRYTRIGGER_POKE_START_TIER3:
                IsPlayingAngryPokeTrigger = true;
                AnimationController.animator.SetTrigger("PokeTrigger_Trigger");
                AnimationController.animator.SetBool("PokeTrigger_Bool", true);
                AnimationController.animator.SetFloat("PokeTrigger_Tier_Float", 2);
                break;
            case AnimEvent.ANGRYTRIGGER_POKE_END:
                // An exit variant 0 to 2 is chosen at random before the bool drops, so the
                // animator can read it on leaving the state.
                AnimationController.animator.SetInteger("PokeTrigger_ExitType_Int", Random.Range(0,3));
                AnimationController.animator.SetBool("PokeTrigger_Bool", false);
                break;
            case AnimEvent.ANGRYTRIGGER_POKE_HEAD:
                // Chooses one of the two head-poke triggers with even odds.
                int rando = Random.Range(0,2);
                if( rando == 0 )
                {
                    AnimationController.animator.SetTrigger("PokeTrigger_Poke2_Trigger");
                }else{
                    AnimationController.animator.SetTrigger("PokeTrigger_Poke1_Trigger");
                }
                break;
            case AnimEvent.ANGRYTRIGGER_POKE_TORSO:
                AnimationController.animator.SetTrigger("PokeTrigger_Bum_Trigger");
                break;

            case AnimEvent.CONGRATULATE:
                Debug.Log("No anim to call yet");
                break;
        }
    }

    /// <summary>
    /// Null items are ignored. Items of type MiniGameObjects store their energy and food rewards on
    /// GameModule.Instance.CurrentCharacter for later processing, which is the current character
    /// rather than necessarily this instance.
    /// </summary>
    protected override void ConsumeItem(GameItem item)
    {
        if(item == null)
            return;

        if( item.baseItem.itemType == BaseItem.ItemType.MiniGameObjects )
        {
            GameModule.Instance.CurrentCharacter.SetEnergyToProcessLater(item.baseItem.rewardEnergy);
            GameModule.Instance.CurrentCharacter.SetFoodToProcessLater(item.baseItem.rewardFood);
        }

        // Actions run in list order, so one item can change stats and also switch screens.
        foreach(Actions action in item.baseItem.actions)
        {
            switch (action)
            {
                case Actions.Food_Normal:
                    AnimationController.PlayAcceptFoodAnim(Actions.Food_Normal);
                    break;
                case Actions.Food_Cake:
                    AnimationController.PlayAcceptFoodAnim(Actions.Food_Cake);
                    break;
                case Actions.Food_Mexican:
                    AnimationController.PlayAcceptFoodAnim(Actions.Food_Mexican);
                    break;
                case Actions.Food_Waffles:
                    AnimationController.PlayAcceptFoodAnim(Actions.Food_Waffles);
                    break;
                // Fill and empty potions pass fixed amounts of plus or minus 100 to the stat
                // adders.
                case Actions.Potion_Fill_Up_Food:
                    AnimationController.PlayPotionParticleEffect();
                    AddFood(100);
                    break;
                case Actions.Potion_Empty_Food:
                    AnimationController.PlayPotionParticleEffect();
                    AddFood(-100);
                    break;
                case Actions.Potion_Fill_Up_Custom:
                    AnimationController.PlayPotionParticleEffect();
                    AddCustom1(100);
                    break;
                case Actions.Potion_Fly:
                    // Each mini-game screen switch passes the item's id16 as the screen argument.
                    ScreenManager.Instance.SetScreen(ScreenType.CharacterMiniGameScreen, item.baseItem.id16);
                    break;
                case Actions.EnterMiniGame_MusicBox:
                    IsPlayingMusicboxDream = true;
                    ScreenManager.Instance.SetScreen(ScreenType.CharacterMiniGameScreen, item.baseItem.id16);
                    break;
                case Actions.EnterMiniGame_MusicBoxDulloc:
                    IsPlayingMusicbox = true;
                    ScreenManager.Instance.SetScreen(ScreenType.CharacterMiniGameScreen, item.baseItem.id16);
                    break;
                case Actions.EnterMinigame_FrogBalloon_Tier1:
                    ScreenManager.Instance.SetScreen(ScreenType.CharacterMiniGameScreen, item.baseItem.id16);
                    break;
                case Actions.EnterMinigame_FrogBalloon_Tier2:
                    ScreenManager.Instance.SetScreen(ScreenType.CharacterMiniGameScreen, item.baseItem.id16);
                    break;
                case Actions.EnterMiniGame_GetFit:
                    // The break leaves only the switch, so the item's remaining actions are still
                    // processed when the character is tired.
                    if( IsTired ){
                        Debug.LogWarning("TIRED, will not play!");
                        break;
                    }
                    ScreenManager.Instance.SetScreen(ScreenType.CharacterMiniGameScreen, item.baseItem.id16);
                    break;
                case Actions.Potion_Frost:
                    Debug.Log("Frost snow!!!");
                    IsFrosty = true;
                    break;
                case Actions.Potion_Rain:
                    Debug.Log("Start rain!!");
                    IsRaining = true;
                    break;
                case Actions.Potion_Wind:
                    Debug.Log("Start Wind!!!");
                    IsWindy = true;
                    break;
                case Actions.Potion_WakeUp:
                    AnimationController.PlayPotionParticleEffect();
                    // Tops energy up to 100 on the 0 to 100 scale. For example, Energy 0.35 rounds
                    // to 35, so 65 is added.
                    AddEnergy(100 - Mathf.RoundToInt(Energy * 100));
                    break;
                case Actions.Potion_Angry:
                    isPlayingAngryGame=true;
                    break;
                case Actions.EnterMiniGame_ScratchItch:
                    ScreenManager.Instance.SetScreen(ScreenType.CharacterMiniGameScreen, item.baseItem.id16);
                    break;
                case Actions.MiniGameBegin:
                    // The item is stored in CurrentItem and the poking bool is raised. Nothing
                    // here switches screens.
                    CurrentItem = item;
                    AnimationController.animator.SetBool(ModelEventHandler.DonkeyPokeParams.BOOL_IsPoking, true);
                    IsPokingStickDonkey = true;
                    break;
                case Actions.EnterMiniGame_Match3Tier1:
                case Actions.EnterMiniGame_Match3Tier2:
                case Actions.EnterMiniGame_Match3Tier3:
                case Actions.EnterMiniGame_Match3Tier4:
                case Actions.EnterMiniGame_Match3Tier5:
                case Actions.EnterMiniGame_Match3Tier6:
                    // Converts the action to a zero-based tier, e.g. Tier4 gives 3. This relies on
                    // the six tier members being consecutive in declaration order.
                    int match3Tier = (int)action - (int)Actions.EnterMiniGame_Match3Tier1;
                    // Match3Screen.item is a static field, filled before the screen switch.
                    Match3Screen.item = item.baseItem;
                    ScreenManager.Instance.SetScreen(ScreenType.Match3Screen, match3Tier);
                    break;
                case Actions.EnterMiniGame_MagicMirrorMixUp:
                    int storyPage = StoryBookDataManager.Instance.GetRandomUnlockedMiniGameImagePage();
                    // When the random page number is 0 or less, page 3 is used instead.
                    StoryBookLevelData storyLevelData = StoryBookDataManager.Instance.GetPageData(storyPage>0?storyPage:3);
                    GameModule.Instance.StartMiniGame(storyLevelData , -1 /*reward*/ );
                    break;
                case Actions.EnterMiniGame_FionasFavor:
                    ScreenManager.Instance.SetScreen(ScreenType.CharacterMiniGameScreen, item.baseItem.id16);
                    break;
                case Actions.EnterMiniGame_GetFit_Tier1:
                    IsPlayingGetFit = true;
                    ScreenManager.Instance.SetScreen(ScreenType.CharacterMiniGameScreen, item.baseItem.id16);
                    break;
                case Actions.EnterMiniGame_GetFit_Tier2:
                    IsPlayingGetFit = true;
                    ScreenManager.Instance.SetScreen(ScreenType.CharacterMiniGameScreen, item.baseItem.id16);
                    break;
                case Actions.EnterMiniGame_GetFit_Tier3:
                    IsPlayingGetFit = true;
                    ScreenManager.Instance.SetScreen(ScreenType.CharacterMiniGameScreen, item.baseItem.id16);
                    break;
                case Actions.EnterMiniGame_PokeAngryTrigger_Tier1:
                    ScreenManager.Instance.SetScreen(ScreenType.CharacterMiniGameScreen, item.baseItem.id16);
                    break;
                case Actions.EnterMiniGame_PokeAngryTrigger_Tier2:
                    ScreenManager.Instance.SetScreen(ScreenType.CharacterMiniGameScreen, item.baseItem.id16);
                    break;
                case Actions.EnterminiGame_PokeAngryTrigger_Tier3:
                    ScreenManager.Instance.SetScreen(ScreenType.CharacterMiniGameScreen, item.baseItem.id16);
                    break;
                case Actions.EnterMiniGame_AngryGameTier1:
                    ScreenManager.Instance.SetScreen(ScreenType.CharacterMiniGameScreen, item.baseItem.id16);
                    break;
                case Actions.EnterMiniGame_AngryGameTier2:
                    ScreenManager.Instance.SetScreen(ScreenType.CharacterMiniGameScreen, item.baseItem.id16);
                    break;
                case Actions.EnterMiniGame_AngryGameTier3:
                    ScreenManager.Instance.SetScreen(ScreenType.CharacterMiniGameScreen, item.baseItem.id16);
                    break;
                // XP-boost food has no handling in this character.
                case Actions.Food_Boost_XP:
                    break;
                default:
                    // Unhandled actions are logged and the loop moves on to the next action.
                    Debug.LogError("Not implemented");
                    break;
            }
        }
    }

    /// <summary>
    /// Enabling also restarts idleCounter. Disabling leaves the counter as it was.
    /// </summary>
    private void ToggleIdleAction(bool flag)
    {
        if (flag)
        {
            canIdleAction = true;
            idleCounter = 0;
        }
        else
        {
            canIdleAction = false;
        }
    }

    /// <summary>
    /// The timer advances only after a poke. Once it exceeds reactTime, the reward is granted and
    /// the reaction plays with the current anger, then anger advances and the poke state is
    /// cleared.
    /// </summary>
    void Update()
    { 
        if (hasBeenPoked)
        {
            currentReactTime += Time.deltaTime;

            if (currentReactTime > reactTime)
            {
                // The wrap happens before the value is used, so maxAnger itself is never sent to
                // the animator.
                if (anger == maxAnger)
                {
                    anger = 0;
                }
                // GiveRewardPoking is raised only around the reward call and lowered right after
                // it.
                AnimationController.GiveRewardPoking = true;
                AnimationController.GiveInteractionAndXPRewardForPoking(BodyParts.LowerTorso);
                AnimationController.GiveRewardPoking = false;
                AnimationController.animator.SetInteger(ModelEventHandler.DonkeyPokeParams.INT_StickPokeReaction, anger);
                AnimationController.animator.SetTrigger(ModelEventHandler.DonkeyPokeParams.TRG_StickReact);
                anger++;
                currentReactTime = 0;
                hasBeenPoked = false;
            }
        }

    }

    /// <summary>
    /// Invoked by name through the listener registered in Awake. It drops any pending poke reaction
    /// with no reward and leaves anger unchanged.
    /// </summary>
    void IdleOccured()
    {
        hasBeenPoked = false;
        currentReactTime = 0;
    }

    public override void Awake()
    {
        // The base Awake runs first, and the listener is registered afterwards.
        base.Awake();
        // The method name is passed as a string, so it must match IdleOccured exactly.
        MessageManager.RegisterListener(new Listener(MessageID.OnIdleAction, gameObject, "IdleOccured"));
    }

    public override void GreetPlayer()
    {
        // The first call stores the key and plays the unlock greeting. Every later call plays one
        // of six greetings, 0 to 5, at random. The key string must stay identical in both places.
        if (PlayerPrefs.HasKey("HasAlreadySeemDonkey")) {
            AnimationController.animator.SetInteger("GreetingType", Random.Range(0, 6));
            AnimationController.animator.SetTrigger("GreetPlayer");
        } else {
            PlayerPrefs.SetInt("HasAlreadySeemDonkey", 1);
            AnimationController.animator.SetTrigger("UnlockGreet");
        }
    }
}
