/*
 * Implements a Character whose custom stat is a gas level (Custom as a percentage). It sizes
 * belches and farts from that level, runs a poke minigame that builds anger, and consumes items.
 * It also turns animation event messages into Animator parameter changes. Item actions in
 * ConsumeItem mostly set a playing flag and open a minigame screen. The matching animation events
 * then arrive through OnAnimationEvent, which sets the same flags and drives the Mecanim
 * parameters and flags that the SKMecanimState classes poll. Awake subscribes taps, gauge toggles,
 * farts, hungry or tired entry, level-ups and stickers to handlers that all end in
 * CancelScenarioAction. Poke anger stays within 0..100, and reaching 100 starts the angry game.
 */
using UnityEngine;

public class Shrek : Character
{

	/// <summary>
	/// Object shown by EnableShades and hidden by DisableShades; it must be assigned before either
	/// one is called.
	/// </summary>
	public GameObject shades;    
	
	public Shrek () : base()
	{

	}
	
	public override CharacterType GetCharacterType ()
	{
		return CharacterType.Shrek;
	}

    public override string GetCustomStatName()
    {
        return Localization.Get("SHREK_CUSTOM1_STAT_NAME");
    }
	
	public int Gas
    {
        // Converts the fractional Custom stat to a whole percentage: 0.456 becomes 45.6, which
        // rounds to 46. Mathf.RoundToInt sends an exact .5 to the even neighbour, so 0.125 gives
        // 12.
        get { return Mathf.RoundToInt(Custom * 100.0f); }
    }

    /// <summary>
    /// Thresholds are checked from largest to smallest with a strict greater-than, so a Gas equal
    /// to a threshold falls to the next smaller size. For example, with thresholds of 75, 50, 25
    /// and 0, a Gas of 50 yields BelchMedium, and a Gas of 0 runs out.
    /// </summary>
    public BelchTypes DoBelch()
    {
        BelchTypes result;
        if (Gas > BelchVeryLargeMinimumCustomValue)
        {
            result = BelchTypes.BelchVeryLarge;
        }
        else if (Gas > BelchLargeMinimumCustomValue)
        {
            result = BelchTypes.BelchLarge;
        }
        else if (Gas > BelchMediumMinimumCustomValue)
        {
            result = BelchTypes.BelchMedium;
        }
        else if (Gas > BelchSmallMinimumCustomValue)
        {
            result = BelchTypes.BelchSmall;
        }
        else
        {
            // When gas has run out, the Custom gauge's action is triggered with false, but only
            // while the character screen is current; on other screens only the RunOut result is
            // returned.
            if (ScreenManager.Instance.CurrentScreen == ScreenType.CharacterScreen)
            {
                var characterScreen = (ScreenManager.Instance.ActiveScreen as CharacterScreen);
                GaugeButton customGauge = characterScreen.FindGaugeButton("Custom");
                if (customGauge != null)
                {
                    customGauge.TriggerCustomGaugeAction(false);
                }
            }
           
            result = BelchTypes.BelchesRunOut;
        }

        return result;
    }

    /// <summary>
    /// Same descending strict comparison as DoBelch, using the fart thresholds, with the same
    /// run-out handling on the character screen.
    /// </summary>
    public FartTypes DoFart()
    {
        FartTypes result;
        if (Gas > FartVeryLargeMinimumCustomValue)
        {
            result = FartTypes.FartVeryLarge;
        }
        else if (Gas > FartLargeMinimumCustomValue)
        {
            result = FartTypes.FartLarge;
        }
        else if (Gas > FartMediumMinimumCustomValue)
        {
            result = FartTypes.FartMedium;
        }
        else if (Gas > FartSmallMinimumCustomValue)
        {
            result = FartTypes.FartSmall;
        }
        else
        {
            if (ScreenManager.Instance.CurrentScreen == ScreenType.CharacterScreen)
            {
                var characterScreen = (ScreenManager.Instance.ActiveScreen as CharacterScreen);
                GaugeButton customGauge = characterScreen.FindGaugeButton("Custom");
                if (customGauge != null)
                {
                    customGauge.TriggerCustomGaugeAction(false);
                }
            }
            
            result = FartTypes.FartRunOut;
        }
        
        return result;
    }

    public override void ToggleSleep()
    {
        // The flag is cleared before the base toggle runs, so the toggle sees it false.
        AnimationController.SetStateImmediatly = false;
        base.ToggleSleep();
    }

