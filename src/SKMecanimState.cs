/*
 * Defines Mecanim-backed states for a character's animation state machine, each an SKMecanimState
 * over ModelEventHandler built with the animator state path it belongs to. reason decides whether
 * to switch to another state, update receives the frame's delta time and the current
 * AnimatorStateInfo, and begin and end set up and undo what the state changed. Several states
 * raise an animator bool in begin and clear it in end, so that bool is true only while the state
 * is active. Others poll character flags in reason and fall back to Sleeping, Tired, Hungry or
 * Idle in that priority order. The minigame finish states watch for their Finish animator state
 * and request the result screen once per entry.
 */
using Prime31.StateKit;
using UnityEngine;

public class AngryGameState : SKMecanimState<ModelEventHandler>
{
    /// <summary>
    /// Latch that keeps the result screen from being requested again on every later frame while the
    /// Finish state keeps playing; begin resets it.
    /// </summary>
    public bool hasFinished;

    public AngryGameState() : base( "Angry Game.Finish" )
    {}


    public override void reason()
    {
    }


    public override void update( float deltaTime, AnimatorStateInfo stateInfo )
    {
        // nameHash is the hash of the full "Layer.State" path, so the string must match the
        // animator's layer and state names exactly, including spaces.
        if( !hasFinished && stateInfo.nameHash == Animator.StringToHash( "Angry Game.Finish" ) )
        {
            ScreenManager.Instance.SetScreen(ScreenType.ResultScreen);
            hasFinished = true;
        }
    }

    public override void begin()
    {
        hasFinished = false;
        // Raising this bool is what starts the angry game animation; end leaves it set.
        _machine.animator.SetBool( ModelEventHandler.MecanimParams.BOOL_AngryGame, true );
    }

    public override void end()
    {}
}

public class FeedingState : SKMecanimState<ModelEventHandler>
{
    /// <summary>
    /// Cached hash of the "FeedingBool" animator parameter, so begin and end don't hash the string
    /// on every call.
    /// </summary>
    private int _feedingParam;
    /// <summary>
    /// Ramp from 0 to 1 that eases the mouth open after entry; reset to 0 in begin.
    /// </summary>
    private float smoothOpenMouthTime;
	/// <summary>
	/// Cached child object found on first use by ToggleDonkeyFoodCollider.
	/// </summary>
	private GameObject foodCollider;
	



    public FeedingState() : base( "Feeding.OpenMouth" )
    {
		_feedingParam = Animator.StringToHash( "FeedingBool" );
    }


    public override void reason()
    {
        // The state stays put while the character is eating; once eating stops, tired wins over
        // starving, and starving wins over plain idle.
        if( !GameModule.Instance.CurrentCharacter.IsEating && GameModule.Instance.CurrentCharacter.IsTired )
        {
            _machine.changeState<TiredState>();
        }
        else if( !GameModule.Instance.CurrentCharacter.IsEating && GameModule.Instance.CurrentCharacter.IsStarving )
        {
            _machine.changeState<HungryState>();
        }
        else if( !GameModule.Instance.CurrentCharacter.IsEating )
        {
            _machine.changeState<IdleState>();
        }
    }


    public override void update( float deltaTime, AnimatorStateInfo stateInfo )
    {
        // Times 3 makes the ramp reach 1 after about a third of a second: at 60 fps each frame
        // adds about 0.05, so it clamps after 20 frames.
        smoothOpenMouthTime += deltaTime * 3;
        smoothOpenMouthTime = Mathf.Clamp01( smoothOpenMouthTime );

        if (_context.character.GetCharacterType() != CharacterType.Puss)
        {
            // With a zero transition duration on layer 1, the normalized-time offset scrubs the
            // OpenMouth pose directly; for example, proximity 0.8 with the ramp at 0.5 holds the
            // pose at 0.4 of its length.
            _machine.animator.CrossFade("OpenMouth", 0, 1, _context.ProximityToMouth * smoothOpenMouthTime);
        }
    }


