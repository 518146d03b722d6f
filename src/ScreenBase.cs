using UnityEngine;

// All screens should at least derive from this base class. 
// Screens are enabled/disabled via the ScreenFactory ( Call ScreenmManager.Instance.SetScreen )

[RequireComponent(typeof(UIWidget))]
public class ScreenBase : MonoBehaviour 
{
	public bool _HasAdvertising;
	public bool _HasCharacter;
	
	public ScreenType _ScreenType;

	public AudioClip BackgroundMusic;
	
	public bool useBackgroundAmbientTrack;
	
	public AudioClip GetBackgroundMusic()
	{
		if(useBackgroundAmbientTrack)
		{
			return CustomizationManager.Instance.CurrentBackground.ambientTrack;
		}
		
		return BackgroundMusic;
	}
	public bool loopBackgroundMusic = true;
	
	public TweenAlpha fadeIn;
	public TweenAlpha fadeOut;
	
	public bool fadeSceenTransition = false;
	
	public int setupData;

	public ScreenState screenState;
	
	public virtual void WarmUp()
	{
		
	}
	
	public virtual void SetTutorialState(TutorialDisplayUI tutorialUI)
	{
		
	}
	
	public virtual void ShowTutorialGuideOverlay(TutorialOverlayType overlayType, int delay)
	{
		
	}
	
	public virtual void Awake()
	{
		if(fadeSceenTransition && fadeIn == null)
		{
			fadeIn = gameObject.AddComponent<TweenAlpha>();
			fadeIn.duration = 0.25f;
			fadeIn.from = 0;
			fadeIn.to = 1;
			fadeIn.enabled = false;
			fadeIn.ignoreTimeScale = false;
			fadeIn.onFinished.Add( new EventDelegate(this, "OnTransitionInComplete") );
		}
		
		if(fadeSceenTransition && fadeOut == null)
		{
			fadeOut = gameObject.AddComponent<TweenAlpha>();
			fadeOut.duration = 0.25f;
			fadeOut.from = 1;
			fadeOut.to = 0;
			fadeOut.enabled = false;
			fadeOut.ignoreTimeScale = false;
			fadeOut.onFinished.Add( new EventDelegate(this, "OnTransitionOutComplete") );
		}
	}
	
	public virtual void OnTransitionIn()
	{
		if(fadeSceenTransition)
		{
			fadeIn.ResetToBeginning();
			fadeIn.PlayForward();
		}
		else
		{
			OnTransitionInComplete();
		}
	}
	
	public virtual void OnTransitionOut()
	{	
		if(fadeSceenTransition)
		{
			fadeOut.ResetToBeginning();
			fadeOut.PlayForward();
		}
		else
		{
			OnTransitionOutComplete();
		}
	}
	
	public virtual void OnTransitionInComplete()
	{
		ScreenManager.Instance.OnTransitionInComplete();

#if UNITY_IPHONE
		Device.SetNoBackupFlag(Application.persistentDataPath);
#endif
	}
	
	public virtual void OnTransitionOutComplete()
	{
		ScreenManager.Instance.OnTransitionOutComplete();
	}

	public virtual ScreenState GetSetupState()
	{
		return null;
	}

	// The Android back button arrives as Escape.
	protected virtual void Update()
	{
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			OnBackButtonPressed();
		}
	}

	protected virtual void OnBackButtonPressed()
	{
	}
}
