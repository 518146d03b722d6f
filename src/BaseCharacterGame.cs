/*
 * Abstract base for a timed mini-game that keeps running totals of XP, gold, gems, score and
 * elapsed time, clamps them, and pushes each change to the counters or score label of its
 * BaseCharacterGameUI. UIScript must be assigned before any Add or Lose method runs or the game's
 * tick starts counting; BaseCharacterGameUI.Start assigns it and sets IsRunning to false. Start
 * begins a once-a-second tick that advances currentTime only while IsRunning is true, and when
 * currentTime reaches maxTime it stops the game and calls Finishgame, which subclasses override.
 * SetResults copies the totals into the static ResultScreenData for the result screen.
 */
using UnityEngine;

public abstract class BaseCharacterGame : MonoBehaviour {
	//The character the game is for
	[HideInInspector]
	public Character character;
	
	public string gameName;
	
	[HideInInspector]
	public int maxGameXP;
	[HideInInspector]
	public int maxGoldCoins;
	[HideInInspector]
	public int maxGems;
    [HideInInspector]
    public int maxTime;

	//XP earning variables
	[HideInInspector]
	public int XP_Success;
	
	[HideInInspector]
	public int XP_Mistake;
	
	[HideInInspector]
	public int XP_FinishGame;

	//Time variables
	[HideInInspector]
	public int currentTime;

	//Runtime game variables 
	[HideInInspector]
	public int currentGold;
	[HideInInspector]
	public int currentXP;
    [HideInInspector]
    public int currentGems;
    [HideInInspector]
    public int currentScore;

	//Score variables
    [HideInInspector]
    public float scoreXPMultiplier;
    [HideInInspector]
    public float scoreGoldMultplier;
    
    [HideInInspector]
    public float loseScoreMultiplier;    

	//Time variables
	[HideInInspector]
	public int time_Success;
	
	[HideInInspector]
	public int time_Mistake;

	//A bit of a hack to easily access the UI
	[HideInInspector]
	public GameObject UI;
	[HideInInspector]
	public BaseCharacterGameUI UIScript;

	public Actions triggerAction;

    /// <summary>
    /// Every assignment broadcasts a start or stop message for the time counter animation, even
    /// when the value does not change; writing the public isRunning field directly sets the state
    /// without any broadcast.
    /// </summary>
    public bool IsRunning {
        get {
            return isRunning;
        }
        set {
            isRunning = value;
            if(value) {
                MessageManager.SendToListeners(new Message(gameObject, MessageID.MiniGameStartTimeCounterAnimation));    
            } else {
                MessageManager.SendToListeners(new Message(gameObject, MessageID.MiniGameStopTimeCounterAnimation));    
            }            
        }
    }  
    public bool isRunning;

    public GameObject resultPrefab;

    //MiniGameItem
    private BaseItem miniGameItem;

    public BaseItem MiniGameItem {
        get { return miniGameItem; }
        set { miniGameItem = value; }
    }       

    //audio
    [Header("Audio")]
    public AudioClip backgroundMusic;
    public bool loopBackGroundMusic;

    [Header("Result Screen")]
    public AudioClip resultScreenVO;


	/// <summary>
	/// Start is public and not virtual, so a subclass that declares its own Start hides this one
	/// and loses the tick and the music.
	/// </summary>
	public void Start() {
		// The tick is scheduled by method name, first after 1 second and then every second; it
		// does nothing until IsRunning becomes true.
		InvokeRepeating("UpdateGameTime", 1, 1);
		character = GameModule.Instance.CurrentCharacter;          
   
        if (backgroundMusic != null) {
            SoundManager.Instance.PlayMusic(backgroundMusic, loopBackGroundMusic);
        } else {
            Debug.LogError("No music audio clip to play");
        }

        
	}

    //Add XP to the running total
    public void AddXP() {
		// Unlike AddPercentageXP, this adds XP_Success with no cap at maxGameXP.
		currentXP += XP_Success;

        WelteTix.DebugLog.Info(XP_Success + " XP Added", WelteTix.DebugType.Game);

		UIScript.miniGameCounter.SetXP(currentXP);        
	}

    public void AddCustomXp(int amount) {
        currentXP += amount;
        WelteTix.DebugLog.Info(amount + " XP Added", WelteTix.DebugType.Game);
        UIScript.miniGameCounter.SetXP(currentXP);
    }

	public void AddPercentageXP(float percentage) {
		// Rounds up, so any positive percentage earns at least 1 XP when maxGameXP is positive:
		// with maxGameXP 100, a percentage of 0.333 gives 33.3, which becomes 34.
		int earnedXP = Mathf.CeilToInt(maxGameXP * percentage);

        Debug.Log("earnedXP: " + earnedXP);

		// Clamps at the maximum: with currentXP 90, earnedXP 25 and maxGameXP 100, the sum 115
		// exceeds 100, so currentXP becomes 100.
		if(currentXP + earnedXP > maxGameXP) {
			currentXP = maxGameXP;
            WelteTix.DebugLog.Info("Max XP reached", WelteTix.DebugType.Game);
		} else {
			currentXP += earnedXP;
            WelteTix.DebugLog.Info(XP_Success + "% of XP Added", WelteTix.DebugType.Game);

		}
		UIScript.miniGameCounter.SetXP(currentXP);		
	}