    /// <summary>
    /// A poke counts only while the poke minigame is active and pokes remain; the return value
    /// tells the caller whether a poke was consumed.
    /// </summary>
    public override bool Poke(BodyParts bodyPart)
    {
        if (IsBeingPoked)
        {
            if (PokesLeft > 0)
            {
                Debug.Log("PokesLeft " + PokesLeft);
                // On first use, the item is looked up among the player's owned items by
                // currentBaseItem.
                if (CurrentItem == null)
                {
                    CurrentItem = Player.Instance.gameItems.GetOwnedItem(currentBaseItem);
                }

                CurrentItem.UseItem();
                // Each poke adds the item's onUseCustom1 to anger, clamped to 0..100. For example,
                // 90 plus 15 clamps to 100, which ends poking, resets anger to 0 and opens the
                // angry game.
                _Anger += CurrentItem.baseItem.onUseCustom1;
                _Anger = Mathf.Clamp(_Anger, 0, 100);
                if(_Anger == 100)
                {
                    IsBeingPoked = false;
                    _Anger = 0;
                    isPlayingAngryGame = true;
                    // Same screen and argument as the Potion_Angry item action, so both routes
                    // start the same angry game.
                    ScreenManager.Instance.SetScreen(ScreenType.CharacterMiniGameScreen, 16);
                }
                return true;
            }
        }
        return false;
    }

    
    public override void TriggerCustomAction()
	{
        // A non-idle poke is attempted first; only if it reports false does the lower-torso click
        // run.
        if (!AnimationController.TriggerNonIdlePoke())
        {
            AnimationController.OnClickLowerTorso(false);
        }
	}

