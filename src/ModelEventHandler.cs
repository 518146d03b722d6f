/*
 * Drives one character's Mecanim animator through a Prime31 StateKit state machine, and turns
 * taps, presses and drags on body parts into animator parameters, rewards and broadcast messages.
 * Awake wraps the Animator, creates one instance of each state, registers them with the machine
 * (InitialState first) and subscribes to environment messages. OnEnable then calls
 * SetInitialState, which settles into the sleeping, tired, hungry or idle state from the
 * character's flags. Each frame, Update advances the machine, counts resting time to release
 * queued overlays, and tracks tickling. Click handlers call Poke first, and it may consume the
 * tap; otherwise a single tap is deferred 0.2 seconds so that a double tap can cancel it through
 * cancelSingleTap.
 */
using UnityEngine;
using Prime31;
using Prime31.StateKit;
using System.Collections.Generic;
using WelteTix;

// This class stores and manages all the mecanim parameters hash id
// Trigger, Bool, Int, Float parameters
public class ModelEventHandler : MonoBehaviour {

    #region Named Texture props of All Materials
	/// <summary>
	/// Names of animator parameters, grouped by prefix: TRG for triggers, FLT for floats, BOOL for
	/// bools and INT for ints. The animator finds parameters by these exact strings, so each one
	/// must match a parameter in the controller. They are static fields rather than const, so code
	/// can reassign them at runtime.
	/// </summary>
	public struct MecanimParams
	{
		/// <summary>
		/// Of these triggers, TRG_TapFoot, TRG_TapRock, TRG_StartRun, TRG_RunMiss, TRG_GiveItem,
		/// TRG_SpecialFood and TRG_Roar are fired from methods further down this class.
		/// </summary>
		public static string TRG_PlayIdleAction = "PlayRandomIdle";
		public static string TRG_TapBody		= "TapBody";
		public static string TRG_TapFoot		= "TapFoot";
		public static string TRG_TapRock        = "TapRock";
		public static string TRG_GiveItem		= "GiveItem";
		public static string TRG_SpecialFood	= "GiveSpecialFood";
		public static string TRG_TapSleeping	= "TapSleeping";
		public static string TRG_WakeAlarm 		= "WakeAlarm";
		public static string TRG_Music			= "MusicBoxTrg";
		public static string TRG_StartRun		= "StartRun";
		public static string TRG_RunMiss		= "RunMistake";
        public static string TRG_Roar           = "RoarTrigger";
        public static string TRG_FionasFavor    = "FionasFavorStartTrigger";
        public static string TRG_ScratchItch    = "ScratchItchTrigger";
        public static string TRG_Fly            = "FlyTrigger";
        public static string TRG_FrogReactGood = "FrogReactGoodTrigger";
        public static string TRG_FrogReactBad  = "FrogReactBadTrigger";
        
		
		/// <summary>
		/// GiveSpecialFood writes FLT_SpecialFoodType from a SpecialFood value. The cast to int
		/// still lands in a float parameter, so CHIMICHANGA arrives as 3.0.
		/// </summary>
		public static string FLT_BreathRandomAnim 	= "BreathAnim";
		public static string FLT_RandomIdleAction 	= "RandomIdle";
		public static string FLT_TapBodyRandom 		= "TapBodyRandom";
		public static string FLT_SpecialFoodType	= "SpecialFoodType";
		public static string FLT_WakeAlarmRandom	= "WakeAlarmRandom";
		
		/// <summary>
		/// GetFit_Start and GetFitEnd toggle BOOL_isRunning, and FinishAngryGame clears
		/// BOOL_AngryGame.
		/// </summary>
		public static string BOOL_Tickling 			= "Tickling";
		public static string BOOL_HeavyTickling		= "HeavyTickling";
		public static string BOOL_Sleeping 			= "Sleeping";
		public static string BOOL_ImmediateSleep 	= "ImmediateSleep";
		public static string BOOL_isRunning			= "isRunning";
        public static string BOOL_AngryGame         = "AngryGameBool";
        public static string BOOL_FionasFavor       = "FionasFavorBool";
        public static string BOOL_ScratchItch       = "ScratchItchBool";
        public static string BOOL_FrogIsPlaying     = "FrogIsPlayingBool";
		
		/// <summary>
		/// INT_ItemType receives the DonkeyItem cast to int in Giveitem, and INT_RoarLevel receives
		/// the level in SetRoarLevel. INT_TapFootID takes the 0–2 index cycled by the foot
		/// animations.
		/// </summary>
		public static string INT_ItemType				= "ItemType";
		public static string INT_TapSleepRandom			= "TapSleepRandom";
        public static string INT_RoarLevel              = "RoarLevelInt";
        public static string INT_FionasFavorType        = "FionasFavorReactTypeInt";
        public static string INT_TapFootID              = "TapFootID";
	}
	
	/// <summary>
	/// Musics the box. Mecanim Parameters
	/// </summary>
	public struct MusicBoxParams
	{
		public static string BOOL_MusicBoxIsPlaying = "MusicBoxIsPlayingBool";
		public static string BOOL_MusicBoxTypeInt = "MusicBoxTypeInt";
		public static string TRG_MusicBoxReactSucc = "MusicBoxReactSuccTrigger";
		public static string TRG_MusicBoxReactMiss = "MusicBoxReactMissTrigger";
	}

	/// <summary>
	/// Donkey Poke params.
	/// </summary>
	public struct DonkeyPokeParams
	{
		/// <summary>
		/// Names for the stick-poke parameters, using the same prefix convention as MecanimParams.
		/// </summary>
		public static string INT_StickPokeType = "StickPokeType";
		public static string INT_StickPokeReaction = "StickPokeReaction";
		public static string TRG_StickPoke = "StickPoke";
		public static string BOOL_IsPoking = "IsPokingBool";
		public static string TRG_StickReact = "StickPokeReactTrigger";
	}

    /// <summary>
    /// The int constants are the values ProcessDoubleTap writes into DoubleTapTypeInt to pick a
    /// reaction. Both torso handlers share BELLY_TORSO, both feet share FEET, and OnClickMouth
    /// reuses HEAD.
    /// </summary>
    private struct DoubleTapParams
    {
        // double tap param names
        public const int BELLY_TORSO = 0;
        public const int HEAD = 1;
        public const int LEFT_SHOULDER = 2;
        public const int RIGH_SHOULDER = 3;
        public const int FEET = 4;

        /// <summary>
        /// The type int must be written before the trigger fires, so the transition taken on that
        /// trigger already sees the chosen reaction.
        /// </summary>
        public static string trigger = "DoubleTapTrigger";
        public static string typeInt = "DoubleTapTypeInt";
    }
    

	#endregion
	
    // from character model
    
    public AnimatorWrapper animator;
    /// <summary>
    /// Awake assigns both animator and character from components on this GameObject, replacing any
    /// Inspector value. A missing Character is only logged there, and later calls then dereference
    /// null.
    /// </summary>
    public Character character;
    
    
    
    /// <summary>
    /// Each state field below holds the single instance created in Awake. Checks such as
    /// currentState == idleState compare references against these instances, not animator states.
    /// </summary>
    private Prime31.StateKit.SKMecanimStateMachine<ModelEventHandler> _stateMachine;
    private Prime31.StateKit.SKMecanimState<ModelEventHandler> idleState;
	private Prime31.StateKit.SKMecanimState<ModelEventHandler> sleepingState;
	private Prime31.StateKit.SKMecanimState<ModelEventHandler> grumpyState;
    private Prime31.StateKit.SKMecanimState<ModelEventHandler> hungryState;
	private Prime31.StateKit.SKMecanimState<ModelEventHandler> tiredState;
    private Prime31.StateKit.SKMecanimState<ModelEventHandler> ticklingState;
	private Prime31.StateKit.SKMecanimState<ModelEventHandler> heavyTicklingState;
    private Prime31.StateKit.SKMecanimState<ModelEventHandler> pokingState;
	private Prime31.StateKit.SKMecanimState<ModelEventHandler> snowingState;
	private Prime31.StateKit.SKMecanimState<ModelEventHandler> rainingState;
	private Prime31.StateKit.SKMecanimState<ModelEventHandler> frostyState;
	private Prime31.StateKit.SKMecanimState<ModelEventHandler> windyState;
	private Prime31.StateKit.SKMecanimState<ModelEventHandler> scratchingState;
	private Prime31.StateKit.SKMecanimState<ModelEventHandler> flyingState;
	private Prime31.StateKit.SKMecanimState<ModelEventHandler> musicboxState;
	private Prime31.StateKit.SKMecanimState<ModelEventHandler> musicboxDreamState;
	private Prime31.StateKit.SKMecanimState<ModelEventHandler> getFitState;
    private Prime31.StateKit.SKMecanimState<ModelEventHandler> angryGameState;
    private Prime31.StateKit.SKMecanimState<ModelEventHandler> feedingState;
    private Prime31.StateKit.SKMecanimState<ModelEventHandler> fionasFavorState;
    private Prime31.StateKit.SKMecanimState<ModelEventHandler> pokeStickDonkeyState;
    private Prime31.StateKit.SKMecanimState<ModelEventHandler> frogBalloonState;
    private Prime31.StateKit.SKMecanimState<ModelEventHandler> pokeAngryTrigger;
    /// <summary>
    /// initialState goes to the machine's constructor as its starting state instead of through
    /// addState.
    /// </summary>
    private Prime31.StateKit.SKMecanimState<ModelEventHandler> initialState;
	private Prime31.StateKit.SKMecanimState<ModelEventHandler> scenarioActionState;
    
    /// <summary>
    /// Defaults to true. SetInitialState and ForceIdleState(bool) write it, and Poke clears it once
    /// a poke goes through. Outside code reads it through the SetStateImmediatly property.
    /// </summary>
    private bool setStateImmediatly = true;
    public bool SetStateImmediatly
    {
        get { return setStateImmediatly; }
        set { setStateImmediatly = value; }
    }
   
    /// <summary>
    /// Each Listener names a method on this GameObject by string. OnClickSign, OnTapBackgroundRock,
    /// OnTapForegroundRock and OnSpawnXPEffect must therefore keep those exact names. OnDestroy
    /// unregisters every listener for this gameObject.
    /// </summary>
    private List<Listener> ListenersList = new List<Listener>();

