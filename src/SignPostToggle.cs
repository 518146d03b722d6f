/*
 * Shows or hides a signpost on this GameObject. Start registers for OnSignPostChange and applies
 * the current state at once. When getTweenFromManager is set, Start also makes sure a disabled
 * TweenScale exists and copies the manager's template for tweenType onto it. Each later change
 * calls Show or Hide, depending on whether the manager has this toggle's type enabled.
 */
using UnityEngine;

public enum SignPostTweenType { defaultTweenScale, dailyChallangeTweenScale, gaugeTweenScale, bookTweenScale, chestTweenScale, gaugeGlowTweenAlpha, vendorScreenTweenScale }

public class SignPostToggle : SignPostToggleBase
{

	// Use this for initialization
	void Start () 
    {
        // Recorded before any tween runs, so Hide can restore the unscaled size.
        originalSize = transform.localScale;
        if (signSprite = GetComponent<UISprite>())
        {
        }

        MessageManager.RegisterListener(new Listener(MessageID.OnSignPostChange, gameObject, "OnUpdateSign"));
        OnUpdateSign();
        if (getTweenFromManager)
        {
            TweenScale tweenScale;
            if (tweenScale = GetComponent<TweenScale>())
            {
            }
            else
            {
                tweenScale = gameObject.AddComponent<TweenScale>();
                tweenScale.enabled = false;
            }
            SignPostManager.Instance.SetTweenScaleSettings(ref tweenScale, tweenType);
        }
	}

    private void OnDestroy()
    {
        MessageManager.UnregisterListeners(gameObject);
    }

    /// <summary>
    /// With ignoreManagerCheck set, showing does nothing while hiding still applies.
    /// </summary>
    void Show()
    {
        if(ignoreManagerCheck)
            return;

        if (signSprite != null)
            signSprite.enabled = true;

        // tweenScale here is the inherited bool option, not the local TweenScale from Start. The
        // bounce tween runs only when that option is on.
        if (tweenScale && GetComponent<TweenScale>() != null)
            GetComponent<TweenScale>().enabled = true;
    }

    void Hide()
    {
        if(hideSprite)
            if (signSprite != null)
                signSprite.enabled = false;
        if (tweenScale && GetComponent<TweenScale>() != null)
        {
            GetComponent<TweenScale>().enabled = false;
            iTween.Stop(gameObject);
            // iTween scales back over 0.3 seconds, but localScale is then set to originalSize at
            // once.
            iTween.ScaleTo(gameObject, iTween.Hash("scale", originalSize, "time", 0.3f));
        }
        transform.localScale = originalSize;
    }

    void OnUpdateSign()
    {
        if (SignPostManager.Instance.isEnabled(type))
            Show();
        else
            Hide();
    }

}