    public override void begin()
    {
        // Restarting the ramp makes every entry open the mouth gradually from closed.
        smoothOpenMouthTime = 0;

        //do not change open mouth when character is full.
		if (!GameModule.Instance.CurrentCharacter.IsFull)
			{
            	// Layer 1 carries the mouth pose; end sets its weight back to 0 whether or not it
            	// was raised here.
            	_machine.animator.SetLayerWeight( 1, 1f );
        	}

        _machine.animator.SetBool( _feedingParam, true );
        // Cleared so the first frames don't scrub the pose using a proximity left over from an
        // earlier feeding.
        _context.ProximityToMouth = 0f;

        if (_context.character.GetCharacterType() != CharacterType.Puss)
        {
            // Snaps the mouth layer to the start of OpenMouth before update begins scrubbing it.
            _machine.animator.CrossFade("OpenMouth", 0, 1, 0f);
        }

        //Donkey food colider
        if(_context.character.GetCharacterType() == CharacterType.Donkey)
        {
            ToggleDonkeyFoodCollider(true);
        }
    }


    public override void end()
    {
        // Undoes begin: mouth layer off, feeding bool off, and the food collider hidden again.
        _machine.animator.SetLayerWeight( 1, 0f );
        _machine.animator.SetBool( _feedingParam, false );

		_context.SetStateImmediatly = false;

        //Donkey food colider
        if (_context.character.GetCharacterType() == CharacterType.Donkey)
        {
            ToggleDonkeyFoodCollider(false);
        }
    }
     
    private void ToggleDonkeyFoodCollider(bool flag)
    {
        // The lookup finds the head collision object by name and scans its parent's direct
        // children for the food collider sibling; that head object must exist in the scene on
        // first use. The loop does not stop at the first match, so if several children share the
        // name, the last one is kept.
        if (foodCollider == null)
        {
            Transform donkey = GameObject.Find("Collision_head_Donkey").transform.parent;
            foreach (Transform t in donkey)
            {
                if (t.name == "Collision_head_Donkey_Food")
                {
                    foodCollider = t.gameObject;
                }
            }
        }

        // If no sibling matched, nothing is toggled, and the search runs again on the next call.
        if (foodCollider == null)
        {
            return;
        }

        foodCollider.SetActive(flag);
    }
}


public class FionasFavorState : SKMecanimState<ModelEventHandler>
{
	
	public FionasFavorState() : base( "Fionas Favor Event.Fiona" )
	{
		
	}
	
	
	public override void reason()
	{
		// Leaves only when the character's IsPlayingFionasFavor flag is cleared; the character
		// sets that flag on its FIONA_START animation event.
		if( !_context.character.IsPlayingFionasFavor )
		{
			_machine.changeState<IdleState>();
		}
	}
	
	
	public override void update( float deltaTime, AnimatorStateInfo stateInfo )
	{
		
	}
	
	
	public override void begin()
	{
		
	}
	
	
	public override void end()
	{
		// Clearing the flag on exit means a later entry needs the flag to be set again.
		_context.character.IsPlayingFionasFavor = false;
	}
}

public class FlyingState : SKMecanimState<ModelEventHandler>
{

	public FlyingState() : base( "Fly Event.Fly" )
	{

	}


	public override void reason()
	{
		// Once flying stops, the next state is chosen by priority: sleeping, then tired, then
		// starving, then idle.
		if( !_context.character.IsFlying && GameModule.Instance.CurrentCharacter.IsSleeping )
		{
			_machine.changeState<SleepingState>();
		}
		else if( !_context.character.IsFlying && GameModule.Instance.CurrentCharacter.IsTired )
		{
			_machine.changeState<TiredState>();
		}
		else if( !_context.character.IsFlying && GameModule.Instance.CurrentCharacter.IsStarving )
		{
			_machine.changeState<HungryState>();
		}
		else if( !_context.character.IsFlying )
		{
			_machine.changeState<IdleState>();
		}
	}


	public override void update( float deltaTime, AnimatorStateInfo stateInfo )
	{

	}


	public override void begin()
	{

	}


	public override void end()
	{

	}
}


public class FrogBalloonState : SKMecanimState<ModelEventHandler>
{
    /// <summary>
    /// Same once-per-entry latch as in AngryGameState.
    /// </summary>
    public bool hasFinished;

    public FrogBalloonState() : base( "Frog Baloon.Finish" )
    {}


