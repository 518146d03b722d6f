/*
 * Shows a timed special-offer dialog whose remaining-time label is refreshed every physics step,
 * and which fades out and destroys itself after a completed purchase, an expired special or a
 * released Escape key.
 */
using Parse;
using UnityEngine;

using Facebook;

public class BoosterPackSpecialDialog : MonoBehaviour
{
    public UILabel timeLeftLabel;
    public TweenAlpha tweenAlpha;

	void Start()
	{
        MessageManager.RegisterListener(new Listener(MessageID.PurchaseCompleteEvent, gameObject, "OnCloseDialog"));
        MessageManager.RegisterListener(new Listener(MessageID.OnSpecialExpired, gameObject, "OnCloseDialog"));
	}

	void OnDestroy ()
	{
		MessageManager.UnregisterListeners(gameObject);
	}

    void FixedUpdate()
    {
        timeLeftLabel.text = Specials.TimeLeft;
    }

    public void OnCloseDialog()
    {
        tweenAlpha.PlayReverse();
        // Destruction waits for the reverse fade to run its full duration before removing the
        // object.
        Invoke("OnFinishTweenOut", tweenAlpha.duration);
    }

    void OnFinishTweenOut()
    {
        Destroy(gameObject);
    }

	void Update ()
	{
		if(Input.GetKeyUp(KeyCode.Escape)) OnCloseDialog();
	}
}