    /// <summary>
    /// Assigned in the Inspector. The four light methods near the end use it without a null check.
    /// </summary>
    public LightController LightController;
    /// <summary>
    /// Seconds spent resting, accumulated in Update. It resets to 0 when the character leaves a
    /// resting state or once queued overlays are shown.
    /// </summary>
    private float CurrentIdleTime;

	/// <summary>
	/// A character whose data is not ready is only logged; the reset still runs. The machine is
	/// forced into InitialState and then ForceIdleState chooses the real resting state. The flag is
	/// set to true again after changeState, so it is true when ForceIdleState runs whatever the
	/// state change did to it.
	/// </summary>
	public void SetInitialState()
	{
		if (!character.CharacterDataIsReady)
		{
			DebugLog.Error("Character Data Is Not Ready - who knows what animation state this might cause?", DebugType.Animation);
		}
		DebugLog.Info("SetInitialState, current state " + _stateMachine.currentState, DebugType.Animation);
		SetStateImmediatly = true;
		_stateMachine.changeState<InitialState>();
		SetStateImmediatly = true;
		ForceIdleState();
	}
	
    /// <summary>
    /// The order matters here. The AnimatorWrapper must exist before the state machine is built
    /// with it. Listeners and blacklists are filled next, and the machine enters InitialState last.
    /// </summary>
    void Awake()
    {
        // GetComponent returns null when there is no Animator; the wrapper is created either way.
        animator = new AnimatorWrapper(gameObject.GetComponent<Animator>());
		character = GetComponent<Character>();
		
		if (character == null)
		{
			Debug.LogError("Couldn't get character component");
		}

        
        // One instance per state. grumpyState holds a TutorialGrumpyState.
        pokingState = new PokingState();
		tiredState = new TiredState();
		sleepingState = new SleepingState();
		grumpyState = new TutorialGrumpyState();
		hungryState = new HungryState();
        idleState = new IdleState();
        ticklingState = new TicklingState();
		heavyTicklingState = new HeavyTicklingState();
		snowingState = new SnowingState();
        rainingState = new RainingState();
        frostyState = new FrostyState();
        windyState = new WindyState();
        scratchingState = new ScratchingState();
        flyingState = new FlyingState();
		musicboxState = new MusicboxState();
		musicboxDreamState = new MusicboxDreamState();
		getFitState = new GetFitState();
        angryGameState = new AngryGameState();
        feedingState = new FeedingState();
        fionasFavorState = new FionasFavorState();
        pokeStickDonkeyState = new PokeStickDonkeyState();
        frogBalloonState = new FrogBalloonState();
		pokeAngryTrigger = new PokeAngryTriggerState();
        initialState = new InitialState();
		scenarioActionState = new ScenarioActionState();

        // States are later chosen by type through changeState<T>, so a new state class must be
        // created above and added here before anything can change to it.
        _stateMachine = new Prime31.StateKit.SKMecanimStateMachine<ModelEventHandler>( animator, this, initialState );
        _stateMachine.addState( sleepingState );
		_stateMachine.addState(hungryState);
		_stateMachine.addState(tiredState);
        _stateMachine.addState(ticklingState);
		_stateMachine.addState(heavyTicklingState);
        _stateMachine.addState( pokingState );
		_stateMachine.addState(snowingState);
        _stateMachine.addState(rainingState);
		_stateMachine.addState(windyState);
        _stateMachine.addState(frostyState);
        _stateMachine.addState(scratchingState);
        _stateMachine.addState(flyingState);
		_stateMachine.addState(musicboxState);
		_stateMachine.addState(musicboxDreamState);
		_stateMachine.addState(getFitState);
        _stateMachine.addState(angryGameState);
        _stateMachine.addState(feedingState);
        _stateMachine.addState(fionasFavorState);
        _stateMachine.addState(pokeStickDonkeyState);
        _stateMachine.addState(frogBalloonState);
        _stateMachine.addState(pokeAngryTrigger);
        _stateMachine.addState( idleState );
		_stateMachine.addState( grumpyState );
		_stateMachine.addState(scenarioActionState);

		// On every state change, logs the new state and broadcasts
		// OnCharacterChangedAnimationState from this gameObject.
		_stateMachine.onStateChanged +=
			() => {
					DebugLog.Info("state changed: " + _stateMachine.currentState, DebugType.Animation);
					MessageManager.SendToListeners(new Message(gameObject, MessageID.OnCharacterChangedAnimationState));
				};
		
        // Environment taps (sign, background and foreground rocks) and XP effect requests arrive
        // as messages routed to the named methods on this component.
        ListenersList.Add(new Listener(MessageID.EnvironamentTapSign, gameObject, "OnClickSign"));
        ListenersList.Add(new Listener(MessageID.EnvironamentTapBackgroundRock, gameObject, "OnTapBackgroundRock"));
        ListenersList.Add(new Listener(MessageID.EnvironamentTapForegroundRock, gameObject, "OnTapForegroundRock"));
		ListenersList.Add(new Listener(MessageID.OnShowXPEffect, gameObject, "OnSpawnXPEffect"));

        for (int i = 0; i < ListenersList.Count; i++)
            MessageManager.RegisterListener(ListenersList[i]);

      
        // blacklist of states that block user interaction with pets
        InteractionBlacklist.Add(WakeUpHash);
        InteractionBlacklist.Add(FallAsleepHash);
        // Hashes are built from full "Layer.State" paths, matching the layer-0 nameHash compared
        // in IsInteractionBlockedByAnimation. Renaming a state or layer in the controller makes
        // its entry stop matching.
        InteractionBlacklist.Add(Animator.StringToHash("GenericPotion.Potion"));
        InteractionBlacklist.Add(Animator.StringToHash("Interactions.ShrekDance2"));
        InteractionBlacklist.Add(Animator.StringToHash("IdleBumPoke.stopPoking1"));
        InteractionBlacklist.Add(Animator.StringToHash("IdleBumPoke.stopPoking2"));
        InteractionBlacklist.Add(Animator.StringToHash("IdleBumPoke.stopPoking3"));
        InteractionBlacklist.Add(Animator.StringToHash("IdleBumPoke.PokeBum"));
        InteractionBlacklist.Add(Animator.StringToHash("DoubleTap.Reactions"));
        InteractionBlacklist.Add(Animator.StringToHash("DoubleTap.React1"));
        InteractionBlacklist.Add(Animator.StringToHash("DoubleTap.React2"));
     

        // Double-tap reaction states. While one of these plays, IsBlockedByPokeAnimations stops
        // new single taps from being scheduled.
        TapBlackList.Add(Animator.StringToHash("DoubleTap.Torso"));
        TapBlackList.Add(Animator.StringToHash("DoubleTap.HeadPoke"));
        TapBlackList.Add(Animator.StringToHash("DoubleTap.RightShoulder"));
        TapBlackList.Add(Animator.StringToHash("DoubleTap.Left_Shoulder"));
        TapBlackList.Add(Animator.StringToHash("DoubleTap.Foot"));


		// OnEnable runs after Awake on first activation and calls SetInitialState, which changes
		// state again from here.
		_stateMachine.changeState<InitialState>();
    }
    
    /// <summary>
    /// Resets the character to normal mode, then picks the state by priority: sleeping, then tired,
    /// then starving, then idle. For example, a character that is both tired and starving goes to
    /// TiredState.
    /// </summary>
    public void ForceIdleState()
    {
        character.SetNormalMode();
       
		if (character.IsSleeping)
		{
			_stateMachine.changeState<SleepingState>();
		}
		else if( character.IsTired)
		{
			_stateMachine.changeState<TiredState>();
		}
		else if(character.IsStarving)
		{
			_stateMachine.changeState<HungryState>();
		}
		else
		{
			_stateMachine.changeState<IdleState>();
		}
    }
    
    
    
    /// <summary>
    /// Sets the immediacy flag first so it is already in place when the state change happens.
    /// </summary>
    public void ForceIdleState(bool setStateImmediatly)
    {
        SetStateImmediatly = setStateImmediatly;
        ForceIdleState();
    }

    /// <summary>
    /// Called every frame while grooming: keeps the random idle timer from running out, so no
    /// random idle clip interrupts the grooming animations.
    /// </summary>
    public void UpdateGroomingIdle()
    {
        LastRandomIdle = Time.time;
    }

    /// <summary>
    /// Runs on every enable, not only the first, so re-enabling the object resets the animation
    /// state.
    /// </summary>
    void OnEnable()
    {
        SetInitialState();
    }

    void OnDisable()
    {
        
    }

    /// <summary>
    /// Removes every listener registered for this gameObject, including the four added in Awake.
    /// </summary>
    void OnDestroy()
    {
        MessageManager.UnregisterListeners(gameObject);
    }


	//	we rotate the eyes to make them look at the game item
    void LateUpdate()
    {
        // Runs only in feedingState with both eye objects assigned. LateUpdate follows the
        // Animator's update, so these rotations override the animated eye pose for this frame.
        if (_stateMachine.currentState == feedingState && LeftEye != null && RightEye != null)
        {
            // The pointer position, raised by GameItemDragDrop.offsetDistance pixels, is projected
            // 50 units into the scene from the main camera.
            Vector3 tapPos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,
                                                                        Input.mousePosition.y + GameItemDragDrop.offsetDistance,
                                                                        50));
            // Each eye's offset to that point, with z pinned to -50, is what gets passed to LookAt
            // as the target.
            Vector3 toGo = tapPos - LeftEye.transform.position;
            toGo.z = -50;

            Vector3 toGoRight = tapPos - RightEye.transform.position;
            toGoRight.z = -50;

