/*
 * Shows a localized message box anchored to the top, centre or bottom of the screen, optionally
 * with a tick and a deselect widget that block interaction, and removes it either at once or with
 * a fade. When hiding ends, OnHideComplete broadcasts TutorialInfoOverlayClosed to registered
 * listeners.
 */
using UnityEngine;

public class InfoOverlay : MonoBehaviour 
{
    public GameUISounds.SoundFXs CloseOverlaySound;
    public UIWidget DeselectButton;
	public UILabel InfoLabel;
	public UISprite InfoBox;
    public UISprite CheckWidget;
    public UISprite CheckIcon;
    public UIWidget TopAnchor;
    public UIWidget CenterAnchor;
    public UIWidget BottomAnchor;
    
	void OnEnable () 
	{
	    // All anchors are reattached to the ScreenManager object on every enable.
	    DeselectButton.SetAnchor (ScreenManager.Instance.gameObject);
        
        TopAnchor.SetAnchor(ScreenManager.Instance.gameObject);
        CenterAnchor.SetAnchor(ScreenManager.Instance.gameObject);
        BottomAnchor.SetAnchor(ScreenManager.Instance.gameObject);
	}
	
	void Update () 
	{
	}

    public void Show(string translationKey, bool blockInteractionAndShowTick = true, UIWidget.Pivot placement = UIWidget.Pivot.Center)
    {
        InfoBox.SetAnchor(ScreenManager.Instance.gameObject);

        // Any pivot other than Top or Bottom falls back to the centre anchor.
        UIWidget anchorWidget = CenterAnchor;
        switch (placement)
        {
            case UIWidget.Pivot.Top:
                anchorWidget = TopAnchor;
                break;
            case UIWidget.Pivot.Bottom:
                anchorWidget = BottomAnchor;
                break;
        }
        
        // Copies the chosen widget's four anchors onto the box, so the anchor widgets define where
        // the box appears.
        InfoBox.topAnchor = anchorWidget.topAnchor;
        InfoBox.bottomAnchor = anchorWidget.bottomAnchor;
        InfoBox.leftAnchor = anchorWidget.leftAnchor;
        InfoBox.rightAnchor = anchorWidget.rightAnchor;

		InfoLabel.text = Localization.Get(translationKey);
		InfoBox.alpha = 0f;
		TweenAlpha.Begin(InfoBox.gameObject, 0.3f, 1f);
        
        // The same flag controls both the tick and the input-blocking deselect widget.
        NGUITools.SetActive (CheckWidget.gameObject, blockInteractionAndShowTick);
        NGUITools.SetActive (DeselectButton.gameObject, blockInteractionAndShowTick);
        
        AudioClipInfo audio = GameUISounds.Instance.GetAudioClip(GameUISounds.SoundFXs.TutorialPopupAppear);
        NGUITools.PlaySound(audio.audioClip,audio.volume,audio.pitch);
	}

	public void Hide(bool immediatly = false)
	{
		if (immediatly) {
            NGUITools.SetActive (DeselectButton.gameObject, false);
            InfoBox.alpha = 0f;
            // An immediate hide still broadcasts the close message, synchronously.
            OnHideComplete();
		}else{
            float tickAudioTiming = 0.0f;
            // With the tick visible, it bounces for 0.2 s and the fade waits that long, for 0.5 s
            // in total; without it the fade takes 0.3 s.
            if (NGUITools.GetActive(CheckIcon.gameObject))
            {
                CheckIcon.transform.localScale = Vector3.one * 1.6f;
                TweenScale.Begin(CheckIcon.gameObject, 0.2f, Vector3.one).method = UITweener.Method.BounceIn;
                tickAudioTiming = 0.2f;

                AudioClipInfo audio = GameUISounds.Instance.GetAudioClip(CloseOverlaySound);
                NGUITools.PlaySound(audio.audioClip, audio.volume, audio.pitch);
            }
            
            NGUITools.SetActive (DeselectButton.gameObject, false);
		    TweenAlpha hideTween = TweenAlpha.Begin (InfoBox.gameObject, 0.3f, 0f);
            hideTween.delay = tickAudioTiming;
		    EventDelegate.Add(hideTween.onFinished, OnHideComplete, true);
		}
	}

    void OnHideComplete()
    {        
        MessageManager.SendToListeners(new Message(this.gameObject, MessageID.TutorialInfoOverlayClosed));
    }
    
    
}