    protected override void ConsumeItem(GameItem item)
    {
        // A null item is ignored.
        if (item == null)
        {
            return;
        }

        Debug.Log("Consuming Item " + item.name);
        if(item.baseItem.itemType == BaseItem.ItemType.MiniGameObjects)
        {
            // Minigame items queue their energy and food rewards for later processing before any
            // of their actions run.
            GameModule.Instance.CurrentCharacter.SetEnergyToProcessLater(item.baseItem.rewardEnergy);
            GameModule.Instance.CurrentCharacter.SetFoodToProcessLater(item.baseItem.rewardFood);
        }
        // An item may carry several actions; they are handled in list order, and one unknown
        // action does not stop the rest.
        foreach(Actions action in item.baseItem.actions)
        {
            switch(action)
            {
                // Eatable items
                case Actions.Food_Normal:
                case Actions.Food_Cake:
                case Actions.Food_Waffles:
                case Actions.Food_Mexican:
                    // All four food kinds play the same accept animation, because Food_Normal is
                    // always passed.
                    AnimationController.PlayAcceptFoodAnim(Actions.Food_Normal);
                    break;

                // Potions and others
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

                case Actions.Potion_Frost:
                    Debug.Log("Frost snow!!!");
                    // The weather potions only set flags; for frost, FrostyState stays active
                    // while IsFrosty is true.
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
                    // Tops energy up to exactly 100: for an Energy of 0.37, RoundToInt gives 37,
                    // so 63 is added.
                    AddEnergy(100 - Mathf.RoundToInt(Energy * 100.0f));
                    break;

                case Actions.Potion_Angry:
                    isPlayingAngryGame = true;
                    ScreenManager.Instance.SetScreen(ScreenType.CharacterMiniGameScreen, 16);
                    break;

                // Minigame objects
                case Actions.EnterMiniGame_ScratchItch:
                    // Most minigame entries open the minigame screen with the item's id16 as the
                    // argument; some first set the playing flag that the matching state polls.
                    ScreenManager.Instance.SetScreen(ScreenType.CharacterMiniGameScreen, item.baseItem.id16);
                    break;
                case Actions.EnterMiniGame_GetFit:
                    ScreenManager.Instance.SetScreen(ScreenType.CharacterMiniGameScreen, item.baseItem.id16);
                    Debug.Log("This item animations are handled by Animation event messages");
                break;
                case Actions.MiniGameBegin:
                    // Stores the item so Poke can use it, then enables poking.
                    CurrentItem = item;
                    IsBeingPoked = true;
                    break;
                case Actions.EnterMiniGame_MusicBox:
                    IsPlayingMusicboxDream = true;
                    ScreenManager.Instance.SetScreen(ScreenType.CharacterMiniGameScreen, item.baseItem.id16);
                    Debug.Log("This item animations are handled by Animation event messages");                    
                    break;
                case Actions.EnterMiniGame_MusicBoxDulloc:
                    IsPlayingMusicbox = true;
                    ScreenManager.Instance.SetScreen(ScreenType.CharacterMiniGameScreen, item.baseItem.id16);
                    Debug.Log("This item animations are handled by Animation event messages");
                    break;
                case Actions.EnterMiniGame_FionasFavor:
                    IsPlayingFionasFavor = true;
                    ScreenManager.Instance.SetScreen(ScreenType.CharacterMiniGameScreen, item.baseItem.id16);
                    break;
                    //Fly
                case Actions.Potion_Fly:
                    ScreenManager.Instance.SetScreen(ScreenType.CharacterMiniGameScreen, item.baseItem.id16);
                    break;
                    //Frog balloon
                case Actions.EnterMinigame_FrogBalloon_Tier1:
                    ScreenManager.Instance.SetScreen(ScreenType.CharacterMiniGameScreen, item.baseItem.id16);
                    break;
                case Actions.EnterMinigame_FrogBalloon_Tier2:
                    ScreenManager.Instance.SetScreen(ScreenType.CharacterMiniGameScreen, item.baseItem.id16);
                    break;
                    //Get Fit
                case Actions.EnterMiniGame_GetFit_Tier1:
                    // Setting IsPlayingGetFit here keeps GetFitState from returning to Idle
                    // straight away.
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

                //AngryTouch
                case Actions.EnterMiniGame_AngryTouchV1:
                    IsPlayingMusicbox = true;
                    ScreenManager.Instance.SetScreen(ScreenType.CharacterMiniGameScreen, item.baseItem.id16);
                    break;
                case Actions.EnterMiniGame_AngryTouchV2:
                    IsPlayingMusicbox = true;
                    ScreenManager.Instance.SetScreen(ScreenType.CharacterMiniGameScreen, item.baseItem.id16);
                    break;
                    //Poke to Angry trigger
                case Actions.EnterMiniGame_PokeAngryTrigger_Tier1:
                    ScreenManager.Instance.SetScreen(ScreenType.CharacterMiniGameScreen, item.baseItem.id16);
                    break;
                case Actions.EnterMiniGame_PokeAngryTrigger_Tier2:
                    ScreenManager.Instance.SetScreen(ScreenType.CharacterMiniGameScreen, item.baseItem.id16);
                    break;
                case Actions.EnterminiGame_PokeAngryTrigger_Tier3:
                    ScreenManager.Instance.SetScreen(ScreenType.CharacterMiniGameScreen, item.baseItem.id16);
                    break;
                    //AngryGame
                case Actions.EnterMiniGame_AngryGameTier1:
                    ScreenManager.Instance.SetScreen(ScreenType.CharacterMiniGameScreen, item.baseItem.id16);
                    break;
                case Actions.EnterMiniGame_AngryGameTier2:
                    ScreenManager.Instance.SetScreen(ScreenType.CharacterMiniGameScreen, item.baseItem.id16);
                    break;
                case Actions.EnterMiniGame_AngryGameTier3:
                    ScreenManager.Instance.SetScreen(ScreenType.CharacterMiniGameScreen, item.baseItem.id16);
                    break;

                // Match3 minigames
                case Actions.EnterMiniGame_Match3Tier1:
                case Actions.EnterMiniGame_Match3Tier2:
                case Actions.EnterMiniGame_Match3Tier3:
                case Actions.EnterMiniGame_Match3Tier4:
                case Actions.EnterMiniGame_Match3Tier5:
                case Actions.EnterMiniGame_Match3Tier6:
                    // The tier index is the enum offset from Tier1, so the six Match3 members must
                    // be declared consecutively. For example, Tier3 gives 2.
                    int match3Tier = (int)action - (int)Actions.EnterMiniGame_Match3Tier1;
                    // Set before SetScreen, so the Match3 screen can read the item when it opens.
                    Match3Screen.item = item.baseItem;
                    ScreenManager.Instance.SetScreen(ScreenType.Match3Screen, match3Tier);
                    break;

                    // Puzzle game based on Comic image.
                case Actions.EnterMiniGame_MagicMirrorMixUp:
                    // Comic page 3 is the only unlocked a the beginning.
                    var pageNumber = StoryBookDataManager.Instance.GetRandomUnlockedMiniGameImagePage();
                    // A page number of 0 or less falls back to page 3.
                    StoryBookLevelData storyBookLevelData = StoryBookDataManager.Instance.GetPageData(pageNumber > 0 ? pageNumber : 3);

                    GameModule.Instance.StartMiniGame(storyBookLevelData, -1);
                    break;

                case Actions.Food_Boost_XP:
                    // Listed so that this action skips the warning in the default branch; it has
                    // no effect here.
                    break;

                default:
                    Debug.LogWarning("Shrek doesn't use this item or its not implemented " + action);
                    break;
            }
        }
    }
	
	
	public override void OnAnimationEvent (Message message)
	{
		// Enum.Parse is case-sensitive and throws if the message value does not name an AnimEvent
		// member.
		AnimEvent eventType = (AnimEvent)System.Enum.Parse (typeof(AnimEvent), message.MessageValue);
		
		switch (eventType) {
			#region MUSIC BOX STUFF
			case AnimEvent.MUSICBOX_START:
				Debug.LogError ("There is no generic type of Music Box");
				break;
			case AnimEvent.MUSICBOX_START_DULOC:
				IsPlayingMusicbox = true;
				// The music box type int is 0 for Duloc and 1 for DW; the shared IsPlaying bool
				// then starts the music box animation.
				AnimationController.animator.SetInteger(ModelEventHandler.MusicBoxParams.BOOL_MusicBoxTypeInt, 0);
				AnimationController.animator.SetBool(ModelEventHandler.MusicBoxParams.BOOL_MusicBoxIsPlaying, true);
				break;
			case AnimEvent.MUSICBOX_START_DW:
				IsPlayingMusicboxDream = true;
				AnimationController.animator.SetInteger(ModelEventHandler.MusicBoxParams.BOOL_MusicBoxTypeInt, 1);
				AnimationController.animator.SetBool(ModelEventHandler.MusicBoxParams.BOOL_MusicBoxIsPlaying, true);
				break;
			case AnimEvent.MUSICBOX_END:
				AnimationController.animator.SetBool(ModelEventHandler.MusicBoxParams.BOOL_MusicBoxIsPlaying, false);
				// Records the end time in LastRandomIdle, as the other minigame end events do.
				AnimationController.LastRandomIdle = Time.time;
				break;
			case AnimEvent.MUSICBOX_GOOD_REACT:
				AnimationController.animator.SetTrigger(ModelEventHandler.MusicBoxParams.TRG_MusicBoxReactSucc);
			break;
			case AnimEvent.MUSICBOX_BAD_REACT:
				AnimationController.animator.SetTrigger(ModelEventHandler.MusicBoxParams.TRG_MusicBoxReactMiss);
				break;
			
            #endregion
	
			#region GET FIT STUFF
			case AnimEvent.GETFIT_START:
				IsPlayingGetFit = true;
				// The start trigger fires before the running bool is raised, which keeps the
				// character running until the GetFit end handling.
				AnimationController.animator.SetTrigger(ModelEventHandler.MecanimParams.TRG_StartRun);
				AnimationController.animator.SetBool(ModelEventHandler.MecanimParams.BOOL_isRunning, true);
				break;
			case AnimEvent.GETFIT_MISTAKE:
				AnimationController.GetFit_Mistake();
				break;
			case AnimEvent.GETFIT_END:
				AnimationController.LastRandomIdle = Time.time;
	            AnimationController.GetFitEnd();
				break;
			#endregion

	        #region ANGRYGAME
			case AnimEvent.ANGRYGAME_START:
				isPlayingAngryGame = true;
				break;
			case AnimEvent.ANGRYGAME_ROAR_0:
				// The four roar events forward levels 0 to 3 to the controller.
				AnimationController.TriggerRoar(0);
				break;

			case AnimEvent.ANGRYGAME_ROAR_1:
				AnimationController.TriggerRoar(1);
				break;
			case AnimEvent.ANGRYGAME_ROAR_2:
				AnimationController.TriggerRoar(2);
				break;

			case AnimEvent.ANGRYGAME_ROAR_3:
				AnimationController.TriggerRoar(3);
				break;	

			case AnimEvent.ANGRYGAME_END:
				// A plain end only records the time; the GOOD and BAD variants also set the roar
				// level (1 or 0) before FinishAngryGame.
				AnimationController.LastRandomIdle = Time.time;
				break;

			case AnimEvent.ANGRYGAME_END_GOOD:
				AnimationController.LastRandomIdle = Time.time;
				AnimationController.SetRoarLevel(1);
				AnimationController.FinishAngryGame();
				break;

			case AnimEvent.ANGRYGAME_END_BAD:
				AnimationController.LastRandomIdle = Time.time;
				AnimationController.SetRoarLevel(0);
				AnimationController.FinishAngryGame();
				break;

			#endregion

            #region SCRATCH ITCH

			case AnimEvent.SCRATCHITCH_START:
				// Only sets the flag; the animator bool is raised later by the separate
				// SCRATCHITCH_STARTANIM event.
				IsBeingScratched = true;
				break;

			case AnimEvent.SCRATCHITCH_STARTANIM:
				AnimationController.animator.SetBool(ModelEventHandler.MecanimParams.BOOL_ScratchItch, true);
			break;

			case AnimEvent.SCRATCHITCH_END:
				AnimationController.animator.SetBool(ModelEventHandler.MecanimParams.BOOL_ScratchItch, false);
			break;

			case AnimEvent.SCRATCHITCH_PRAISE:
				AnimationController.animator.SetTrigger("ScratchPraiseTrigger");
			break;

			case AnimEvent.SCRATCHITCH_ENDWITHBONUS:
				// The victory type is 1 when the bonus was earned and 0 when it was not.
				AnimationController.animator.SetInteger("ScratchVictoryTypeInt", 1);
			break;

			case AnimEvent.SCRATCHITCH_ENDNOBONUS:
				AnimationController.animator.SetInteger("ScratchVictoryTypeInt", 0);
			break;

            #endregion

			#region FIONA'S FAVOR
			case AnimEvent.FIONA_START:
				AnimationController.animator.SetBool(ModelEventHandler.MecanimParams.BOOL_FionasFavor, true);
				// FionasFavorState stays active while this flag is true, and that state's end
				// clears it.
				IsPlayingFionasFavor = true;
				break;
			case AnimEvent.FIONA_SHREKANIM:
				AnimationController.animator.SetTrigger(ModelEventHandler.MecanimParams.TRG_FionasFavor);
				break;
			case AnimEvent.FIONA_END:
				// Idle is forced before the bool is cleared.
				AnimationController.ForceIdleState();
				AnimationController.animator.SetBool(ModelEventHandler.MecanimParams.BOOL_FionasFavor, false);
				break;
			#endregion

			#region FLY
			case AnimEvent.FLY_START:
					// FlyingState stays active while IsFlying is true; FLY_END forces idle but
					// leaves IsFlying as it is.
					IsFlying = true;
					AnimationController.animator.SetTrigger(ModelEventHandler.MecanimParams.TRG_Fly);
					break;

			case AnimEvent.FLY_END:
					AnimationController.ForceIdleState();
					break;
			#endregion
			

			#region FROGBALLOON
			case AnimEvent.FROGBALLOON_START:
				// The flag and the animator bool are set together; FrogBalloonState watches for
				// the Finish state to show results.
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
				AnimationController.animator.SetBool(ModelEventHandler.MecanimParams.BOOL_FrogIsPlaying, false);
				break;
			#endregion
			

			#region ANGRYTOUCH
			case AnimEvent.ANGRYTOUCH_V1_START:
				AnimationController.animator.SetTrigger("AngryTouchTrigger");
				AnimationController.animator.SetBool("AngryTouchIsBool", true);
				break;
			case AnimEvent.ANGRYTOUCH_FOOTPOKE:
				AnimationController.animator.SetTrigger("AngryTouch_L_FootTrigger");
				break;
			case AnimEvent.ANGRYTOUCH_HEADPOKE:
				AnimationController.animator.SetTrigger("AngryTouch_HeadTrigger");
				break;
			case AnimEvent.ANGRYTOUCH_LEFTSHOULDERPOKE:
				AnimationController.animator.SetTrigger("AngryTouch_L_ShoulderTrigger");
				break;
			case AnimEvent.ANGRYTOUCH_RIGHTSHOULDERPOKE:
				AnimationController.animator.SetTrigger("AngryTouch_R_ShoulderTrigger");
				break;
			case AnimEvent.ANGRYTOUCH_BELLYPOKE:
				AnimationController.animator.SetTrigger("AngryTouch_Belly");
				break;
			case AnimEvent.ANGRYTOUCH_LAUGH:
				AnimationController.animator.SetTrigger("AngryTouch_Laugh");
				break;
			#endregion
			

			#region ANGRYPOKETRIGGER

			case AnimEvent.ANGRYTRIGGER_POKE_START:
				IsPlayingAngryPokeTrigger = true;
				// The untiered start does not set PokeTrigger_Tier_Float, so it keeps whatever
				// tier value was last set; the tiered starts set 0, 1 or 2.
				AnimationController.animator.SetTrigger("PokeTrigger_Trigger");
				AnimationController.animator.SetBool("PokeTrigger_Bool", true);
				break;
			case AnimEvent.ANGRYTRIGGER_POKE_START_TIER1:
				IsPlayingAngryPokeTrigger = true;
				AnimationController.animator.SetTrigger("PokeTrigger_Trigger");
				AnimationController.animator.SetBool("PokeTrigger_Bool", true);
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
				// Random.Range with int arguments excludes the upper bound, so the exit type is 0
				// or 1.
				AnimationController.animator.SetInteger("PokeTrigger_ExitType_Int", Random.Range(0,2));
				AnimationController.animator.SetBool("PokeTrigger_Bool", false);
				break;
			case AnimEvent.ANGRYTRIGGER_POKE_HEAD:
				AnimationController.animator.SetTrigger("PokeTrigger_HeadTrigger");
				break;
			case AnimEvent.ANGRYTRIGGER_POKE_RIGHTSHOULDER:
				AnimationController.animator.SetTrigger("PokeTrigger_R_ShouderTrigger");
				break;
			case AnimEvent.ANGRYTRIGGER_POKE_LEFTSHOULDER:
				AnimationController.animator.SetTrigger("PokeTrigger_L_ShoulderTrigger");
				break;
			case AnimEvent.ANGRYTRIGGER_POKE_FOOTPOKE:
				AnimationController.animator.SetTrigger("PokeTrigger_FeetTrigger");
				break;
			case AnimEvent.ANGRYTRIGGER_POKE_TORSO:
				AnimationController.animator.SetTrigger("PokeTrigger_TorsoTrigger");
				break;
			#endregion

			#region MAGIC MIRROR
			case AnimEvent.CONGRATULATE :
				// This event only logs.
				Debug.Log("No anim to call yet");
			break;
			#endregion


		}
		
	}
	
	
	
