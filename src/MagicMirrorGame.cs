/*
 * Runs a timed picture-matching minigame. Six tile buttons each carry one cell of a 3 by 2
 * texture, and the player taps them in the order held in _TargetOrder while a picture frame marks
 * the tile being sought. Start hands off to the level data component, which calls StartMinigame.
 * That plays the FadeFaceSequence intro, after which SetupNextStage, Reset and NextStageSequence
 * build each stage from the current round's stage data. GameButtonOnClick scores taps, and six
 * right taps lead through NextStage to the next round with the remaining time carried over.
 * FixedUpdate drains the timer; at zero, ShowCompletedPuzzle puts the tiles back in place and
 * OnQuit passes the results on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MagicMirrorGame : Singleton<MagicMirrorGame> 
{
	public MiniGameCounters miniGameCountersPrefab;
	public GameObject miniGameCounterParent;
	/// <summary>
	/// Created in Awake under miniGameCounterParent; FixedUpdate pushes time, XP and gold to it on
	/// every step.
	/// </summary>
	private MiniGameCounters miniGameCounters;

	/// <summary>
	/// Seconds left. Reset sets it to startTime only in round 1, so it carries across rounds. Round
	/// bonuses raise it, while wrong taps and FixedUpdate lower it.
	/// </summary>
	private float _TimeRemaining;
	private int _XP;
	private int _Score;
	private int _Gold;
	
	public float startTime = 30.0f;
	
	/// <summary>
	/// Divisor for the completion fraction reported in OnQuit.
	/// </summary>
	private int maxXP = 200;
	
	private int _Round = 1;
	private float transitionTime = 0.2f;

	/// <summary>
	/// Sequence of tile indices the player must find; _CurrentTargetIndex walks through it from 0
	/// up to 6.
	/// </summary>
	private int[] _TargetOrder = new int[]{0,1,2,3,4,5};
	private int[] _GameButtonOrder = new int[]{0,1,2,3,4,5};

	public int _CurrentTargetIndex = 0;
	
	public MagicMirrorGameButton[] _GameButtons = new MagicMirrorGameButton[6];
	public MagicMirrorTargetTile[] _TargetTiles = new MagicMirrorTargetTile[6];
	
	public ScreenBase miniGameScreen;

	private MagicMirrorLevelData dataController;
	/// <summary>
	/// World positions the buttons had when StartMinigame ran. Each stage tweens the buttons onto
	/// these slots, possibly in permuted order.
	/// </summary>
	private Vector3[] ButtonInitPosition = new Vector3[6];
	
	public GameObject PictureFrame;
	public GameObject PictureFrameInner;
	public UITexture GlowMarker;
	public UISprite MirrorFace;
	public UISprite MirrorSwirl;
	
	public GameObject GameElementsHolder;
	public GameObject FrameHolder;
	public GameObject MirrorBlueBackground;
	public GameObject ExitButton;
	
	public AudioClip GameOverSound;
	public AudioClip SuccessSound;
	public AudioClip FailSound;
	public AudioClip BackgroundLoopSound;
	public AudioClip NextStageSound;
	
	private bool canVibrateButton = false;
	private bool playingIntroSequence = false;
	private bool _TimerRunning = false;
	/// <summary>
	/// Seconds since the last accepted tap; FixedUpdate uses it to decide when to vibrate the
	/// sought button as a hint.
	/// </summary>
	private float timeSinceLastValidTap = 0.0f;
	
	private float mShowPuzzleTime = 0.4f;
	/// <summary>
	/// Index of the button being returned by the end sequence. It starts at -1 because
	/// MoveNextTileToDefaultPosition increments before use.
	/// </summary>
	private int mTileIndex = -1;
	/// <summary>
	/// Guards ShowCompletedPuzzle so the end sequence begins only once while FixedUpdate keeps
	/// seeing a low timer.
	/// </summary>
	private bool showingCompletedPuzzle = false;
	
	public UIPanel effectOverlay;
	public SimplePool addXpPool;
	public SimplePool addGoldPool;
	public SimplePool addTimePool;
	
	/// <summary>
	/// Candidate Euler angles, picked at random for the buttons when the stage enables rotation.
	/// </summary>
	public Vector3[] rotations = new Vector3[4];
	
	// 3 x 2 grid in texture atlas
	Rect[] texCoords = new Rect[6]
	{ 
		new Rect(0, 0.5f, (1.0f / 3f), 0.5f),
		new Rect(1.0f / 3f, 0.5f, (1.0f / 3f), 0.5f),
		new Rect((1.0f / 3f) * 2, 0.5f, (1.0f / 3f), 0.5f),
		
		new Rect(0, 0, (1.0f / 3f), 0.5f),
		new Rect((1.0f / 3f), 0, (1.0f / 3f), 0.5f),
		new Rect((1.0f / 3f) * 2, 0, (1.0f / 3f), 0.5f)
	};
	
	/// <summary>
	/// Hides the base singleton accessor so callers get the typed instance, cast from the shared
	/// mInstance field.
	/// </summary>
	public static new MagicMirrorGame Instance
	{
		get { return (MagicMirrorGame)mInstance ;}
		set { mInstance = value; }
	}
	
	void Awake()
	{
		// The counters widget is cloned from the prefab here, so it exists before FixedUpdate
		// starts writing to it.
		miniGameCounters = NGUITools.AddChild(miniGameCounterParent, miniGameCountersPrefab.gameObject).GetComponent<MiniGameCounters>();
		miniGameCounters.EnableGoldCounter(true);
	}

	public float TimeRemaining
	{
		// Fraction of startTime left, clamped to 0..1. With startTime 30, 15 s reads 0.5, and 45 s
		// after bonuses still reads 1.
		get { return Mathf.Clamp01((_TimeRemaining) / startTime); }
	}
	
	public string Round 
	{
		get { return _Round.ToString(); }
	}
	
	public string Score 
	{
		// A negative score is clamped to zero in the field itself before formatting; the setter
		// discards any value.
		get { if(_Score < 0){ _Score = 0;} return string.Empty + _Score; }
		set { }
	}
	
	public string Coins 
	{
		get { if(_Gold < 0){ _Gold = 0;} return string.Empty + _Gold; }
		set { }
	}
	
	public float TransitionTime
	{
		// Each animation step shrinks by 0.02 s per round, with a floor of 0.1 s: round 1 gives
		// 0.18, round 3 gives 0.14, and round 6 onward gives 0.1.
		get { float t = transitionTime - _Round * 0.02f; if (t < 0.1f){ t = 0.1f;} return t;}
	}

	public int CurrentTarget
	{
		// Once all six targets are found the index reaches 6, and this falls back to tile 0.
		get { if(_CurrentTargetIndex < 6) { return _TargetOrder[_CurrentTargetIndex]; } return 0; }
	}
	
	public MagicMirrorStageData CurrentStageData
	{
		get {
			
			if(dataController == null)
			{
				dataController = GetComponent<MagicMirrorLevelData>();
			}
			
			// Rounds are 1-based while stage rows are 0-based; GetStageData clamps the index, so
			// rounds past the last row reuse that row.
			return dataController.GetStageData(_Round-1);
		}
	}

	public void StartMinigame()
	{
		canVibrateButton = false;
		
		for(int i = 0; i < _GameButtons.Length; i++)
		{
			// Scene placements are captured before anything moves the buttons, because later
			// tweens use them as slot positions.
			ButtonInitPosition[i] = _GameButtons[i].transform.position;
		}
		
		NGUITools.SetActive(GameElementsHolder, false);
		NGUITools.SetActive(MirrorBlueBackground, false);
		
		// The frame starts at half size, and FadeFaceSequence scales it to full over 2.5 s.
		FrameHolder.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
		
		// Started by name so Restart and OnShowCompletedPuzzleFinished can stop it with
		// StopCoroutine using the same string.
		StartCoroutine("FadeFaceSequence");
	}

	IEnumerator FadeFaceSequence()
	{
		// Stays set for the whole intro; Restart and ShowCompletedPuzzle check it to replay the
		// intro or quit instead of touching stage state.
		playingIntroSequence = true;
		
		MirrorFace.alpha = 0f;
		MirrorFace.transform.localScale = Vector3.one * 0.8f;
		
		TweenScale.Begin(FrameHolder, 2.5f, Vector3.one);
		
		yield return new WaitForSeconds(1.6f);
		
		TweenAlpha.Begin( MirrorFace.gameObject, 1.6f, 1f);
		TweenScale.Begin( MirrorFace.gameObject, 1f, Vector3.one);
		
		yield return new WaitForSeconds(1.6f);
		
		TweenAlpha.Begin( MirrorSwirl.gameObject, 1f, 0f);
		
		yield return new WaitForSeconds(0.8f);
		
		TweenAlpha.Begin( MirrorFace.gameObject, 0.4f, 0f);
		
		yield return new WaitForSeconds(0.4f);
		
		NGUITools.SetActive(MirrorBlueBackground, true);
		// Alpha is snapped to zero at once.
		TweenAlpha.Begin(MirrorBlueBackground, 0f, 0f);
		
		// The short wait lets the zero alpha apply before the 0.7 s fade-in begins.
		yield return new WaitForSeconds(0.015f);
		
		TweenAlpha.Begin(MirrorBlueBackground, 0.7f, 1f);
		
		yield return new WaitForSeconds(1f);
		
		playingIntroSequence = false;		
		
		// Tiles receive their texture cells only after the intro, and then the first stage is
		// built.
		CreateTileTextures();
		SetupNextStage();	
	}

	void SetupNextStage()
	{
		NGUITools.SetActive(GameElementsHolder, true);
		
		// Reset must run before NextStageSequence, because it fixes the target order and flips
		// that the deal and the first tap rely on.
		Reset();
		
		StartCoroutine(NextStageSequence());
	}
	
	IEnumerator NextStageSequence()
	{
		// The frame stays hidden until the buttons finish moving, then grows in over the first
		// target tile.
		PictureFrame.transform.localScale = Vector3.zero;
		
		int[] tempOrderArray = new int[]{0,1,2,3,4,5};
		// With ButtonOrder set, the slot list is shuffled, so button i lands in slot
		// tempOrderArray[i] instead of its own.
		if(CurrentStageData.ButtonOrder)
		{
			Shuffle(tempOrderArray);
		}
		for(int i = 0; i < _GameButtons.Length; i++)
		{
			_GameButtons[i].Reset();
			// Each button first appears over its home tile at the full 440 size, showing the whole
			// picture before it is dealt out.
			_GameButtons[i].transform.position = _TargetTiles[i].transform.position;
			_GameButtons[i].transform.localScale = Vector3.one;
			_GameButtons[i].Width = 440;
			_GameButtons[i].Height = 440;
			_GameButtons[i].transform.localRotation = Quaternion.identity;
		}
		
		// A pause of two transition steps lets the assembled picture be seen.
		yield return new WaitForSeconds(TransitionTime * 2);
		
		for(int i = 0; i < _GameButtons.Length; i++)
		{
			int tPosIndex = tempOrderArray[i];
			
			TweenPosition.Begin(_GameButtons[i].gameObject, TransitionTime, ButtonInitPosition[tPosIndex], true);
			_GameButtons[i].TweenToInitWidthAndHeight(TransitionTime);
			
			if(CurrentStageData.ButtonRotation)
			{
				int tRotationIndex = Random.Range(0, rotations.Length);
				TweenRotation.Begin(_GameButtons[i].gameObject, TransitionTime, Quaternion.Euler(rotations[tRotationIndex]));
			}
			
			// Each button starts moving one step after the previous one, so the deal takes six
			// steps.
			yield return new WaitForSeconds(TransitionTime);
		}
		
		PictureFrame.transform.localPosition = _TargetTiles[CurrentTarget].transform.localPosition;
		_TargetTiles[CurrentTarget].Cleared = true;
		TweenScale.Begin(PictureFrame.gameObject, TransitionTime, Vector3.one);
		
		// From round 2 the timer starts here; in round 1 it starts on the first tap, through
		// GameButtonOnClick.
		if(_Round > 1)
		{
			SetTimerRunning();
		}
		
		// Hint vibration is enabled only once the layout is finished.
		canVibrateButton = true;
	}
	
	private void SetTimerRunning()
	{
		// The flag makes repeated calls harmless, so listeners get one message per change of
		// state.
		if(!_TimerRunning)
		{
			_TimerRunning = true;
			
			Message tMessage = new Message(gameObject, MessageID.MiniGameStartTimeCounterAnimation);
			MessageManager.SendToListeners(tMessage);
		}
	}
	
	private void StopTimerRunning()
	{
		if(_TimerRunning)
		{
			_TimerRunning = false;
			
			Message tMessage = new Message(gameObject, MessageID.MiniGameStopTimeCounterAnimation);
			MessageManager.SendToListeners(tMessage);
		}
	}

	void Start()
	{
		GetComponent<UIWidget>().SetAnchor(ScreenManager.Instance.gameObject);
		// The level data's StartMiniGame calls back into StartMinigame, so the intro begins from
		// here.
		GetComponent<MagicMirrorLevelData>().StartMiniGame(GameModule.Instance.MiniGameDifficulty);
	}
	
	public void Restart()
	{
		// During the intro, the coroutine is stopped and the intro replayed from the start.
		if(playingIntroSequence)
		{
			StopCoroutine("FadeFaceSequence");
			StartMinigame();
		}
		else
		{
			// Otherwise all totals return to zero and round 1 is built again; Reset then restores
			// the full startTime because _Round is 1.
			_Round = 1;
			_Score = 0;
			_Gold = 0;
			_XP = 0;
			
			PictureFrame.transform.localScale = Vector3.one;

			SetupNextStage();
		}
		
		NGUITools.SetActive(ExitButton, true);
		// Clears the end-sequence guard so a later timeout can run it again.
		showingCompletedPuzzle = false;
	}
	
	private void Reset()
	{
		canVibrateButton = false;
		
		for(int i = 0; i < _GameButtons.Length; i++)
		{
			_GameButtons[i].Reset();
			// Buttons may have been scaled to zero by the disappearing option; this reactivates
			// them, and NextStageSequence restores their scale.
			NGUITools.SetActive(_GameButtons[i].gameObject, true);
		}
		
		PictureFrame.transform.localRotation = Quaternion.identity;
		
		// dont reset the timer on the 2nd and beyond goes because it carrys time over after 
		// we do not want to reset it in those cases
		if(_Round == 1) { _TimeRemaining = startTime; }
		timeSinceLastValidTap = 0;
		_CurrentTargetIndex = 0;
		ResetTargetTiles();
		// Button i gets texture cell i. The current round's data then decides the order tiles are
		// asked for and each button's flip.
		SortButtonOrder();
		SetTargetOrder(CurrentStageData.TargetOrder);
		SetButtonFlip(CurrentStageData.ButtonFlip);
	}

	void FixedUpdate()
	{        
        miniGameCounters.SetTime(_TimeRemaining);
        miniGameCounters.SetXP(_XP);
        miniGameCounters.SetGold(_Gold);

		if(canVibrateButton)
		{
			timeSinceLastValidTap = timeSinceLastValidTap +  Time.fixedDeltaTime;
			if(timeSinceLastValidTap >= 3)
			{
				// Resetting to 1 rather than 0 means that after the first hint at 3 s the button
				// vibrates again every 2 s, until a valid tap zeroes the counter.
				timeSinceLastValidTap = 1.0f;
				_GameButtons[CurrentTarget].Vibrate();
			}
		}
		
		if(_TimerRunning)
		{
			_TimeRemaining -= Time.fixedDeltaTime;

			// Shake amplitude of the inner frame: none above 4 s left, 1 unit below 4 s, and 3
			// units below 2 s.
			float w = 0;
			if(_TimeRemaining < 4.0f)
			{
				w = 1;
			}
			if(_TimeRemaining < 2.0f)
			{
				w = 3;
			}

			PictureFrameInner.transform.localPosition = new Vector3(Random.Range(-w, w), Random.Range(-w, w), 0);

			// A threshold slightly above zero ends the game within a step of running out; the
			// guard in ShowCompletedPuzzle absorbs repeat calls.
			if(_TimeRemaining <= 0.08f)
			{
				ShowCompletedPuzzle();
			}
		}
	}
	
	public void ShowCompletedPuzzle()
	{
		// Hints stop even when the end sequence is already running.
		canVibrateButton = false;
		if(showingCompletedPuzzle == true) { return; }
		
		if(playingIntroSequence)
		{
			// During the intro there is nothing to reveal, so the game quits at once.
			OnQuit();
		}
		else
		{
			// StopCounter
			StopTimerRunning();
			
			// flash up whats missing in the picture then quit and record the data
			PictureFrame.transform.localScale = Vector3.zero;
			// MoveNextTileToDefaultPosition increments before reading, so the walk begins at
			// button 0.
			mTileIndex = -1;
			
			NGUITools.PlaySound(GameOverSound);
			MoveNextTileToDefaultPosition();
			showingCompletedPuzzle = true;
		}
	}
	
	/// <summary>
	/// Walks buttons 0 to 5 in turn, tweening each back onto its home tile at full size with no
	/// rotation. The next step is chained on the rotation tween's onFinished, so the moves run one
	/// after another. Buttons already scaled to zero are skipped by direct recursion. After the
	/// last index, OnShowCompletedPuzzleFinished runs, either from the last tween or directly.
	/// </summary>
	void MoveNextTileToDefaultPosition()
	{
		mTileIndex++;
		if(_GameButtons[mTileIndex].transform.localScale != Vector3.zero)
		{
			TweenPosition.Begin(_GameButtons[mTileIndex].gameObject, mShowPuzzleTime, _TargetTiles[mTileIndex].transform.position, true) ;
			_GameButtons[mTileIndex].TweenToWidthAndHeight(mShowPuzzleTime, 440);
			TweenRotation tRotation = TweenRotation.Begin(_GameButtons[mTileIndex].gameObject, mShowPuzzleTime, Quaternion.identity);

			if(mTileIndex < _GameButtons.Length-1)
			{
				EventDelegate.Add(tRotation.onFinished, new EventDelegate.Callback(MoveNextTileToDefaultPosition));
			}
			else
			{
				// Added as one-shot, so NGUI removes this callback after it fires once.
				EventDelegate.Add(tRotation.onFinished, new EventDelegate.Callback(OnShowCompletedPuzzleFinished), true) ;
			}
		}
		else if(mTileIndex < _GameButtons.Length -1)
		{
			//pass this empty one and fill the next
			MoveNextTileToDefaultPosition();
		}
		else
		{
			OnShowCompletedPuzzleFinished();
		}
	}
	
	void OnShowCompletedPuzzleFinished()
	{
		// Also stops the intro, in case it is still running.
		StopCoroutine("FadeFaceSequence");
		
		timeSinceLastValidTap = 0;
		StopTimerRunning();
		showingCompletedPuzzle = false;
		// A two-second pause shows the finished picture before the results.
		Invoke("OnQuit", 2);
	}

	public void GameButtonOnClick(MagicMirrorGameButton gameButton)
	{
		// From round 2, taps are ignored while the timer is stopped, as during a stage deal; in
		// round 1 a tap starts the timer.
		if(!_TimerRunning && _Round > 1) { return; }
		
		SetTimerRunning();
		
		// Time may already be used up while the end sequence plays.
		if(_TimeRemaining <= 0) { return; }
		
		timeSinceLastValidTap = 0;
		
		// Compares the tapped button's Sprite with the tile index currently sought.
		if(gameButton.Sprite != CurrentTarget)
		{
			// wrong answer
			_TimeRemaining -= CurrentStageData.TimeDeductedForWrongAnswer;
			// Clamped to 0..startTime. For example, 3 s left with a 5 s penalty leaves 0, which
			// ends the game on the next FixedUpdate.
			_TimeRemaining = Mathf.Clamp(_TimeRemaining, 0, startTime);
			gameButton.PlayFailure();
			NGUITools.PlaySound(FailSound);
		}
		else
		{
			// right answer
			_CurrentTargetIndex += 1;

			// The index advances first, so this marks the next tile to be sought, which the frame
			// is sent to below. After the sixth tap, CurrentTarget falls back to 0.
			_TargetTiles[CurrentTarget].Cleared = true;
			// Integer division: a RoundXP of 100 gives 16 per tap, or 96 for the round.
			int xp = CurrentStageData.RoundXP / 6;

			// The first five right taps show XP; the sixth shows the gold reward instead, though
			// XP is still added.
			if(_CurrentTargetIndex < 6)
			{
				PlayXPEffect(gameButton.gameObject, xp);
			}
			else
			{
				PlayGoldEffect(gameButton.gameObject, CurrentStageData.NumCoinsReward);
			}
		
			_XP += xp;
			
			NGUITools.PlaySound(SuccessSound);

			// tile feedback
			TweenPosition.Begin(PictureFrame, TransitionTime, _TargetTiles[CurrentTarget].transform.localPosition);
			_TargetTiles[CurrentTarget].Cleared = true;
			
			
			if(CurrentStageData.ButtonsDisappearingWithProgress)
			{
				gameButton.StopVibrating();
				TweenScale.Begin(gameButton.gameObject, TransitionTime, Vector3.zero);
			}
			else
			{
				gameButton.PlaySuccess();
			}
			
			if(CurrentStageData.ButtonRotation)
			{
				for(int i = 0; i < _GameButtons.Length; i++)
				{
					int r = Random.Range(0,rotations.Length);
					
					_GameButtons[i].BaseRotation = rotations[r];
					TweenRotation.Begin(_GameButtons[i].gameObject, TransitionTime, Quaternion.Euler(rotations[r]));
				}
			}
			
			// Reshuffles the slots of all six buttons, including any already scaled to zero.
			if(CurrentStageData.RearrangeButtonsWithProgress)
			{
				int[] tempArray = new int[]{0,1,2,3,4,5};
				Shuffle(tempArray);
				for(int i = 0; i < _GameButtons.Length; i++)
				{
					int tPosIndex = tempArray[i];
					
					TweenPosition.Begin(_GameButtons[i].gameObject, TransitionTime, ButtonInitPosition[tPosIndex], true);
				}
			}
		}
		
		// The round ends at six finds: bonus time and coins are added, the timer stops, and
		// NextStage builds the next round.
		if(_CurrentTargetIndex == 6)
		{
			
			_TimeRemaining += CurrentStageData.RoundCompleteTimeBonus;
			PlayTimeEffect(CurrentStageData.RoundCompleteTimeBonus);
			_Gold += CurrentStageData.NumCoinsReward;
			
			// won't need this anymore
			StopTimerRunning();
			
			NextStage();
		}
	}
	
	void PlayXPEffect(GameObject go, int xp)
	{
		GameObject obj = addXpPool.CreateObject(effectOverlay.gameObject, new Vector3(), new Quaternion());
		obj.transform.position = go.transform.position;
		MovingFadedLabel text = obj.GetComponent<MovingFadedLabel>();
		text.SetLabel("+" + xp.ToString());
		text.Animate();
	}

	void PlayGoldEffect(GameObject go, int gold)
	{
		GameObject obj = addGoldPool.CreateObject(effectOverlay.gameObject, new Vector3(), new Quaternion());
		obj.transform.position = go.transform.position;
		MovingFadedLabel text = obj.GetComponent<MovingFadedLabel>();
		text.SetLabel("+" + gold.ToString());
		text.Animate();
	}

	void PlayTimeEffect(float time)
	{
		GameObject obj = addTimePool.CreateObject(effectOverlay.gameObject, new Vector3(), new Quaternion());
		obj.transform.position = Vector3.zero;
		MovingFadedLabel text = obj.GetComponent<MovingFadedLabel>();
		text.SetLabel("+" + Mathf.RoundToInt(time).ToString());
		text.Animate();
	}
	
	public void NextStage()
	{
		canVibrateButton = false;
		
		NGUITools.PlaySound(NextStageSound);

		PictureFrame.transform.localScale = Vector3.one;
		
		_Score += 50;
		// Each round scores 50 plus remaining seconds times the round squared, rounded. Finishing
		// round 2 with 10.4 s left adds 50 + round(41.6) = 92.
		_Score += Mathf.RoundToInt(_TimeRemaining * _Round * _Round);

		// Incremented before SetupNextStage, so Reset and the deal read the next row and Reset
		// keeps the carried-over time.
		_Round++;
		
		SetupNextStage();
	}
	
	void ResetTargetTiles()
	{
		for(int i = 0; i < 6; i++)
		{
			_TargetTiles[i].Cleared = false;
		}
	}
	
	void SortButtonOrder()
	{
		for(int i = 0; i < 6; i++)
		{
			// Button i gets cell i, so its home tile is target tile i.
			_GameButtons[i].SetButton(i, GameModule.Instance.MinigameTexture, texCoords[i]);
		}
	}
	
	void SetTargetOrder(bool random)
	{
		if(random) {RandomiseTargetOrder();}
		else {SortTargetOrder();}
	}
	
	void SortTargetOrder()
	{
		for(int i = 0; i < 6; i++)
		{
			_TargetOrder[i] = i;
		}
	}
	
	void RandomiseTargetOrder()
	{
		Shuffle(_TargetOrder);
	}
	
	/// <summary>
	/// With random set, button i shows cell _GameButtonOrder[i]; otherwise it matches
	/// SortButtonOrder. The array is shuffled either way.
	/// </summary>
	void SetButtonOrder(bool random)
	{
		Shuffle(_GameButtonOrder);

		for(int i = 0; i < 6; i++)
		{
			if(random == true) 
			{
				int r = _GameButtonOrder[i] ;
				_GameButtons[i].SetButton(r, GameModule.Instance.MinigameTexture, texCoords[r]);
			}
			else
			{
				_GameButtons[i].SetButton(i, GameModule.Instance.MinigameTexture, texCoords[i]);
			}
		}
	}
	
	void SetButtonFlip(bool random)
	{
		for(int i = 0; i < 6; i++)
		{
			UITexture texture = _GameButtons[i].GetComponent<UITexture>();
			if(random == true) 
			{
				// Integer Range excludes 4, so one of the first four Flip values is picked.
				texture.flip = (UIBasicSprite.Flip)UnityEngine.Random.Range(0,4);
			}
			else
			{
				texture.flip = UIBasicSprite.Flip.Nothing;
			}
		}
	}
	
	void Shuffle(int[] deck)
	{
		// Swaps each position with an index drawn from the whole array, reordering the caller's
		// array in place.
		for (int i = 0; i < deck.Length; i++)
		{
			int temp = deck[i];
			int randomIndex = Random.Range(0, deck.Length);
			deck[i] = deck[randomIndex];
			deck[randomIndex] = temp;
		}
	}
	
	public void CreateTileTextures()
	{
		for(int i = 0; i < 6; i++)
		{
			// Tile i shows cell i of the 3 by 2 grid: cells 0 to 2 are the upper half from left to
			// right, and 3 to 5 are the lower half.
			_TargetTiles[i].SetTexture(GameModule.Instance.MinigameTexture, texCoords[i]);
		}
	}
	
	public void OnCloseMiniGamePressed()
	{
		OnQuit();
	}
	
	public void OnQuit()
	{		
		// Sends the metrics event, fills the static result-screen data, then deactivates this
		// object and returns control to the game module.
		Dictionary<string, string> data = new Dictionary<string, string>();
		data.Add("Gold", _Gold.ToString());
		data.Add("Round", _Round.ToString());
		data.Add("Score", _Score.ToString());
		data.Add("XP", _XP.ToString());

		MetricsManager.Instance.TrackEvent(MetricsManager.TrackingEvent.MiniGameResult, data, true);
		
		ResultScreenData.Reset();
		ResultScreenData.gold = _Gold;
		ResultScreenData.xp = _XP;
		ResultScreenData.score = _Score;
		// The new score is offered first, so the high score read on the next line is read after
		// this score was considered.
		ResultScreenData.newHighScore = Player.Instance.SetNewMiniGameHighScore(Actions.EnterMiniGame_MagicMirrorMixUp, _Score);
		ResultScreenData.highScore = Player.Instance.GetMiniGameHighScore(Actions.EnterMiniGame_MagicMirrorMixUp);
		ResultScreenData.name ="MagicMirrorMixUp";
		// For example, 150 XP gives 150 / 200 = 0.75; results of 200 XP or more give 1.
		ResultScreenData.completion = Mathf.Clamp01((float)_XP / (float)maxXP);
		ResultScreenData.miniGameItem = GameModule.Instance.CurrentCharacter.LastItemUsed.baseItem;
		ResultScreenData.XPTimedQuestMultiplier = TimedQuestManager.Instance.GetTimedQuestXPBonusMultiplier(ResultScreenData.miniGameItem);
		ResultScreenData.goldTimedQuestMultiplier = TimedQuestManager.Instance.GetTimedQuestGoldBonusMultiplier(ResultScreenData.miniGameItem);
		
		NGUITools.SetActive(gameObject, false);
		GameModule.Instance.QuitMiniGame();
	}
}
