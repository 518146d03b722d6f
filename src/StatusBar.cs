/*
 * Anchors the bar's widget to the enclosing ScreenBase, hides the lives widget unless PlayerLives
 * is chosen, and slides the bar in from its tween's start each time it is enabled.
 */
using UnityEngine;

public class StatusBar : MonoBehaviour
{
    public UIWidget widget;
    public TweenPosition tweenPosition;
    public GameObject gameLivesWidget;

    void Start()
    {
        var parentScreen = NGUITools.FindInParents<ScreenBase>(gameObject);
        widget.SetAnchor(parentScreen.transform);

        SetOptionalWidget(StatusBarOptionalWidget.None);
    }

    public void SetOptionalWidget(StatusBarOptionalWidget option)
    {
        NGUITools.SetActive(gameLivesWidget, option == StatusBarOptionalWidget.PlayerLives);
    }

    void OnEnable()
    {
        tweenPosition.ResetToBeginning();
        tweenPosition.PlayForward();
    }
}
