/*
 * Runs the guitar minigame's UI. Swipes move the arm between three positions, and each position
 * picks one of three stem sources (bass, mid, treble) that play together: the picked one fades up
 * and the others fade down. Each arm change is graded against the bar position, which is the
 * fraction of the current bar read from the playing source's sample position. The grade sets the
 * XP multiplier, and repeated perfects narrow the perfect window. Update drives the hand blend,
 * the volumes, the bar slider and timed XP awards. When HasPlayedTutorial is false, a two-panel
 * tutorial advances as the player makes changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class CharacterGameUI_PussGuitar : BaseCharacterGameUI
{
	AnimateUI_InOut uiAnim;
	CharacterGame_PussGuitar game;

	/// <summary>
	/// Its int value (0 to 2) is used both as the index into musicSources and as the hand blend
	/// value, so LOW, MID and TOP must map to 0, 1 and 2.
	/// </summary>
	public GuitarArmCollider.ArmPosition currentArmPostion;

	[Header("Hand Movement")]
	public bool overrideHandAnimation = false;
	public float currentHandValue = 1;
	public float newHandValue;
	public float handMoveSpeed = 10;
	string guitarHandParam = "GuitarHand";

	[Header("Audio")]
	public UnityEngine.AudioSource selectedAudioSource;
	public UnityEngine.AudioSource fretAudioSource;
	/// <summary>
	/// Starts at 1, matching the mid source that PlayAllMusicSources raises to full volume.
	/// </summary>
	public int currentMusicAudioSource = 1;
	public List<UnityEngine.AudioSource> musicSources= new List<AudioSource>();
	public List<UnityEngine.AudioClip> fretSFX = new List<AudioClip>();

	public UISprite audioTrackSlider;

	[Header("Tutorial")]
	public GameObject tutorialHandContainer;
	public GameObject ExtraPanel1;
	public GameObject ExtraPanel2;
	GameObject tutHandObject;
	public float timeToShowHand;
	public float currentTutorialTime;

	Animator animator;
	GuitarTrackSet currentTrackSet;
	public List<GuitarTrackSet> trackSets;
	private bool _syncGuitar = true; // use for turning off when winning

	bool _canAutoDisplayHand;

	/// <summary>
	/// Swipes within 0.4 seconds of the last accepted swipe are ignored.
	/// </summary>
	float minPeriodBetweenSwipes = 0.4f;
	float nextSwipeTime;

	/// <summary>
	/// A swipe whose top speed is above this moves the arm two positions instead of one.
	/// </summary>
	public float DragSpeedDoubleStrideThreshold = 1000;
	public UILabel trackChangeFeedbackLabel;
	public TweenAlpha trackChangeFeedbackAlphaTween;
	public TweenScale trackChangeFeedbackScaleTween;

	/// <summary>
	/// Fractions of a bar between XP awards, indexed by whole bars since the last change: 1/6, 1/3,
	/// 2/3, then 1, so awards come fastest right after a change.
	/// </summary>
	float[] noteSpawnPeriodLookup = new float[] { 1 / (3 * 2.0f), 1 / (3 * 1.0f), 1 / (3 * 1.0f * 0.5f), 1f };
	/// <summary>
	/// Starts at -1 so the first UpdateAwardXP always sends the emission rate message, since the
	/// bar count is never negative.
	/// </summary>
	int lastBarsSinceLastTrackChange = -1;

	public GameObject currentPosTab;
	private float lastChangeTime;

	public ChangeTrackScore lastChangeTrackScore;
	private float trackLength;
	/// <summary>
	/// Counts consecutive Perfect changes; any Good or Bad change resets it to 0.
	/// </summary>
	private int perfectCounter;

	/*
	 * Time Thresholds for Perfect Changes.
	 * 
	 * The Track Changes resets to lower threshold if a player fails a goof change
	 * 
	 */
	public float PerfectTrackChangeThreshold1 = 0.08f;
	public float PerfectTrackChangeThreshold2 = 0.06f;
	public float PerfectTrackChangeThreshold3 = 0.04f;

	public TweenColor perfectTweenColour;
	public TweenColor goodTweenColour;
	public TweenColor badTweenColour;

	bool playing = false;
	int xpAwarded = 1;
	private float lastBarPos = 0;
	private int barsPlayed;
	private float nextAwardXPTime;
	private float musicPlayTime;
	public UISprite perfectRadialFill;
	public UISprite goodRadialFill;
	public float GoodTrackChangeThreshold = 0.15f;
	/// <summary>
	/// Blend state behind PerfectTrackChangeThreshold: start value, target value and the time the
	/// blend ends.
	/// </summary>
	private float lerpFrom = 0;
	private float lerpTo = 0;
	private float lerpToTime = 0;

	[Range(0, 1)]
	public float trackPosShift = 0.1f;
	private bool _setToHideTut1;
	private bool _isDisplayingSecondPanel;
	private bool _setToHideTut2;

	void Awake()
	{
		// Swipes arrive as messages to OnSwipe; OnDestroy removes the listener.
		MessageManager.RegisterListener(new Listener(MessageID.OnSwipe, this.gameObject, "OnSwipe"));

		// Reads the stored track (default 2), but GetNextUnlockedTrack steps past it first, so
		// play starts on the next unlocked track after the stored one. That track is then saved.
		GuitarTrackType startTrack = (GuitarTrackType) PlayerPrefs.GetInt("LastMusicTrack", 2);
		startTrack = GetNextUnlockedTrack(startTrack);

		SetTrackSet(startTrack);
		PlayerPrefs.SetInt("LastMusicTrack", (int)startTrack);

		// Starts the blended perfect window at the widest threshold.
		PerfectTrackChangeThreshold = PerfectTrackChangeThreshold1;
	}

	void SetTrackSet(GuitarTrackType trackSetType)
	{
		// Saves the phase within the bar before the clips are swapped. On the first call from
		// Awake, currentTrackSet is still null, so the phase is 0.
		float originalPos = GetBarPosition();
		// Find returns null when no set has this type, so trackSets needs an entry for every type
		// that can be unlocked.
		currentTrackSet = trackSets.Find(t => t.trackType == trackSetType);
		musicSources[0].clip = currentTrackSet.bass;
		musicSources[1].clip = currentTrackSet.mid;
		musicSources[2].clip = currentTrackSet.treble;

		// Puts all three sources into the first bar of the new clips at the saved phase; if the
		// music is running, they are started again.
		SetBarPosition(originalPos);
		if(playing){
			foreach (AudioSource audioSource in musicSources)
			{
				audioSource.Play();
			}
		}
	}

	/// <summary>
	/// Coroutine that sets up the run: counters, time limit and animation. It then starts all
	/// stems, waits for a valid clip length and opens play by setting IsRunning.
	/// </summary>
	IEnumerator Start()
	{
		yield return ShowTutorial();
		Message m2 = new Message(this.gameObject, MessageID.AnimEvent, Character.AnimEvent.PUSSGUITAR_START.ToString());
		MessageManager.SendToListeners(m2);
		uiAnim = GetComponent<AnimateUI_InOut>();
		uiAnim.DisableAll();
		base.Start();

		game = gameController as CharacterGame_PussGuitar;
		gameController.UI = this.gameObject;

		trackLength = musicSources[0].clip.length;
		// Provisional limit, 30 when the length is not yet positive. The cast truncates only
		// trackLength, so 95.6 s with a multiplier of 2 gives 190.
		gameController.maxTime = trackLength <= 0 ?  30 : (int) trackLength * currentTrackSet.gameTimeMultiplier;

		yield return StartCoroutine(ShowTutorial());
		yield return new WaitForSeconds(0.5f);
		uiAnim.SaveData();
		uiAnim.EnableAll();
		uiAnim.InAll();
		ToggleGuitarShadows(true);

		InstantiateCounters();
		miniGameCounter.EnableGoldCounter(false);
		miniGameCounter.EnableTimeCounter(true);
		miniGameCounter.SetTime(gameController.maxTime);

		animator = GameModule.Instance.CurrentCharacter.GetComponent<Animator>();

		yield return new WaitForSeconds(1);
		// Gives layer 2 full weight. AnimateHand writes the blend parameter only after
		// overrideHandAnimation is set below, which is after animator has been assigned.
		animator.SetLayerWeight(2, 1);
		overrideHandAnimation = true;

		PlayAllMusicSources();

		trackLength = musicSources[0].clip.length;
		// Waits frame by frame until the clip reports a positive length, then replaces the
		// provisional limit; for example, 120 s times 1.5 gives 180.
		while(trackLength <= 0)
		{
			yield return new WaitForEndOfFrame();
			trackLength = musicSources[0].clip.length;
		}

		gameController.maxTime = Mathf.FloorToInt(trackLength * currentTrackSet.gameTimeMultiplier);

		SetupNotesParticles();

		SetupTutorialHand();

		lastChangeTrackScore = ChangeTrackScore.Bad;
		gameController.IsRunning = true;

		// Returning players get the idle hand timer. New players see the hand and the first panel
		// at once, and the panels then advance as they play.
		if (HasPlayedTutorial())
		{
			_canAutoDisplayHand = true;
		}
		else
		{
			ShowTutorialHand();
			ToggleExtraPanel1TutPanel(true);
		}
	}

	void OnSwipe(Message message)
	{
		if (Time.time < nextSwipeTime)
		{
			return;
		}
		if (!gameController.IsRunning)
		{
			return;
		}

		// The cooldown starts only for swipes that are accepted while the game runs.
		nextSwipeTime = Time.time + minPeriodBetweenSwipes;

		SwipeDetector swipeDetector = message.Source.GetComponent<SwipeDetector>();

		int numSteps = (swipeDetector.TopSpeed > DragSpeedDoubleStrideThreshold) ? 2 : 1;

		GuitarArmCollider.ArmPosition oldArmPosition = currentArmPostion;
		int newArmPos = (int)currentArmPostion;

		bool overrideTrackChange = true;

		if (Mathf.Abs(swipeDetector.deltaPos.x) > Mathf.Abs(swipeDetector.deltaPos.y) || overrideTrackChange)
		{
			if (swipeDetector.deltaPos.x > 0)
			{
				newArmPos += numSteps;
			}
			else
			{
				newArmPos -= numSteps;
			}

			bool clampArmPos = true;
			if (clampArmPos)
			{
				// Example: from MID (1), a fast right swipe gives 3, which is clamped to 2 (TOP);
				// a slow left swipe gives 0 (LOW).
				newArmPos = Mathf.Clamp(newArmPos, 0, 2);
			}
			else
			{
				newArmPos += 3;
				newArmPos = newArmPos % 3;
			}

			// Only a real change is graded. The grade is set first, so UpdateArmPosition plays a
			// fret sound exactly when this change was Bad.
			if ((int) oldArmPosition != newArmPos)
			{
				lastChangeTime = Time.time;
				SetTrackChangeFeedback();

				UpdateArmPosition((GuitarArmCollider.ArmPosition)newArmPos, lastChangeTrackScore == ChangeTrackScore.Bad);


			}
		}
		else
		{
			GuitarTrackType oldTrackSetType = currentTrackSet.trackType;

			GuitarTrackType newTrackSetType = oldTrackSetType;

			if (swipeDetector.deltaPos.y > 50)
			{
				newTrackSetType = GetNextUnlockedTrack(currentTrackSet.trackType);
			}
			else if (swipeDetector.deltaPos.y < -50)
			{
				newTrackSetType = GetPrevUnlockedTrack(currentTrackSet.trackType);
			}

			if(newTrackSetType != currentTrackSet.trackType){
				SetTrackSet(newTrackSetType);
				lastChangeTime = Time.time;
				SetTrackChangeFeedback();
			}
		}

	}

	float TimeSinceLastTrackChange { get { return Time.time - lastChangeTime; } }

	/// <summary>
	/// Elapsed seconds divided by the bar length. Example: 5 s on a 120 s track of 60 bars (2 s
	/// each) gives 2. Before any change, lastChangeTime is 0, so it counts from startup.
	/// </summary>
	int BarsSinceLastTrackChange { get { return Mathf.FloorToInt(TimeSinceLastTrackChange * currentTrackSet.NumBars / trackLength); } }

	public float NoteSpawnPeriod
	{
		get
		{
			// The bar count is clamped to the lookup, so 0 bars gives a sixth of a bar and 3 or
			// more bars give a whole bar.
			return BarPeriod * noteSpawnPeriodLookup[Mathf.Clamp(BarsSinceLastTrackChange, 0, noteSpawnPeriodLookup.Length - 1)];
		}
	}

	private float BarPeriod { get { return trackLength / currentTrackSet.NumBars; } }

	void SetTrackChangeFeedback()
	{
		lastChangeTrackScore = GetChangeTrackScore ();

		if (lastChangeTrackScore == ChangeTrackScore.Perfect)
		{
			perfectCounter++;
		}
		else
		{
			perfectCounter = 0;
		}

		// The window tightens with the streak: no perfects uses threshold 1, one uses threshold 2,
		// two or more use threshold 3. Each assignment blends over 0.1 s.
		if (perfectCounter == 0)
		{
			PerfectTrackChangeThreshold = PerfectTrackChangeThreshold1;
		}
		else if (perfectCounter == 1)
		{
			PerfectTrackChangeThreshold = PerfectTrackChangeThreshold2;
		}
		else if (perfectCounter >= 2)
		{
			PerfectTrackChangeThreshold = PerfectTrackChangeThreshold3;
		}

		// perfectCounter is already updated here, so the first Perfect label shows x3.
		switch (lastChangeTrackScore)
		{
			case ChangeTrackScore.Perfect:
				perfectTweenColour.ResetToBeginning();
				perfectTweenColour.PlayForward();
				trackChangeFeedbackLabel.text = Localization.Get("CHARACTER_GAME_PUSSGUITAR_PERFECT") + "\nx" + GetScoreMultiplier ();
				break;
			case ChangeTrackScore.Good:
				goodTweenColour.ResetToBeginning();
				goodTweenColour.PlayForward();
				trackChangeFeedbackLabel.text = Localization.Get("CHARACTER_GAME_PUSSGUITAR_GOOD") + "\nx" + GetScoreMultiplier ();
				break;
			default:
				badTweenColour.ResetToBeginning();
				badTweenColour.PlayForward();
				trackChangeFeedbackLabel.text = Localization.Get("CHARACTER_GAME_PUSSGUITAR_BAD") + "\n";
				break;
		}
	
		trackChangeFeedbackScaleTween.ResetToBeginning();
		trackChangeFeedbackScaleTween.PlayForward();
		trackChangeFeedbackAlphaTween.ResetToBeginning();
		trackChangeFeedbackAlphaTween.PlayForward();

		// A Good or Perfect change while the second panel is showing starts hiding that panel.
		if (lastChangeTrackScore == ChangeTrackScore.Good ||
		    lastChangeTrackScore == ChangeTrackScore.Perfect)
		{
			if (_isDisplayingSecondPanel)
			{
				HideExtraTutorial2();
			}
		}
	}

	/// <summary>
	/// Good gives 2. Perfect grows with the streak: 1 gives 3, 2 gives 4, 3 gives 6, 4 gives 8, and
	/// 5 or more give 10. Bad gives 1.
	/// </summary>
	int GetScoreMultiplier ()
	{
		if (lastChangeTrackScore == ChangeTrackScore.Good)
		{
			return 2;
		}
		if (lastChangeTrackScore == ChangeTrackScore.Perfect)
		{
			if (perfectCounter <= 1)
			{
				return 3;
			}
			if (perfectCounter == 2)
			{
				return 4;
			}
			if (perfectCounter == 3)
			{
				return 6;
			}
			if (perfectCounter == 4)
			{
				return 8;
			}
			return 10;
		}
		return 1;
	}




	/// <summary>
	/// One full turn per bar, so a bar position of 0.25 gives -90 degrees.
	/// </summary>
	void SetTabRotation(Transform transform, float pos)
	{
		transform.SetLocalRotZ(pos * -360);
	}

	void OnDestroy()
	{
		MessageManager.UnregisterListeners(this.gameObject);
	}

	void ToggleGuitarShadows(bool toggle)
	{
		// Needs an object named o_guitar with a SkinnedMeshRenderer in the scene.
		GameObject guitarObject = GameObject.Find("o_guitar");
		guitarObject.GetComponent<SkinnedMeshRenderer>().castShadows = toggle;
	}

	void SetupNotesParticles()
	{
		MessageManager.SendToListeners(new Message(this.gameObject, MessageID.OnPlayPussGuitarParitcles));
	}

	/// <summary>
	/// Finds the hand and its end points P1 and P2 under the character's tutorial container, and
	/// moves the hand back and forth between them, 0.7 s each way. Its visibility is set separately
	/// through FadeTo.
	/// </summary>
	void SetupTutorialHand()
	{
		tutorialHandContainer = GameModule.Instance.CurrentCharacter.GetComponent<Puss>().GuitarTutorialHand;
		tutHandObject = tutorialHandContainer.transform.FindChild("Hand").gameObject;
		Transform pos1 = tutorialHandContainer.transform.FindChild("P1");
		Transform pos2 = tutorialHandContainer.transform.FindChild("P2");

		tutHandObject.transform.position = pos1.position;
		Vector3[] drumHitPath = new Vector3[2] { pos1.position, pos2.position};
		iTween.MoveTo(tutHandObject, iTween.Hash("path", drumHitPath, "time", 0.7f, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.linear, "movetopath", true));
	}

	/// <summary>
	/// Repeated positions are ignored, so audio switching, feedback and tutorial steps run only on
	/// an actual move.
	/// </summary>
	public void UpdateArmPosition(GuitarArmCollider.ArmPosition newArmPosition, bool playRandomFret)
	{
		if (newArmPosition != currentArmPostion)
		{
			currentArmPostion = newArmPosition;

			OnArmPositionUpdate(playRandomFret);
		}
	}

	public void OnArmPositionUpdate(bool playRandomFret)
	{
		switch (currentArmPostion)
		{
			case GuitarArmCollider.ArmPosition.LOW:
				newHandValue = 0.0f;
				break;
			case GuitarArmCollider.ArmPosition.MID:
				newHandValue = 1.0f;
				break;
			case GuitarArmCollider.ArmPosition.TOP:
				newHandValue = 2.0f;
				break;
		}

		// Treats the source at the old index as previous, switches the index to the new position
		// (0, 1 or 2) and copies the playback time, so the new stem continues from the same point.
		// LerpMusic then crossfades.
		AudioSource prevAudioSource = selectedAudioSource = musicSources[currentMusicAudioSource];
		currentMusicAudioSource = (int)newHandValue;
		selectedAudioSource = musicSources[currentMusicAudioSource];
		selectedAudioSource.time = prevAudioSource.time;

		if (playRandomFret)
		{
			PlayRandomFret();
		}

		// With auto display on, moving the arm hides the idle hand and restarts its timer.
		// Otherwise it starts the one-time hide of the first tutorial panel.
		if (_canAutoDisplayHand)
		{
			HideTutorialHand();
		}
		else
		{
			HideExtraTutorial1 ();
		}
	}

	void PlayRandomFret()
	{
		// The int overload of Random.Range excludes the upper bound, so any clip in fretSFX can be
		// chosen. The list must not be empty.
		fretAudioSource.clip = fretSFX[UnityEngine.Random.Range(0, fretSFX.Count)];
		fretAudioSource.Play();
	}

	void AnimateHand()
	{
		if (overrideHandAnimation)
		{
			// Moves toward the target by deltaTime times handMoveSpeed each frame, about 0.17 at
			// 60 fps with the default 10, so the blend settles within a few tenths of a second.
			currentHandValue = Mathf.Lerp(currentHandValue, newHandValue, Time.deltaTime * handMoveSpeed);
			animator.SetFloat(guitarHandParam, currentHandValue);
		}
	}

	void PlayAllMusicSources()
	{
		// Mid starts at full volume, so the default source (index 1) is heard at once instead of
		// fading in.
		musicSources[1].volume = 1; // preLerp
		foreach (AudioSource audioSource in musicSources)
		{
			audioSource.Play();
		}
		playing = true;
	}

	void MuteAllMusicources()
	{
		foreach (AudioSource audioSource in musicSources)
		{
			audioSource.Stop();
		}

		playing = false;
	}

	/// <summary>
	/// Uses the same easing as the hand: the selected stem moves toward volume 1 and the others
	/// toward 0, giving a short crossfade after each arm change.
	/// </summary>
	void LerpMusic()
	{
		foreach (AudioSource audioSource in musicSources)
		{
			if (audioSource == selectedAudioSource)
			{
				audioSource.volume = Mathf.Lerp(audioSource.volume, 1, Time.deltaTime * handMoveSpeed);
			}
			else
			{
				audioSource.volume = Mathf.Lerp(audioSource.volume, 0, Time.deltaTime * handMoveSpeed);
			}
		}
	}

	void Update()
	{
		AnimateHand();
		LerpMusic();

		if (_syncGuitar)
		{
			SyncGuitarAnimWithPuss();
		}

		CheckForTutorial();
		
		if (playing)
		{
			musicPlayTime += Time.deltaTime;
		}

		float barPos = GetBarPosition();

		// A drop in bar position after being above 0.9 marks a wrapped bar. barsPlayed then flips
		// the slider direction, so it sweeps one way on even bars and back on odd bars.
		if (barPos < lastBarPos && lastBarPos > 0.9f)
		{
			barsPlayed ++;
		}

		lastBarPos = barPos;

		bool invert = Mathf.FloorToInt(barsPlayed) % 2 == 1;
		audioTrackSlider.invert = invert;
		// Example: a bar position of 0.3 shows a fill of 0.7 on even bars and 0.3 on odd bars.
		audioTrackSlider.fillAmount = invert ? barPos : 1 - barPos;

		SetTabRotation(currentPosTab.transform, barPos);

		SetTargetFills();

		UpdateAwardXP();
	}

	/// <summary>
	/// Walks forward through the six track values, wrapping from 5 to 0, until it finds one in the
	/// unlocked list. If only the current track is unlocked, it returns that track after a full
	/// lap. The list must hold at least one of the six values, or the loop never ends.
	/// </summary>
	private static GuitarTrackType GetNextUnlockedTrack(GuitarTrackType curr)
	{
		GuitarTrackType nextTrack = GetNextTrack(curr);
		while (!Player.Instance.AvailablePussGuitarTracks.Contains(nextTrack))
		{ 
			nextTrack = GetNextTrack(nextTrack);
		}

		return nextTrack;
	}

	/// <summary>
	/// Same as GetNextUnlockedTrack, but walks backward.
	/// </summary>
	private static GuitarTrackType GetPrevUnlockedTrack(GuitarTrackType curr)
	{
		GuitarTrackType prevTrack = GetPrevTrack(curr);
		while (!Player.Instance.AvailablePussGuitarTracks.Contains(prevTrack))
		{ 
			prevTrack = GetPrevTrack(prevTrack);
		}

		return prevTrack;
	}

	/// <summary>
	/// Adding 5 and then taking mod 6 steps back by one with wrap, avoiding a negative remainder;
	/// for example, 0 gives 5 and 3 gives 2.
	/// </summary>
	private static GuitarTrackType GetPrevTrack(GuitarTrackType curr)
	{
		int currInt = (int)curr;
		currInt += 5;
		currInt %= 6;
		return (GuitarTrackType)currInt;
	}

	private static GuitarTrackType GetNextTrack(GuitarTrackType curr)
	{
		int currInt = (int)curr;
		currInt += 1;
		currInt %= 6;
		return (GuitarTrackType)currInt;
	}

	/// <summary>
	/// Awards XP on a timer whose period is the NoteSpawnPeriod at the time of each award. Whenever
	/// the whole bar count since the last change moves, it tells listeners to update the note
	/// emission rate.
	/// </summary>
	void UpdateAwardXP()
	{
		if (Time.time > nextAwardXPTime)
		{
			AwardXP();
			nextAwardXPTime = Time.time + NoteSpawnPeriod;
		}

		if (lastBarsSinceLastTrackChange != BarsSinceLastTrackChange)
		{
			lastBarsSinceLastTrackChange = BarsSinceLastTrackChange;
			MessageManager.SendToListeners(new Message(this.gameObject, MessageID.OnSetNoteEmmisionRate));
		}
	}

	void AwardXP()
	{
		if (gameController == null) 
		{
			return;
		}

		if (!gameController.IsRunning)
		{
			return;
		}

		int xpToGive = xpAwarded;
		// The multiplier applies only within the first bar after a change; for example, a Perfect
		// streak of 3 turns 1 XP into 6 per award. Later awards give the base 1.
		if (BarsSinceLastTrackChange < 1)
		{
			xpToGive *= GetScoreMultiplier();
		}

		// XP is added only while the controller's clock has time left.
		if (game != null && gameController.currentTime > 0)
		{
			game.AddCustomXp(xpToGive);
		}
	}

		


	/// <summary>
	/// A radial fill of fraction f covers 360f degrees. Rotating it by -180f centres it on the bar
	/// boundary, which matches the symmetric windows in GetChangeTrackScore.
	/// </summary>
	void SetTargetFills()
	{
		float perfectTime = PerfectTrackChangeThreshold;
		perfectRadialFill.fillAmount = perfectTime;
		goodRadialFill.fillAmount = GoodTrackChangeThreshold;

		perfectRadialFill.transform.SetLocalRotZ(-180 * perfectTime);
		goodRadialFill.transform.SetLocalRotZ(-180 * GoodTrackChangeThreshold);
	}

	/// <summary>
	/// The getter blends from lerpFrom to lerpTo with t equal to 1 minus the seconds left until
	/// lerpToTime, clamped to 0..1. The setter takes the current blended value as the start and
	/// aims 0.1 s ahead, so t is 0.9 at once and 1 after 0.1 s. Example: going from 0.08 to 0.06
	/// reads about 0.062 right away.
	/// </summary>
	float PerfectTrackChangeThreshold
	{
		get
		{
			float dt = lerpToTime - Time.time; 
			return Mathf.Lerp(lerpFrom, lerpTo, 1.0f - Mathf.Clamp01(dt));
		}
		set
		{
			lerpFrom = PerfectTrackChangeThreshold;
			lerpToTime = Time.time + 0.1f;
			lerpTo = value;
		}
	}

	/// <summary>
	/// Windows are centred on the bar boundary. With 0.08, Perfect needs a bar position above 0.96
	/// or below 0.04. With the Good threshold 0.15, Good needs above 0.925 or below 0.075. Anything
	/// else is Bad.
	/// </summary>
	ChangeTrackScore GetChangeTrackScore()
	{
		float barPos = GetBarPosition();

		if (barPos > 1 - 0.5f * PerfectTrackChangeThreshold || barPos < 0.5f * PerfectTrackChangeThreshold)
		{
			return ChangeTrackScore.Perfect;
		}

		if (barPos > 1 - 0.5f * GoodTrackChangeThreshold || barPos < 0.5f * GoodTrackChangeThreshold)
		{
			return ChangeTrackScore.Good;
		}

		return ChangeTrackScore.Bad;
	}

	/// <summary>
	/// Converts the selected source's progress to bars, adds the shift and keeps the fraction.
	/// Example: halfway through an 8-bar clip gives 4.0 + 0.1, which leaves 0.1.
	/// </summary>
	float GetBarPosition()
	{
		if (currentTrackSet == null)
		{
			return 0;
		}

		float pos = TrackPos * currentTrackSet.NumBars;
		pos += trackPosShift;
		return pos % 1;
	}

	/// <summary>
	/// Inverse of GetBarPosition within the first bar. It removes the shift (adding 1 keeps the
	/// value non-negative) and maps the phase to samples in each clip. Example: 0.1 with the
	/// default shift gives sample 0, and 0 gives 0.9 of the first bar.
	/// </summary>
	void SetBarPosition(float pos)
	{
		pos = (pos + 1f - trackPosShift) % 1;
		float trackPos = (pos) / currentTrackSet.NumBars;
		foreach (AudioSource audioSource in musicSources)
		{
			audioSource.timeSamples = Mathf.FloorToInt(audioSource.clip.samples * trackPos);
		}
	}

	float TrackPos
	{
		get
		{
			// Fraction of the selected clip played, from 0 to 1, read in samples. It needs
			// selectedAudioSource to have a clip assigned.
			return (float)selectedAudioSource.timeSamples / (float) selectedAudioSource.clip.samples;
		}
	}

	void LateUpdate()
	{
	}

	/// <summary>
	/// While _syncGuitar is set, passes the progress of the character's base-layer Guitar_Loop
	/// state to Puss each frame, so the guitar animation follows it.
	/// </summary>
	void SyncGuitarAnimWithPuss()
	{
		AnimatorStateInfo info = GameModule.Instance.CurrentCharacter.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
		if (info.IsName("Guitar_Loop"))
		{
			GameModule.Instance.CurrentCharacter.GetComponent<Puss>().UpdateGuitarLoopNormalizedTime(info.normalizedTime);
		}
	}

	public void OnUserExit()
	{
		game.Finishgame();
	}

	/// <summary>
	/// Stops syncing and particles, hides the tutorial elements, fades out the UI, stops the music,
	/// removes the hand layer weight and signals the end animation. Shadows turn off 1.9 s later.
	/// </summary>
	public void OnFinishGame()
	{
		_syncGuitar = false;
		MessageManager.SendToListeners(MessageID.OnStopPussGuitarParitcles, this.gameObject);
		CancelInvoke("AwardXP");
		HideTutorialHand();
		StartCoroutine("DisableGuitarShadowDelayed");
		uiAnim.OutAll();
		MuteAllMusicources();
		animator.SetLayerWeight(2, 0);
		Message m2 = new Message(this.gameObject, MessageID.AnimEvent, Character.AnimEvent.PUSSGUITAR_END.ToString());
		MessageManager.SendToListeners(m2);
		TweenAlpha.Begin(tutorialHandContainer, 0.3f, 0);
		// Once destroyed, the panels compare equal to null, so any pending tutorial coroutine
		// returns early in the toggle methods.
		Destroy(ExtraPanel1);
		Destroy(ExtraPanel2);
	}

	IEnumerator DisableGuitarShadowDelayed()
	{
		yield return new WaitForSeconds(1.9f);
		ToggleGuitarShadows(false);
	}

	/// <summary>
	/// Counts the time since the hand was last hidden. Once past timeToShowHand, it fades the hand
	/// in again every frame until an arm move hides it and resets the count.
	/// </summary>
	void CheckForTutorial()
	{
		if (!_canAutoDisplayHand)
		{
			return;
		}

		currentTutorialTime += Time.deltaTime;

		if (currentTutorialTime > timeToShowHand)
		{
			ShowTutorialHand();
		}
	}

	void ShowTutorialHand()
	{
		if (tutHandObject == null)
		{
			return;
		}

		iTween.FadeTo(tutHandObject, 1, 0.5f);
	}

	/// <summary>
	/// Resets the idle timer, so CheckForTutorial waits a full timeToShowHand again.
	/// </summary>
	void HideTutorialHand()
	{
		if (tutHandObject == null)
		{
			return;
		}
		iTween.FadeTo(tutHandObject, 0, 0.5f);
		currentTutorialTime = 0;
	}

	void ToggleExtraPanel1TutPanel(bool toggle)
	{
		if(ExtraPanel1 == null){
			return;
		}

		if (toggle)
			TweenAlpha.Begin(ExtraPanel1, 0.3f, 1);
		else
			TweenAlpha.Begin(ExtraPanel1, 0.3f, 0);
	}
	
	void ToggleExtraPanel2TutPanel(bool toggle)
	{
		if(ExtraPanel2 == null){
			return;
		}

		if (toggle)
			TweenAlpha.Begin(ExtraPanel2, 0.3f, 1);
		else
			TweenAlpha.Begin(ExtraPanel2, 0.3f, 0);
	}
	
	/// <summary>
	/// The flag makes this run once per game. The coroutine hides panel 1 and the hand after 3 s,
	/// then shows panel 2 two seconds later.
	/// </summary>
	void HideExtraTutorial1()
	{
		if(!_setToHideTut1)
		{
			_setToHideTut1 = true;
			StartCoroutine("InternalHideExtraTutorial1");
		}
	}

	IEnumerator InternalHideExtraTutorial1 ()
	{
		yield return new WaitForSeconds(3);
		ToggleExtraPanel1TutPanel(false);
		HideTutorialHand();

		yield return new WaitForSeconds(2);
		ToggleExtraPanel2TutPanel(true);
		_isDisplayingSecondPanel = true;
	}

	/// <summary>
	/// Runs once: 3 s after the first Good or Perfect change while panel 2 shows, it hides the
	/// panel and turns on the idle hand timer.
	/// </summary>
	void HideExtraTutorial2()
	{
		if(!_setToHideTut2)
		{
			_setToHideTut2 = true;
			StartCoroutine("InternalHideExtraTutorial2");
		}
	}

	IEnumerator InternalHideExtraTutorial2 ()
	{
		yield return new WaitForSeconds(3);
		ToggleExtraPanel2TutPanel(false);
		_canAutoDisplayHand = true;
	}

}
