/*
 * Shows the Match3 status bar while this continue dialog is active. Declining switches to the lost
 * dialog; continuing broadcasts a message to add 5 moves and closes the dialog.
 */
using UnityEngine;

public class Match3ContinueGameDialog : MonoBehaviour {
	void OnEnable() {
        Match3Screen screen = gameObject.FindInParents<Match3Screen>();
        screen.DisplayStatusBar(true);
    }

    void OnDisable() {
        Match3Screen screen = gameObject.FindInParents<Match3Screen>();
        screen.DisplayStatusBar(false);
    }

    public void OnClose() {
        Match3ScreenDialogs dialogs = gameObject.FindInParents<Match3ScreenDialogs>();
        dialogs.ShowDialog(Match3DialogType.EndGameLost);
    }

    public void OnContinueGame() {
        // The 5 travels as the message value on Match3AddMoveMoves; whatever listens for it adds
        // the moves.
        MessageManager.SendToListeners(
            new Message(
                gameObject, MessageID.Match3AddMoveMoves,
                5));

        Match3ScreenDialogs dialogs = gameObject.FindInParents<Match3ScreenDialogs>();
        dialogs.CloseDialog();
    }
}