    public void LoseXP() {
        // Floors at zero: with currentXP 3 and XP_Mistake 5, the result is 0 instead of -2.
        if (currentXP - XP_Mistake < 0) {
            currentXP = 0;
        } else {
            currentXP -= XP_Mistake;
        }

        UIScript.miniGameCounter.SetXP(currentXP);
    }

    //GOLD
	public void AddGold(int amount) {
		currentGold += amount;

		// Caps at maxGoldCoins: with 95 gold, adding 10 against a cap of 100 leaves 100.
		if(currentGold > maxGoldCoins) {
			currentGold = maxGoldCoins;
		}

		UIScript.miniGameCounter.SetGold(currentGold);		
	}

    //SCORE
	public void AddScoreXPMultiplier(int amount) {
        // The scaled amount is floored: an amount of 7 with a multiplier of 1.5 gives 10.5, so 10
        // is added.
        currentScore += Mathf.FloorToInt(amount * scoreXPMultiplier);

        UIScript.UpdateScore();
	}

    public void AddScoreGoldMultiplier(int amount) {
        currentScore += Mathf.FloorToInt(amount * scoreGoldMultplier);
        UIScript.UpdateScore();
    }

    public void LoseScoreMultiplier(int amount) {
        // With an amount of 7 and a multiplier of 0.5, 3 is subtracted; the score is then floored
        // at 0.
        currentScore -= Mathf.FloorToInt(amount * loseScoreMultiplier);
        if (currentScore < 0) {
            currentScore = 0;
        }
        UIScript.UpdateScore();
    }

    public void AddCustomScore(int amount) {
        currentScore += amount;
        UIScript.UpdateScore();
    }

	public void LoseScore() {
        UIScript.UpdateScore();
	}

    //TIME	
	public void AddTime() {
		// currentTime counts elapsed seconds, so a success subtracts from it and gives time back.
		// With maxTime 60, currentTime 20 and time_Success 5, it becomes 15 and the counter shows
		// 45.
		if(currentTime - time_Success < 0) {
			currentTime = 0;
		} else {
			currentTime -= time_Success;
		}
		UIScript.miniGameCounter.SetTime(maxTime-currentTime);
	}

	public void LoseTime() {
		// A mistake adds time_Mistake to the elapsed count, never past maxTime.
		currentTime = Mathf.Min(currentTime + time_Mistake, maxTime);
		// Reaching maxTime here does not end the game; the next UpdateGameTime tick sees
		// currentTime >= maxTime and finishes it.
		UIScript.miniGameCounter.SetTime(maxTime-currentTime);
	}

    public void UpdateGameTime() {
        if (!IsRunning) {
            return;
        }
        // Restarts the counter animation whenever the timer has stopped animating while the game
        // is running.
        if(UIScript.miniGameCounter.TimeCounter.animateTimer == false) {
            MessageManager.SendToListeners(new Message(gameObject, MessageID.MiniGameStartTimeCounterAnimation));
        }       
        currentTime++;
        UIScript.miniGameCounter.SetTime(maxTime - currentTime);

        // IsRunning is cleared before Finishgame so later ticks return early and Finishgame runs
        // once; the repeating invoke itself keeps firing.
        if (currentTime >= maxTime) {
            IsRunning = false;
            Finishgame();
            return;
        }
    }

    //RESULTS
	public void SetResults() {
        
        ResultScreenData.Reset();
                
		// The reported XP includes the finish bonus, but completion below is computed from
		// currentXP alone; with currentXP 50 and maxGameXP 100, completion is 0.5.
		ResultScreenData.xp = (currentXP + XP_FinishGame);
		ResultScreenData.gold = currentGold;
        ResultScreenData.gems = currentGems;
        ResultScreenData.name = gameName;
        ResultScreenData.completion = (float)currentXP / (float)maxGameXP;
        ResultScreenData.maxGold = maxGoldCoins;        
        ResultScreenData.maxGems = maxGems;      

		ResultScreenData.score = currentScore;
        ResultScreenData.characterGameType = UIScript.CharacterGameType;

        ResultScreenData.miniGameItem = MiniGameItem;

        ResultScreenData.XPTimedQuestMultiplier = TimedQuestManager.Instance.GetTimedQuestXPBonusMultiplier(MiniGameItem);
        ResultScreenData.goldTimedQuestMultiplier = TimedQuestManager.Instance.GetTimedQuestGoldBonusMultiplier(MiniGameItem);

        // Player.Instance is null-checked only here. The set call runs before the get call, so
        // highScore is read after the current score has been offered.
        if (Player.Instance != null) {
            ResultScreenData.newHighScore = Player.Instance.SetNewMiniGameHighScore(triggerAction, currentScore);        
            ResultScreenData.highScore = Player.Instance.GetMiniGameHighScore(triggerAction);    
        }

	}

    public int GetHighScore() {

        return Player.Instance.GetMiniGameHighScore(triggerAction);    
    }
    
    //Setup the result screen with small delay
	public void InstatiateResults(float delay) {
		// Invoke takes the method name as a string, so renaming InternalInstantiateResults would
		// make it stop being called without any compiler error.
		Invoke("InternalInstantiateResults", delay);
	}
	
	private void InternalInstantiateResults() {
        SetResults();
	}

	//End the game safetly (I.E Timer runs out before it should)
	public virtual void CancellPlaying() {
        IsRunning = false;
	}
	
    //Player has finished game normally
	public virtual void Finishgame() {
        Debug.Log("Finish game not implemented");
	}
}