            LeftEye.transform.LookAt(toGo, Vector3.up);
            RightEye.transform.LookAt(toGoRight, Vector3.up);
        }
    }


    /// <summary>
    /// Every interaction path in this class sets this to Time.time. It is public and is not read
    /// inside this class.
    /// </summary>
    public float LastRandomIdle = 0f;

    void Update()
    {
        // Skips the whole frame, tickling included, until GameModule exists and Awake has built
        // the machine.
        if (GameModule.Instance == null || _stateMachine == null)
        {
            return;
        }

      

        _stateMachine.update(Time.deltaTime); // <-- need this to run (obviously :P)
		
		// && binds tighter than ||, so this reads as (idle and CanInterupt) or sleeping, hungry or
		// tired. In the last three states time counts even during animation transitions; in idle
		// it counts only while IdleBreath plays with no transition.
		if (_stateMachine.currentState == idleState && CanInterupt() || (_stateMachine.currentState == sleepingState || _stateMachine.currentState == hungryState || _stateMachine.currentState == tiredState))
		{
			CurrentIdleTime += Time.deltaTime;
            // Once 1 second (MinimumIdleScreenTimeToShowOverlay) of resting has passed and no
            // overlay queue is showing, all queued overlays are shown and the count restarts. At
            // 60 fps that is about 60 consecutive resting frames.
            if (!ScreenManager.Instance.IsShowingOverlayQueue())
            {
                if (CurrentIdleTime >= MinimumIdleScreenTimeToShowOverlay)
                {
                    ScreenManager.Instance.ShowAllQueuedOverlays();
                    CurrentIdleTime = 0f;
                }
            }
		}
		else
		{
			CurrentIdleTime = 0f;	
		}
        
        // Tickle tracking runs every frame after the machine update, in any state.
        UpdateTickle();

        
    }

    // temp
    public void SetWeatherByString(string weatherString)
    {
        Debug.Log("SetWeatherByString " + weatherString);
        if (weatherString.ToLower().Contains("rain"))
        {
            SetWeather(WeatherType.Rain);
        }
        else if (weatherString.ToLower().Contains("snow"))
        {
            SetWeather(WeatherType.Snow);
        }
        else if (weatherString.ToLower().Contains("frost"))
        {
            SetWeather(WeatherType.Frost);
        }
        else if (weatherString.ToLower().Contains("wind"))
        {
            SetWeather(WeatherType.Wind);
        }
        else if (weatherString.ToLower().Contains("clear"))
        {
            SetWeather(WeatherType.Clear);
        }
        else
        {
            Debug.LogWarning("SetWeatherByString can't parse " + weatherString);
        }
    }

    
    /// <summary>
    /// Debug overlay, shown only in debug builds with Animation logging on. The font scales with
    /// screen width; a 1080-pixel-wide screen gives size 36.
    /// </summary>
    void OnGUI()
    {
        if(GameModule.DebugBuild && DebugLog.GetEnabled(DebugType.Animation))
        {
            
            GUI.skin.label.fontSize = Screen.width / 30;
            GUILayout.Label("current state: " + _stateMachine.currentState);
            // Compares layer 0's current full-path hash with the IdleBreath hash.
            GUILayout.Label("idle breath ? " + (_stateMachine.animator.GetCurrentAnimatorStateInfo(0).nameHash == IdleBreath));

        }

    }


    /// <summary>
    /// Tells the animation controller that the animations playing now can be overriden (interupted)
    /// </summary>
    public void FlagAsInteruptable()
    {
 
    }

    /// <summary>
    /// Computed once for the type from full "Layer.State" paths, for comparison against
    /// AnimatorStateInfo.nameHash.
    /// </summary>
    static int IdleBreath = Animator.StringToHash("Base Layer.IdleBreath");
    static int WakeUpHash = Animator.StringToHash("Sleeping.Wakeup");
    static int FallAsleepHash = Animator.StringToHash("Sleeping.FallAsleep");

    /// <summary>
    /// Filled once in Awake and never changed afterwards in this class.
    /// </summary>
    List<int> InteractionBlacklist = new List<int>();

    /// <summary>
    /// Checks if Random Idle, poking, fan, dancing, feeding are allowed
    /// </summary>
    /// <returns></returns>
    public bool IsInteractionBlockedByAnimation()
    {
      // Looks only at layer 0's current state. During a transition that is still the source state,
      // so a blacklisted state blocks interaction until the transition completes.
      int nameHash = _stateMachine.animator.GetCurrentAnimatorStateInfo(0).nameHash;
      if (InteractionBlacklist.Contains(nameHash))
      {
        return true;
      }
        return false;
    }

    /// <summary>
    /// Plays the trigger animation if no other animation is playing
    /// </summary>
    public bool PlayTriggerAnim(string triggerName)
    {
        // Checks the state machine's idle state, not the animator clip. Outside idle, nothing is
        // set or sent and the method returns false. Most callers ignore the return value.
        if (IsInTheIdleState())
        {
            LastRandomIdle = Time.time;
            animator.SetTrigger(triggerName);
			
			MessageManager.SendToListeners(new Message(gameObject,MessageID.OnCharacterTap));
            return true;
        }

        return false;
    }
	
	#region Reward Interaction Methods Per Body Part
	/// <summary>
	/// Animation events reach these methods. Each passes one body part to
	/// GiveInteractionAndXPRewardForPoking. Feet rewards always use the left-foot values, and
	/// shoulder rewards the right-shoulder values.
	/// </summary>
	public void OnUpperTorsoGiveReward()
	{
		GiveInteractionAndXPRewardForPoking(BodyParts.UpperTorso);
	}
	
	public void OnPokeEarsGiveReward()
	{
		GiveInteractionAndXPRewardForPoking(BodyParts.Ears);
	}
	
	public void OnPokeFeetGiveReward()
	{
        GiveInteractionAndXPRewardForPoking(BodyParts.LeftFoot);
	}

    public void OnPokeLeftHandGiveReward()
    {
        GiveInteractionAndXPRewardForPoking(BodyParts.LeftHand);
    }

    public void OnPokeLeftKneeGiveReward()
    {
        GiveInteractionAndXPRewardForPoking(BodyParts.LeftKnee);
    }

    public void OnPokeRightHandGiveReward()
    {
        GiveInteractionAndXPRewardForPoking(BodyParts.RightHand);
    }

    public void OnPokeRightKneeGiveReward()
    {
        GiveInteractionAndXPRewardForPoking(BodyParts.RightKnee);
    }
	
	public void OnPokeShouldersGiveReward()
	{
        GiveInteractionAndXPRewardForPoking(BodyParts.RightShoulder);
	}

    /// <summary>
    /// At a boredom level below 7, pays the XP and lowers energy and Custom1 by the values for that
    /// level. At 7 or above nothing is paid. The level is raised in both cases, so level 3 pays
    /// level-3 values and moves to 4.
    /// </summary>
    public void OnDonkeyReleaseBoredomGiveReward()
    {
        Donkey donkey = character as Donkey;
        int boredomLevel = donkey.GetBoredomLevel();
        if(boredomLevel < 7)
        {
            DonkeyBoredomData boredomData = donkey.GetDonkeyBoredomDataForBordeomLevel( boredomLevel );
            Player.Instance.AddXP(boredomData.DonkeyBoredomXPReward, (int)XpGainType.Poke);
            character.AddEnergy(-boredomData.DonekyBoredomEnergyDecrease);
            character.AddCustom1(-boredomData.DonkeyBordedomCustomDecrease);
        }
        donkey.IncreaseBoredomLevel();
    }
	
	public void OnPokeNoseGiveReward()
	{
        GiveInteractionAndXPRewardForPoking(BodyParts.Head);
    }
	
	public void OnPokeAsleepGiveReward()
	{
		// The energy cost is applied first, and XP is granted only if energy is still above 0.03
		// afterwards. Energy ending at 0.02 means no XP. The SleepingCharacterPoke message is sent
		// even when both rewards are zero.
		int rewardInteraction = character.PokeAsleepInteractionReward;
		int rewardXP = character.PokeAsleepXpReward;
		if(rewardInteraction > 0 || rewardXP > 0)
		{
			character.AddEnergy(-rewardInteraction);
            if (character.Energy > 0.03f)
            {
                Player.Instance.AddXP(rewardXP, (int)XpGainType.Poke);
            }
		}
		MessageManager.SendToListeners(new Message(gameObject,MessageID.SleepingCharacterPoke));
	}
	
	public void OnPokeTiredGiveReward()
	{
		MessageManager.SendToListeners(new Message(gameObject,MessageID.TiredCharacterPoke));
	}
	
	/// <summary>
	/// The belch and fart reward methods all follow one pattern: lower Custom1 by the gas decrease,
	/// add XP as a Poke gain, lower energy by the interaction cost, and broadcast the type name.
	/// Unlike the body-part rewards, they do not check GiveRewardPoking.
	/// </summary>
	public void OnBelchVeryLargeGiveReward()
	{
		character.AddCustom1(-character.BelchVeryLargeGasDecrease);
        Player.Instance.AddXP(character.BelchVeryLargeXpReward, (int)XpGainType.Poke);
		character.AddEnergy(-character.BelchVeryLargeInteractionReward);
		MessageManager.SendToListeners(new Message(gameObject,MessageID.OnCharacterBelch, BelchTypes.BelchVeryLarge.ToString()));
	}
	
	public void OnBelchLargeGiveReward()
	{
		character.AddCustom1(-character.BelchLargeGasDecrease);
        Player.Instance.AddXP(character.BelchLargeXpReward, (int)XpGainType.Poke);
		character.AddEnergy(-character.BelchLargeInteractionReward);
		MessageManager.SendToListeners(new Message(gameObject,MessageID.OnCharacterBelch, BelchTypes.BelchLarge.ToString()));
	}
	
	public void OnBelchMediumGiveReward()
	{
		character.AddCustom1(-character.BelchMediumGasDecrease);
        Player.Instance.AddXP(character.BelchMediumXpReward, (int)XpGainType.Poke);
		character.AddEnergy(-character.BelchMediumInteractionReward);
		MessageManager.SendToListeners(new Message(gameObject,MessageID.OnCharacterBelch, BelchTypes.BelchMedium.ToString()));
	}
	
	public void OnBelchSmallGiveReward()
	{
		character.AddCustom1(-character.BelchSmallGasDecrease);
        Player.Instance.AddXP(character.BelchSmallXpReward, (int)XpGainType.Poke);
		character.AddEnergy(-character.BelchSmallInteractionReward);
		MessageManager.SendToListeners(new Message(gameObject,MessageID.OnCharacterBelch, BelchTypes.BelchSmall.ToString()));
	}
	
	public void OnBelchRunOutGiveReward()
	{
	}
	
	public void OnFartVeryLargeGiveReward()
	{
		character.AddCustom1(-character.FartVeryLargeGasDecrease);
        Player.Instance.AddXP(character.FartVeryLargeXpReward, (int)XpGainType.Poke);
		character.AddEnergy(-character.FartVeryLargeInteractionReward);
		MessageManager.SendToListeners(new Message(gameObject,MessageID.OnCharacterFart, FartTypes.FartVeryLarge.ToString()));
	}
	
	public void OnFartLargeGiveReward()
	{
		character.AddCustom1(-character.FartLargeGasDecrease);
        Player.Instance.AddXP(character.FartLargeXpReward, (int)XpGainType.Poke);
		character.AddEnergy(-character.FartLargeInteractionReward);
		MessageManager.SendToListeners(new Message(gameObject,MessageID.OnCharacterFart, FartTypes.FartLarge.ToString()));
	}
	
	public void OnFartMediumGiveReward()
	{
		character.AddCustom1(-character.FartMediumGasDecrease);
        Player.Instance.AddXP(character.FartMediumXpReward, (int)XpGainType.Poke);
		character.AddEnergy(-character.FartMediumInteractionReward);
		MessageManager.SendToListeners(new Message(gameObject,MessageID.OnCharacterFart, FartTypes.FartMedium.ToString()));
	}
	
	public void OnFartSmallGiveReward()
	{
		character.AddCustom1(-character.FartSmallGasDecrease);
        Player.Instance.AddXP(character.FartSmallXpReward, (int)XpGainType.Poke);
		character.AddEnergy(-character.FartSmallInteractionReward);
		MessageManager.SendToListeners(new Message(gameObject,MessageID.OnCharacterFart, FartTypes.FartSmall.ToString()));
	}

	#endregion
	
	/// <summary>
	/// These checks compare the machine's current state with the stored instances, not animator
	/// clips.
	/// </summary>
	public bool IsInTheIdleState()
    {
        return _stateMachine.currentState == idleState;
    }
    public bool IsInTiredState()
	{
		return _stateMachine.currentState == tiredState;
	}
    public bool IsInHungryState()
    {
        return _stateMachine.currentState == hungryState;
    }
	
	
	private bool PokeStick(BodyParts bodyPart)
	{
		// The flag is read from GameModule's CurrentCharacter rather than from this.character.
		// Once it is set, every body part returns true, so Poke stops here for all taps.
		if(!GameModule.Instance.CurrentCharacter.IsPlayingAngryPokeTrigger)
		{
			return false;
		}
		Debug.Log("Should Poke: " + bodyPart);
		// Mapping to the PokeCharacter message value: head, ears, mouth and upper torso give 0;
		// left side 1; right side 2; lower torso 3; knees and feet 4. Only the lower torso gets
		// stick reaction 1.
		switch( bodyPart )
		{
			case BodyParts.Head:
			case BodyParts.Ears:
			case BodyParts.Mouth:
            case BodyParts.UpperTorso:
				character.DonkeyReactStick( 0 );
				// pokeMessage is a field that is overwritten on each stick poke.
				pokeMessage = new Message(gameObject, MessageID.PokeCharacter, 0);
				MessageManager.SendToListeners(pokeMessage);
				break;
			
			case BodyParts.LowerTorso:
				character.DonkeyReactStick( 1 );
				pokeMessage = new Message(gameObject, MessageID.PokeCharacter, 3);
				MessageManager.SendToListeners(pokeMessage);
				break;
			
			case BodyParts.LeftShoulder:
			case BodyParts.LeftHand:
				character.DonkeyReactStick( 0 );
				pokeMessage = new Message(gameObject, MessageID.PokeCharacter, 1);
				MessageManager.SendToListeners(pokeMessage);
				break;
			
			case BodyParts.RightShoulder:
			case BodyParts.RightHand:
				character.DonkeyReactStick( 0 );
				pokeMessage = new Message(gameObject, MessageID.PokeCharacter, 2);
				MessageManager.SendToListeners(pokeMessage);
				break;
			
			case BodyParts.LeftKnee:
			case BodyParts.LeftFoot:
			case BodyParts.RightKnee:
			case BodyParts.RightFoot:
				character.DonkeyReactStick( 0 );
				pokeMessage = new Message(gameObject, MessageID.PokeCharacter, 4);
				MessageManager.SendToListeners(pokeMessage);
				break;
		}

		return true;
	}
	
	/// <summary>
	/// Returning true means the tap was consumed and the caller must stop. Returning false lets the
	/// caller play its own single or double tap. The checks run in order: tutorial gate, stick
	/// poke, blocking animation, resting reactions, activity states, constrained interaction, then
	/// the character's own poke.
	/// </summary>
	private bool Poke( BodyParts bodyPart )
	{
		// Broadcast for every tap, including taps consumed further down.
		MessageManager.SendToListeners(new Message(gameObject,MessageID.OnGenericTap));

        DebugLog.Info("POKE " + bodyPart + " last overlay " + (TutorialManager.Instance != null ? TutorialManager.Instance.LastTutorialOverlay.ToString() : "none"), DebugType.Game);

		// so, in a tutorial, too many bodypart pokes cause dupe rewards
        //if we are in tutorial we should not be able to tap the incorrect part of the body
		if( TutorialManager.Instance != null && TutorialManager.Instance.IsPlayingTutorial && TutorialManager.Instance.LastTutorialOverlay != TutorialOverlayType.TapShrekSleeping )
        {
            // This gate applies during a tutorial unless the last overlay is TapShrekSleeping.
            // Limbs and ears are always consumed. Torso, head and mouth pass only when the overlay
            // asks for that exact part; with TapHead showing, a mouth tap is consumed and a head
            // tap falls through. The lower torso also passes under TapCustomButton.
            switch( bodyPart )
            {
                case BodyParts.Ears:
                case BodyParts.LeftShoulder:
                case BodyParts.LeftHand:
                case BodyParts.LeftKnee:
                case BodyParts.LeftFoot:
                case BodyParts.RightShoulder:
                case BodyParts.RightHand:
                case BodyParts.RightKnee:
                case BodyParts.RightFoot:
                    return true;

                case BodyParts.LowerTorso:
                    if( TutorialManager.Instance.LastTutorialOverlay != TutorialOverlayType.TapLowerBody && TutorialManager.Instance.LastTutorialOverlay != TutorialOverlayType.TapCustomButton )
                        return true;
                    break;

                case BodyParts.UpperTorso:
                    if( TutorialManager.Instance.LastTutorialOverlay != TutorialOverlayType.TapUpperBody )
                        return true;
                    break;

                case BodyParts.Head:
                    if( TutorialManager.Instance.LastTutorialOverlay != TutorialOverlayType.TapHead )
                        return true;
                    break;

                case BodyParts.Mouth:
                    if( TutorialManager.Instance.LastTutorialOverlay != TutorialOverlayType.TapMouth )
                        return true;
                    break;
            }
        }


        // this is basically an override for *all* pokes
		if(PokeStick(bodyPart))
		{
			return true;
		}
	
		// we assume it aint true
		GiveRewardPoking = false;
		
		if(IsInteractionBlockedByAnimation())
		{
			return true;
		}


        
		// Non-torso taps trigger the sleep, tired or hungry reaction here. Torso taps skip this
		// step because OnPressLowerTorso and OnPressUpperTorso call TriggerNonIdlePoke on touch
		// down.
		if(bodyPart != BodyParts.UpperTorso && bodyPart != BodyParts.LowerTorso && TriggerNonIdlePoke())
		{
			return true;
		}

		// While a potion or activity state runs (rain, snow, frost, wind, itching, flying, music
		// box, get fit), every tap is consumed.
		if (_stateMachine.currentState == rainingState)
		{
			Debug.Log("character is using rain potion!");
			return true;
		}
		
		if (_stateMachine.currentState == snowingState)
		{
			Debug.Log("character is using snow potion!");
			return true;
		}
        
        if (_stateMachine.currentState == frostyState)
        {
            Debug.Log("character is using frost potion!");
            return true;
        }
        
		if (_stateMachine.currentState == windyState)
		{
			Debug.Log("character is using wind potion!");
			return true;
		}
		
		if (_stateMachine.currentState == scratchingState)
		{
			Debug.Log("character is using itching potion!");
			return true;
		}
		if (_stateMachine.currentState == flyingState)
		{
			Debug.Log("character is using flying potion!");
			return true;
		}
		if (_stateMachine.currentState == musicboxState)
		{
			Debug.Log("character is playing Music Box!");
			return true;
		}
		
		if (_stateMachine.currentState == musicboxDreamState)
		{
			Debug.Log("character is playing Music Box!");
			return true;
		}
		
		if (_stateMachine.currentState == getFitState)
		{
			Debug.Log("character is playing Get Fit!");
			return true;
		}

        // block the tapp-ish interaction when a 
		if(GameModule.Instance.IsInteractionConstrained )
		{
            return true;
		}

        // we attempt to poke to see what happens
		if(character.Poke(bodyPart) || character.IsPokingStickDonkey)
		{
            float AnimParam = 0f;
			switch( bodyPart )
			{
				case BodyParts.UpperTorso:
				case BodyParts.Head:
				case BodyParts.Ears:
                case BodyParts.Mouth:
                    AnimParam = 0f;
					character.DonkeyReactStick( 0 );
					break;

				case BodyParts.LowerTorso:
					AnimParam = 1f;
					character.DonkeyReactStick( 1 );
					break;

                case BodyParts.LeftShoulder:
                case BodyParts.LeftHand:
					AnimParam = 2f;
					character.DonkeyReactStick( 0 );
					break;

                case BodyParts.RightShoulder:
                case BodyParts.RightHand:
					AnimParam = 3f;
					character.DonkeyReactStick( 0 );
					break;

                case BodyParts.LeftKnee:
                case BodyParts.LeftFoot:
                case BodyParts.RightKnee:
                case BodyParts.RightFoot:
					AnimParam = 4f;
					character.DonkeyReactStick( 0 );
					break;
			}

			if( !character.IsPokingStickDonkey )
			{
				// RoundToInt turns the exact 0–4 floats into the trigger names PokeTrigger0 to
				// PokeTrigger4, which must exist in the controller. The trigger is skipped during
				// a stick poke.
				animator.SetTrigger("PokeTrigger" + Mathf.RoundToInt(AnimParam));
			}
			return true;
		}	// else if we can't poke, we make sure we actually stop any sort of being poked business
		else if( character.IsBeingPoked )
		{
			character.CurrentItem = null;
			character.SetNormalMode();
		}
        
		SetStateImmediatly = false;
		
		// we mark GiveRewardPoking as true, given we actually ended up poking the character
		GiveRewardPoking = true;
        
		// False lets the caller play its tap animation. With GiveRewardPoking now true, the reward
		// method called by that animation's event pays out.
		return false;

	}
    
	/// <summary>
	/// Places our body part in a game event message and calls character.DoAction to properly queue the interaction based on the target body part
	/// </summary>
	/// <param name="bodyPart">Body part.</param>
	public void GiveInteractionAndXPRewardForPoking(BodyParts bodyPart)
    {
		// we exit early if the Poke( BodyParts bodyPart ) method wasn't called, given some of these methods are called directly via animation events
		if( GiveRewardPoking == false )
			return;

        // get interactionPointsReward value
        int rewardXP = 0;
        int rewardInteraction = 0;
        // Each part reads its own XP and interaction fields from the character. A part without a
        // case leaves both at 0, which pays nothing but still sends the message.
        switch(bodyPart)
        {
			case BodyParts.Head:
				rewardXP = character.PokeHeadXpReward;
				rewardInteraction = character.PokeHeadInteractionReward;
				break;
			
			case BodyParts.Ears:
				rewardXP = character.PokeEarsXpReward;
				rewardInteraction = character.PokeEarsInteractionReward;
				break;
			
			case BodyParts.Mouth:
				rewardXP = character.PokeMouthXpReward;
				rewardInteraction = character.PokeMouthInteractionReward;
				break;
			
			case BodyParts.UpperTorso:
				rewardXP = character.PokeUpperTorsoXpReward;
				rewardInteraction = character.PokeUpperTorsoInteractionReward;
				break;
			
			case BodyParts.LowerTorso:
				rewardXP = character.PokeLowerTorsoXpReward;
				rewardInteraction = character.PokeLowerTorsoInteractionReward;
				break;
			
			case BodyParts.LeftShoulder:
				rewardXP = character.PokeLeftShoulderXpReward;
				rewardInteraction = character.PokeLeftShoulderInteractionReward;
				break;
			
			case BodyParts.LeftHand:
				rewardXP = character.PokeLeftHandXpReward;
				rewardInteraction = character.PokeLeftHandInteractionReward;
				break;
			
			case BodyParts.RightShoulder:
				rewardXP = character.PokeRightShoulderXpReward;
				rewardInteraction = character.PokeRightShoulderInteractionReward;
				break;
			
			case BodyParts.RightHand:
				rewardXP = character.PokeRightHandXpReward;
				rewardInteraction = character.PokeRightHandInteractionReward;
				break;
			
			case BodyParts.LeftKnee:
				rewardXP = character.PokeLeftKneeXpReward;
				rewardInteraction = character.PokeLeftKneeInteractionReward;
				break;
			
			case BodyParts.LeftFoot:
				rewardXP = character.PokeLeftFootXpReward;
				rewardInteraction = character.PokeLeftFootInteractionReward;
				break;
			
			case BodyParts.RightKnee:
				rewardXP = character.PokeRightKneeXpReward;
				rewardInteraction = character.PokeRightKneeInteractionReward;
				break;
			
			case BodyParts.RightFoot:
				rewardXP = character.PokeRightFootXpReward;
				rewardInteraction = character.PokeRightFootInteractionReward;
				break;
        }

		DebugLog.Info("Reward for Poke Interaction: " + rewardInteraction + " XP: " + rewardXP, DebugType.Game);

		// The block runs when either value is positive, and then both are applied. With XP 5 and
		// interaction 0, 5 XP is added and energy changes by -0.
		if(rewardInteraction > 0 || rewardXP > 0)
		{
            Player.Instance.AddXP(rewardXP, (int)XpGainType.Poke);
			character.AddEnergy(-rewardInteraction);
		}
		
		// Listeners receive the body part's enum name as the message string.
		MessageManager.SendToListeners( new Message (gameObject, MessageID.OnCharacterPoke, bodyPart.ToString() ) );
    }
	
	/// <summary>
	/// Clearing both touch flags makes the next UpdateTickle take its no-touch branch, which ends
	/// any tickle and resets its timers.
	/// </summary>
	public void TutorialForceStopTickling()
	{
		if( TutorialManager.Instance != null && TutorialManager.Instance.IsPlayingTutorial )
		{
			touchLowerTorso = false;
			touchUpperTorso = false;
		}
	}
	
    /// <summary>
    /// A donkey in idle only gets the stick reaction on a lower-torso press and is not marked as
    /// touched, so it cannot be tickled there. Other characters get the resting reaction and start
    /// tickle tracking.
    /// </summary>
    public void OnPressLowerTorso()
    {
		if (character.GetCharacterType() == CharacterType.Donkey && _stateMachine.currentState == idleState)
		{
			character.DonkeyReactStick(1);
			return;
		}
        TriggerNonIdlePoke();
        touchLowerTorso = true;
    }

    public void OnReleaseLowerTorso()
    {
        touchLowerTorso = false;
    }

    /// <summary>
    /// Single and double tap pattern. If Poke consumes the tap, nothing else happens. A double tap
    /// in idle plays at once and cancels any pending single tap. Otherwise the single tap runs
    /// after 0.2 s. For example, a tap at 0.0 s followed by a double tap at 0.15 s leaves
    /// cancelSingleTap true, so the call at 0.2 s returns.
    /// </summary>
    public void OnClickLowerTorso(bool isPokeStick = false)
    {
        cancelSingleTap = false;
        if (Poke(BodyParts.LowerTorso))
        {
            return;
        }
        if (isPokeStick && IsInTheIdleState())
        {
            ProcessDoubleTap(DoubleTapParams.BELLY_TORSO);
            cancelSingleTap = true;
            return;
        }
        if (IsBlockedByPokeAnimations())
        {
            return;    
        }
        // Invoke finds the method by its string name, so the private method must keep exactly this
        // name.
        Invoke("InternalOnClickLowerTorso", 0.2f);
    }
    
    private void InternalOnClickLowerTorso() 
    {
        if(cancelSingleTap)
        {
            return;
        }
        
		// Only the Shrek character type reacts here. DoFart picks the type, and it is written to
		// Farts before the outcome is decided.
		if (character.GetCharacterType()==CharacterType.Shrek)
		{			
			Shrek shrekCharacter = character as Shrek;
			FartTypes fartType = shrekCharacter.DoFart();
			animator.SetInteger("Farts",(int)fartType);
			int fartIntOut = 10;	//if outcome is 10, fart doesn't play. Otherwise, there are 3 different sound effects for the fart
			// Depends on enum order: types below FartRunOut can make a sound. With no queued
			// overlay and no transition, a roll under 30 out of 100 picks a sound 0–2, since
			// Range's int maximum is exclusive. Otherwise the value stays 10.
			if(fartType < FartTypes.FartRunOut)
			{
				if (!ScreenManager.Instance.HasQueuedUpOverlay())
				{
					if (animator.GetNextAnimatorStateInfo(0).nameHash == 0)
	                {
						if (UnityEngine.Random.Range(0,100)<30)
						{
							fartIntOut = UnityEngine.Random.Range(0,3);
						}
					}
				}
				
				// During a tutorial, fartIntOut becomes 2 for any fart type below FartRunOut.
				if(TutorialManager.Instance != null && TutorialManager.Instance.IsPlayingTutorial)
				{
					if(fartType == FartTypes.FartVeryLarge)
					{
						fartIntOut =2;
					}
					else
					{
						fartIntOut =2;
					}
				}
			}
			
			// The ints are written even when PlayTriggerAnim then refuses the trigger outside
			// idle.
			animator.SetInteger("FartsOutInt",fartIntOut);
			PlayTriggerAnim("FartsTrigger");
		}
    }

    /// <summary>
    /// Outside idle, plays the resting reaction instead. In idle, a donkey's boredom level goes
    /// into BoredomAction before BoredomTrigger. OnDonkeyReleaseBoredomGiveReward pays for it and
    /// raises the level.
    /// </summary>
    public void ReleaseDonkeyBoredom()
    {
        if (_stateMachine.currentState != idleState)
        {
            TriggerNonIdlePoke();
        }
        else
        {
            if (character.GetCharacterType() == CharacterType.Donkey)
            {
                Donkey donkey = character as Donkey;
                int boredomLevel = donkey.GetBoredomLevel();
                animator.SetFloat("BoredomAction", boredomLevel);
                PlayTriggerAnim("BoredomTrigger");
            }
        }
    }
    
    
    /// <summary>
    /// Unlike the lower torso, there is no donkey exception here; every press starts tickle
    /// tracking.
    /// </summary>
    public void OnPressUpperTorso()
    {
        TriggerNonIdlePoke();
        touchUpperTorso = true;
    }

    public void OnReleaseUpperTorso()
    {
        touchUpperTorso = false;
    }

    public void OnClickUpperTorso(bool isDoubleTap = false)
    {
        cancelSingleTap = false;
        if (Poke(BodyParts.UpperTorso))
        {
            return;
        }
        // Both torso handlers send the same BELLY_TORSO reaction.
        if (isDoubleTap && IsInTheIdleState())
        {
            ProcessDoubleTap(DoubleTapParams.BELLY_TORSO);
            cancelSingleTap = true;
            return;
        }
        if (IsBlockedByPokeAnimations())
        {
            return;
        }        
        Invoke("InternalOnClickUpperTorso", 0.2f);
    }

    private void InternalOnClickUpperTorso()
    {
        if (cancelSingleTap)
        {
            return;
        }
        
        // The range depends on character type: 5 for Shrek, 9 for Donkey, 3 for Puss. Range(0,max)
        // gives 0 to max-1.
        int soundBiteMax = 0;
		
		if (character.GetCharacterType()==CharacterType.Shrek)
		{
			soundBiteMax = 5;
		}
		
		if (character.GetCharacterType()==CharacterType.Donkey)
		{
			soundBiteMax = 9;
		}
		
		if (character.GetCharacterType()==CharacterType.Puss)
		{
			soundBiteMax = 3;
		}
		
		int soundBite = UnityEngine.Random.Range(0,soundBiteMax);
		// Rerolls until the pick differs from the previous one. For Puss with last bite 1, the
		// result is 0 or 2.
		while(lastRandomSoundBite == soundBite)
		{
			soundBite = UnityEngine.Random.Range(0,soundBiteMax);
		}

		lastRandomSoundBite = soundBite;
		animator.SetInteger("SoundBite",soundBite);
		PlayTriggerAnim("SoundBiteTrigger");
    }


	
    public void OnClickHead(bool isDoubleTap = false)
    {
        cancelSingleTap = false;
        if(Poke(BodyParts.Head))
        {
            return;
        }
        if (isDoubleTap && IsInTheIdleState())
        {
            ProcessDoubleTap(DoubleTapParams.HEAD);
            cancelSingleTap = true;
            return;
        }
        if (IsBlockedByPokeAnimations())
        {
            return;
        }
        // Deferred like the torso, so a double tap within 0.2 s can cancel it.
        Invoke("InternalClickHead", 0.2f);
    }

    void InternalClickHead()
    {
        if (cancelSingleTap)
        {
            return;
        }
        PlayTriggerAnim("PokeHeadNoseHorn");
    }
	
	/// <summary>
	/// Entering feedingState also switches on eye tracking in LateUpdate.
	/// </summary>
	public void ForceEatingState()
    {
        _stateMachine.changeState<FeedingState>();
	}
    
    public void PlayAcceptFoodAnim( Actions foodType = Actions.Food_Normal)
    {
        Debug.Log("PlayAcceptFoodAnim");
        LastRandomIdle = Time.time;
		// Food_Normal and any unlisted type give 0, cake gives 1 and Mexican gives 2.
		float foodReaction = 0f;
		switch(foodType)
		{
			case Actions.Food_Normal:
			default:
				foodReaction = 0f;
			break;
			
			case Actions.Food_Cake:
				foodReaction = 1f;
			break;
			
			case Actions.Food_Mexican:
				foodReaction = 2f;
			break;
		}
		
		animator.SetFloat("FoodReactionFloat", foodReaction);
        
		// IsEating is true only for the duration of the SetBool call and is false again before the
		// method returns.
		character.IsEating = true;
        animator.SetBool("FoodAcceptedBool", true);
		character.IsEating = false;
    }
	
    public void PlayRejectFoodAnim(GameItem.RejectGameItemReason reasonForRejecting)
    {
        Debug.Log("PlayRejectFoodAnim ");
        Debug.Log("Reson for rejecting : " + reasonForRejecting);
        LastRandomIdle = Time.time;
        
        // A donkey rejecting for NotED gets 2. Not useful or not equipable gets 1, and every other
        // reason gets 0. FoodAcceptedBool false then selects the reject branch.
        if (reasonForRejecting == GameItem.RejectGameItemReason.NotED &&
            character.GetCharacterType() == CharacterType.Donkey)
        {
            animator.SetFloat("FoodReactionFloat", 2f);
        }
       else if(reasonForRejecting == GameItem.RejectGameItemReason.ItemNotUsefull
			|| reasonForRejecting == GameItem.RejectGameItemReason.ItemNotEquipable)
        {
            animator.SetFloat("FoodReactionFloat", 1f);
        }
        else
        {
            animator.SetFloat("FoodReactionFloat", 0f);
        }
		character.IsEating = true;
        animator.SetBool("FoodAcceptedBool", false);
		
        
		character.IsEating = false;
    }
    
    public bool CanInterupt()
    {
        AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
        AnimatorStateInfo nextInfo = animator.GetNextAnimatorStateInfo(0);
        // A next-state hash of 0 means no transition is in progress. Interruption is allowed only
        // then, and only while layer 0 plays Base Layer.IdleBreath.
        bool canInterupt = nextInfo.nameHash == 0;
        if (!canInterupt)
        {
            return false;
        }

        return info.nameHash == IdleBreath;
    }

    public void OnClickMouth(bool isDoubleTap = false)
    {
        cancelSingleTap = false;
        if(Poke(BodyParts.Mouth) )
        {
            return;
        }
        if (isDoubleTap && IsInTheIdleState())
        {
            // The mouth double tap sets the HEAD reaction directly instead of calling
            // ProcessDoubleTap, so it does not count toward the warning.
            animator.SetInteger(DoubleTapParams.typeInt, DoubleTapParams.HEAD);
            animator.SetTrigger(DoubleTapParams.trigger);
            cancelSingleTap = true;
            return;
        }
        if (IsBlockedByPokeAnimations())
        {
            return;
        }
        Invoke("InternalOnClickMouth", 0.2f);
    }
    void InternalOnClickMouth()
    {
        if(cancelSingleTap)
        {
            return;
        }
		// Only the Shrek character type belches. Types below BelchesRunOut burp audibly on a roll
		// under 20 out of 100, with no queued overlay and no transition. A tutorial forces the
		// burp for any type.
		if (character.GetCharacterType()==CharacterType.Shrek)
		{
			
			Shrek shrekCharacter = character as Shrek;
			BelchTypes belchType =  shrekCharacter.DoBelch();
			animator.SetInteger("Belches",(int)belchType);
			bool burps = false;
            if (belchType < BelchTypes.BelchesRunOut && !ScreenManager.Instance.HasQueuedUpOverlay())
            {
				if (animator.GetNextAnimatorStateInfo(0).nameHash == 0)
                {
					burps = UnityEngine.Random.Range(0,100)<20;
				}
            }

            if (TutorialManager.Instance != null && TutorialManager.Instance.IsPlayingTutorial)
            {
                burps = true;
            }

            animator.SetBool("BelchesOut",burps);
			PlayTriggerAnim("BelchesTrigger");
		}
		
    }

    public void OnClickLeftShoulder(bool isDoubleTap = false)
    {
        cancelSingleTap = false;
        if (Poke(BodyParts.LeftShoulder))
        {
            return;
        }
        if (isDoubleTap && IsInTheIdleState())
        {
            // Both shoulders use their own double-tap reactions, but their single taps end in the
            // same InteractShoulders trigger.
            ProcessDoubleTap(DoubleTapParams.LEFT_SHOULDER);
            cancelSingleTap = true;
            return;
        }
        if (IsBlockedByPokeAnimations())
        {
            return;
        }
        Invoke("InternalOnClickLeftShoulder", 0.2f);
    }

    void InternalOnClickLeftShoulder()
    {
        if (cancelSingleTap)
        {
            return;
        }
        InteractShoulders();
    }

    public void OnClickRightShoulder( bool isDoubleTap = false )
    {
        cancelSingleTap = false;
        if( Poke( BodyParts.RightShoulder ) )
        {
            return;
        }
        if (isDoubleTap && IsInTheIdleState())
        {
            ProcessDoubleTap(DoubleTapParams.RIGH_SHOULDER);
            cancelSingleTap = true;
            return;
        }
        if (IsBlockedByPokeAnimations())
        {
            return;
        }
        Invoke("InternalOnClickRightShoulder", 0.2f);
    }

    void InternalOnClickRightShoulder()
    {
        if (cancelSingleTap)
        {
            return;
        }
        InteractShoulders();
    }

    void InteractShoulders()
    {
        PlayTriggerAnim("PokeShoulders");
    }
	
	/// <summary>
	/// Hands, knees and ears have no deferral or double tap; the trigger is tried as soon as Poke
	/// lets the tap through.
	/// </summary>
	public void OnClickLeftHand()
	{
		if( Poke( BodyParts.LeftHand ) )
		{
			return;
		}
		
		PlayTriggerAnim("PokeLeftHand");
	}
	
	public void OnClickRightHand()
	{
		if( Poke( BodyParts.RightHand ) )
		{
			return;
		}
		
		PlayTriggerAnim("PokeRightHand");
	}
	
	public void OnClickLeftKnee()
	{
		if( Poke( BodyParts.LeftKnee ) )
		{
			return;
		}
		
		PlayTriggerAnim("PokeLeftKnee");
	}
	
	public void OnClickRightKnee()
	{
		if( Poke( BodyParts.RightKnee ) )
		{
			return;
		}
		
		PlayTriggerAnim("PokeRightKnee");
	}

    public void OnClickLeftFoot(bool isDoubleTap = false)
    {
        // Starting true means a tap consumed by Poke also cancels any single tap still pending.
        // After that the flag mirrors isDoubleTap, so a later double tap still cancels the pending
        // call.
        cancelSingleTap = true;
        if( Poke( BodyParts.LeftFoot ) )
        {
            return;
        }
        cancelSingleTap = isDoubleTap;
        if( isDoubleTap && IsInTheIdleState() )
        {
            ProcessDoubleTap(DoubleTapParams.FEET);
            
            return;
        }
        if( IsBlockedByPokeAnimations() )
        {
            return;
        }
        Invoke("InternalOnClickLeftFoot", 0.2f);
    }

    void InternalOnClickLeftFoot()
    {
        if (cancelSingleTap)
        {
            return;
        }
        
        if (character.GetCharacterType()==CharacterType.Donkey)
		{
			PlayDonkeyFeetAnim();
		}
		else if (character.GetCharacterType()==CharacterType.Shrek)
		{
			PlayShrekDanceAnim();
		}
		else if (character.GetCharacterType()==CharacterType.Puss)
        {
            PlayPussFeetAnim();
        }
    }

	public void OnClickRightFoot(bool isDoubleTap = false)
    {
        // Unlike the left foot, cancelSingleTap is left unchanged when Poke consumes this tap.
        if (Poke(BodyParts.RightFoot))
        {
            return;
        }
        cancelSingleTap = isDoubleTap;
        if (isDoubleTap && IsInTheIdleState())
        {
            ProcessDoubleTap(DoubleTapParams.FEET);
            return;
        }
        if (IsBlockedByPokeAnimations())
        {
            return;
        }        
        Invoke("InternalClickRightFoot", 0.2f);
    }

    void InternalClickRightFoot()
    {
        if (cancelSingleTap)
        {
            return;
        }
		if (character.GetCharacterType()==CharacterType.Donkey)
		{
			PlayDonkeyFeetAnim();
		}
		else if (character.GetCharacterType()==CharacterType.Shrek)
		{
			PlayShrekDanceAnim();
		}
		else if (character.GetCharacterType()==CharacterType.Puss)
        {
            PlayPussFeetAnim();
        }
    }

    void PlayShrekDanceAnim()
    {
		// Alternates between the right-foot and left-foot triggers. The toggle flips even when the
		// trigger is refused outside idle.
		PlayTriggerAnim(_danceToggle?"PokeRightFoot":"PokeLeftFoot");
        _danceToggle = !_danceToggle;
    }
    void PlayDonkeyFeetAnim()
    {
        // tapFootIndex is shared by Donkey and Puss and cycles 0, 1, 2, 0. It advances even when
        // the trigger is refused.
        if (tapFootIndex > 2)
        {
            tapFootIndex = 0;
        }
        PlayTriggerAnim( MecanimParams.TRG_TapFoot );
        _stateMachine.animator.SetInteger(MecanimParams.INT_TapFootID, tapFootIndex);
        tapFootIndex++;
    }

    void PlayPussFeetAnim()
    {
        if (tapFootIndex > 2)
        {
            tapFootIndex = 0;
        }
        PlayTriggerAnim(MecanimParams.TRG_TapFoot);
        _stateMachine.animator.SetInteger(MecanimParams.INT_TapFootID, tapFootIndex);
        tapFootIndex++;
    }
	
	public void OnClickRightEar()
	{
        if (Poke(BodyParts.Ears))
		{
			return;
		}
        
        PlayTriggerAnim("PokeEars");
	}

	public void OnClickLeftEar()
	{
        if (Poke(BodyParts.Ears))
		{
			return;
		}

        PlayTriggerAnim("PokeEars");

	}

    public void TapDoor()
    {
      
    }

    public void ResetSleepingPoke()
    {
        // The next sleeping tap decrements this to 1 and fires SleepPoke1Trigger.
        currentSleepingPoke = 2;
    }
    
    
    /// <summary>
    /// Counts double taps toward the warning reaction in ProcessDoubleTap.
    /// </summary>
    private int currentPokes = 0;

	/// <summary>
	/// Triggers the non idle poke.
	/// </summary>
	/// <returns><c>true</c>, if non idle poke is occurring, <c>false</c> otherwise.</returns>
	public bool TriggerNonIdlePoke()
    {
		// Returns true when the tap was handled by a resting reaction or was blocked by animation.
		// False means the machine is in none of the resting states.
		if(IsInteractionBlockedByAnimation())
		{
			return true;
		}

		if (_stateMachine.currentState == sleepingState)
		{
            // During a tutorial, sleeping taps are swallowed silently unless the last overlay is
            // TapShrekSleeping.
            if (TutorialManager.Instance != null && TutorialManager.Instance.IsPlayingTutorial && TutorialManager.Instance.LastTutorialOverlay != TutorialOverlayType.TapShrekSleeping)
            {
                return true;
            }
            Debug.Log("character is sleeping!");
            // Starting at 2, the triggers alternate SleepPoke1Trigger, SleepPoke2Trigger,
            // SleepPoke1Trigger, and so on.
            currentSleepingPoke--;
            if (currentSleepingPoke < 1)
            {
                currentSleepingPoke = 2;
            }
			_stateMachine.animator.SetTrigger("SleepPoke" + currentSleepingPoke + "Trigger");
			
			MessageManager.SendToListeners(new Message(gameObject,MessageID.OnCharacterTap));
			MessageManager.SendToListeners(new Message(gameObject,MessageID.OnCharacterTapSleeping));
			return true;
		}
		if (_stateMachine.currentState == tiredState)
		{
            // Tired and hungry taps are swallowed silently for the whole tutorial, with no overlay
            // exception.
            if (TutorialManager.Instance != null && TutorialManager.Instance.IsPlayingTutorial)
            {
                return true;
            }
			_stateMachine.animator.SetTrigger("TiredPokeTrigger");
			MessageManager.SendToListeners(new Message(gameObject,MessageID.OnCharacterTap));
			MessageManager.SendToListeners(new Message(gameObject,MessageID.OnCharacterTapTired));
			return true;
		}
		if(_stateMachine.currentState == hungryState)
		{
            if (TutorialManager.Instance != null && TutorialManager.Instance.IsPlayingTutorial)
            {
                return true;
            }
            Debug.Log("character is starving!");
			_stateMachine.animator.SetTrigger("HungryPokeTrigger");
			
			MessageManager.SendToListeners(new Message(gameObject,MessageID.OnCharacterTap));
			MessageManager.SendToListeners(new Message(gameObject,MessageID.OncharacterTapHungry));
			return true;
		}
		
		
		return false;
    }
    
	private void UpdateTickle()
	{
		// Runs while either torso is held. Below minTickleSpeed (100) the tickle ends; above it,
		// both timers advance by the frame time.
		if (touchLowerTorso || touchUpperTorso)
		{
            float speed = InputUtility.Instance.GetTouchMoveSpeed();

            if (speed > minTickleSpeed)
            {
                tickleDuration += Time.deltaTime;
                tickleRewardDuration += Time.deltaTime;

                // If energy is at or below 0.01 during a tickle, the total is reported, the timers
                // reset and the tickle flags clear, which ends the tickle.
                if (character.Energy <= 0.01f)
                {
                    if (_stateMachine.currentState == ticklingState || _stateMachine.currentState == heavyTicklingState)
                    {
                       
                        MessageManager.SendToListeners(new Message(gameObject, MessageID.OnCharacterTickle, Mathf.RoundToInt(tickleDuration)));
                        tickleDuration = 0f;
                        tickleRewardDuration = 0f;
                        character.IsBeingTickled = false;
                        character.IsBeingHeavyTickled = false;
                        LastRandomIdle = Time.time;
                        return;
                    }

                }

                if (_stateMachine.currentState == tiredState || _stateMachine.currentState == sleepingState || _stateMachine.currentState == hungryState || _stateMachine.currentState == tiredState)
                {
                    // In resting states the drag never becomes a tickle. Every 5.5 s of fast
                    // dragging plays the resting reaction and restarts the timers.
                    if (tickleDuration >= 5.5f)
                    {
                        
                        TriggerNonIdlePoke();
                        tickleDuration = 0f;
                        tickleRewardDuration = 0f;
                        character.IsBeingTickled = false;
                        character.IsBeingHeavyTickled = false;
                        LastRandomIdle = Time.time;
                    }

                    return;
                }
                
                // After heavyTickleTime (5 s), heavy tickling is flagged, but only if the
                // character is already in a tickling state.
                if (tickleDuration > heavyTickleTime)
                {
                   
                    if (_stateMachine.currentState == ticklingState || _stateMachine.currentState == heavyTicklingState )
                    {
                        character.IsBeingHeavyTickled = true;
                    }
                }
                
                // After 0.5 s of fast dragging in idle or grumpy, the character is marked as
                // tickled. A 0.6 s drag in idle sets the flag.
                if (tickleDuration > .5f)
                {
                   
                    if (_stateMachine.currentState == idleState || _stateMachine.currentState == grumpyState)
                    {
                        character.IsBeingTickled = true;
                    }
                }
              
                
                // Pays every TickleTimeToGiveReward seconds: the reward timer resets and energy
                // drops. XP follows only if energy is still above 0.01. The message carries the
                // whole rounded duration, so 3.4 s reports 3.
                if (tickleRewardDuration >= character.TickleTimeToGiveReward)
                {
                    
                    if (_stateMachine.currentState == ticklingState || _stateMachine.currentState == heavyTicklingState)
                    {
                       
						Debug.Log("Reward for tickling :" + character.TickleInteractionPointsReward + " interaction points "+character.TickleXPReward+" XP");
						
                        tickleRewardDuration = 0f;
                        character.AddEnergy(-character.TickleInteractionPointsReward);

                        if (character.Energy > 0.01f)
                        {
                            Player.Instance.AddXP(character.TickleXPReward, (int)XpGainType.Poke);
                        }
						
						MessageManager.SendToListeners(new Message(gameObject, MessageID.OnCharacterTickle, Mathf.RoundToInt(tickleDuration)));
                    }
                }
            }
            else
            {
                // Slow movement ends the tickle: the duration is reported, and the timers and
                // flags reset.
                MessageManager.SendToListeners(new Message(gameObject, MessageID.OnCharacterTickle, Mathf.RoundToInt(tickleDuration)));
                tickleDuration = 0f;
                tickleRewardDuration = 0f;
                character.IsBeingTickled = false;
                character.IsBeingHeavyTickled = false;
                LastRandomIdle = Time.time;
                return;
            }
		}
        else
        {
            // send only if was being ticled
            if (character.IsBeingTickled || character.IsBeingHeavyTickled)
            {
                MessageManager.SendToListeners(new Message(gameObject, MessageID.OnCharacterTickle, Mathf.RoundToInt(tickleDuration)));
                LastRandomIdle = Time.time;
            }
            // With no touch held, the timers and flags reset every frame.
            tickleDuration = 0f;
            tickleRewardDuration = 0f;
            character.IsBeingTickled = false;
            character.IsBeingHeavyTickled = false;
        }
	}
    
    private float tickleDuration = 0f;
    private float tickleRewardDuration = 0f;
    private float heavyTickleTime = 5;
    
    /// <summary>
    /// Lazily filled UI lookups. They are searched again on every call while either one is null.
    /// </summary>
    private UIRoot mUIRoot = null;
    private LevelMapWidget mLevelMapWidget = null;
	/// <summary>
	/// Handler for OnShowXPEffect, registered in Awake.
	/// </summary>
	private void OnSpawnXPEffect(Message goMessage)
	{
		SpawnXpEffect(goMessage.intMessageValue);
	}
	
	private void SpawnXpEffect( int xp )
	{
        // Negative amounts return early. Zero fails the > 0 test, so 0 plays the reject effect.
        if (xp < 0)
            return;
        
        if ( mUIRoot == null || mLevelMapWidget == null )
        {
            mUIRoot = NGUITools.FindInParents < UIRoot > ( UICamera.mainCamera.gameObject );
            mLevelMapWidget = mUIRoot.gameObject.GetComponentInChildren < LevelMapWidget > ();
        }

        if ( mLevelMapWidget != null )
        {
            if(xp > 0)
			{
                mLevelMapWidget.PlayAddXPEffect( xp );
			}
			else
			{
				mLevelMapWidget.PlayRejectXPEffect(xp);
			}
        }
    }
	
	public void OnTickleEnd()
	{
		MessageManager.SendToListeners(new Message(gameObject,MessageID.OnTickleEnd));
	}
	
	public void OnClickSwampDoor()
	{
		Debug.Log("Onclickdoor");
	}
    
  	private int GetRandomIdleIndex()
	{
		// Shrek gets 7–9, Donkey 0–2 (Range's int maximum is exclusive), and any other type 0
		// after a warning.
		switch(character.GetCharacterType())
		{
		case CharacterType.Shrek:
			return UnityEngine.Random.Range(7,10);
		case CharacterType.Donkey:
			return UnityEngine.Random.Range(0,3);
		default:
			Debug.LogWarning("Unhandled character");
			break;
		}
		return 0;
	}

    public void OnClickSign()
    {
		// Only the Shrek character type reacts. The tap goes through Poke as an upper-torso tap,
		// so upper-torso tutorial and blocking rules apply.
		if (!(character.GetCharacterType()==CharacterType.Shrek))
		{
			return;
		}
        if (Poke(BodyParts.UpperTorso))
        {
            return;
        }
        int soundBiteMax = 0;
        soundBiteMax = 5;

        // Picks a bite from 0–4 that differs from the last one. lastRandomSoundBite is shared with
        // the upper-torso sound bites.
        int soundBite = UnityEngine.Random.Range(0, soundBiteMax);
        while (lastRandomSoundBite == soundBite)
        {
            soundBite = UnityEngine.Random.Range(0, soundBiteMax);
        }

        lastRandomSoundBite = soundBite;
        animator.SetInteger("SoundBite", soundBite);
        PlayTriggerAnim("TapSwampSign");
    }

    public void OnTapBackgroundRock()
    {
        // Both rocks share one handler, which reacts only for a donkey in idle.
        OnTapForegroundRock();
    }

    public void OnTapForegroundRock()
    {
        if (character.GetCharacterType() != CharacterType.Donkey)
        {
            return;
        }
        if (_stateMachine.currentState == idleState)
        {
            PlayTriggerAnim(MecanimParams.TRG_TapRock);
        }
    }

    /// <summary>
    /// Animation event target; the string argument is ignored.
    /// </summary>
    public void EventAngryOut(string dummy)
    {
        character.SetNormalMode();
    }
    
    public void SetWeather(WeatherType weather)
    {
        // The WeatherController is found once by scene search and then reused.
        if (weatherObject == null)
        {
            weatherObject = (WeatherController)FindObjectOfType( typeof( WeatherController ) );
        }
        weatherObject.SetWeather(weather);
    }
    
    private WeatherController weatherObject = null;
  
    public void PlayPotionParticleEffect()
    {
        LastRandomIdle = Time.time;
        AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
        // If the character is asleep, or is in the wake-up or fall-asleep animation, it is woken
        // instead of playing the potion trigger.
        if (character.IsSleeping || stateInfo.nameHash == WakeUpHash || stateInfo.nameHash == FallAsleepHash)
        {
            character.IsSleeping = false;
        }
        else
        {
            animator.SetTrigger("GenericPotionTrigger");
        }

        // Particles and sound play in every case. PotionParticles needs SoundShot and
        // ParticleSystem components in its children.
        PotionParticles.GetComponentInChildren<SoundShot>().PlaySoundShot();
        PotionParticles.GetComponentInChildren<ParticleSystem>().Play();
        
    }

    #region Pusskins HandlersG

    private int tapSwordIndex = 0;
    public void TapPussSword()
    {

        // Uses upper-torso rules in Poke. The sword index cycles 0, 1, 2 like the foot index.
        if (Poke(BodyParts.UpperTorso))
        {
            return;
        }
        if (tapSwordIndex > 2)
        {
            tapSwordIndex = 0;
        }
        PlayTriggerAnim("TapSword");
        _stateMachine.animator.SetInteger("TapSwordType", tapSwordIndex);
        tapSwordIndex++;
    }

    #endregion
	
	#region GetFit STUFF
	
	public void GetFit_Start()
	{
		// The trigger only fires in idle, but isRunning is set true either way.
		PlayTriggerAnim(MecanimParams.TRG_StartRun);
		animator.SetBool(MecanimParams.BOOL_isRunning, true);
	}
	
	public void GetFit_Mistake()
	{
		// Set directly on the animator, with no idle check, so it fires in any state.
		_stateMachine.animator.SetTrigger(MecanimParams.TRG_RunMiss);
	}
	
	public void GetFitEnd()
	{
		animator.SetBool(MecanimParams.BOOL_isRunning, false);
	}
	#endregion

    #region Fiona's Favor stuff
	public void Giveitem(Donkey.DonkeyItem item)
	{
		Debug.Log("Giving item: " + item);
		animator.SetInteger(MecanimParams.INT_ItemType,(int)item);
		animator.SetTrigger(MecanimParams.TRG_GiveItem);
	}
	
	/// <summary>
	/// The values are sent to FLT_SpecialFoodType as floats 0–3.
	/// </summary>
	public enum SpecialFood : int
	{
		NOT_WANT = 0,
		CAKE = 1,
		WAFFLES = 2,
		CHIMICHANGA = 3
	}
	
	public void GiveSpecialFood(SpecialFood food)
	{
		animator.SetFloat(MecanimParams.FLT_SpecialFoodType,(int)food);
		animator.SetTrigger(MecanimParams.TRG_SpecialFood);
	}
    #endregion

    public void TriggerRoar(int level)
    {
        // The level is written before the trigger so the transition reads the new level.
        SetRoarLevel(level);
        animator.SetTrigger(MecanimParams.TRG_Roar);
      
    }
    public void FinishAngryGame()
    {
        animator.SetBool(MecanimParams.BOOL_AngryGame, false);
    }

    public void SetRoarLevel(int level)
    {
        animator.SetInteger(MecanimParams.INT_RoarLevel, level);
    }
    
    public void ForceAngryGameState()
    {
        // The character flag is set before the state change.
        character.isPlayingAngryGame = true;
        _stateMachine.changeState<AngryGameState>();
    }

	public void ForcePokeAngryTrigger()
	{
		// While this flag stays true, PokeStick turns every body-part tap into a stick poke.
		character.IsPlayingAngryPokeTrigger = true;
        _stateMachine.changeState<PokeAngryTriggerState>();
	}

    private int currentSleepingPoke = 2;

    private int lastRandomSoundBite = -1;

	private float MinimumIdleScreenTimeToShowOverlay = 1f;

    #region Light control

    public void TurnOffLights()
    {
        // Lights fade off over 5 seconds and on over 2; the Immediatly variants pass 0.
        LightController.TurnOffLights(5f);
    }

    public void TurnOnLights()
    {
        LightController.TurnOnLights(2f);
    }

    public void TurnOffLightsImmediatly()
    {
        LightController.TurnOffLights(0f);
    }

    public void TurnOnLightsImmediatly()
    {
        LightController.TurnOnLights(0f);
    }




    #endregion

    public bool IsPlayingIdleAnimations()
    {
      // IsName matches the short state name on layer 0 even during a transition, unlike
      // CanInterupt, which also requires no transition.
      return animator.GetCurrentAnimatorStateInfo(0).IsName("IdleBreath");
    }

 	public GameObject MouthNode = null;
	public GameObject NoseNode = null;
	public GameObject BellyNode = null;
    public GameObject PotionParticles = null;
    public AudioClip _AngryLoop = null;
	/// <summary>
	/// Threshold compared against InputUtility's touch move speed in UpdateTickle.
	/// </summary>
	private float minTickleSpeed = 100;
    public AudioClip _SleepMusic = null;
    public AudioClip _AlarmSFX = null;
    public AudioClip[] _WakeUpVO = null;
    public bool doubleTapPoke = true;
    private List<int> TapBlackList = new List<int>();
    private bool _danceToggle;
    private int tapFootIndex = 0;


    private bool IsBlockedByPokeAnimations()
    {
        // True while a double-tap reaction state from TapBlackList plays on layer 0; the callers
        // then schedule no single tap.
        int nameHash = _stateMachine.animator.GetCurrentAnimatorStateInfo(0).nameHash;
        if (TapBlackList.Contains(nameHash))
        {
            return true;
        }
        DebugLog.Info("Tap Blocked by Poke", DebugType.Animation);
        return false;

    }

    private void ProcessDoubleTap(int tapParam)
    {
        animator.SetInteger(DoubleTapParams.typeInt, tapParam);
        animator.SetTrigger(DoubleTapParams.trigger);
        // Counts only double taps that go through here. When the count exceeds PokesToWarn, a
        // warning of type 0 or 1 starts and the count restarts. With PokesToWarn 3, the fourth
        // double tap warns.
        currentPokes++;
        if (currentPokes > GameModule.Instance.CurrentCharacter.PokesToWarn)
        {
            int warnType = Random.Range(0, 2);
            animator.SetInteger("WarnTypeInt", warnType);
            animator.SetBool("WarnBool", true);
            currentPokes = 0;
        }
    }

    public void ProcessWarnXP()
    {
        // Clears the warning and pays the warning XP and energy cost from GameModule's current
        // character.
        animator.SetBool("WarnBool", false);
        Player.Instance.AddXP(GameModule.Instance.CurrentCharacter.PokeWarningXpReward, (int)XpGainType.Poke);
        character.AddEnergy(-GameModule.Instance.CurrentCharacter.PokeWarningInteractionReward);
    }
    
	/// <summary>
	/// Set by Poke and read by GiveInteractionAndXPRewardForPoking to decide whether reward events
	/// pay.
	/// </summary>
	public bool GiveRewardPoking = false;
	/// <summary>
	/// Set by OnPress and OnRelease, and read each frame by UpdateTickle.
	/// </summary>
	private bool touchLowerTorso = false;
	private bool touchUpperTorso = false;
    /// <summary>
    /// Shared by every deferred single-tap method; any click handler that runs later can change it
    /// before a pending call fires.
    /// </summary>
    public bool cancelSingleTap = false;

    public GameObject LeftEye;
    public GameObject RightEye;
   
    private Message pokeMessage;

    public float ProximityToMouth = 0f;
}
