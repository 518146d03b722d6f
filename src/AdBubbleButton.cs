/*
 * Shows a bubble that offers a rewarded video for gems or gold. While enabled, it polls the ad
 * manager every five seconds after a two-second delay, and the gem placement wins over gold. When
 * the offered type changes, it replays the fade-in tweens and starts the particles 1.5 seconds
 * later. Popping the bubble fades it out, opens the watch-video prompt for the last offered
 * currency and stops polling. Reward and modal-closed messages restart the polling.
 */
using UnityEngine;
using WelteTix;

public class AdBubbleButton : MonoBehaviour
{
	public enum AdBubbleType
	{
		Gold,
		Gems,
		None
	}
	
	public TweenAlpha bubbleAlphaTween;
	public TweenAlpha gemAlphaTween;
	public TweenAlpha goldAlphaTween;
	public UISprite gem;
	public UISprite gold;
	public UISprite bubble;
	public ParticleSystem particles;
	public GameObject onOffToggleObject;
	
	/// <summary>
	/// Type currently shown. None means no bubble, and because CancelCheckForAds resets it to None,
	/// the next poll that finds an ad always runs Setup.
	/// </summary>
	private AdBubbleType lastAdBubbleType = AdBubbleType.None;
	
	void Start()
	{
        MessageManager.RegisterListener(new Listener(MessageID.DidReceiveGemAdReward, gameObject, "InvokeCheckForAd"));
        MessageManager.RegisterListener(new Listener(MessageID.DidReceiveGoldAdReward, gameObject, "InvokeCheckForAd"));
        MessageManager.RegisterListener(new Listener(MessageID.WatchVideoModalClosed, gameObject, "InvokeCheckForAd"));
	}
	
	void OnEnable()
	{
	    // OnDisable clears lastAdBubbleType, so after a disable the toggle starts hidden until
	    // CheckForAd runs.
	    NGUITools.SetActive(onOffToggleObject, lastAdBubbleType != AdBubbleType.None);
        InvokeCheckForAd();
	}
	
	void OnDisable()
	{
		CancelCheckForAds();	
	}
	
	void CancelCheckForAds()
	{
		CancelInvoke("CheckForAd");
		lastAdBubbleType = AdBubbleType.None;
	}
	
	void InvokeCheckForAd()
	{
		// Cancelling first keeps repeated messages from stacking several repeating invokes.
		CancelCheckForAds();
		
		InvokeRepeating("CheckForAd", 2.0f, 5.0f);
	}
	
	void CheckForAd()
	{
		AdBubbleType type = AdBubbleType.None;
		
		if(AdManager.Instance.CanDisplayAd(AdvertLocation.ShopScreenGem))
		{
			type = AdBubbleType.Gems;
		}
		else if(AdManager.Instance.CanDisplayAd(AdvertLocation.ShopScreenGold))
		{
			type = AdBubbleType.Gold;
		}
        
        NGUITools.SetActive(onOffToggleObject, type != AdBubbleType.None);
		
		// Setup runs only on a change, so the fade-in does not restart on every 5-second poll.
		if(type != lastAdBubbleType)
		{
			lastAdBubbleType = type;
			
			Setup(type);
		}
	}
	
	public void Setup(AdBubbleType adBubbleType)
	{
		particles.Stop();
		bubble.transform.localScale = Vector3.one;
		
		// The first PlayReverse sets the direction, so ResetToBeginning jumps to that direction's
		// start, and the second call plays from there. The same three-call pattern repeats below.
		bubbleAlphaTween.PlayReverse();
		
		bubbleAlphaTween.ResetToBeginning();
		bubbleAlphaTween.PlayReverse();
		
		WelteTix.NGUITools.SetActive(gem.gameObject, adBubbleType == AdBubbleType.Gems);
		WelteTix.NGUITools.SetActive(gold.gameObject, adBubbleType == AdBubbleType.Gold);
		
		if(adBubbleType == AdBubbleType.Gold)
		{
			goldAlphaTween.PlayReverse();
			goldAlphaTween.ResetToBeginning();
			goldAlphaTween.PlayReverse();
		}
		else if(adBubbleType == AdBubbleType.Gems)
		{
			gemAlphaTween.PlayReverse();
			gemAlphaTween.ResetToBeginning();
			gemAlphaTween.PlayReverse();
		}
		else
		{
			DebugLog.Warning("Unexpected ad bubble state", DebugType.General);
		}
		
		// Particles start only after the 1.5-second delay, once the fade-in has had time to play.
		// Setup itself stops them first.
		Invoke("TurnOnParticle", 1.5f);
	}
	
	public void TurnOnParticle()
	{
		particles.enableEmission = true;
		particles.Play();
	}
	
	public void PopBubble()
	{
		particles.Stop();
		
		SoundShot.PlaySoundShot(GameUISounds.SoundFXs.BubblePop);
		
		// Grows the bubble to 1.3x over 0.4 s while it fades. Setup sets the scale back to one.
		iTween.ScaleTo(bubble.gameObject, iTween.Hash(	"scale", new Vector3(1.3f, 1.3f, 1.3f),
													  	"time", 0.4f));
		
		bubbleAlphaTween.PlayForward();
		bubbleAlphaTween.ResetToBeginning();
		bubbleAlphaTween.PlayForward();
		
		if(lastAdBubbleType == AdBubbleType.Gems)
		{
			gemAlphaTween.PlayForward();
			gemAlphaTween.ResetToBeginning();
			gemAlphaTween.PlayForward();
		}
		else if(lastAdBubbleType == AdBubbleType.Gold)
		{
			goldAlphaTween.PlayForward();
			goldAlphaTween.ResetToBeginning();
			goldAlphaTween.PlayForward();
		}
		else
		{
			DebugLog.Warning("Unexpected ad bubble state", DebugType.Advertising);
		}
		
		// Gold and gems map to their currency prompts. For None, no prompt is shown.
		if(lastAdBubbleType == AdBubbleType.Gold)
		{
			ScreenManager.Instance.ShowPromptWatchVideo(CurrencyTypes.Gold);
		}
		else if(lastAdBubbleType == AdBubbleType.Gems)
		{
			ScreenManager.Instance.ShowPromptWatchVideo(CurrencyTypes.Gems);
		}
		
		// Polling stops while the prompt is open. A reward message or WatchVideoModalClosed
		// restarts it through InvokeCheckForAd.
		CancelCheckForAds();
	}
}