	public void ForceAngryGameState()
	{
		// Delegates to the animation controller.
		AnimationController.ForceAngryGameState();
	}
    


    public override void Awake()
    {
        // The base Awake runs before the listeners are registered.
        base.Awake();

        // Handlers are given as method-name strings on this GameObject, so ShrekTaped,
        // GaugesInteracted and CancelScenarioAction must keep these exact names.
        MessageManager.RegisterListener(new Listener(MessageID.OnGenericTap, gameObject, "ShrekTaped"));
        MessageManager.RegisterListener(new Listener(MessageID.EnergyGaugeToggle, gameObject, "GaugesInteracted"));
        MessageManager.RegisterListener(new Listener(MessageID.ItemsGaugeToggle, gameObject, "GaugesInteracted"));
        MessageManager.RegisterListener(new Listener(MessageID.OnCharacterFart, gameObject, "ShrekTaped")); // Also cancels a shrek trigger action
        MessageManager.RegisterListener(new Listener(MessageID.OnEnterHungryState, gameObject, "CancelScenarioAction"));
        MessageManager.RegisterListener(new Listener(MessageID.OnEnterTiredState, gameObject, "CancelScenarioAction"));
        MessageManager.RegisterListener(new Listener(MessageID.OnLevelUp, gameObject, "CancelScenarioAction"));
        MessageManager.RegisterListener(new Listener(MessageID.OnPlayerReceivedSticker, gameObject, "CancelScenarioAction"));
    }

    public override void GreetPlayer()
    {
		// On the FarFarAway background, no greeting plays.
		if (CustomizationManager.Instance.CurrentBackgroundType == Backgrounds.FarFarAway)
		{
		}
		else
		{
			// The int overload of Random.Range excludes 7, so the greeting type is 0 to 6.
			AnimationController.animator.SetInteger("GreetingType", Random.Range(0, 7));
			AnimationController.animator.SetTrigger("GreetPlayer");
		}
	}

    public void ShrekTaped()
    {
		// Taps and farts both end any scenario action that is in progress.
		CancelScenarioAction();	
    }
    
	public void GaugesInteracted()
	{
		CancelScenarioAction();	
	}
	
	public void CancelScenarioAction()
	{			
		// Every subscribed message ends here, clearing the scenario-action flag.
		IsPlayingScenarioAction = false;
	}

	public void EnableShades()
	{
		shades.SetActive(true);
	}

	public void AlignShades()
	{
	}

	public void DisableShades() 
	{
		shades.SetActive(false);
	}


	public void FinishedPokeWarning()
	{
		// Forwards to the animation controller's warning XP handling.
		AnimationController.ProcessWarnXP();
	}
}
