/*
 * Defines the game's states, with four separate game-over outcomes, and the win conditions, three
 * of which combine two goals.
 */
namespace Match3
{
    public enum GameState
    {
        SetLevel,
        Playing,
        GameOver_NoMoreMatches,
        GameOver_OutOfMoves,
        GameOver_FreePlay,
        GameOver_PlayerWon
    }

    public enum WinCondition
    {
        ReachScore,
        ClearBoard,
        RescueItems,
        ReachScoreAndClearBoard,
        ReachScoreAndRescueItems,
        ClearBoardAndRescueItems
    }
}
