/*
 * Lets the player step through the levels of the Match3 screen's current tier before play. Each
 * step refreshes the stage, win conditions, high score and star display, and tells the screen to
 * rebuild its board for that level. Play closes the dialog before the screen starts the game.
 */
using UnityEngine;

public class Match3GameStartDialog : MonoBehaviour {
	public void IncrementLevel() {
        // Steps are limited to indices 0 through Count-1; at either end the call does nothing.
        if (currentLevel < NumLevels-1) {
            ++currentLevel;
            UpdateStageData();

            Screen.SetLevel(currentLevel);
        }
    }

    public void DecrementLevel() {
        if (currentLevel > 0) {
            --currentLevel;
            UpdateStageData();

            Screen.SetLevel(currentLevel);
        }
    }

    Match3.Levels levels;
    private int currentLevel;
    /// <summary>
    /// Reads levels, which OnEnable fills; calling the step methods before the dialog is enabled
    /// would find it unset.
    /// </summary>
    private int NumLevels { get { return levels.levelDatas.Count; } }
    
    public UILabel stageLabel;
    public UILabel highScoreLabel;

    public UILabel winConditionsLabel;

    public UISprite starRating1;
    public UISprite starRating2;
    public UISprite starRating3;

    private void UpdateStageData() {
        Match3.LevelData data = levels.levelDatas[currentLevel];
        // Stages are shown counting from 1, so index 0 shows as "1".
        stageLabel.text = (currentLevel+1).ToString();
        
        winConditionsLabel.text = data.GetWinConditionDesc();

        int highScore = 12600;
        highScoreLabel.text = highScore.ToString();

        int starRating = 2;

        SetStarRating(starRating);
    }

    private void SetStarRating(int StarRating) {
        // Star n is white when the rating is at least n; for example, a rating of 2 gives white,
        // white, grey.
        starRating1.color = (StarRating > 0) ? Color.white : Color.grey;
        starRating2.color = (StarRating > 1) ? Color.white : Color.grey;
        starRating3.color = (StarRating > 2) ? Color.white : Color.grey;
    }

    private Match3Screen screenCached;
    private Match3Screen Screen {
        get {
            if (screenCached == null) {
                screenCached = gameObject.FindInParents<Match3Screen>();
            }
            return screenCached;
        }
    }

    public void OnEnable() {
        // Every time the dialog opens it starts at the first level of the screen's current tier.
        currentLevel = 0;

        levels = Screen.CurrentLevels;
        UpdateStageData();
    }

    public void OnPlay() {
        Match3Screen screen = gameObject.FindInParents<Match3Screen>();
        Match3ScreenDialogs dialogs = gameObject.FindInParents<Match3ScreenDialogs>();
        dialogs.CloseDialog();
        screen.OnPlay();
    }
}
