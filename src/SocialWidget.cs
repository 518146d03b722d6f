using UnityEngine;

public class SocialWidget : MonoBehaviour
{
	public TweenPosition tweenPosition;
	
	void Start ()
	{
	}

	public void OnEnable ()
	{
		// A widget enabled while already logged in hides itself at once, so the slide-out tween
		// only runs for a login during this session.
		if (FacebookUtility.Instance != null && FacebookUtility.Instance.IsLoggedIn)
		{
            NGUITools.SetActive(gameObject, false);
		}
	}
	
	// called when user logs in, if listener is attached
	public void OnSignedInFacebook ()
	{
		// Slides the widget away; OnTweenFinish then deactivates it.
		tweenPosition.PlayForward();
	}
	
	// called when the tweenposition is done, if listener is attached
	public void OnTweenFinish ()
	{
        NGUITools.SetActive(gameObject, false);
	}
}
