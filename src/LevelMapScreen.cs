/*
 * Lays out and drives a scrolling level map. Awake builds a fixed-seed zigzag of control points
 * and interpolates it into a Bezier path. It then walks that path to give every level one
 * position, spacing levels further apart where a level or the one before it has a reward. A pool
 * of twenty icons is recycled whenever the scroll panel's clip offset moves, so only levels near
 * the visible window hold an icon. OnEnable reads setupData to decide whether to recentre on the
 * character pin and whether to play the level-up sequence, which ends by switching to the level-up
 * screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelMapScreen : ScreenBase
{
	/// <summary>
	/// OnEnable picks the mode from setupData: 1 gives LevelSequence, -1 gives ResetScrollPos and
	/// any other value gives None; the enum's own numbers are not the setupData values.
	/// </summary>
	enum SetupMode
	{
		ResetScrollPos = 0,
		None = 1,
		LevelSequence,
	}

	public UITexture mapBack;
	public GameObject levelMapIconPrefab;
	public UIPanel scrollViewPanel;
	public GameObject characterPin;
	public UISprite characterPinSprite;
	public TweenScale onionBoostButtonTweenScale;

	SetupMode setupMode;

	private List<LevelMapIcon> levelMapIcons = new List<LevelMapIcon>();

	public bool showCharacterUnlocks = true;

	public UILabel boostedLabel;

	public AudioClip startLevelUpSequence;
	public AudioClip explodeGiftLevelUpSequence;
	public AudioClip rumblingGiftLevelUpSequence;

	public GameObject interactionBlockCollider;

	public BezierRenderer bezierRenderer;

	/// <summary>
	/// Compared with the clip offset y every frame; the start value makes the first Update see a
	/// change and run SetVisibleLevelIcons.
	/// </summary>
	private float lastScrollPos = -9999;

	/// <summary>
	/// One local position per level, indexed by level minus one and filled once by
	/// CalculateIconPositions with MaxLevel entries.
	/// </summary>
	List<Vector3> mapLevelIconPositions;

	/// <summary>
	/// Scratch collections that SetVisibleLevelIcons clears and refills on every call.
	/// </summary>
	private List<int> setupLevels = new List<int>();
	private Stack<LevelMapIcon> unusedIcons = new Stack<LevelMapIcon>();

	private BezierPath path = new BezierPath();

	/// <summary>
	/// Path shape inputs; BuildPathBezierPoints compares them with the last* fields and skips
	/// rebuilding when none changed.
	/// </summary>
	public float horizontalDistance = 600.0f;
	public float verticalDistance = 700.0f;
	public int numPoints = 110;

	/// <summary>
	/// Margins that SetBackground adds above the last icon and below the first.
	/// </summary>
	private float distanceFromTopIcon = 800f;
	private float distanceFromBottomIcon = 600f;

	private List<Vector3> bezierPointsProc = new List<Vector3>();

	float lastHorizontalDistance = 0;
	float lastVerticalDistance = 0;
	float lastNumPoints = 0;

	public override void Awake()
	{
		base.Awake();
		// The order matters: GetMinDistance reads the reward dictionaries and walks the path, so
		// both must exist before CalculateIconPositions runs, and SetCharacterPin and
		// SetBackground need the positions it builds.
		CreateMajorUnlockItemList();
		BuildPathBezierPoints();

		CalculateIconPositions();
		SetCharacterPin( Player.Instance.Level );

		SetBackground();

		// Fixed pool of twenty icons parented under the path renderer; SetVisibleLevelIcons logs
		// OutOfIcons when a window needs more than the pool holds.
		for( int i = 0; i < 20; i++ )
		{
			GameObject go = NGUITools.AddChild( bezierRenderer.gameObject, levelMapIconPrefab );
			LevelMapIcon icon = go.GetComponent<LevelMapIcon>();
			levelMapIcons.Add( icon );
		}
	}

	void OnEnable()
	{
		foreach( LevelMapIcon icon in levelMapIcons )
		{
			icon.Invalidate();
		}
		if( setupData == 1 ) { setupMode = SetupMode.LevelSequence; }
		else if( setupData == -1 ) { setupMode = SetupMode.ResetScrollPos; }
		else { setupMode = SetupMode.None; }

		boostedLabel.text = Player.Instance.CurrentTotalBoost;

		// During the level sequence the pin starts on the previous level so ShowLevelUpSequence
		// can move it up; for example, at player level 7 the pin is placed on level 6.
		int newCurrentLevel = (setupMode == SetupMode.LevelSequence) ? Player.Instance.Level - 1 : Player.Instance.Level;
		SetCharacterPin( newCurrentLevel );
		// SetScrollPos centres using the pin's world position, so it must follow SetCharacterPin;
		// SetVisibleLevelIcons then reads the clip offset that centring changed.
		SetScrollPos();

		SetVisibleLevelIcons();

		//Level sequence
		if( setupMode == SetupMode.LevelSequence )
		{
			// The collider blocks input while the sequence plays and is turned off for every other
			// mode.
			interactionBlockCollider.SetActive( true );
			StartCoroutine( ShowLevelUpSequence() );
		}
		else
		{
			interactionBlockCollider.SetActive( false );
		}

		//OnionBoost button
		if( setupMode == SetupMode.ResetScrollPos && onionBoostButtonTweenScale != null )
		{
			// Play, reset, play restarts the button tween forward from its start, whatever state
			// it was left in.
			onionBoostButtonTweenScale.PlayForward();
			onionBoostButtonTweenScale.ResetToBeginning();
			onionBoostButtonTweenScale.PlayForward();
		}
	}

	/// <summary>
	/// Takes the active icon showing the player's current level, moves the pin onto it over one
	/// second and waits for the gift effect to finish before opening the level-up screen.
	/// </summary>
	IEnumerator ShowLevelUpSequence()
	{
		LevelMapIcon icon = null;
		// Only active icons are considered, because pooled inactive icons keep whatever level they
		// last showed.
		foreach( LevelMapIcon i in levelMapIcons )
		{
			if( NGUITools.GetActive( i.gameObject ) && i.Level == Player.Instance.Level )
			{
				icon = i;
				break;
			}
		}
		icon.SetIsTargetForLevelUpSequence(); //hide the item for the last level until the sequence ends
		NGUITools.PlaySound( startLevelUpSequence );

		yield return new WaitForSeconds( 0.25f );

		characterPin.GetComponent<TweenScale>().ResetToBeginning();
		characterPin.GetComponent<TweenScale>().PlayForward();
		// Each yield waits for the inner coroutine to finish, so the gift effect starts only once
		// the pin has arrived.
		yield return StartCoroutine( MoveToPosition( characterPin, GetIconPos( Player.Instance.Level ), 1 ) );
		yield return StartCoroutine( icon.PlayOpenGiftEffect( explodeGiftLevelUpSequence, rumblingGiftLevelUpSequence ) );
		ScreenManager.Instance.SetLevelUpScreen();
	}

	/// <summary>
	/// Moves the object linearly with t = elapsed / duration, one step per frame; for example, with
	/// duration 1 and 0.25 s elapsed it is a quarter of the way along.
	/// </summary>
	IEnumerator MoveToPosition( GameObject go, Vector3 newPosition, float duration )
	{
		float elapsedTime = 0.0f;
		Vector3 startingPos = go.transform.localPosition;
		while( elapsedTime < duration )
		{
			go.transform.localPosition = Vector3.Lerp( startingPos, newPosition, elapsedTime / duration );
			elapsedTime += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>
	/// Places the pin on the given level's icon position and picks its sprite from the current
	/// character type; any type not listed keeps the first sprite name.
	/// </summary>
	void SetCharacterPin( int level )
	{
		if( Player.Instance == null )
		{
			return;
		}
		characterPin.transform.localPosition = GetIconPos( level );

		string spriteName = "map_pin_shrek";
		switch( GameModule.Instance.CurrentCharacter.GetCharacterType() )
		{
			case CharacterType.Shrek:	spriteName = "map_pin_shrek"; break;
			case CharacterType.Puss:	spriteName = "map_pin_puss"; break;
			case CharacterType.Donkey:	spriteName = "map_pin_donkey"; break;
		}
		characterPinSprite.spriteName = spriteName;
	}

	Dictionary<int, BaseItem> majorItemsDict = new Dictionary<int, BaseItem>();
	Dictionary<int, BaseItem> minorItemsDict = new Dictionary<int, BaseItem>();
	/// <summary>
	/// Builds per-level reward lookups. Major rewards are feature unlocks whose unlockFeature
	/// contains "Character", followed by backgrounds. Minor rewards are mini-game objects, followed
	/// by potions. Because a level that already has an entry is skipped, the first item found for a
	/// level wins, so a character unlock beats a background on the same level.
	/// </summary>
	void CreateMajorUnlockItemList()
	{
		List<BaseItem> items = GameItemDatabase.GetItemsByType( BaseItem.ItemType.UnlocksFeature );
		foreach( BaseItem item in items )
		{
			if( majorItemsDict.ContainsKey( item.unlockLevel ) == false )
			{
				if( item.unlockFeature.Contains( "Character" ) )
				{
					majorItemsDict.Add( item.unlockLevel, item );
				}
			}
		}

		List<BaseItem> backgrounds = GameItemDatabase.GetItemsByType( BaseItem.ItemType.Background );
		foreach( BaseItem background in backgrounds )
		{
			if( majorItemsDict.ContainsKey( background.unlockLevel ) == false )
			{
				majorItemsDict.Add( background.unlockLevel, background );
			}
		}

		List<BaseItem> miniGameObjects = GameItemDatabase.GetItemsByType( BaseItem.ItemType.MiniGameObjects );
		foreach( BaseItem miniGameObject in miniGameObjects )
		{
			if( minorItemsDict.ContainsKey( miniGameObject.unlockLevel ) == false )
			{
				minorItemsDict.Add( miniGameObject.unlockLevel, miniGameObject );
			}
		}

		List<BaseItem> potions = GameItemDatabase.GetItemsByType( BaseItem.ItemType.Potions );
		foreach( BaseItem potion in potions )
		{
			if( minorItemsDict.ContainsKey( potion.unlockLevel ) == false )
			{
				minorItemsDict.Add( potion.unlockLevel, potion );
			}
		}
	}

	protected override void OnBackButtonPressed()
	{
		//ok to press back unless we're going through a level sequence
		if( setupMode != SetupMode.LevelSequence && !IsShowingBoostInfo() )
		{
			ScreenManager.Instance.SetScreen( ScreenType.CharacterScreen, 0, false );
		}
	}

	protected override void Update()
	{
		base.Update();

		// The icon window is recomputed only on frames where the vertical clip offset changed.
		if( lastScrollPos != scrollViewPanel.clipOffset.y )
		{
			lastScrollPos = scrollViewPanel.clipOffset.y;
			SetVisibleLevelIcons();
		}
	}

	/// <summary>
	/// Reassigns pooled icons to the levels inside the panel's clip window widened by 600 above and
	/// below. For example, with clip y 2000 and height 1200, bottom is 800 and top is 3200.
	/// </summary>
	private void SetVisibleLevelIcons()
	{
		float offset = 600; //the height of a LevelMapIcon

		float lastY = scrollViewPanel.clipOffset.y;
		float height = scrollViewPanel.baseClipRegion.w;

		//the y coord of the bottom and top of the panel, plus the extra 'offset'
		float bottom = lastY - (0.5f * height) - offset;
		float top = lastY + (0.5f * height) + offset;

		//Initial guess at the bottom index level
		float avgYDiff = (mapLevelIconPositions[ mapLevelIconPositions.Count - 1 ].y - mapLevelIconPositions[ 0 ].y ) / (float)(mapLevelIconPositions.Count - 1);
		// The starting guess divides bottom by the average vertical gap and backs off eight
		// levels. For example, with bottom 800 and gap 350, floor(2.28) - 8 = -6, which is clamped
		// to 1 and then stepped up until the icon reaches bottom.
		int lowerLevel = Mathf.FloorToInt( bottom / avgYDiff ) - 8;
		int newBottom = Mathf.Max( lowerLevel, 1);
		//if the minimum height is too low, move it up
		while( GetIconPos( newBottom ).y < bottom )
		{
			newBottom++;
		}

		//Initial guess at the top index level
		int upperLevel = newBottom + 5;
		int maxTop = Player.Instance.MaxLevel;
		// The cap at MaxLevel keeps GetIconPos inside the position list while the loop below
		// climbs toward top.
		upperLevel = Mathf.Min( upperLevel, maxTop);
		//if the maximum height is too high, move it down
		while( GetIconPos( upperLevel ).y < top && upperLevel < maxTop )
		{
			upperLevel++;
		}

		setupLevels.Clear();
		unusedIcons.Clear();
		for( int i = 0; i < levelMapIcons.Count; ++i )
		{
			LevelMapIcon icon = levelMapIcons[ i ];
			// An icon keeps its level only when that level lies strictly between the two ends and
			// no other icon already claimed it; duplicates and out-of-window icons go back to the
			// pool.
			if( icon.Level > newBottom && icon.Level < upperLevel && !setupLevels.Contains( icon.Level ) )
			{
				setupLevels.Add( icon.Level );
				icon.gameObject.SetActive( true );
			}
			else
			{
				unusedIcons.Push( icon );
				icon.gameObject.SetActive( false );
			}
		}
		// This loop includes both end levels while the keep test above excludes them, so the end
		// levels are always filled again from the pool.
		for( int i = newBottom; i <= upperLevel; ++i )
		{
			if( !setupLevels.Contains( i ) )
			{
				if( unusedIcons.Count == 0 ) //if out of icons, can happen if visible icons are reside on the same and/or adjacent positions ; SHOULD NOT HAPPEN
				{
					Debug.LogError( "OutOfIcons" );
				}
				else
				{
					LevelMapIcon icon = unusedIcons.Pop();
					icon.transform.localPosition = GetIconPos( i );
					icon.SetLevel( i );
					icon.gameObject.SetActive( true );
				}
			}
		}
	}

	/// <summary>
	/// Levels are 1-based, so level n reads index n - 1; level 0 logs an error before the lookup at
	/// index -1, which List&lt;T&gt; rejects with an exception.
	/// </summary>
	private Vector3 GetIconPos( int level )
	{
		if( level == 0 ) { Debug.LogError( "Out of range - there is no level zero" ); }
		return mapLevelIconPositions[ level - 1 ];
	}

	private void CalculateIconPositions()
	{
		// The positions are built only once; later calls return at once.
		if( mapLevelIconPositions != null ) { return; }
		mapLevelIconPositions = new List<Vector3>();
		mapLevelIconPositions.Capacity = Player.Instance.MaxLevel;
		float bezierPos = 0;
		Vector3 pos = Vector3.zero;
		// Level 1 sits at path parameter 0. Each later level is searched forward from the previous
		// one, and bezierPos is passed by ref so every search continues where the last one
		// stopped.
		for( int i = 1; i <= Player.Instance.MaxLevel; ++i )
		{
			if( i == 1 )
			{
				pos = GetPositionOnPath( path, bezierPos );
				mapLevelIconPositions.Add( pos );
			}
			else
			{
				pos = GetNextPos( path, pos, GetMinDistance( i ), ref bezierPos );
				mapLevelIconPositions.Add( pos );
			}
		}
	}

	/// <summary>
	/// Stretches the map texture from 600 below level 1 to 800 above the last level. For example,
	/// with icons at y 0 and 30000 the height is 31400 and the uv height is about 20.4. The
	/// texture's bottom edge goes to y -600, which matches bottomOfMap when the first icon sits at
	/// y 0.
	/// </summary>
	private void SetBackground()
	{
		int minBottomIcon = 1;
		float bottomOfMap = GetIconPos( minBottomIcon ).y - distanceFromBottomIcon;
		float topOfMap = GetIconPos( Player.Instance.MaxLevel ).y + distanceFromTopIcon;
		float mapHeight = topOfMap - bottomOfMap;
		mapBack.height = Mathf.FloorToInt( mapHeight );
		Rect r = mapBack.uvRect;
		r.height = mapHeight / 1536; //5 images * 1536px tall, overlapping by 768
		mapBack.uvRect = r;
		mapBack.transform.localPosition = new Vector3( 0, mapHeight * 0.5f - distanceFromBottomIcon, 10 );
	}

	private void SetScrollPos()
	{
		// Mode None leaves the panel wherever it was last scrolled.
		if( setupMode == SetupMode.LevelSequence || setupMode == SetupMode.ResetScrollPos )
		{
			//scroll to the current player location
			float rootScale = NGUITools.GetRoot( gameObject ).transform.localScale.y;
			//scroll the screen by 75% of the screen height, so the players icon will be shown at 25% before the top of the screen
			float panelOffset = scrollViewPanel.baseClipRegion.w * 0.25f * rootScale;
			Vector3 target = new Vector3( 0, characterPin.transform.position.y + panelOffset, 0 );
			CenterOn( target );
			// Passing true clamps the scroll view inside its bounds at once instead of springing
			// back.
			scrollViewPanel.GetComponent<UIScrollView>().RestrictWithinBounds( true );
		}
	}

	/// <summary>
	/// Level 1 returns 0 because there is no earlier icon. For example, a level with a potion after
	/// a level with no reward gets 330, and two reward levels in a row get 470.
	/// </summary>
	private float GetMinDistance( int level )
	{
		if( level == 1 )
		{
			return 0;
		}
		//the min distance is dependant upon wheter we have a major, minor(ish) or no prize for the current level we're determining, and the previous level's prize status
		float min0 = 300;
		float minM = 330;
		float min1 = 440;
		float min2 = 470;

		int last = level - 1;
		bool lastHasReward = GetMajorUnlockItem( last ) != null || GetMinorUnlockItem( last ) != null;
		bool thisHasReward = GetMajorUnlockItem( level ) != null || GetMinorUnlockItem( level ) != null;

		if( lastHasReward && thisHasReward )
		{
			return min2;
		}
		if( !lastHasReward && thisHasReward )
		{
			return minM;
		}
		if( lastHasReward || thisHasReward )
		{
			return min1;
		}
		return min0;
	}

	/// <summary>
	/// Steps the path parameter forward by 0.05 until the sample is at least minDistance from
	/// prevPos, so the real gap can exceed the minimum by up to one step; a minimum of 0 accepts
	/// the first step.
	/// </summary>
	private Vector3 GetNextPos( BezierPath path, Vector3 prevPos, float minDistance, ref float bezierPos )
	{
		minDistance *= minDistance;		//we only test for distance magnitudes, so we can square the minDistance value for less heavy math in the while loop
		float step = 0.05f;
		bezierPos += step;
		//first get the new position on the path
		Vector3 pos = GetPositionOnPath( path, bezierPos );
		//then as long as the current position is too close to the previous one, move further along the path
		while( ( pos - prevPos ).sqrMagnitude < minDistance )
		{
			bezierPos += step;
			pos = GetPositionOnPath( path, bezierPos );
		}
		return pos;
	}

	private Vector3 GetPositionOnPath( BezierPath path, float pos )
	{
		//path is a list of bezier points
		//pos is a float ranging from 0 to path.count
		return path.CalculateBezierPoint( Mathf.FloorToInt( pos ), pos % 1 );
	}

	/// <summary>
	/// Returns null when no major reward exists for the level; GetMinDistance relies on that to
	/// test for a reward.
	/// </summary>
	public BaseItem GetMajorUnlockItem( int level )
	{
		if( majorItemsDict.ContainsKey( level ) )
		{
			return majorItemsDict[ level ];
		}
		return null;
	}

	public BaseItem GetMinorUnlockItem( int level )
	{
		if (minorItemsDict.ContainsKey( level ) )
		{
			return minorItemsDict[ level ];
		}
		return null;
	}

	/// <summary>
	/// Builds control points that alternate left and right of centre at plus or minus half of
	/// horizontalDistance and rise by verticalDistance each. For example, with 600 and 700, point 0
	/// is near (-300, 0) and point 1 near (300, 700).
	/// </summary>
	private void BuildPathBezierPoints()
	{
		if (lastHorizontalDistance == horizontalDistance &&
			lastVerticalDistance == verticalDistance &&
			lastNumPoints == numPoints)
		{
			return;
		}

		int randomSeed = Random.seed;
		// A fixed seed gives the same jitter, and so the same map, on every run; the caller's seed
		// is put back afterwards so other random draws are unaffected.
		Random.seed = 123456;

		bezierPointsProc.Clear();

		float height = 0;

		for (int i = 0; i < numPoints; i++)
		{
			bool isLeft = (i % 2 == 0);

			// Both jitter components are in [0, 1], so each point moves up and to the right by a
			// length of at most 150.
			Vector3 randomness = new Vector3( Random.value, Random.value, 0);
			randomness.Normalize();
			randomness *= Random.value * 150.0f;
			if (isLeft)
			{
				bezierPointsProc.Add(randomness + new Vector3(horizontalDistance * -0.5f, height, 0.0f));
			}
			else
			{
				bezierPointsProc.Add(randomness + new Vector3(horizontalDistance * 0.5f, height, 0.0f));
			}

			height += verticalDistance;
		}

		Random.seed = randomSeed;

		lastHorizontalDistance = horizontalDistance;
		lastVerticalDistance = verticalDistance;
		lastNumPoints = numPoints;

		// The renderer gets this same list object, so later rebuilds of bezierPointsProc change
		// what it draws.
		bezierRenderer.bezierPoints = bezierPointsProc;
		path.Interpolate(bezierPointsProc, bezierRenderer.bezierInterpolateScale);
	}
	
	public void CenterOn( Vector3 target )
	{
		Vector3[] corners = scrollViewPanel.worldCorners;
		// Corners 0 and 2 are opposite corners of the panel, so their midpoint is its centre.
		Vector3 panelCenter = (corners[2] + corners[0]) * 0.5f;
		CenterOn( target, panelCenter );
	}
	void CenterOn( Vector3 target, Vector3 panelCenter )
	{
		Transform trans = scrollViewPanel.cachedTransform;
		// Works in panel-local space. Axes the scroll view can't move are zeroed, then the panel
		// transform moves by minus delta and the clip offset by plus delta, so the content shifts
		// while the clip region follows it.
		Vector3 delta = trans.InverseTransformPoint( target ) - trans.InverseTransformPoint( panelCenter );
		if( scrollViewPanel.GetComponent<UIScrollView>().canMoveHorizontally == false ) {
			delta.x = 0;
		}
		if( scrollViewPanel.GetComponent<UIScrollView>().canMoveVertically == false ) {
			delta.y = 0;
		}
		delta.z = 0f;
		trans.localPosition = trans.localPosition - delta;
		Vector4 cO = scrollViewPanel.clipOffset;
		cO.x += delta.x;
		cO.y += delta.y;
		scrollViewPanel.clipOffset = cO;
	}


	bool IsShowingBoostInfo()
	{
		// Unity's == treats a destroyed object as null, so the popup stops counting once it has
		// been destroyed.
		return boostInfo != null;
	}

	public GameObject boostInfoPrefab;
	GameObject boostInfo = null;
	public void OnTapBoostInfo()
	{
		// Resets the button's scale tween to its start and turns it off.
		if( onionBoostButtonTweenScale != null )
		{
			onionBoostButtonTweenScale.PlayForward();
			onionBoostButtonTweenScale.ResetToBeginning();
			onionBoostButtonTweenScale.enabled = false;
		}

		boostInfo = NGUITools.AddChild( this.gameObject, boostInfoPrefab );
	}
}
