/*
 * Keeps at most one of the Match3 dialogs active and fades the shared group in and out with a
 * TweenAlpha. A finished fade-out deactivates all dialogs.
 */
using UnityEngine;

public class Match3ScreenDialogs : MonoBehaviour {
    //Dialog
    public GameObject startGameDialog;
    public GameObject endGameLostDialog;
    public GameObject endGameWonDialog;
    public GameObject continuePlayDialog;

    public TweenAlpha tweenAlpha;

    public void ShowDialog(Match3DialogType type) {
        // Exactly the matching dialog is activated; Match3DialogType.None deactivates all four.
        NGUITools.SetActive(startGameDialog, type == Match3DialogType.StartGame);
        NGUITools.SetActive(endGameLostDialog, type == Match3DialogType.EndGameLost);
        NGUITools.SetActive(endGameWonDialog, type == Match3DialogType.EndGameWon);
        NGUITools.SetActive(continuePlayDialog, type == Match3DialogType.ContinuePlay);

        OpenDialog();
    }

    public void OpenDialog() {
        // The first play sets the tween direction, so the reset rewinds to the start of that
        // direction (transparent), and the second play fades in from there.
        tweenAlpha.PlayForward();
        tweenAlpha.ResetToBeginning();
        tweenAlpha.PlayForward();
    }

    public void CloseDialog() {
        // The same pattern in reverse: the reset puts the tween at fully visible, then it fades
        // out.
        tweenAlpha.PlayReverse();
        tweenAlpha.ResetToBeginning();
        tweenAlpha.PlayReverse();
    }

    public void OnTweenFinish() {
        // At alpha 1 the fade-in has finished; any other value is treated as a finished fade-out,
        // and all dialogs are hidden.
        if (tweenAlpha.value == 1) {
            Debug.Log("Tween in Complete");
        } else {
            Debug.Log("Tween out Complete");
            ShowDialog(Match3DialogType.None);
        }
    }
}
