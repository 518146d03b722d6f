/*
 * Runs the Match3 mini-game screen. On Awake it instantiates each tier's level-data prefab and
 * listens for game-state messages. Each time a level is selected it rebuilds the board prefab and
 * rebinds the moves and score labels to it. Game-over states open the matching dialog from
 * Match3ScreenDialogs. On closing an end dialog it records a high score, converts the score into
 * XP and completion, and fills ResultScreenData before switching to the result screen. The static
 * item must be set before the screen is enabled, since its first action keys the high score.
 */
using UnityEngine;
using System.Collections.Generic;

public class Match3Screen : ScreenBase {
    public static BaseItem item;
    
    public Match3ScreenDialogs dialogs;

    public GameObject match3BoardPrefab;

    public GameObject gridPos;
    public PropertyBinding movesLeftBinding;
    public PropertyBinding scoreBinding;

    public GameObject statusBarPrefab;
    private GameObject statusBar;

    public UIPlayTween textPopupTweenController;

    public int historicHighScore;

    #region Private Data

    private Match3.Board board;
    private Match3.Grid grid;

    private GameObject match3Board;

    public ScoreBar scoreBar;
    #endregion




    #region level source data
    public int currentLevel = 0;
    public int currentTier = 0;
    public List<GameObject> TiersLevelDataPrefab;
    public List<Match3.Levels> TierData;
    #endregion



    #region Init

    public override void Awake() {
        base.Awake();

        TierData = new List<Match3.Levels>();

        foreach (GameObject GO in TiersLevelDataPrefab) {
            // TierData keeps the order of TiersLevelDataPrefab, so currentTier indexes both lists.
            Match3.Levels levelGO = NGUITools.AddChild(gameObject, GO).GetComponent<Match3.Levels>();
            TierData.Add(levelGO);
        }
        statusBar = NGUITools.AddChild(gameObject, statusBarPrefab);

        // Game states reach OnGameStateChange by method name through MessageManager.
        MessageManager.RegisterListener(new Listener(MessageID.Match3GameStateChange, gameObject, "OnGameStateChange"));
    }

    void CreateBoard() {
        if (match3Board != null) {
            // The old board is destroyed immediately, not at the end of the frame, so it is gone
            // before its replacement is added under gridPos.
            GameObject.DestroyImmediate(match3Board);
        }

        match3Board = NGUITools.AddChild(gridPos, match3BoardPrefab);
        board = match3Board.GetComponent<Match3.Board>();
        grid = match3Board.GetComponent<Match3.Grid>();

        // Each new board gets fresh bindings; otherwise the labels would keep reading the
        // destroyed one.
        movesLeftBinding.source = new PropertyReference(board, "MovesLeft");
        scoreBinding.source = new PropertyReference(board, "DisplayScore");
    }

    void OnEnable() {
        DisplayStatusBar(false);
        NGUITools.SetActive(textPopupTweenController.gameObject, false);

        currentTier = setupData;
        currentLevel = 0;
        ResetBoard();

        // The start dialog appears half a second after enabling.
        this.Invoke("ShowStartDialog", 0.5f);

        // Without a player the historic high score is 0; otherwise it is read for the static
        // item's first action.
        historicHighScore = (Player.Instance != null) ? Player.Instance.GetMiniGameHighScore(item.actions[0]) : 0;
    }

    public void OnGameStateChange(Message message) {
        // The message carries the state as an int, which is cast back to the enum.
        Match3.GameState gameState = (Match3.GameState)message.intMessageValue;

        switch (gameState) {
            case Match3.GameState.GameOver_OutOfMoves:
                ShowOutOfMoves();
                break;
            case Match3.GameState.GameOver_NoMoreMatches:
                ShowGameOver();
                break;
            case Match3.GameState.GameOver_PlayerWon:
                ShowPlayerWon();
                break;
            case Match3.GameState.GameOver_FreePlay:
                ShowFreePlayAlert();
                break;
            default:
                WelteTix.DebugLog.Warning("Unhandled Match3 game state", WelteTix.DebugType.Game);
                break;
        }
    }

    void ShowFreePlayAlert() {
        NGUITools.SetActive(textPopupTweenController.gameObject, true);
        textPopupTweenController.Play(true);
        // The free-play popup plays in, then reverses after 1.5s.
        this.Invoke("HideFreePlayAlert", 1.5f);
    }

    void HideFreePlayAlert() {
        textPopupTweenController.Play(false);
    }

    void ShowPlayerWon() {
        dialogs.ShowDialog(Match3DialogType.EndGameWon);
    }

    void ShowGameOver() {
        dialogs.ShowDialog(Match3DialogType.EndGameLost);
    }

    void ShowOutOfMoves() {
        dialogs.ShowDialog(Match3DialogType.ContinuePlay);
    }

    void ShowStartDialog() {
        dialogs.ShowDialog(Match3DialogType.StartGame);
    }

