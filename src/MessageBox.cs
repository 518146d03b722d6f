/*
 * Implements a fading modal box. MessageBoxBase spawns the MessageBox prefab as its child on
 * Awake. A MessageBoxButton click finds the enclosing MessageBox and closes it with the button's
 * response. After the fade-out, MessageBox sends that response to the parent's OnOK, OnCancel or
 * OnCustomResponse, and the parent's return value decides whether ScreenManager hides the overlay.
 */
using UnityEngine;

public class MessageBox : MonoBehaviour {
    public enum ButtonResponseType {
        None,
        OK,
        Custom,
        Cancel
    }

    public TweenAlpha Tween;
    public UISprite BackgroundOverlay;
    public UIPanel Panel;
    public UILabel TextLabel;

    public UISprite iconSprite;

    public void SetBodyMessage(string text) {
        TextLabel.text = text;
    }

    void OnEnable() {
        // The dimming overlay is anchored to the ScreenManager object, and the panel starts
        // transparent before fading in.
        BackgroundOverlay.SetAnchor( ScreenManager.Instance.gameObject);
        Panel.alpha = 0;
        Tween.PlayForward();
    }

    ButtonResponseType buttonResponseType = ButtonResponseType.None;
    string customResp = string.Empty;

    public void CloseMessageBox(ButtonResponseType button, string customResponse) {
        buttonResponseType = button;
        customResp = customResponse;
        Tween.PlayReverse();
        // The handler is added as one-shot, so it fires once when this fade-out ends and is then
        // removed.
        EventDelegate.Add(Tween.onFinished, OnCloseComplete, true);
    }

    void OnCloseComplete() {
        MessageBoxBase parent = gameObject.FindInParents<MessageBoxBase>();
        // A None response falls to the default branch, which logs a warning and still closes the
        // screen.
        bool killScreen = true;
        switch (buttonResponseType) {
            case ButtonResponseType.OK:
                killScreen = parent.OnOK();
                break;
            case ButtonResponseType.Cancel:
                killScreen = parent.OnCancel();
                break;
            case ButtonResponseType.Custom:
                killScreen = parent.OnCustomResponse(customResp);
                break;
            default:
                WelteTix.DebugLog.Warning("Unexpected button response type", WelteTix.DebugType.System);
                break;
        }
        if (killScreen) {
            ScreenManager.Instance.HideOverlay(parent.gameObject);
        }
    }
}

public class MessageBoxBase : MonoBehaviour {
    public GameObject MessageBoxPrefab;
    protected MessageBox messageBox;

    public virtual void Awake() {
        messageBox = NGUITools.AddChild(gameObject, MessageBoxPrefab).GetComponent<MessageBox>();
    }

    //return if the screen should be closed or not
    public virtual bool OnOK() {
        return true;
    }
    public virtual bool OnCustomResponse(string customResponse) {
        return true;
    }
    public virtual bool OnCancel() {
        return true;
    }
}

public class MessageBoxButton : MonoBehaviour {

    public MessageBox.ButtonResponseType responseType;
    public string customResponse = string.Empty;

    void OnClick() {
        MessageBox messageBox = gameObject.FindInParents<MessageBox>();
        if (messageBox != null) {
            messageBox.CloseMessageBox(responseType, customResponse);
        }
    }
}
