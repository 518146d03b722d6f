/*
 * Runs a match-3 board. SetLevel builds the spaces and links each one to its match and fall
 * neighbours in every direction. StartGame deals a board with no ready-made match and at least one
 * possible move. Player input goes through Select and TrySwapSelectedWith into MakeTurn. Solve
 * scans every line for runs, and DoChainSequence turns runs into specials, fires specials, scores
 * and clears spaces, then refills with FillGaps and CreateBlocks until no run remains. The
 * isMoving flag blocks selection and holds off hints while animation coroutines run, and direction
 * index i^1 is used as the opposite of i.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using WelteTix ;
using WelteTix.Extensions;
using UnityEngine;
using WelteTix.Statistics;

namespace Match3
{
  public class Board : Singleton<Board>
  {
    /// <summary>
    /// SetLevel overwrites this from the level data, and OnAddMoreMoves raises it during play.
    /// </summary>
    public int MaxMoves = 20;
    /// <summary>
    /// Shortest same-coloured run that counts as a match; SetLevel derives the Long and Max special
    /// thresholds from it.
    /// </summary>
    public int matchLength = 3;
    /// <summary>
    /// Limits how many times ResetBoard re-applies overrides while rerolling colours; zero or less
    /// means the overrides are re-applied on every reroll.
    /// </summary>
    public int maxResetAttempts = 100;

    /// <summary>
    /// One clip per chain step, indexed by chain count; chains longer than the array reuse the last
    /// clip.
    /// </summary>
    public AudioClip[] matchChains;
    public SpriteData hintSprite;
    public bool resetOnMatchAll;
    public bool resetOnNoMoreMoves;

    private int scorePerSpace = 100;
    private int chainCountBonus = 50;
    private float tweenScoreDuration = 1.5f;


    public string MovesLeftDisplay { get { return MovesLeft.ToString(); } }
    /// <summary>
    /// Computed on every read, so raising MaxMoves takes effect at once.
    /// </summary>
    public int MovesLeft { get { return ( MaxMoves - moveCount ); } }


    #region Board State

    private int moveCount;
    public int score;
    /// <summary>
    /// Starts true so Update keeps pushing the hint timer back until SetLevel has linked the
    /// spaces.
    /// </summary>
    private bool isMoving = true;
    private GameState gameState;

    // helpers
    private int tweenPrevScore;
    private float finishTweenTime;


    public string DisplayScore { get { return CurrentTweenScore.ToString(); } }
    
    /// <summary>
    /// Restarts the count-up from the value currently shown, so a second add during a tween
    /// continues from there instead of jumping back.
    /// </summary>
    void AddScore(int add)
    {
      float now = Time.time;
      tweenPrevScore = CurrentTweenScore;
      finishTweenTime = now + tweenScoreDuration;
      score += add;
    }


    public int CurrentTweenScore
    {
      get
      {
        // life goes from 0 at the add to 1 after tweenScoreDuration. Example: previous 200, score
        // 500, 0.75 s later life is 0.5 and 350 is shown.
        float life = 1.0f - Mathf.Clamp01( ( finishTweenTime - Time.time ) / tweenScoreDuration );
        return (int)Mathf.Lerp( tweenPrevScore, score, life );
      }
    }

    public GridStyle GridStyle { get { return gridStyle; } }
    #endregion Board Status


    #region Static Data Members

    public static Board Instance
    {
      get { return mInstance as Board; }
      set { mInstance = value; }
    }

    #endregion Static Data Members


    #region MonoBehaviour

    void Awake()
    {
      // The listener calls OnAddMoreMoves by name, which adds the message's integer value to
      // MaxMoves.
      MessageManager.RegisterListener( new Listener( MessageID.Match3AddMoveMoves, this.gameObject, "OnAddMoreMoves" ) );

      // create object pools
      int numInPool = 77;
      // Pools are filled up front so blocks and effects can be reused through Spawn rather than
      // created during play.
      prefabs.block.CreatePool( numInPool );
      prefabs.normalParticleSystem.CreatePool( numInPool );
      prefabs.longParticleSystem.CreatePool( numInPool );
      prefabs.overlapParticleSystem.CreatePool( numInPool );
      prefabs.maxParticleSystem.CreatePool( numInPool );
      prefabs.overlapGemParticleSystem.CreatePool( 20 );
      
    }


    public void OnAddMoreMoves( Message message )
    {
      MaxMoves += message.intMessageValue;
    }

    void Update()
    {
      // While anything animates, the next hint is kept two seconds away, so a hint only appears
      // after the board has been still for that long.
      if ( isMoving )
        nextHintTime = Time.time + subsequentHintPeriod;

      if ( Time.time > nextHintTime )
      {
        ComputeHint();
        nextHintTime = Time.time + subsequentHintPeriod;
      }

      // Releasing the button drops the selection, so a swap needs press-and-drag onto a neighbour
      // before the release.
      if ( Input.GetMouseButtonUp( 0 ) )
        selected = null;
    }

    #endregion MonoBehaviour

 
    #region Initialization
    
    public void SetLevel( LevelData data, IEnumerable<SpaceInfo> spaceInfos, Vector2[] spawnVectors, IEnumerable<Vector2> blockeds, IEnumerable<SpaceOverride> spaceOverrides )
    {
      gameState = GameState.SetLevel;
      levelData = data;
      GridStyle gridStyle = data.gridStyle;
      MaxMoves = data.MaxMoves;
      this.gridStyle = gridStyle;
      overrides = spaceOverrides;
      // One direction per spawn vector; the neighbour arrays below use the same indices.
      int boardDimensions = spawnVectors.Length;

      directions = new Direction[ boardDimensions ];
      for ( int i=0; i<boardDimensions; i++ )
      {
        Direction direction = new Direction();
        direction.spawnVector = spawnVectors[i];
        directions[i] = direction;
      }

      foreach ( Vector2 blocked in blockeds )
      {
        GameObject newBlock = NGUITools.AddChild( gameObject, prefabs.background );
        // Blocked cells only get a background sprite and no Space, so they never hold blocks.
        newBlock.transform.localPosition = (Vector3) blocked + 4*Vector3.forward;
        Utility.SetSpriteData( newBlock, gridStyle.GetSpaceSpriteData( TileTypes.Blocked ) );
      }

      foreach ( SpaceInfo spaceInfo in spaceInfos )
      {
        if ( spaceInfo.empty )
        {
          GameObject newEmpty = NGUITools.AddChild( gameObject, prefabs.background );
          newEmpty.transform.localPosition = (Vector3) spaceInfo.position + 4*Vector3.forward;
          Utility.SetSpriteData( newEmpty, gridStyle.GetSpaceSpriteData( TileTypes.Empty ) );
        }
        else
        {
          // Only non-empty cells get a Space; empty cells leave spaceInfo.space null, which the
          // linking pass relies on.
          spaceInfo.space = prefabs.space.Spawn( transform );
          spaceInfo.space.transform.localScale = Vector3.one;
          spaceInfo.space.transform.localPosition = (Vector3) spaceInfo.position + 4*Vector3.forward;
          spaceInfo.space.defaultMatched = spaceInfo.matched;

          // offset depth of matched sprite
          spaceInfo.space.matchedSprite.transform.position = ((Vector3)(Vector2) spaceInfo.space.matchedSprite.transform.position) + 3*Vector3.forward;
        }
      }

      // Second pass, run after every Space exists, so neighbours can be looked up through their
      // SpaceInfo.
      foreach ( SpaceInfo info in spaceInfos )
      {
        if ( info.space == null )
          continue;
        
        Space space = info.space;

        space.fallNeighbors  = new Space[ boardDimensions ];
        space.matchNeighbors = new Space[ boardDimensions ];

        for ( int i=0; i<boardDimensions; i++ )
        {
          SpaceInfo neighbor = info.neighbors[i];

          // Match neighbours are strictly adjacent, so a gap ends a line. A space with no match
          // neighbour in direction i becomes a start point for scanning lines in that direction.
          if ( neighbor != null && neighbor.space != null )
            space.matchNeighbors[i] = neighbor.space;
          else
            directions[i].matchEnds.Add( space );
          
          // Fall neighbours skip over empty cells to the next real Space, so blocks can drop
          // across gaps. A space with none in direction i is an end of its column for direction i.
          while ( true )
          {
            if ( neighbor == null )
              break;

            if ( neighbor.space != null )
            {
                space.fallNeighbors[i] = neighbor.space;
              break;
            }

            neighbor = neighbor.neighbors[i];
          }

          if ( space.fallNeighbors[i] == null )
            directions[i].fallEnds.Add( space );
        }
      }

      // With matchLength 3, a run of 4 makes a Long special and a run of 5 or more makes a Max
      // special.
      longMatchLength = matchLength+1;
      maxMatchLength = 2*(matchLength-1) + 1;

      isMoving = false;
    }
    
    public IEnumerator StartGame()
    {
      isMoving = true;
      // Runs with isMoving set, so no input or hints can interfere while the first board is dealt.
      yield return StartCoroutine( ResetBoard( true ) );

      isMoving = false;
      gameState = GameState.Playing;
    }
    #endregion Initialization

    
    #region Interface

    public void Select( Space space )
    {
      // Selection is refused during animations or once no moves remain, which also stops new turns
      // from starting.
      if ( isMoving || MovesLeft <= 0 )
        return;

      selected = space;
    }

    public void TrySwapSelectedWith( Space space )
    {
      if ( selected == null )
        return;

      // Only direct match neighbours can be swapped; anything else is ignored and the selection is
      // kept.
      if ( !selected.IsMatchNeighborOf( space ) )
        return;
      
      StartCoroutine( MakeTurn( selected, space ) );
      selected = null;
    }

    #endregion Impl.


    #region Hints

    /// <summary>
    /// Tries each adjacent pair once by swapping, solving and swapping back. On the first swap that
    /// yields a match it pulses that match's blocks and returns true. Returns false when no move
    /// exists.
    /// </summary>
    bool ComputeHint()
    {
      HashSet<Space> swappedSpaces = new HashSet<Space>();

      Space[] spaces = GameObject.FindObjectsOfType<Space>();
      for ( int i=0; i<spaces.Length; i++ )
      {
        Space spaceA = spaces[i];

        // Each space is marked before its neighbours are checked, so a pair is tested only from
        // whichever of its two spaces comes first.
        swappedSpaces.Add( spaceA );

        for ( int j=0; j<spaceA.matchNeighbors.Length; j++ )
        {
          Space spaceB = spaceA.matchNeighbors[j];
          if ( spaceB == null )
            continue;

          if ( swappedSpaces.Contains( spaceB ) )
            continue;

          // The swap only changes block references, so solving and swapping back leaves nothing
          // visible behind.
          Swap( spaceA, spaceB );
          Solution solution = Solve( null, null );
          Swap( spaceA, spaceB );

          if ( solution.blocks.Count > 0 )
          {
            CreateHint( solution );

            return true;
          }
        }
      }

      return false;
    }


    /// <summary>
    /// Fills empty spaces by walking each column from its far end (the fall ends of the opposite
    /// direction) along the fall direction until an occupied space is reached. The new blocks are
    /// then stacked outside the board along the spawn vector.
    /// </summary>
    List<Block> CreateBlocks()
    {
      Direction direction = directions[ fallIndex^1 ];
      List<Block> allBlocks = new List<Block>();

      foreach ( Space fallEnd in direction.fallEnds )
      {
        var columnOfBlocks = new List<Block>();

        Space space = fallEnd;
        while ( space != null )
        {
          if ( space.block != null )
            break;

          Block block = space.CreateBlock();
          block.AssignRandomColor();

          columnOfBlocks.Add( block );
          allBlocks.Add( block );

          space = space.fallNeighbors[ fallIndex ];
        }

        Vector2 normSpawnVector = direction.spawnVector.normalized;
        int count = columnOfBlocks.Count;
        Vector2 fallEndVector = fallEnd.transform.position;

        for ( int i=0; i<count; i++ )
        {
          // The new block lowest in the column gets i = 0 and sits nearest, and each one above it
          // is one normalised spawn step further out, so the column keeps its order while falling.
          Block block = columnOfBlocks[ count-1-i ];
          block.transform.localPosition = (Vector3)( fallEndVector + direction.spawnVector + i*normSpawnVector ) + 0*Vector3.forward;
        }
      }

      return allBlocks;
    }


    /// <summary>
    /// Adds the hint prefab as a child of the space's block, offset 2 along z.
    /// </summary>
    bool CreateHint( Space space )
    {
      GameObject newHint = NGUITools.AddChild( space.block.gameObject, prefabs.hint );
      newHint.transform.localPosition = ((Vector3)(Vector2) space.block.transform.position) + 2*Vector3.forward;

      return true;
    }

    void CreateHint( Solution solution )
    {
      foreach ( Block block in solution.blocks )
      {
        StartCoroutine( block.PlayHint() );
      }

    }

    #endregion Computer


    #region Turn

    /// <summary>
    /// Removes disallowed special types first. For each qualifying match, it turns the first Normal
    /// block into the special, so the swapped block that Solve put first is preferred. That space
    /// and block are taken out of the solution so they survive the clear, and the space is returned
    /// so it can still be scored and marked.
    /// </summary>
    List<Space> CreateSpecials( Solution solution )
    {
      foreach ( BlockType blockType in dontCreateSpecials )
        solution.specialsToCreate.Remove( blockType );

      List <Space> matchedSpaces = new List<Space>();

      foreach ( KeyValuePair<BlockType, List<List<Space>>> kvp in solution.specialsToCreate )
      {
        foreach ( List<Space> match in kvp.Value )
        {
          foreach ( Space space in match )
          {
            if ( space.block.blockType != BlockType.Normal )
              continue;

            space.block.SetSpecialType( kvp.Key );
            solution.spaces.Remove( space );
            solution.blocks.Remove( space.block );
            matchedSpaces.Add( space );
            break;
          }
        }
      }

      return matchedSpaces;
    }


    IEnumerator Fall( IEnumerable<Block> blocks )
    {
      foreach ( Block block in blocks )
        StartCoroutine( block.Fall() );

      yield return StartCoroutine( WaitForBlocks( blocks ) );
    }


    /// <summary>
    /// Walks each column from its fall end against the fall direction. Each empty space pulls in
    /// the nearest block above it, skipping further empties. Example: from the bottom, [empty, A,
    /// empty, B] becomes [A, B, empty, empty], and CreateBlocks then fills the top two.
    /// </summary>
    List<Block> FillGaps()
    {
      List<Block> movingBlocks = new List<Block>();
      Direction direction = directions[ fallIndex ];
      int matchIndex = fallIndex^1;

      foreach ( Space fallEnd in direction.fallEnds )
      {
        Space space = fallEnd;

        while ( space != null )
        {
          if ( space.block == null )
          {
            Space neighbor = space.fallNeighbors[ matchIndex ];
            while ( neighbor != null )
            {
              Block block = neighbor.block;

              if ( block != null )
              {
                space.SetBlock( block );
                neighbor.SetBlock( null );

                movingBlocks.Add( block );
                break;
              }

              neighbor = neighbor.fallNeighbors[ matchIndex ];
            }
          }

          space = space.fallNeighbors[ matchIndex ];
        }
      }

      return movingBlocks;
    }

    /// <summary>
    /// One loop per chain step: make specials, fire specials, score and clear, shrink, refill,
    /// drop, then re-solve. The loop ends when the refilled board has no match.
    /// </summary>
    IEnumerator DoChainSequence( Solution solution, int maxColor )
    {
      int chainCount = 0;

      while ( true )
      {
        int matchedScore = 0;
        List <Space> matchedSpaces = CreateSpecials( solution );

        // Must run after CreateSpecials, which has already taken the new specials out of the
        // solution, so they are not fired in the same step they were created.
        UseSpecials( solution, maxColor ); 

        foreach ( Space space in solution.spaces.Keys )
        {
          // Each cleared space scores scorePerSpace plus chainCount × chainCountBonus, so at chain
          // step 2 it is 100 + 2×50 = 200.
          matchedScore += scorePerSpace + chainCount*chainCountBonus;

          // The delay recorded for the space by solution.Add is passed on, so specials cascade the
          // visual outward.
          space.SetMatched( true, solution.spaces[ space ] );

          space.SetBlock( null );
        }


        // Spaces that just became specials keep their block but still score and count as matched
        // for win conditions.
        foreach ( Space space in matchedSpaces )
        {
          // VISUAL: set matched
          matchedScore += scorePerSpace + chainCount*chainCountBonus;
          space.SetMatched( true, 0 );
        }

        NGUITools.PlaySound( matchChains[ Mathf.Min( chainCount, matchChains.Length-1 ) ] );

        AddScore( matchedScore );

        // The blocks finish shrinking before FillGaps moves anything, so cleared blocks and
        // arriving ones never overlap.
        yield return StartCoroutine( Shrink( solution.blocks ) );
        List<Block> movingBlocks = FillGaps();
        movingBlocks.AddRange( CreateBlocks() );
        yield return StartCoroutine ( Fall( movingBlocks ) );
        // Later steps solve with no swapped blocks and no Max block, so cascades can still form
        // Long and Overlap specials from plain runs.
        solution = Solve( null, null );
        chainCount++;
        if ( solution.blocks.Count == 0 )
          break;
      }
    }

    

    /// <summary>
    /// Swaps, animates and solves. A swap with no result is undone and costs nothing. Otherwise it
    /// uses a move, runs the whole chain and updates the game state. isMoving stays set throughout.
    /// </summary>
    IEnumerator MakeTurn( Space spaceA, Space spaceB )
    {
      // vars that need to be available for 2nd section
      int maxColor = 0;
      Block maxBlock = null;

      {
        isMoving = true;

        Swap( spaceA, spaceB );

        Block[] swappedBlocks =  new Block[]{ spaceA.block, spaceB.block };

        // maxColor takes the colour of the last swapped block that is not Max. maxBlock is set
        // only when exactly one block is Max; two Max blocks reset it to null.
        foreach ( Block block in swappedBlocks )
        {
          if ( block.blockType != BlockType.Max )
            maxColor = block.color;
          else
            maxBlock = maxBlock == null ? block : null;
        }

        yield return StartCoroutine( Slide( swappedBlocks ) );
        // Swapped blocks are passed so Solve puts them first in their runs, and the lone swapped
        // Max block is added to the solution on its own.
        Solution solution =  Solve( new HashSet<Block>( swappedBlocks ), maxBlock );
        if ( solution.blocks.Count == 0 )
        {
          Swap( spaceA, spaceB );
          yield return StartCoroutine( Slide( swappedBlocks ) );
        }
        else
        {
          moveCount++;
          if ( hint != null )
          {
            Destroy( hint.gameObject );
            hint = null;
          }
          yield return StartCoroutine( DoChainSequence( solution, maxColor ) );

          UpdateGameState();

          if ( gameState == GameState.GameOver_FreePlay )
          {
            // After a win with moves to spare, the remaining moves are spent automatically on
            // random specials before the final state is set.
            while ( MovesLeft > 0 )
              yield return StartCoroutine( MakeFreePlayMove() );
            
            UpdateGameState();
          }
        }

        isMoving = false;
      }
    }

    /// <summary>
    /// Spends up to five moves: each picked space is marked matched, given a random special and
    /// added to the current solution, with 0.4 s between picks. The whole set is then resolved as
    /// one chain.
    /// </summary>
    IEnumerator MakeFreePlayMove()
    {
      yield return new WaitForSeconds( 0.4f );

      int maxColor = UnityEngine.Random.Range( 0, 5 );

      int numSpecialsToCreate = Mathf.Min( MovesLeft, 5 );

      Solution solution = Solve( null, null );

      Space[] spaces = GameObject.FindObjectsOfType<Space>();

      // Indices are distinct, so no space is turned special twice in one free-play move.
      List<int> randomSpecialSpaces = GetUniqueRandom( numSpecialsToCreate, spaces.Length );

      foreach ( int index in randomSpecialSpaces )
      {
        moveCount++;

        Space space = spaces[ index ];
        space.matched = true;
        space.block.SetSpecialType( GetRandomSpecialType() );
        solution.Add( space, 0 );

        yield return new WaitForSeconds( 0.4f );
      }

      yield return StartCoroutine( DoChainSequence( solution, maxColor ) );
    }

    /// <summary>
    /// Roughly 20% Max, 40% Overlap and 40% Long, taken from one uniform draw.
    /// </summary>
    BlockType GetRandomSpecialType()
    {
      float random = UnityEngine.Random.Range( 0.0f, 1.0f );

      if ( random > 0.8f )
        return BlockType.Max;
      else if ( random > 0.4f )
        return BlockType.Overlap;
      else
        return BlockType.Long;
    }

    /// <summary>
    /// Draws until num distinct values in [0, max) are collected, rejecting repeats.
    /// </summary>
    List<int> GetUniqueRandom( int num, int max )
    {
      var randomNums = new List<int>();

      int current = UnityEngine.Random.Range( 0, max );

      while ( randomNums.Count < num )
      {
        current = UnityEngine.Random.Range( 0, max );

        if ( !randomNums.Contains( current ) )
          randomNums.Add( current );
      }

      return randomNums;
    }
    #endregion Turn


    #region Game State

    void UpdateGameState()
    {
      GameState oldState = gameState;

      // Order matters: a win is checked first, so winning on the last move ends as PlayerWon, not
      // OutOfMoves. ComputeHint also pulses a hint as a side effect.
      bool wonLevel = CheckWinConditions();

      if ( wonLevel )
      {
        if ( MovesLeft > 0 )
          gameState = GameState.GameOver_FreePlay;
        else
          gameState = GameState.GameOver_PlayerWon;
      }
      else if ( !ComputeHint() )
      {
        gameState = GameState.GameOver_NoMoreMatches;
      }
      else if ( MovesLeft == 0 )
      {
        gameState = GameState.GameOver_OutOfMoves;
      }
      else
      {
        gameState = GameState.Playing;
      }

      if ( oldState != gameState )
      {
        // Listeners are told only when the state actually changes.
        MessageManager.SendToListeners(
          new Message( gameObject, MessageID.Match3GameStateChange, (int) gameState) );
      }
    }

    bool GetIsBoardCleared()
    {
      // level complete when every square is matched
      var spaces = GameObject.FindObjectsOfType<Space>();
      // The board counts as cleared only when every Space has been marked matched at least once.
      for ( int i=0; i<spaces.Length; i++ )
      {
        Space space = spaces[i];

        if ( space.matched )
          continue;

        return false;
      }

      return true;
    }

    bool CheckWinConditions()
    {
      switch ( levelData.winConditions )
      {
      case WinCondition.ClearBoard:
        return GetIsBoardCleared();
      case WinCondition.ReachScore:
        // The score goals use the level's first star threshold.
        return score >= levelData.starScore1;
        case WinCondition.ReachScoreAndClearBoard:
        return ( score >= levelData.starScore1 ) && GetIsBoardCleared();
      }
      
      DebugLog.Warning( "Win condition not implmented: " + levelData.winConditions, DebugType.Game );
      return false;
    }

    #endregion Game State


    #region Status

    public bool IsMoving { get { return isMoving; } }
    public bool HasMovesLeft { get { return MovesLeft > 0; } }

    #endregion Status


    #region Board Operations

    /// <summary>
    /// Colour is set before the type because SetSpecialType builds the special sprite from the
    /// block's current colour. SetColor is ignored once a block is Max.
    /// </summary>
    void OverrideBlocks()
    {
      foreach ( SpaceOverride spaceOverride in overrides )
      {
        spaceOverride.spaceInfo.space.block.SetColor( spaceOverride.color );
        spaceOverride.spaceInfo.space.block.SetSpecialType( spaceOverride.blockType );
      }
    }

    /// <summary>
    /// Resets move count and score, shrinks away any existing blocks, deals a new set, and rerolls
    /// colours until there is no match on the board and at least one possible move. The blocks are
    /// then dropped in.
    /// </summary>
    IEnumerator ResetBoard( bool resetSpaces )
    {
      moveCount = 0;
      score = 0;
      tweenPrevScore = 0;

      List<Block> blocks = new List<Block>();

      foreach ( Space space in GameObject.FindObjectsOfType<Space>() )
      {
        if ( space.block == null )
          continue;

        blocks.Add( space.block );
        space.SetBlock( null );
      }

      if ( blocks.Count > 0 )
        yield return StartCoroutine( Shrink( blocks ) );

      blocks = CreateBlocks();
      OverrideBlocks();

      int resetAttempts = 0;
      // Rerolling recolours overridden blocks too, so overrides are re-applied after each reroll
      // until maxResetAttempts is used up. After that, rerolls keep random colours only.
      while ( Solve( null, null ).blocks.Count > 0 || !ComputeHint() )
      {
        foreach ( Block block in blocks )
          block.AssignRandomColor();

        // stop forcing the overrides once they keep producing bad boards
        if ( maxResetAttempts > 0 && resetAttempts >= maxResetAttempts )
          continue;

        resetAttempts++;
        OverrideBlocks();
      }

      yield return StartCoroutine( Fall( blocks ) );

      // Clearing the matched marks is optional so a reset can keep level progress.
      if ( resetSpaces )
        ResetMatched();
    }

    void ResetMatched()
    {
      foreach ( Space space in GameObject.FindObjectsOfType<Space>() )
        space.ResetMatched();
    }

    /// <summary>
    /// Null entries are skipped when starting the shrink animations.
    /// </summary>
    IEnumerator Shrink( IEnumerable<Block> blocks )
    {
      foreach ( Block block in blocks )
      {
        if ( block != null )
          StartCoroutine( block.Shrink() );
      }

      yield return StartCoroutine( WaitForBlocks( blocks ) );
    }

    IEnumerator Slide( IEnumerable<Block> blocks )
    {
      foreach ( Block block in blocks )
        StartCoroutine( block.Slide() );

      yield return StartCoroutine( WaitForBlocks( blocks ) );
    }

    /// <summary>
    /// Scans each line once per axis, starting from the match ends of the odd direction indices and
    /// stepping in the opposite direction. Runs of at least matchLength go into the solution,
    /// longer runs are queued as Long or Max specials, and any space shared by two runs becomes an
    /// Overlap centre.
    /// </summary>
    Solution Solve( HashSet<Block> swappedBlocks, Block maxBlock )
    {
      Solution solution = new Solution();
      var matchesBySpace = new Dictionary<Space, List<List<Space>>>();

      int numDirections = directions.Length;
      for ( int d=1; d<numDirections; d+=2 )
      {
        Direction direction = directions[d];
        int matchIndex = d^1;

        foreach ( Space matchEnd in direction.matchEnds )
        {
          Space space = matchEnd;
          var match = new List<Space>();

          while ( space != null )
          {
            Space next = space.matchNeighbors[ matchIndex ];

            // The swapped Max block is added to the solution by itself and never joins a run.
            // Other Max blocks are skipped and act as line breaks.
            if ( space.block == maxBlock )
            {
              solution.Add( space, 0 );
            }
            else if ( space.block.blockType != BlockType.Max )
            {
              // swapped blocks go first so they become the special
              if ( swappedBlocks != null && swappedBlocks.Contains( space.block ) )
                match.Insert( 0, space );
              else
                match.Add( space );

              // A run ends at the end of the line, at a colour change, or before a Max block.
              // Example: R R R G ends the run after the third R, with length 3.
              if ( next == null || next.block.color != space.block.color || next.block.blockType == BlockType.Max )
              {
                if ( match.Count >= matchLength )
                {
                  foreach ( Space matchedSpace in match )
                  {
                    solution.Add( matchedSpace, 0 );

                    List<List<Space>> matches;
                    if ( !matchesBySpace.TryGetValue( matchedSpace, out matches ) )
                    {
                      matches = new List<List<Space>>();
                      matchesBySpace.Add( matchedSpace, matches );
                    }
                    matches.Add( match );
                  }

                  if ( match.Count >= maxMatchLength )
                    solution.specialsToCreate[ BlockType.Max ].Add( match );
                  else if ( match.Count >= longMatchLength )
                    solution.specialsToCreate[ BlockType.Long ].Add( match );
                }

                // At the end of a line the list is not renewed here, because the next match end
                // starts a new one.
                if ( next != null )
                  match = new List<Space>();
              }
            }

            space = next;
          }
        }
      }

      // a space in more than one match makes an overlap special
      foreach ( KeyValuePair<Space, List<List<Space>>> kvp in matchesBySpace )
      {
        if ( kvp.Value.Count <= 1 )
          continue;

        // The centre goes first so CreateSpecials makes the crossing space the Overlap special if
        // it is still Normal.
        Space center = kvp.Key;
        var overlap = new List<Space>();
        overlap.Add( center );

        foreach ( List<Space> match in kvp.Value )
        {
          foreach ( Space space in match )
          {
            if ( space == center )
              continue;

            overlap.Add( space );
          }
        }

        solution.specialsToCreate[ BlockType.Overlap ].Add( overlap );
      }

      return solution;
    }

    /// <summary>
    /// Only block references change; the blocks are moved on screen by Slide.
    /// </summary>
    void Swap( Space spaceA, Space spaceB )
    {
      Block blockA = spaceA.block;
      Block blockB = spaceB.block;
      spaceA.SetBlock( blockB );
      spaceB.SetBlock( blockA );
    }

    /// <summary>
    /// Fires specials in waves. The pending set is swapped for a fresh one before each wave, so
    /// anything added to specialsToUse during a wave is handled in the next one, until none remain.
    /// </summary>
    void UseSpecials( Solution solution, int maxColor )
    {
      int numDirections = directions.Length;

      while ( solution.specialsToUse.Count > 0 )
      {
        var specials = new HashSet<Space>( solution.specialsToUse );
        solution.specialsToUse = new HashSet<Space>();

        foreach ( Space space in specials )
        {
          Block block = space.block;

          // Long hits each adjacent space at distance 1 and those spaces' other neighbours at
          // distance 2. With a block delay of 0.3, that gives 0.4 and 0.5 seconds.
          if ( block.blockType == BlockType.Long )
          {
            for ( int i=0; i<numDirections; i++ )
            {
              Space neighbor = space.matchNeighbors[i];
              if ( neighbor == null )
                continue;

              solution.Add( neighbor, block.ComputeDelay( 1 ) );

              for ( int j=0; j<numDirections; j++ )
              {
                if ( j == i )
                  continue;

                Space sideNeighbor = neighbor.matchNeighbors[j];
                if ( sideNeighbor == null )
                  continue;

                solution.Add( sideNeighbor, block.ComputeDelay( 2 ) );
              }
            }
          }
          else if ( block.blockType == BlockType.Overlap )
          {
            // Overlap clears along every direction to the board edge, and the delay grows with
            // distance so the clear sweeps outward.
            for ( int i=0; i<numDirections; i++ )
            {
              Space neighbor = space.fallNeighbors[i];
              int distance = 0;

              while ( neighbor != null )
              {
                distance++;
                solution.Add( neighbor, block.ComputeDelay( distance ) );
                neighbor = neighbor.fallNeighbors[i];
              }
            }
          }
          else if ( block.blockType == BlockType.Max )
          {
            // Max clears every non-Max block of maxColor, all with the same delay.
            float delay = block.ComputeDelay( 1 );

            foreach ( Space other in GameObject.FindObjectsOfType<Space>() )
            {
              if ( other.block.blockType == BlockType.Max || other.block.color != maxColor )
                continue;

              solution.Add( other, delay );
            }

            // Each further Max in the same step targets the next colour. With 4 colours, 3 wraps
            // to 0.
            maxColor = ( maxColor + 1 ) % this.GridStyle.GetNumColours();
          }
        }
      }
    }

    /// <summary>
    /// Waits at least one frame, then checks every frame and ends on the first frame where every
    /// block reports that it is not moving. A null entry counts as still moving.
    /// </summary>
    IEnumerator WaitForBlocks( IEnumerable<Block> blocks )
    {
      while ( true )
      {
        yield return null;

        bool blocksAreMoving = false;
        foreach ( Block block in blocks )
        {
          if ( block == null || block.isMoving )
          {
            blocksAreMoving = true;
            break;
          }
        }

        if ( !blocksAreMoving )
          break;
      }
    }

    #endregion Board Operations

    
    #region Internals

    private GridStyle gridStyle;


    /// <summary>
    /// Indexed like the spawn vectors; each entry holds that direction's spawn vector and its lists
    /// of match ends and fall ends.
    /// </summary>
    private Direction[] directions;
    /// <summary>
    /// Direction index that blocks fall along; fallIndex^1 is used as the direction new blocks come
    /// from.
    /// </summary>
    public int fallIndex;

    /// <summary>
    /// Destroyed and cleared after any successful swap.
    /// </summary>
    Transform hint;

    // ints used for checking for specials
    // precomputed to allow for different match lengths
    int longMatchLength;
    int maxMatchLength;

    IEnumerable<SpaceOverride> overrides;
    public BlockType[] dontCreateSpecials;

    /// <summary>
    /// Set by Select, used and cleared by TrySwapSelectedWith, and dropped by Update on mouse
    /// release.
    /// </summary>
    Space selected;
    
    public Prefabs prefabs;

    LevelData levelData;

    float nextHintTime;
    float subsequentHintPeriod = 2;

    #endregion Internals
  }
}
