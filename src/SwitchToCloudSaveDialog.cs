/*
 * A confirmation dialog that supplies its own prefab to the message box base and, on OK,
 * broadcasts LoadGameFromParse and returns true.
 */
using UnityEngine;

public class SwitchToCloudSaveDialog : MessageBoxBase {

    public GameObject switchToCouldSaveDialogPrefab;

    public override void Awake() {
        MessageBoxPrefab = switchToCouldSaveDialogPrefab;
        base.Awake();
    }

    public override bool OnOK() {
        MessageManager.SendToListeners(new Message(gameObject, MessageID.LoadGameFromParse));
        return true;
    }
}
