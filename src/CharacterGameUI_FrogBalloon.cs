/*
 * Runs the UI for a pump-and-release balloon minigame: taps inflate the current balloon, and an
 * upward swipe banks the XP and gold it has earned, while pumping past its hidden limit bursts it
 * and loses them. Start sets up the UI, waits for the tutorial and the pre-game counter, then
 * starts the bonus-balloon timer and calls NextBalloon. NextBalloon, Inflate, Explode and
 * ReleaseBalloon form the loop, sharing currentInflate, canInflate, currentBalloonNumber and the
 * temporary XP and gold. Update turns currentInflate into the balloon's scale, the pressure slider
 * and the rumble volume each frame. Bonus balloons cross the screen on a random timer, and
 * HitBonusBallon adds time through the game controller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterGameUI_FrogBalloon : BaseCharacterGameUI {

	private CharacterGame_FrogBalloon game;

	private Tutorial_FrogBalloon tutorial;

	[Header("Frog Counter")]
	public GameObject balloonCounterWIdget;
	
	// Snake balloon
	[Header("Snake Bonus Balloon")]
	public GameObject snakeBalloonPrefab;
	/// <summary>
	/// Delay range between bonus balloons, passed to the integer Random.Range, so the delay is a
	/// whole number of seconds from min up to max minus one.
	/// </summary>
	public int bonusBalloonMinTime;
	public int bonusBalloonMaxTime;
	public int numberOfBonusBallons;
	/// <summary>
	/// Count of bonus balloons spawned so far; once it reaches numberOfBonusBallons the spawn chain
	/// stops.
	/// </summary>
	public int currentReleaseBonusBalloons;

	public GameObject bonusBallonStartPosition;
	[Header("BonusBallon Spawn Option")]
	public float timeToCrossScreen;
	public Transform startBonusArea;
	public Transform endBonusArea;
	[Header("Bonus Ballon Particles")]
	public SimplePool timeParticlePool;
	public SimplePool timeFadedLabelPool;

	[Header("BallonBar")]
	public int bonusBarSizePercentage;
	public AnimatedUISlider slider;
	public UIPanel greenBonusPanel;
	public GameObject bonusLabel;
	public GameObject thumb;
	public GameObject explodeIcon;

	[Header("Balloon Icons")]
	public GameObject iconHolder;
	public List<GameObject> iconList = new List<GameObject>();
	public GameObject originalIcon;

	[Header("Labels")]
	public UILabel roundLabel;
	public UILabel goLabel;
	public UILabel nReleasedBalloons;

	[Header("Control")]
	public GameObject balloonPrefab;
	public int numberOfBalloons;
	public List<Balloon> balloonDataList;
	public Transform balloonPosition;
	public GameObject rotateRoot;
	public bool canInflate;
	public bool canExplode = true;
	/// <summary>
	/// Counts released balloons only; burst ones are not added.
	/// </summary>
	public int sucessfullBalloons;
	/// <summary>
	/// Index into balloonDataList of the balloon in play. Each Explode or ReleaseBalloon raises it
	/// by one before NextBalloon appends one entry, so it always names the newest entry.
	/// </summary>
	public int currentBalloonNumber;
	public GameObject currentBalloon;
	public GameObject currentBody;

	[Header("Inflate Control")]
	public int basePump;
	public int maxRandom;
	/// <summary>
	/// Taps on the current balloon. Reset to 0 by NextBalloon.
	/// </summary>
	public int currentInflate;
	public float scaleEachTap;
	/// <summary>
	/// Target scale for the body that Update eases toward; Inflate grows x and copies it into y.
	/// </summary>
	public Vector3 finalScale;

	public List<Transform> exitPath = new List<Transform>();
	[Header("Exit Path")]
	public iTween.EaseType exitEaseType;

	[Header("Particles")]
	public GameObject explodeParticle;
	public SimplePool xpLabelParticle;
	public SimplePool goldLabelParticle;
	public SimplePool badLabelParticle;
	public SimplePool coinParticle;

	[Header("Game Counter")]
	public GameObject counter;

	[Header("Score Control")]
	public float currentScore;
	AnimateUI_InOut uiAnim;

	[Header("Audio")]
	public AudioClip frogExplode;
	public AudioClip getCoinAudio;
	public AudioSource rumbleLoopAudioSource;

	[Header("Frog SoundShot")]
	public SoundShot frogSoundShot;

	/// <summary>
	/// Set by CancelPlaying so that a start movement still running cannot re-enable inflating when
	/// it finishes.
	/// </summary>
	public bool hasBeenCancelead = false;
	public bool hasExploded = false;

	private int lastMaxPump;

	[Header("Score and XP")]
	public int currentTempXp;
	public int currentTempGold;
	public int currentTempScore;

	private Balloon currentBalloonScript;
	/// <summary>
	/// Fraction of the slider below the bonus zone, computed as 1 minus bonusBarSizePercentage/100.
	/// </summary>
	private float barPercentage;

	#region Data Classes
	[System.Serializable]
	public class Balloon {
		public GameObject gameObject;
		public GameObject body;
		public int maxPump;
		public float scaleEachTap;

	}
	#endregion

	#region Bonus
	/// <summary>
	/// Spawns one bonus balloon that crosses the screen horizontally in a random direction at a
	/// random height between the two area markers, then schedules itself again. The early return is
	/// what ends the Invoke chain.
	/// </summary>
	void ReleaseBonusSnakeBalloon(){

		if(currentReleaseBonusBalloons >= numberOfBonusBallons) return;

		GameObject newSnake = NGUITools.AddChild(gameObject ,snakeBalloonPrefab);

		newSnake.transform.GetChild(0).GetComponent<FrogBonusBalloon>().UIController = this;

		Transform startMarked; 
		Transform endMarked;

		if(Random.Range(0, 2) == 0){
			startMarked = startBonusArea;
			endMarked = endBonusArea;

		}else{
			startMarked = endBonusArea;
			endMarked = startBonusArea;
		}

		float yPos = Random.Range(startBonusArea.position.y, endBonusArea.position.y);


		newSnake.transform.position = new Vector3(startMarked.position.x, yPos, 0);
		iTween.MoveTo(newSnake, iTween.Hash(
			"position" ,new Vector3(endMarked.transform.position.x, newSnake.transform.position.y, 0),
			"time"     , timeToCrossScreen,
			"easetype" , iTween.EaseType.linear
			));


		currentReleaseBonusBalloons++;

		Invoke("ReleaseBonusSnakeBalloon", Random.Range(bonusBalloonMinTime, bonusBalloonMaxTime));

	}


	/// <summary>
	/// Called with a hit bonus balloon: adds time, shows a time particle and a "+time_Success"
	/// label at its position, then sends the balloon to the last exit-path point over 5 seconds.
	/// </summary>
	public void HitBonusBallon(GameObject balloon){

		gameController.AddTime();

		GameObject particle = timeParticlePool.CreateObject(balloon.transform.position, Quaternion.identity, true);
		particle.transform.position = balloon.transform.position;

		GameObject fadedLabel = timeFadedLabelPool.CreateObjectWithOgRot(balloon.transform.position);
		fadedLabel.transform.position = balloon.transform.position;
		fadedLabel.GetComponent<MovingFadedLabel>().Reset();
		fadedLabel.GetComponent<MovingFadedLabel>().SetLabel("+"+gameController.time_Success);
		fadedLabel.GetComponent<MovingFadedLabel>().ResetMoveValue();
		fadedLabel.GetComponent<MovingFadedLabel>().Animate();

		RandomizeExitPath();

		iTween.MoveTo(balloon, exitPath[exitPath.Count-1].position, 5);
	}
	#endregion

	#region game

	/// <summary>
	/// Builds the next balloon and also makes it currentBalloonScript, which Inflate and MaxPump
	/// read.
	/// </summary>
	Balloon CreateBaloon(){
		
		GameObject newBalloon = NGUITools.AddChild(rotateRoot, balloonPrefab);
		
		Balloon balloonData  = new Balloon();

		currentBalloonScript = balloonData;
		
		balloonData.gameObject = newBalloon;

		balloonData.body = newBalloon.GetComponent<BallonPieces>().body;

		if(tutorial.isEnabled && tutorial.useTutorialBonus){
			// In the tutorial the limit comes from the tutorial instead of the random roll.
			balloonData.maxPump = basePump + tutorial.GetTutorialBonusChance();
		}else{
			// With basePump 10 and maxRandom 3 the limit is 11 to 13, so after 10 taps the player
			// is in the bonus range with 1 to 3 safe taps left.
			balloonData.maxPump = basePump + Random.Range(1, maxRandom+1);
			// Rerolls until the limit differs from the previous balloon, so two balloons in a row
			// never burst at the same count. With maxRandom 1 or less only one value is possible,
			// so the reroll is skipped.
			while(maxRandom > 1 && balloonData.maxPump == lastMaxPump){
				balloonData.maxPump = basePump + Random.Range(1, maxRandom+1);
			}
		}
		lastMaxPump = balloonData.maxPump;

		// Spreads a total scale growth of 0.5 over the limit; with maxPump 12 each tap adds about
		// 0.042.
		balloonData.scaleEachTap = 0.5f / balloonData.maxPump;

		// Drops the balloon 2000 units below its spot so MoveCurrentToStartPosition animates it up
		// into view.
		newBalloon.transform.localPosition = newBalloon.transform.localPosition + new Vector3(0,-2000,0);
		
		return balloonData;
	}

	void Awake(){
		// Starts each session with an empty list that NextBalloon appends to, keeping it in step
		// with currentBalloonNumber.
		balloonDataList = new List<Balloon>();
		for (int i = 0; i < numberOfBalloons; i++) {
		}
	}
	
	/// <summary>
	/// Runs as a coroutine: inflating cannot start until the tutorial and the pre-game counter have
	/// finished, and game.IsRunning is set only after that.
	/// </summary>
	IEnumerator Start () {

		tutorial = GetComponent<Tutorial_FrogBalloon>();

		Message message = new Message(gameObject, MessageID.AnimEvent, Character.AnimEvent.FROGBALLOON_START.ToString());
		MessageManager.SendToListeners(message);
		
		balloonCounterWIdget.GetComponent<UIWidget>().alpha = 0;
		nReleasedBalloons.text = "0";

		base.Start();
		
		game = gameController as CharacterGame_FrogBalloon;
		gameController.UI = gameObject;

		uiAnim = GetComponent<AnimateUI_InOut>();
		
		uiAnim.DisableAll();

		yield return StartCoroutine (ShowTutorial());

		tutorial.isEnabled = !HasPlayedTutorial();

		yield return new WaitForSeconds(0.5f);

		barPercentage = 1.0f - bonusBarSizePercentage / 100.0f;

		SetBonusBarSize();
		
		uiAnim.SaveData();
		uiAnim.EnableAll();
		
		uiAnim.InAll();
		
		ShowScore ();

		// Moves the balloon counter widget to the front of the shared counters table, set to four
		// columns.
		GameObject countersTable = InstantiateCounters().transform.GetChild(0).gameObject;
		balloonCounterWIdget.transform.parent = countersTable.transform;
		balloonCounterWIdget.transform.SetAsFirstSibling();
		countersTable.GetComponent<UITable>().columns = 4;
		countersTable.GetComponent<UITable>().Reposition();

		balloonCounterWIdget.GetComponent<UIWidget>().alpha = 1;

		counter = NGUITools.AddChild(gameObject, counter);
		
		// Polls once per frame until the spawned PreGameCounter reports it has finished.
		while(true){
			yield return null;
			if(counter.GetComponent<PreGameCounter>().hasFinished){
				break;
			}
		}
		
		game.IsRunning = true;
		Invoke("ReleaseBonusSnakeBalloon", Random.Range(bonusBalloonMinTime, bonusBalloonMaxTime));

		NextBalloon();
	}
	
	public void FinishUI()
	{	
		Message message = new Message(gameObject, MessageID.AnimEvent, Character.AnimEvent.FROGBALLOON_END.ToString());
		MessageManager.SendToListeners(message);

		uiAnim.OutAll();

		HideCounter();
		fadeOut = true;
	}

	/// <summary>
	/// Ends play early: fades the UI, bursts a balloon that is ready to pump, then tells the game
	/// to cancel.
	/// </summary>
	public void CancelPlaying()
	{
		hasBeenCancelead = true;
		
		uiAnim.OutAll();
		
		HideCounter();
		fadeOut = true;

		FinalExplode ();

		game.CancellPlaying ();
	}

	private void SetIconToExploded(){


	}
	
	private void SetIconToReleased(){

	}

	private void ResetPumpingVariables(){
		currentInflate = 0;
	}

	/// <summary>
	/// Gets the next balloon in: resets the tap count, creates and appends a balloon, animates it
	/// to its start spot and copies the body's scale into finalScale. The slider is reset only a
	/// second later, so the previous result stays visible briefly.
	/// </summary>
	private void NextBalloon () {

		Invoke("ResetSliderValue", 1);
		ResetPumpingVariables();

		balloonDataList.Add( CreateBaloon() );
		
		GameObject g = balloonDataList[currentBalloonNumber].gameObject;
		currentBody  = balloonDataList[currentBalloonNumber].body;

		MoveCurrentToStartPosition(g);

		currentBalloon = g;
		
		finalScale = currentBody.transform.localScale;

		if(currentBalloonNumber == 0)
			SoundShot.PlaySoundShot(GameUISounds.SoundFXs.FrogBallonRelease);

		currentScore = 0;
	}

	public void FinishWithDelay(){
		game.Finishgame();
	}


	public void ResetSliderValue(){
		slider.currentValue = 0;
	}

	public void ShowGoLabel(){
		goLabel.gameObject.SetActive(true);
		goLabel.GetComponent<TweenAlpha>().ResetToBeginning();
		goLabel.GetComponent<TweenAlpha>().PlayForward();
		goLabel.GetComponent<TweenScale>().ResetToBeginning();
		goLabel.GetComponent<TweenScale>().PlayForward();
		iTween.ShakeRotation(goLabel.gameObject, new Vector3(0,0,.05f), .3f);
	}

	//	Ballon Movement To start
	void MoveCurrentToStartPosition(GameObject g){
		
		// Lands near balloonPosition with a small random x offset; CompletedStartMovement runs on
		// arrival and is what re-enables inflating.
		Hashtable moveHash = new Hashtable();
		moveHash.Add("position" , balloonPosition.position + new Vector3(Random.Range(-0.2f, 0.2f), 0.1f, 0));
		moveHash.Add("speed" , 1);
		moveHash.Add("oncompletetarget" ,gameObject);
		moveHash.Add("oncomplete" ,"CompletedStartMovement");
		moveHash.Add("easetype" , iTween.EaseType.easeOutBack);
		iTween.MoveTo(g, moveHash);
		
	}


	
	void CompletedStartMovement(){
		if(hasBeenCancelead) return;
		
		canInflate = true;
		RotateRootSmooth();
	}
	
	/// <summary>
	/// Starts a slow ping-pong sway of the balloon root, 7 seconds per leg.
	/// </summary>
	public void RotateRootSmooth(){

		Vector3 newPosition = rotateRoot.transform.position;
		newPosition.x += 0.03f;
		newPosition.y += 0.08f;

		iTween.MoveTo(rotateRoot, iTween.Hash(
			"position",  newPosition,
			"time"    , 7f,
			"easetype", iTween.EaseType.easeInOutBack,
			"looptype", "pingpong"
			));

	}

	
	/// <summary>
	/// Releases the balloon when the current touch moved more than 10 on y in its last step.
	/// </summary>
	public void SwipeOut(){
		
		if(UICamera.currentTouch != null){
			
			float deltaY = UICamera.currentTouch.delta.y;
			
			if( deltaY > 10){
				ReleaseBalloon();
			}
			
		}else {
			Debug.LogWarning("no current touch");
		}
		
	}

	public void InflateHit(){
		Inflate();

	}
	
	/// <summary>
	/// Each accepted tap raises currentInflate. Up to basePump it gives +1 XP; past it, tap n gives
	/// (n - basePump) * 5 XP plus one gold, e.g. with basePump 10 tap 12 gives 10 XP. Past maxPump
	/// it bursts instead. currentScore adds up to 0.5 over the base taps and 0.5 over the bonus
	/// taps.
	/// </summary>
	private void Inflate () {
		
		if(!canInflate || !currentBalloon)
			return;

		currentInflate++;

		tutorial.EvaluateTap();

		if(currentInflate > currentBalloonScript.maxPump){
			Explode();
			return;
		}
	
			
		finalScale.x += balloonDataList[currentBalloonNumber].scaleEachTap;
		finalScale.y = finalScale.x;
		
		frogSoundShot.PlaySoundShot();
		
		if(currentInflate <= basePump){
			currentScore += 0.5f / basePump;
			currentTempXp++;

			GameObject labelFx = xpLabelParticle.CreateObjectWithOgRot(Vector3.zero);
			labelFx.GetComponent<MovingFadedLabel>().Reset();

			Vector3 newLabelRot = new Vector3(0, 0, Random.Range(10f, -10f) );
			labelFx.transform.rotation = Quaternion.Euler(newLabelRot);

			labelFx.transform.position = currentBody.transform.position;
			labelFx.GetComponent<MovingFadedLabel>().Animate();
			labelFx.GetComponent<MovingFadedLabel>().SetLabel("+1");

		}else{
			currentTempXp += (currentInflate - basePump) * 5;
			currentTempGold += 1;
			currentScore += 0.5f / (currentBalloonScript.maxPump - basePump);

			GameObject labelFx = xpLabelParticle.CreateObjectWithOgRot(Vector3.zero);
			labelFx.GetComponent<MovingFadedLabel>().Reset();
			
			Vector3 newLabelRot = new Vector3(0, 0, Random.Range(10f, -10f) );
			labelFx.transform.rotation = Quaternion.Euler(newLabelRot);
			
			labelFx.transform.position = currentBody.transform.position;
			labelFx.GetComponent<MovingFadedLabel>().SetLabel("+" + ((currentInflate - basePump) * 5).ToString());
			labelFx.GetComponent<MovingFadedLabel>().Animate();

			GameObject coinFx = coinParticle.CreateObjectWithOgRot(Vector3.zero);
			coinFx.GetComponent<FadeScaleSprite>().Reset();
			coinFx.transform.position = thumb.transform.position;
			coinFx.GetComponent<FadeScaleSprite>().Animate();

			iTween.PunchScale(explodeIcon, new Vector3(1.6f, 1.6f, 1.6f), 0.2f);
			iTween.PunchRotation(explodeIcon, new Vector3(0,0, -25), 0.5f);

			iTween.PunchScale(bonusLabel.gameObject, new Vector3(1.6f, 1.6f, 1.6f), 0.2f);


		}

	}

	/// <summary>
	/// Bursts the current balloon: the slider jumps to full, inflating stops, a "-XP" label shows
	/// what was lost, the temporary XP and gold are cleared and the next balloon is spawned at
	/// once.
	/// </summary>
	void Explode () {

		tutorial.EvaluateExplosion();

		Message message = new Message(gameObject, MessageID.AnimEvent, Character.AnimEvent.FROGBALLOON_REACT_BAD.ToString());
		MessageManager.SendToListeners(message);

		slider.currentValue = 1;

		canInflate = false;

		Instantiate(explodeParticle, balloonPosition.position, Quaternion.identity);

		iTween.ScaleTo(currentBalloon, new Vector3(1.5f, 1.5f, 0f), 0.5f);

		currentBalloon.BroadcastMessage("Play");
		
		currentBalloonNumber++;

		NGUITools.PlaySound(frogExplode);

		GameObject badLabel = badLabelParticle.CreateObjectWithOgRot(Vector3.zero );

		badLabel.transform.position = currentBody.transform.position;
		badLabel.GetComponent<MovingFadedLabel>().Reset();
		badLabel.transform.localScale = badLabel.transform.localScale * 1.5f;
		badLabel.GetComponent<MovingFadedLabel>().SetLabel("-" + currentTempXp);

		badLabel.GetComponent<MovingFadedLabel>().Animate();
		
		currentTempGold = 0;
		currentTempXp = 0;

		NextBalloon();

		iTween.PunchScale(explodeIcon, new Vector3(4f, 4f, 4f), 1f);
		iTween.PunchRotation(explodeIcon, new Vector3(0,0, -25), 0.5f);
	}

	/// <summary>
	/// Bursts the balloon on cancel, only if it was ready for taps and only once, guarded by
	/// canExplode.
	/// </summary>
	public void FinalExplode(){
		rumbleLoopAudioSource.volume = 0;
		if(canInflate){
			canInflate = false;

			if(canExplode){
				NGUITools.PlaySound(frogExplode);

				Instantiate(explodeParticle, balloonPosition.position, Quaternion.identity);

				iTween.ScaleTo(currentBalloon, new Vector3(1.5f, 1.5f, 0f), 0.5f);
				
				currentBalloon.BroadcastMessage("Play");

				canExplode = false;
				hasExploded = true;
			}
		}
	}
	
	/// <summary>
	/// Moves the first two exit-path points to a random integer x from -400 to 399, so each exiting
	/// balloon takes a different route. The path needs at least two points.
	/// </summary>
	void RandomizeExitPath() {
		Vector3 newPoint = exitPath[0].localPosition;
		newPoint.x = Random.Range(-400, 400);
		exitPath[0].localPosition = newPoint;
		
		newPoint = exitPath[1].localPosition;
		newPoint.x = Random.Range(-400, 400);
		exitPath[1].localPosition = newPoint;
	}

	/// <summary>
	/// Limit of the current balloon, or -1 before any balloon exists.
	/// </summary>
	private int MaxPump{
		get{
			if(currentBalloonScript != null)
				return currentBalloonScript.maxPump;
			return -1;
		}
	}
	
	/// <summary>
	/// Banks the current balloon. The reaction message and rumble mute happen before the canInflate
	/// check, so they fire even if the swipe is ignored. If accepted, temp XP and gold go to the
	/// game, the balloon follows the exit path for 5 seconds and the next one comes 0.5 seconds
	/// later.
	/// </summary>
	void ReleaseBalloon () {

		Message message = new Message(gameObject, MessageID.AnimEvent, Character.AnimEvent.FROGBALLOON_REACT_GOOD.ToString());
		MessageManager.SendToListeners(message);

		rumbleLoopAudioSource.volume = 0;

		if(!canInflate)	return;

		tutorial.EvaluateSwipe();

		releasedBalloons++;
		nReleasedBalloons.text = releasedBalloons.ToString();
		
		GameObject xpFx = xpLabelParticle.CreateObjectWithOgRot(Vector3.zero);

		Vector3 newLabelRot = new Vector3(0, 0, 20);

		xpFx.GetComponent<MovingFadedLabel>().Reset();

		xpFx.transform.localScale = xpFx.transform.localScale * 1.15f;

		xpFx.transform.rotation = Quaternion.Euler(newLabelRot);
		
		xpFx.transform.position = currentBody.transform.position - new Vector3(0.1f, 0, 0);

		xpFx.GetComponent<MovingFadedLabel>().SetLabel("+" + currentTempXp.ToString());

		xpFx.transform.localScale = xpFx.transform.localScale * 1.15f;
		xpFx.GetComponent<MovingFadedLabel>().Animate();
		
		if(currentTempGold > 0){
			GameObject goldFx = goldLabelParticle.CreateObjectWithOgRot(Vector3.zero);
			goldFx.GetComponent<MovingFadedLabel>().Reset();
			goldFx.transform.localScale = goldFx.transform.localScale * 1.25f;
			newLabelRot = new Vector3(0, 0, -20);
			goldFx.transform.rotation = Quaternion.Euler(newLabelRot);
			goldFx.transform.position = currentBody.transform.position + new Vector3(0.1f, 0, 0);

			goldFx.transform.localScale = goldFx.transform.localScale * 1.15f;
			goldFx.GetComponent<MovingFadedLabel>().SetLabel("+" + currentTempGold.ToString());
		
			goldFx.GetComponent<MovingFadedLabel>().Animate();

			Invoke("PlayGetCoinSFX", .5f);
		}

		game.AddScoreXPMultiplier(currentTempXp);
		game.AddScoreGoldMultiplier(currentTempGold);
		scoreLabel.text = game.currentScore.ToString();
		game.AddCustomXp(currentTempXp);
		game.AddGold(currentTempGold);


		currentTempXp = 0;
		currentTempGold = 0;


		
		canInflate = false;
		
		SoundShot.PlaySoundShot(GameUISounds.SoundFXs.FrogBallonRelease);

		currentBalloonNumber++;
		
		RandomizeExitPath();
		
		Hashtable exitHash = new Hashtable();
		exitHash.Add("path" ,exitPath.ToArray());
		exitHash.Add("time" ,5f);
		exitHash.Add("easetype" , iTween.EaseType.easeOutQuad);
		exitHash.Add("movetopath" , true);
		
		iTween.MoveTo(currentBalloon, exitHash);
		
		sucessfullBalloons++;
		
		Invoke("NextBalloon", 0.5f);
		
	}

	void PlayGetCoinSFX()
	{
		NGUITools.PlaySound(getCoinAudio);
	}
	
	private bool fadeOut = false;

	/// <summary>
	/// Fades the UI out once fadeOut is set, then drives the rumble volume, balloon scale and
	/// slider from currentInflate.
	/// </summary>
	void Update () {

		if(fadeOut && GetComponent<UIWidget>().alpha > 0){
			GetComponent<UIWidget>().alpha = Mathf.Lerp(GetComponent<UIWidget>().alpha, 0, 2 *Time.deltaTime );
		}

		// Rumble stays silent until 60% of basePump and rises to full at basePump; with basePump
		// 10, 8 taps gives (8-6)/(10-6) = 0.5.
		float volMin = 0.6f * basePump;
		float calc = (currentInflate - volMin) / (basePump - volMin);
		float volume = Mathf.Clamp01(calc);

		rumbleLoopAudioSource.volume = canInflate ? volume : 0;

		if(!canInflate || !currentBalloon || !game.IsRunning) return;

		iTween.ScaleUpdate(currentBody, finalScale, 0.5f);

		barPercentage = 1.0f - bonusBarSizePercentage / 100.0f;

		bool isExplodable = currentInflate >= basePump;

		if(isExplodable){
			tutorial.EvaluateOverInflatedStatus();
			iTween.ShakeScale(rotateRoot, new Vector3(0.05f, 0.03f, 0), 0.2f);
			// Above basePump the slider moves inside the bonus zone; with barPercentage 0.7 and
			// maxRandom 3, 2 extra taps give 0.7 + 2/5 * 0.3 = 0.82.
			slider.currentValue =  barPercentage + (float)(currentInflate - basePump) / (maxRandom + 2) * Mathf.Abs(1.0f - barPercentage);
			frogSoundShot.soundFX = GameUISounds.SoundFXs.FrogBallonInflateLarge;
		}
		else
		{
			tutorial.EvaluateIdleStatus();
			// Below basePump the slider fills only up to the start of the bonus zone.
			slider.currentValue = (float)currentInflate / basePump * barPercentage;
			frogSoundShot.soundFX = GameUISounds.SoundFXs.FrogBallonInflateSmall;
		}

	}

	private int releasedBalloons;

	/// <summary>
	/// Shifts the green panel's clip by barPercentage times 910 and puts the bonus label at that
	/// offset divided by 2.5; with barPercentage 0.7 that is 637 and 254.8.
	/// </summary>
	void SetBonusBarSize(){
		greenBonusPanel.clipOffset = new Vector2(barPercentage * 910.0f, 0);
		bonusLabel.transform.localPosition = new Vector3(greenBonusPanel.clipOffset.x / 2.5f, -30, 0);
	}
	#endregion
}
