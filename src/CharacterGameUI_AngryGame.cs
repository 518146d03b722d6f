/*
 * Runs a tap-the-button minigame on top of a CharacterGame_AngryGame controller. Start links the
 * UI to the controller and waits for the tutorial and the pre-game counter. It then sizes a spawn
 * rectangle and calls SpawnButton repeatedly; each call draws a button type from the spawn
 * chances, places the button away from other active buttons and restarts it. Taps come back
 * through ParseHit, which adds or removes gold, XP and score through the controller and shows
 * floating labels and particles. ShowPattern pauses normal spawning while it lays out a fixed
 * shape of same-type buttons, and hitting all of them pays a multiplied bonus.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class CharacterGameUI_AngryGame : BaseCharacterGameUI
{
	/// <summary>
	/// Margins, in percent, trimmed from each side of the spawn area; the sums in Start turn them
	/// into the half-sizes below.
	/// </summary>
	[Header("Spawn Area")]
	[Range(0,40)]
	public float x_Offset;
	
	[Range(0,40)]
	public float y_Offset;
	
	Vector2 screenData;
	GameObject uiRootgameObject;
	UIRoot uiRoot;
	
	/// <summary>
	/// Half-height and half-width of the spawn rectangle, so buttons land anywhere within plus or
	/// minus these values around the centre.
	/// </summary>
	float heightArea;
	float widthArea;
	
	/// <summary>
	/// Smallest allowed distance between the world positions of two active buttons, enforced by
	/// ValidateRandom.
	/// </summary>
	[Header("Distance Betweeen Buttons")]
	[Range(0f,1f)]
	public float minDist;
	
	/// <summary>
	/// Normal and pattern buttons both come from these three pools, and ValidateRandom keeps a new
	/// button clear of every active object in them.
	/// </summary>
	[Header("Poolers")]
	public SimplePool goldPool;
	public SimplePool addXpPool;
	public SimplePool loseXpool;
	
	[Header("Particles")]
	public SimplePool goodParticlePool;
	public SimplePool badParticlePool;
	public SimplePool goldParticlePool;
	public SpitCreator spitSpawn;

	public SimplePool xpLabelPool;
	public SimplePool goldLabelPool;
	public SimplePool badLabelPool;
	
	/// <summary>
	/// Holds the counter prefab until Start replaces it with the spawned instance.
	/// </summary>
	[Header("Counter")]
	public GameObject counter;
	
	
	[Header("Control")]
	public float timeBetweenSpawns;
	
	[Header("Patterns")]
	public int patternCompleteBonusMultiplier;
	/// <summary>
	/// Each entry is an object whose child transforms mark where the buttons of one pattern go.
	/// </summary>
	public List<GameObject> patterns;
	/// <summary>
	/// Seconds over which a pattern's buttons appear, split evenly between them.
	/// </summary>
	public float patternSetupTime;
	
	/// <summary>
	/// True from the start of a pattern until after its last button has appeared; SpawnButton does
	/// nothing while it is set.
	/// </summary>
	bool isDisplayingPattern;
	/// <summary>
	/// Pattern hits so far and the size of the current pattern, compared by IsPatternCompleted.
	/// </summary>
	public int currentHitPatternButtons;
	public int patternNumberOfButtons;
	
	
	public GameObject patternCompleteParticleXp;
	public GameObject patternCompleteParticleGold;
	
	public AudioClip patternCompleteSFX;
	
	
	CharacterGame_AngryGame game;
	
	TweenAlpha tweenAlpha;
	
	AnimateUI_InOut uiAnim;
	
	/// <summary>
	/// Percent chances read as back-to-back bands over 1 to 100, in the order XP, lose, gold.
	/// </summary>
	[Header("Spawn Chance")]
	public int xpButtonChance;
	public int looseXpButtonChance;
	public int goldButtonChance;
	
	/// <summary>
	/// Same bands for pattern buttons, but one draw serves a whole pattern.
	/// </summary>
	[Header("Pattern Spawn Chance")]
	public int patternXpButtonChance;
	public int patternLooseXpButtonChance;
	public int patternGoldButtonChance;
	
	IEnumerator Start()
	{		
		uiAnim = GetComponent<AnimateUI_InOut>();
		
		tweenAlpha = GetComponent<TweenAlpha>();
		base.Start();
		
		// The cast assumes gameController is the angry-game controller; the UI object and spit
		// spawner are then handed to it.
		game = gameController as CharacterGame_AngryGame;
		
		game.UI = gameObject;
		
		game.spitSpawn = spitSpawn;
		
		//Anim
		uiAnim = GetComponent<AnimateUI_InOut>();
        // The UI elements stay disabled through the tutorial and counter and come back at the end
        // of Start.
        uiAnim.DisableAll();
		
		yield return StartCoroutine(ShowTutorial());
		
		//Counter
		counter = NGUITools.AddChild(this.gameObject, counter);
		while(true)
		{
			yield return null;
			if(counter.GetComponent<PreGameCounter>().hasFinished)
				break;
		}
		
		InstantiateCounters();
		
		// Set before spawning starts, since ParseHit ignores taps while the game is not running.
		game.IsRunning = true;
		
		//Setup area
		uiRootgameObject = UIRoot.list[0].gameObject;
		uiRoot = uiRootgameObject.GetComponent<UIRoot>();
		
		// Width is trimmed from a fixed 768 and height from half the root's manual height (integer
		// division, so odd heights round down): x_Offset 10 gives 768 - 768*0.2 = 614.4, and
		// height 1024 with y_Offset 10 gives 512 - 512*20/100 = 409.6.
		widthArea = 768 - 768 * (x_Offset*2 / 100);
		heightArea = uiRoot.manualHeight/2  -  (uiRoot.manualHeight/2) * (2*y_Offset) / 100;

		// First spawn is immediate, then one every timeBetweenSpawns seconds until CancelPlaying
		// or FinishPlaying cancels it.
		InvokeRepeating("SpawnButton",0,timeBetweenSpawns);
		
		
		ShowScore();
		
		scoreLabel.text = game.currentXP.ToString();
		
		yield return new WaitForSeconds(1);
		
		// The UI returns one second after play starts, with SaveData run before EnableAll and
		// InAll.
		uiAnim.SaveData();
		uiAnim.EnableAll();
		uiAnim.InAll();
	}
	
	/// <summary>
	/// Draws 1 to 100 and returns a button from the pool whose band holds the draw. With chances
	/// 50, 30 and 20, draws 1-50 give XP, 51-80 give lose and 81-100 give gold. A draw above the
	/// sum of the three returns null.
	/// </summary>
	GameObject RandButton()
	{
		int rand = Random.Range(1,101);
		
		//XP BUTTON
		if(rand > 0 && rand <= xpButtonChance)
		{
			GameObject go = addXpPool.CreateObject(Vector3.zero,Quaternion.identity,true);
			go.transform.parent = addXpPool.transform;
			
			return go;
		}
		
		//LOOSE BUTTON
		else if(rand > xpButtonChance && rand <= xpButtonChance + looseXpButtonChance)
		{
			GameObject go = loseXpool.CreateObject(Vector3.zero,Quaternion.identity,true);
			go.transform.parent = loseXpool.transform;
			
			return go;
		}
		
		//GOLD BUTTON
		else if(rand > xpButtonChance + looseXpButtonChance && rand <= xpButtonChance + looseXpButtonChance + goldButtonChance)
		{
			GameObject go = goldPool.CreateObject(Vector3.zero,Quaternion.identity,true);
			go.transform.parent = goldPool.transform;
			
			return go;
		}
		else
		{
			if(rand > xpButtonChance + looseXpButtonChance + goldButtonChance && rand <= 100)
				Debug.Log (rand.ToString() + " Should not be happening");
		}
		
		return null;
	}
	
	/// <summary>
	/// Maps a caller-supplied draw onto the pattern bands the same way, returning null when the
	/// draw lies above their sum.
	/// </summary>
	GameObject RandPatternButton(int rand)
	{
		//XP BUTTON
		if(rand > 0 && rand <= patternXpButtonChance)
		{
			GameObject go = addXpPool.CreateObject(Vector3.zero,Quaternion.identity,true);
			go.transform.parent = addXpPool.transform;
			
			return go;
		}
		
		//LOOSE BUTTON
		else if(rand > patternXpButtonChance && rand <= patternXpButtonChance + patternLooseXpButtonChance)
		{
			GameObject go = loseXpool.CreateObject(Vector3.zero,Quaternion.identity,true);
			go.transform.parent = loseXpool.transform;
			
			return go;
		}
		
		//GOLD BUTTON
		else if(rand > patternXpButtonChance + patternLooseXpButtonChance && rand <= patternXpButtonChance + patternLooseXpButtonChance + patternGoldButtonChance)
		{
			GameObject go = goldPool.CreateObject(Vector3.zero,Quaternion.identity,true);
			go.transform.parent = goldPool.transform;
			
			return go;
		}
		else
		{
			if(rand > patternXpButtonChance + patternLooseXpButtonChance + patternGoldButtonChance && rand <= 100)
				Debug.Log (rand.ToString() + " Should not be happening");
		}
		
		return null;
	}
	
	void SpawnButton()
	{
		if(isDisplayingPattern)
			return;
		
		// Retries until a band is hit, so each type's real odds are its chance over the sum of all
		// three: chances of 40, 20 and 20 give XP half the spawns.
		GameObject angryButton = null;
		do
		{
			angryButton = RandButton();
		}while(angryButton == null);
		
		// Pooled buttons can come back from a pattern, so the pattern flag and scale are reset on
		// every spawn.
		angryButton.GetComponent<AngryButton>().isPattern = false;
		angryButton.transform.localScale = Vector3.one;
		
		PutInsideRect(angryButton);
		// SendMessage calls these methods on every component of the button that defines them.
		angryButton.SendMessage("ResetToBeginning");
		angryButton.SendMessage("Play");
	}
	
	
	/// <summary>
	/// Tries random local positions until ValidateRandom accepts one. On the eleventh try the loop
	/// breaks and keeps that position unchecked. SpawnButton ignores the returned vector.
	/// </summary>
	Vector2 PutInsideRect(GameObject g)
	{
		Vector2 randVec = Vector2.zero;
		
		int counter = 0;
		do
		{
			randVec.x = Random.Range(-widthArea,widthArea);
			randVec.y = Random.Range(-heightArea,heightArea);
			g.transform.localPosition = randVec;
			
			counter++;
			
			if(counter > 10)
			{
				Debug.LogWarning ("NO SUITABLE DISTANCE FOUND");
				break;
			}
		}while(!ValidateRandom(g));
		
		return randVec;
		
	}
	
	/// <summary>
	/// Checks the world position, not the local one PutInsideRect sets, against every active button
	/// in the three button pools except the button itself. Any distance under minDist rejects the
	/// spot at once.
	/// </summary>
	bool ValidateRandom(GameObject current)
	{
		float distanceBetween;
		for(int i = 0; i < goldPool.currentActive.Count; i++)
		{
			if(goldPool.currentActive[i] == current)
				continue;
			
			distanceBetween = Vector2.Distance(current.transform.position,goldPool.currentActive[i].transform.position);
			if(distanceBetween < minDist)
			{
				return false;
			}
		}
		
		for(int i = 0; i < addXpPool.currentActive.Count; i++)
		{
			if(addXpPool.currentActive[i] == current)
				continue;
			
			distanceBetween = Vector2.Distance(current.transform.position,addXpPool.currentActive[i].transform.position);
			if(distanceBetween < minDist)
			{
				return false;
			}
		}
		
		for(int i = 0; i < loseXpool.currentActive.Count; i++)
		{
			if(loseXpool.currentActive[i] == current)
				continue;
			
			distanceBetween = Vector2.Distance(current.transform.position,loseXpool.currentActive[i].transform.position);
			if(distanceBetween < minDist)
			{
				return false;
			}
		}
		
		return true;
	}
	
	public void CancelPlaying()
	{
		// Stops spawning, plays the attached alpha tween forward and tells the controller to
		// finish.
		CancelInvoke("SpawnButton");
		
		tweenAlpha.PlayForward();
		
		game.Finishgame();
	}
	
	public void FinishPlaying()
	{		
		// Hides counter and score, animates the UI out, hides all particle pools and stops
		// spawning.
		HideCounter();
		
		uiAnim.OutAll();
		
		goodParticlePool.BroadcastToObjects("Hide");
		badParticlePool.BroadcastToObjects("Hide");
		goldParticlePool.BroadcastToObjects("Hide");
		
		CancelInvoke("SpawnButton");
		
		HideScore();
	}
	
	//Patterns
	bool IsPatternCompleted()
	{
		// Callers increment the hit count first, so a 5-button pattern completes on the fifth hit.
		// A true result also resets the count and plays the sound, so this check has side effects.
		if(currentHitPatternButtons == patternNumberOfButtons)
		{
			currentHitPatternButtons = 0;
			NGUITools.PlaySound(patternCompleteSFX);
			return true;
		}
		
		return false;
	}
	
	
	/// <summary>
	/// Applies a tapped button's effect and does nothing once the game has stopped running. Gold
	/// and XP hits that complete a pattern pay the bonus instead of the normal reward and return
	/// early. That path also skips the good particle and the score label update.
	/// </summary>
	public void ParseHit(AngryButton button, GameObject g)
	{
		if(!game.IsRunning)
			return;
		
		if (button.type == AngryButton.AngryBtnType.ADD_GOLD)
		{
			GameObject go = goldLabelPool.CreateObject(g.transform.localPosition, Quaternion.identity,true);
			if(button.isPattern)
			{
				currentHitPatternButtons++;
				
				if(IsPatternCompleted())
				{
					go.GetComponent<MovingFadedLabel>().Reset();
					go.GetComponent<MovingFadedLabel>().SetLabel("+"+(1 * patternCompleteBonusMultiplier).ToString());
					go.GetComponent<MovingFadedLabel>().Animate();
					
					
					// A multiplier of 3 pays 3 gold, shown as +3.
					game.AddGold(1 * patternCompleteBonusMultiplier);
					game.ReactToGold();
					game.AddScoreGoldMultiplier(1 * patternCompleteBonusMultiplier);
					
					GameObject particle = NGUITools.AddChild(gameObject,patternCompleteParticleGold);
					particle.transform.position = button.transform.position;
					
					return;
				}
				
			}
			
			go.GetComponent<MovingFadedLabel>().Reset();
			go.GetComponent<MovingFadedLabel>().SetLabel("+1");
			go.GetComponent<MovingFadedLabel>().Animate();
			
			goodParticlePool.CreateObject(g.transform.localPosition,Quaternion.identity,true);
			
			game.AddGold(1);
			game.ReactToGold();
			game.AddScoreGoldMultiplier(1);
			scoreLabel.text = game.currentScore.ToString();
		}
		
		else if (button.type == AngryButton.AngryBtnType.ADD_XP)
		{
			GameObject go = xpLabelPool.CreateObject(g.transform.localPosition, Quaternion.identity,true);
			
			if(button.isPattern)
			{
				currentHitPatternButtons++;
				
				if(IsPatternCompleted())
				{
					go.GetComponent<MovingFadedLabel>().Reset();
					// XP_Success 10 with multiplier 3 shows +30 and pays it through AddCustomXp
					// rather than AddXP.
					go.GetComponent<MovingFadedLabel>().SetLabel("+"+(game.XP_Success * patternCompleteBonusMultiplier).ToString());
					go.GetComponent<MovingFadedLabel>().Animate();
					
					
					game.AddCustomXp((game.XP_Success * patternCompleteBonusMultiplier));
					game.ReactToAddXp();
					game.AddScoreXPMultiplier(game.XP_Success * patternCompleteBonusMultiplier);
					
					GameObject particle = NGUITools.AddChild(gameObject,patternCompleteParticleGold);
					particle.transform.position = button.transform.position;
					
					return;
				}
			}
			
			go.GetComponent<MovingFadedLabel>().Reset();
			go.GetComponent<MovingFadedLabel>().SetLabel("+"+game.XP_Success.ToString());
			go.GetComponent<MovingFadedLabel>().Animate();
			
			goodParticlePool.CreateObject(g.transform.localPosition,Quaternion.identity,true);
			
			game.AddXP();
			game.ReactToAddXp();
			game.AddScoreXPMultiplier(game.XP_Success);
			scoreLabel.text = game.currentScore.ToString();
		}
		
		else if (button.type == AngryButton.AngryBtnType.LOSE_XP)
		{
			// Lose hits earn no pattern bonus; they take XP and score and show -XP_Mistake.
			badParticlePool.CreateObject(g.transform.localPosition,Quaternion.identity,true);
			game.LoseXP();
			game.ReactToLoseXp();
			
			game.LoseScoreMultiplier(game.XP_Mistake);
			
			scoreLabel.text = game.currentScore.ToString();
			
			//Show miss number
			GameObject go = badLabelPool.CreateObject(g.transform.localPosition,Quaternion.identity,true);
			go.GetComponent<MovingFadedLabel>().Reset();
			go.GetComponent<MovingFadedLabel>().SetLabel("-"+game.XP_Mistake.ToString());
			go.GetComponent<MovingFadedLabel>().Animate();
			
			// A lose hit still counts toward the pattern, but completion is left to the
			// CheckPatternCompletion coroutine instead of IsPatternCompleted.
			if(button.isPattern)
			{
				currentHitPatternButtons++;
				
				StartCoroutine("CheckPatternCompletion");
			}
		}
	}
	
	
	public void ShowPattern()
	{
		// Started by name, which lets StopCoroutine with the same string end it.
		StartCoroutine("InternalShowPattern");
	}
	
	
	IEnumerator InternalShowPattern()
	{	
		isDisplayingPattern = true;
		
		// Any entry of patterns can be chosen; its children give the button spots, and their count
		// gives the pattern size.
		Transform t = patterns[Random.Range(0,patterns.Count)].transform;
		
		// patternSetupTime 2 with 5 children spaces the buttons 0.4 s apart.
		float interval = patternSetupTime / t.childCount;		
		
		goodParticlePool.BroadcastToObjects("InstantHide");
		badParticlePool.BroadcastToObjects("InstantHide");
		goldParticlePool.BroadcastToObjects("InstantHide");
		
		// One draw from 1 to 99 serves the whole pattern, so every button in it is the same type.
		int rand = Random.Range(1,100);
		
		currentHitPatternButtons = 0;
		patternNumberOfButtons = t.childCount;
		
		foreach(Transform child in t)
		{
			GameObject go = null;
			go = RandPatternButton(rand);
			
			
			// Each glow starts fully visible and fades to 0 over 1.7 s.
			go.GetComponent<AngryButton>().glow.GetComponent<UITexture>().alpha = 1;
			TweenAlpha.Begin(go.GetComponent<AngryButton>().glow,1.7f,0);
			
			go.GetComponent<AngryButton>().isPattern = true;
			
			go.transform.localScale = Vector3.one;
			// Positions are copied in world space from the pattern child and skip the
			// ValidateRandom distance check.
			go.transform.position = child.transform.position;
			
			go.SendMessage("ResetToBeginning");
			go.SendMessage("Play");
			yield return new WaitForSeconds(interval);
		}
		
		// The loop's last wait plus this delay means normal spawning resumes interval + 2 s after
		// the last pattern button appears.
		Invoke("SetPatternEnded",2);
	}
	
	void SetPatternEnded()
	{
		isDisplayingPattern = false;
	}
}
