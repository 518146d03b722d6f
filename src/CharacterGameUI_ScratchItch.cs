/*
 * Runs a scratching mini-game in which swarms of bugs travel along paths and are scratched for XP.
 * Start plays the tutorial, waits for the pre-game counter and builds the counters bar. It then
 * creates numberOfBugSwarms swarms, sends each along its own path and starts the respawn loop.
 * currentlyUsedPaths, indexed like pathList, keeps living swarms on different paths: StartMoving
 * claims a flag, while BugFinished and KillSwarm free them. Each scratch awards XP and thins the
 * swarm's particles, and a killed swarm drops a gold bonus and is revived later by ReSpawnSwarm.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterGameUI_ScratchItch : BaseCharacterGameUI
{
	[System.Serializable]
	public class BugSwarm
	{
		/// <summary>
		/// Moving object whose particle cap shows how many bugs remain in the swarm.
		/// </summary>
		public ScratchableDefault script;
		/// <summary>
		/// Hits taken since the last reset, compared against the shared hitsToKill.
		/// </summary>
		public int currentScratch;
		/// <summary>
		/// Index into pathList and currentlyUsedPaths of the path this swarm is on, or last left.
		/// </summary>
		public int currentPath;
		public bool isDead;
	}

	[Header("Scratch Objects")]
	public GameObject defaultScratchObject;

	public GameObject bonusScrachObject;

	public List<SimplePath> pathList = new List<SimplePath>();
	[Header("Paths")]
	public int currentPath;
	public List<bool> currentlyUsedPaths = new List<bool>();

	[Header("Pools")]
	public SimplePool scratchPool;

	[Header("Counter")]
	public GameObject counter;

	[Header("Bugs Options")]
	public int minHitsToKillSwarm;

	public int maxHitsToKillSwarm;
	public int XPSwarmKilled;
	public int targetSwarms;
	public int bonusMultiplier;
	/// <summary>
	/// Shared by all swarms, so each reroll in ReSpawnSwarm also changes how many hits every living
	/// swarm still needs.
	/// </summary>
	public int hitsToKill;
	public float bugMinMoveSpeed;
	public float bugMaxMoveSpeed;
	public float respawnDelay;

	[Header("Bugs Audio")]
	public AudioClip bugHitAudio;

	[Header("Bonus")]
	public List<Transform> possibleBonusPositions = new List<Transform>();

	[Header("Bonus Options")]
	public int goldEachBonus;
	public float timeBetweenBonus;
	private AnimateUI_InOut uiAnim;
	private CharacterGame_ScrachItch game;
	private bool fadeOut;

	TweenVolume bugSFXTweenVol;

	[Header("Particles")]
	public SimplePool xpFadedLabel;

	public SimplePool goldFadedLabel;

	[Header("Control")]
	public int currentSwarmsKilled;

	public int numberOfBugSwarms = 2;
	public List<BugSwarm> bugList = new List<BugSwarm>();
	public int bugsReleaseOnHit = 4;
	public bool canSpawnNewSwarms;
	[Header("Top Bar")]
	public GameObject nBugsWidget;

	public UILabel topBarLAbel;
	private bool canSpawnMore;

	IEnumerator Start()
	{
		// Stays hidden until it is reparented into the counters table and faded in.
		nBugsWidget.GetComponent<UIWidget>().alpha = 0;

		canSpawnMore = true;

		bugSFXTweenVol = GetComponent<TweenVolume>();

		uiAnim = GetComponent<AnimateUI_InOut>();
		uiAnim.DisableAll();
		yield return StartCoroutine(ShowTutorial());

		Message m = new Message(gameObject, MessageID.AnimEvent, Character.AnimEvent.SCRATCHITCH_START.ToString());
		MessageManager.SendToListeners(m);

		// Replaces the prefab reference with the spawned instance. The loop below polls that
		// instance once per frame until it reports finished.
		counter = NGUITools.AddChild(gameObject, counter);

		while (true)
		{
			yield return null;

			if (counter.GetComponent<PreGameCounter>().hasFinished)
				break;
		}

		base.Start();
		game = gamePrefab.GetComponent<CharacterGame_ScrachItch>();
		game.UI = gameObject;

		yield return new WaitForSeconds(0.5f); //Needed for preGameCounterRemoval
		uiAnim.SaveData();
		uiAnim.EnableAll();
		uiAnim.InAll();

		// The first child of the created counters object holds the table. The bug counter is moved
		// to its front, and the table is set to four columns and repositioned so the counter lays
		// out alongside the others.
		GameObject countersTable = InstantiateCounters().transform.GetChild(0).gameObject;
		nBugsWidget.transform.parent = countersTable.transform;
		nBugsWidget.transform.SetAsFirstSibling();
		countersTable.GetComponent<UITable>().columns = 4;
		countersTable.GetComponent<UITable>().Reposition();

		TweenAlpha.Begin(nBugsWidget, 1, 1);
		ShowScore();
		topBarLAbel.text = "0";

		#region Paths and Objects

		// Every waypoint of every path becomes a candidate bonus position.
		foreach (SimplePath bugPath in pathList)
		{
			possibleBonusPositions.AddRange(bugPath.path);
		}

		// Adds one false flag per path, so the flag indices line up with pathList.
		for (int i = 0; i < pathList.Count; i++)
		{
			currentlyUsedPaths.Add(false);
		}

		for (int i = 0; i < numberOfBugSwarms; i++)
		{
			GameObject g = NGUITools.AddChild(gameObject, defaultScratchObject);
			BugSwarm swarm = new BugSwarm();
			swarm.script = g.GetComponent<ScratchableDefault>();
			swarm.currentPath = 0;
			// Uses hitsToKill as set in the inspector, because no reroll has happened yet.
			ResetSwarm(swarm);
			g.GetComponent<ScratchableDefault>().bugSwarm = swarm;
			g.GetComponent<ScratchableDefault>().ui = this;
			bugList.Add(swarm);
		}

		// Each swarm takes a distinct path here, which needs at least as many paths as swarms.
		PutAllOnPath();

		#endregion Paths and Objects

		StartGame();
		game.IsRunning = true;
		// Started by name so that StopCoroutine in FinishUI, using the same name, can stop it.
		StartCoroutine("ReSpawnSwarm");
	}

	public int GetUniquePath()
	{
		// Draws a random path index and recurses while the drawn path is in use. It returns only
		// once a free flag is drawn.
		int path = Random.Range(0, currentlyUsedPaths.Count);

		if (!currentlyUsedPaths[path])
		{
			return path;
		}
		else
			return GetUniquePath();
	}

	public void StartGame()
	{
		Message m = new Message(gameObject, MessageID.AnimEvent, Character.AnimEvent.SCRATCHITCH_STARTANIM.ToString());
		MessageManager.SendToListeners(m);
	}

	public void PutAllOnPath()
	{
		foreach (BugSwarm bug in bugList)
		{
			if (!canSpawnMore)
				break;
			StartMoving(bug);
		}
	}

	private void StartMoving(BugSwarm b)
	{
		int randPath = GetUniquePath();

		b.currentPath = randPath;
		// Claims the path before the tween starts, so any other swarm drawing a path skips it.
		currentlyUsedPaths[randPath] = true;
		SimplePath path = pathList[b.currentPath];

		// iTween moves the swarm along the path's waypoints at a random speed between the
		// configured bounds. On arrival it calls BugFinished on this object with the path index.
		iTween.MoveTo(b.script.gameObject, iTween.Hash(
			"path", path.path.ToArray(),
			"speed", Random.Range(bugMinMoveSpeed, bugMaxMoveSpeed),
			"EaseType", iTween.EaseType.linear.ToString(),
			"oncompleteparams", b.currentPath,
			"oncompletetarget", gameObject,
			"oncomplete", "BugFinished"));
	}

	private void BugFinished(int path)
	{
		foreach (BugSwarm bug in bugList)
		{
			if (!canSpawnMore)
				break;
			// Matches by path index; a dead swarm still holds the index of the path it was freed
			// from, so only a living swarm is sent on.
			if (bug.currentPath == path && !bug.isDead)
			{
				// The flag is cleared before the new draw, so the same path can be picked again.
				currentlyUsedPaths[path] = false;
				StartMoving(bug);
			}
		}
	}

	private void NextPath()
	{
		// Toggles between the first two paths: 0 becomes 1, and any other value becomes 0.
		if (currentPath == 0)
		{
			currentPath = 1;
		}
		else
			currentPath = 0;

		SimplePath path = pathList[currentPath];

		iTween.MoveTo(defaultScratchObject, iTween.Hash(
			"path", path.path.ToArray(),
			"speed", 0.7f,
			"easetype", iTween.EaseType.linear.ToString(),
			"movetopath", true));
	}

	public void GotBonus(GameObject coin)
	{
		// The same goldEachBonus amount is added as custom XP, as gold and as gold score.
		game.AddCustomXp(goldEachBonus);
		game.AddGold(goldEachBonus);
		game.AddScoreGoldMultiplier(goldEachBonus);
		scoreLabel.text = game.currentScore.ToString();

		GameObject g = goldFadedLabel.CreateObjectWithOgRot();
		Vector3 r;
		// A random tilt between -10 and 10 degrees around z varies each floating label.
		r = new Vector3(0, 0, Random.Range(10f, -10f));
		g.transform.rotation = Quaternion.Euler(r);
		g.transform.position = coin.transform.position;
		g.GetComponent<MovingFadedLabel>().Reset();
		g.GetComponent<MovingFadedLabel>().Animate();
		g.GetComponent<MovingFadedLabel>().SetLabel("+" + goldEachBonus);
	}

	public void Scratched(BugSwarm swarm, GameObject g)
	{
		// A pooled hit effect spawns at the scratched object's local position and emits
		// bugsReleaseOnHit bugs.
		GameObject go = scratchPool.CreateObject(g.transform.localPosition, new Quaternion(), true);
		go.particleSystem.Emit(bugsReleaseOnHit);
		NGUITools.PlaySound(bugHitAudio);
		swarm.currentScratch++;
		// Lowering the cap by the same amount thins the swarm on each hit. See ResetSwarm for how
		// it reaches zero on the killing hit.
		swarm.script.bugsParticle.maxParticles -= bugsReleaseOnHit;

		GameObject xpLabel = xpFadedLabel.CreateObjectWithOgRot();
		Vector3 r;
		r = new Vector3(0, 0, Random.Range(10f, -10f));
		xpLabel.transform.rotation = Quaternion.Euler(r);
		xpLabel.transform.position = g.transform.position;
		xpLabel.GetComponent<MovingFadedLabel>().Reset();
		xpLabel.GetComponent<MovingFadedLabel>().Animate();
		xpLabel.GetComponent<MovingFadedLabel>().SetLabel("+" + game.XP_Success);

		game.AddXP();
		game.AddScoreXPMultiplier(game.XP_Success);
		scoreLabel.text = game.currentScore.ToString();

		// The swarm dies on hit hitsToKill + 1, since currentScratch must be strictly greater than
		// hitsToKill.
		if (swarm.currentScratch > hitsToKill)
		{
			KillSwarm(swarm);
		}
	}

	public void KillSwarm(BugSwarm swarm)
	{
		// Once FinishUI has cleared canSpawnMore, a killed swarm is hidden but not marked dead.
		// ReSpawnSwarm and SwarmsAreActive then keep treating it as alive.
		if (canSpawnMore)
			swarm.isDead = true;
		swarm.script.gameObject.SetActive(false);
		// Frees the path, so a revived or finishing swarm can draw it.
		currentlyUsedPaths[swarm.currentPath] = false;

		game.AddCustomXp(XPSwarmKilled);
		GameObject g = xpFadedLabel.CreateObjectWithOgRot();
		Vector3 r;
		r = new Vector3(0, 0, Random.Range(10f, -10f));
		g.transform.rotation = Quaternion.Euler(r);
		g.transform.position = swarm.script.transform.position;
		g.transform.localScale = new Vector3(2, 2, 2);
		g.GetComponent<MovingFadedLabel>().Animate();
		g.GetComponent<MovingFadedLabel>().SetLabel("+" + XPSwarmKilled);
		// A gold bonus appears at the spot where the swarm was hidden.
		SpawnBonus(swarm.script.gameObject.transform.localPosition);
		currentSwarmsKilled++;

		Message m = new Message(gameObject, MessageID.AnimEvent, Character.AnimEvent.SCRATCHITCH_ENDWITHBONUS.ToString());
		MessageManager.SendToListeners(m);

		topBarLAbel.text = currentSwarmsKilled.ToString();
	}

	private void ResetSwarm(BugSwarm swarm)
	{
		// Sets enough particles for every hit up to the kill. With bugsReleaseOnHit 4 and
		// hitsToKill 3 the cap is 16, each of the four hits removes 4, and the fourth hit leaves 0
		// and kills the swarm.
		swarm.script.bugsParticle.maxParticles = bugsReleaseOnHit * (hitsToKill + 1);
		swarm.currentScratch = 0;
	}

	private IEnumerator ReSpawnSwarm()
	{
		while (true)
		{
			if (!canSpawnMore)
				break;
			foreach (BugSwarm swarm in bugList)
			{
				if (!canSpawnMore)
					break;
				// The wait comes before each swarm is checked, so one pass over two swarms takes
				// twice respawnDelay.
				yield return new WaitForSeconds(respawnDelay);

				if (swarm.isDead)
				{
					// The integer Random.Range excludes its maximum, so a minimum of 3 and a
					// maximum of 6 give a threshold of 3, 4 or 5.
					hitsToKill = Random.Range(minHitsToKillSwarm, maxHitsToKillSwarm);
					ResetSwarm(swarm);
					swarm.script.gameObject.SetActive(true);
					swarm.isDead = false;
					// The revived swarm is reset, shown again and sent along a newly drawn free
					// path.
					StartMoving(swarm);
				}
			}
			// Yields a frame after each pass, so an empty bugList does not loop without yielding.
			yield return null;
		}
	}

	private bool SwarmsAreActive
	{
		get
		{
			// Returns true while any swarm is alive. An empty list gives false.
			foreach (BugSwarm bug in bugList)
			{
				if (bug.isDead == false)
					return true;
			}
			return false;
		}
	}

	public void CancelGame()
	{
		// Ends the game logic first, then hides the counter, animates the UI out and sets the flag
		// that starts the alpha fade in Update.
		game.Finishgame();
		HideCounter();
		uiAnim.OutAll();
		fadeOut = true;
	}

	public void FinishUI()
	{
		StopCoroutine("ReSpawnSwarm");
		TweenAlpha.Begin(nBugsWidget, 1, 0);
		// Clearing this flag stops PutAllOnPath, BugFinished and ReSpawnSwarm from moving or
		// reviving swarms. It also stops KillSwarm from marking swarms dead.
		canSpawnMore = false;
		foreach (BugSwarm bug in bugList)
		{
			bug.script.gameObject.SetActive(false);
		}

		HideCounter();
		uiAnim.OutAll();
		fadeOut = true;
		this.enabled = false;
	}

	/// <summary>
	/// Last seen value of SwarmsAreActive. It starts false, so the bug sound tween plays forward on
	/// the first frame a swarm is alive.
	/// </summary>
	private bool lastSwarmActiveState;

	private void Update()
	{
		if (fadeOut && (GetComponent<UIWidget>().alpha > 0))
		{
			// Lerping by 2 * deltaTime each frame eases the alpha toward zero.
			GetComponent<UIWidget>().alpha = Mathf.Lerp(GetComponent<UIWidget>().alpha, 0, 2 * Time.deltaTime);
		}

		//Bug Sounds
		bool i = SwarmsAreActive;
		if (lastSwarmActiveState != i)
		{
			lastSwarmActiveState = i;
			// The tween runs only when the state flips, fading bug sounds in when swarms appear
			// and out when all are dead.
			if (i)
			{
				bugSFXTweenVol.PlayForward();
			}
			else
			{
				bugSFXTweenVol.PlayReverse();
			}
		}
	}

	private void SpawnBonus(Vector3 position)
	{
		GameObject go = NGUITools.AddChild(gameObject, bonusScrachObject);
		go.GetComponent<ScratchableBonus>().ui = this;
		// Starts the bonus's movement from the given position, then places it there.
		go.GetComponent<ScratchableBonus>().GoToNextPos(position);
		go.transform.localPosition = position;
	}
}