    #endregion

    public void SetLevel(int level) {
        currentLevel = level;
        ResetBoard();
    }

    public void Debug_IncrementLevel() {
        // NumLevels is Count-1, the last index, so the level can rise to that index but no
        // further.
        if (currentLevel < NumLevels) {
            ++currentLevel;
            ResetBoard();
        }
    }

    public void Debug_DecrementLevel() {
        if (currentLevel > 0) {
            --currentLevel;
            ResetBoard();
        }
    }

    void ResetBoard() {
        CreateBoard();
        grid.Setup(CurrentLevelData);

        // The three star thresholds are passed in order and must rise from star 1 to star 3 for
        // GetXP's bands to make sense.
        List<int> scores = new List<int>() { CurrentLevelData.starScore1, CurrentLevelData.starScore2, CurrentLevelData.starScore3 };
        scoreBar.Setup(scores, CurrentLevelData.TargetScore);
    }

    public void OnPlay() {
        StartCoroutine(board.StartGame());
    }

    void Update() {
        if (board != null) {
            // The bar follows the board's animated score each frame, not its final score.
            scoreBar.CurrentScore = board.CurrentTweenScore;
        } 
    }

    /// <summary>
    /// This is the last valid index, not the number of levels.
    /// </summary>
    private int NumLevels { get { return CurrentLevels.levelDatas.Count - 1;} }
    public Match3.Levels CurrentLevels {
        get {
            return TierData[currentTier];
        }
    }

    private Match3.LevelData CurrentLevelData {
        get {
            return CurrentLevels.levelDatas[currentLevel];
        }
    }

    public string currentLevelString {
        get {
            return (currentLevel + 1).ToString();
        }
    }

    public string currentHighScoreString{
        // Shows whichever is higher, the stored best or the board's current score.
        get { return Mathf.Max(historicHighScore, board.score).ToString(); }
    }

    public void DisplayStatusBar(bool enable) {
        NGUITools.SetActive(statusBar, enable);
    }

    public void OnCloseEndGameWonDialog() {
        SetResults();
        if (ScreenManager.Instance != null) {
            ScreenManager.Instance.SetScreen(ScreenType.ResultScreen);
        }
    }

    public void OnCloseEndGameLostDialog() {
        SetResults();
        if (ScreenManager.Instance != null) {
            ScreenManager.Instance.SetScreen(ScreenType.ResultScreen);
        }
    }

    public void SetResults() {
        bool newHighScore = false;
        if (Player.Instance != null) {
            int itemactions = item.actions.Count;
            // A high score is saved only when the item has exactly one action; otherwise a warning
            // is logged and newHighScore stays false.
            if (itemactions == 1) {
                newHighScore = Player.Instance.SetNewMiniGameHighScore(item.actions[0], board.score);
            } else {
                WelteTix.DebugLog.Warning("unexpected num actions (expected only 1)", WelteTix.DebugType.Game);
            }
        }

        ResultScreenData.Reset();
        ResultScreenData.xp = GetXP();
        ResultScreenData.gold = 0;
        ResultScreenData.gems = 0;
        ResultScreenData.name = "Bug Splat";
        // Completion is measured against the first star only; for example, 600 of 1200 gives 0.5,
        // and any score at or above starScore1 gives 1.
        ResultScreenData.completion  = Mathf.Clamp01((float)board.score / (float)CurrentLevelData.starScore1);
        ResultScreenData.maxGold = 0;
        ResultScreenData.maxGems = 0;
        // This is the best captured when the screen was enabled, so it does not include a record
        // set in this game.
        ResultScreenData.highScore = historicHighScore;
        ResultScreenData.newHighScore = newHighScore;
        ResultScreenData.score = board.score;
        ResultScreenData.miniGameItem = item;
    }

    /// <summary>
    /// Maps the score onto bands: 0–100 XP below star 1, 100–200 up to star 2, 200–300 up to star
    /// 3, and 300 beyond. With thresholds 1000, 2000 and 3000, a score of 2500 gives 200+50=250,
    /// while exactly 1000 falls to the last line and gives 100.
    /// </summary>
    int GetXP() {
        if (board.score > CurrentLevelData.starScore3) {
            return 300;
        } else if (board.score > CurrentLevelData.starScore2) {
            int range = CurrentLevelData.starScore3 - CurrentLevelData.starScore2;
            return 200 + (int)Mathf.Lerp(0, 100, (float)(board.score - CurrentLevelData.starScore2) / range);
        } else if (board.score > CurrentLevelData.starScore1) {
            int range = CurrentLevelData.starScore2 - CurrentLevelData.starScore1;
            return 100 + (int)Mathf.Lerp(0, 100, (float)(board.score - CurrentLevelData.starScore1) / range);
        }
        return (int)Mathf.Lerp(0, 100, (float)board.score / CurrentLevelData.starScore1);
    }
}