    public override void reason()
    {
    }


    public override void update( float deltaTime, AnimatorStateInfo stateInfo )
    {
        // The BOOL_FrogIsPlaying parameter is raised by the character's FROGBALLOON_START
        // animation event rather than in this state's begin.
        if( !hasFinished && stateInfo.nameHash == Animator.StringToHash( "Frog Baloon.Finish" ) )
        {
            ScreenManager.Instance.SetScreen(ScreenType.ResultScreen);
            hasFinished = true;
        }
    }

    public override void begin()
    {
        hasFinished = false;
    }

    public override void end()
    {}
}


public class FrostyState : SKMecanimState<ModelEventHandler>
{
    /// <summary>
    /// Cached hash of the "FrostyBool" animator parameter.
    /// </summary>
    private int _frostyParam;

    public FrostyState() : base( "Frosty.Frosty" )
    {
        _frostyParam = Animator.StringToHash( "FrostyBool" );
    }


    public override void reason()
    {
        // Same priority order as FlyingState, keyed on IsFrosty, which the Potion_Frost item
        // action sets.
        if( !GameModule.Instance.CurrentCharacter.IsFrosty && GameModule.Instance.CurrentCharacter.IsSleeping )
        {
            _machine.changeState<SleepingState>();
        }
        else if( !GameModule.Instance.CurrentCharacter.IsFrosty && GameModule.Instance.CurrentCharacter.IsTired )
        {
            _machine.changeState<TiredState>();
        }
        else if( !GameModule.Instance.CurrentCharacter.IsFrosty && GameModule.Instance.CurrentCharacter.IsStarving )
        {
            _machine.changeState<HungryState>();
        }
        else if( !GameModule.Instance.CurrentCharacter.IsFrosty )
        {
            _machine.changeState<IdleState>();
        }
    }


    public override void update( float deltaTime, AnimatorStateInfo stateInfo )
    {}


    public override void begin()
    {
        // Weather is set to Frost on entry, and end does not restore it.
        _context.SetWeather( WeatherType.Frost );
        _machine.animator.SetBool( _frostyParam, true );
		_context.SetStateImmediatly = false;
    }


    public override void end()
    {
        _machine.animator.SetBool( _frostyParam, false );
    }
}


public class GetFitState : SKMecanimState<ModelEventHandler>
{
    /// <summary>
    /// Latch that makes update request the result screen only once per entry.
    /// </summary>
    private bool hasFinished;

    public GetFitState() : base( "Get Fit.Finish" )
    {}


    public override void reason()
    {
        // Returns to Idle once IsPlayingGetFit is cleared, whether or not the Finish state has
        // been reached.
        if( !_context.character.IsPlayingGetFit )
        {
            _machine.changeState<IdleState>();
        }
    }


    public override void update( float deltaTime, AnimatorStateInfo stateInfo )
    {
        if( !hasFinished && stateInfo.nameHash == Animator.StringToHash( "Get Fit.Finish" ) )
        {
            ScreenManager.Instance.SetScreen( ScreenType.ResultScreen );
            hasFinished = true;
        }
    }


    public override void begin()
    {
        hasFinished = false;
    }


    public override void end()
    {}
}


public class HeavyTicklingState : SKMecanimState<ModelEventHandler>
{
    private int _heavyTickleParam;

    public HeavyTicklingState() : base( "Tickle.TickleHeavyLoop" )
    {
        _heavyTickleParam = Animator.StringToHash( "HeavyTickling" );
    }


    public override void reason()
    {
        if( _context.character.GetCharacterType() == CharacterType.Donkey && _context.character.IsBeingHeavyTickled )
        {
            _machine.changeState<HeavyTicklingState>();
        }
        else if( !_context.character.IsBeingTickled )
        {
            _machine.changeState<IdleState>();
        }
    }


    public override void update( float deltaTime, AnimatorStateInfo stateInfo )
    {}


    public override void begin()
    {
        // The bool is raised for as long as this state is active and cleared in end.
        _machine.animator.SetBool( _heavyTickleParam, true );
    }


    public override void end()
    {
        _machine.animator.SetBool( _heavyTickleParam, false );
    }
}
