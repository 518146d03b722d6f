/*
 * Shows or hides the sign post for its type whenever an OnSignPostChange message arrives, going by
 * SignPostManager. Showing enables the sign sprite and its scale tween and hides originalBook.
 * Hiding does the reverse and restores the scale captured in Awake.
 */
using UnityEngine;

public class BookSignPostToggle : SignPostToggleBase
{
    public UISprite originalBook;

	void Awake()
	{
		{
			// Captured before OnUpdateSign runs, so Hide can restore this scale even on the very
			// first call.
			originalSize = transform.localScale;
		}
		
		if((signSprite = GetComponent<UISprite>()) != null)
		{
		}
		
		MessageManager.RegisterListener(new Listener(MessageID.OnSignPostChange, this.gameObject, "OnUpdateSign"));
		
		OnUpdateSign();
		
		if(getTweenFromManager)
        {
            TweenScale tween;
            if ((tween = GetComponent<TweenScale>()) != null)
            {
            }
            else
            {
                tween = gameObject.AddComponent<TweenScale>();
                // Added disabled so the tween does not start until Show enables it; the manager
                // then fills in the book tween settings.
                tween.enabled = false;
            }
            
            SignPostManager.Instance.SetTweenScaleSettings(ref tween, SignPostTweenType.bookTweenScale);
        }
	}
	
	void OnDestroy()
	{
		// Unregisters every listener on this GameObject, so messages never reach a destroyed
		// object.
		MessageManager.UnregisterListeners(this.gameObject);		
	}
	
	void Show()
	{
		if(ignoreManagerCheck)
		{
			// When this flag is set, Show changes nothing, and originalBook keeps whatever state
			// it already had.
			return;
		}
        if(signSprite != null)
		{
			signSprite.enabled = true;
		}
		
		if(tweenScale)
		{
			if(GetComponent<TweenScale>() != null)
			{
				GetComponent<TweenScale>().enabled = true;
			}
		}

        originalBook.enabled = false;
	}
	
	void Hide()
	{
        if (hideSprite)
		{
			if(signSprite != null)
			{
				signSprite.enabled = false;
			}
		}
		if(tweenScale)
		{
            if(GetComponent<TweenScale>() != null)
            {
                GetComponent<TweenScale>().enabled = false;
            }
        }
	  
        originalBook.enabled = true;
        // Restores the scale captured in Awake, undoing any scale the tween left behind.
        transform.localScale = originalSize;
    }

    void OnUpdateSign()
    {
        if (SignPostManager.Instance.isEnabled(type))
        {
            Show();
        }
        else
        {
            Hide();
        }
    }
}
