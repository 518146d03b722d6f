/*
 * Drives the book screen's next-sticker button. It offers the revealable sticker on the current
 * page, or else the book's first unlockable one, and shows either its tile from the page image or
 * a placeholder. A click on another page's sticker turns to that page. A click on an already
 * unlocked tile turns it into a gold coin that flies into the footer purse. Any other click flies
 * the sticker into its page slot and plays the placed animation. Unlock, page-set and
 * placed-animation messages re-run the reveal, and Reset restores widget parents, sizes and alpha
 * before each slide-in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using AssemblyCSharp;
using WelteTix;

public class NextStickerButton : MonoBehaviour
{
	public TweenPosition posTween;
	public Collider buttonCollider;
	public UITexture stickerPicture;
	public UITexture stickerGlow;
    public UISprite goldSprite;
    public Texture2D DefaultTileTexture;
    public ParticleSystem particleTrail;
    public StickerDragDrop stickerDragDrop;
	
	private Texture2D pictureTexture;
    private int stickerFullWidth;
	private int stickerGlowFullWidth;
	private BookScreen bookScreen;
    private bool animating = false;
    /// <summary>
    /// True while a reveal, placement or duplicate coroutine runs. OnDisable also clears it.
    /// </summary>
    public bool Animating { get { return animating; } }

    private StickerData currentSticker = null;

    public TweenScale pulseScaleEffect;

    /// <summary>
    /// UV rects that cut the page image into a 3x2 grid, indexed by sticker Index. Indices 0 to 2
    /// are the top row from left to right (y from 0.5 up) and 3 to 5 are the bottom row. For
    /// example, index 4 covers x from 1/3 to 2/3 and y from 0 to 0.5. Any other index would throw.
    /// </summary>
    private Rect[] texCoords = 
    { 
        new Rect( 0 / 3f, 1.0f / 2f, 1.0f / 3f, 1.0f / 2f), 
        new Rect( 1 / 3f, 1.0f / 2f, 1.0f / 3f, 1.0f / 2f), 
        new Rect( 2 / 3f, 1.0f / 2f, 1.0f / 3f, 1.0f / 2f), 
        new Rect( 0 / 3f, 0.0f / 2f, 1.0f / 3f, 1.0f / 2f), 
        new Rect( 1 / 3f, 0.0f / 2f, 1.0f / 3f, 1.0f / 2f), 
        new Rect( 2 / 3f, 0.0f / 2f, 1.0f / 3f, 1.0f / 2f) 
    };

    /// <summary>
    /// Full-texture UVs used for the placeholder tile.
    /// </summary>
    private Rect normalUVs = new Rect(0, 0, 1, 1);
	
	void Awake()
	{		
		// Captured before any tween, so the reveal can widen back to full size after shrinking to
		// 40 and 60.
		stickerFullWidth = stickerPicture.width;
		stickerGlowFullWidth = stickerGlow.width;
	}
	
	void Start()
	{
		MessageManager.RegisterListener(new Listener(MessageID.OnStickerUnlocked, gameObject, "OnStickerUnlocked"));
		MessageManager.RegisterListener(new Listener(MessageID.BookScreenPageSet, gameObject, "OnBookPageSet"));
		MessageManager.RegisterListener(new Listener(MessageID.PlayStickerPlacedAnimation, gameObject, "OnPlayStickerPlacedAnimation"));
		buttonCollider.enabled = true;
		bookScreen = WelteTix.NGUITools.FindInParents<BookScreen>(gameObject);
	}

    private void OnDisable()
    {
		animating = false;
		Reset();
    }

	private void OnDestroy()
	{
		MessageManager.UnregisterListeners(gameObject);
	}
	
	private void OnBookPageSet()
	{
		StartCoroutine(RevealSticker());
	}

	public StickerData CurrentSticker { get { return currentSticker; } }
	
	private IEnumerator RevealSticker()
	{	
		UpdateCurrentSticker();
		
		if(currentSticker == null)
		{
			yield break;
		}
		
		animating = true;
		
		// Scale In
		float tweenWidthTime = 0.15f;
		// Narrows both widgets over 0.15 s, swaps the image while narrow, then widens them again,
		// which plays as a flip.
		TweenWidth.Begin(stickerPicture, tweenWidthTime, 40);
		TweenWidth.Begin(stickerGlow, tweenWidthTime, 60);
		yield return new WaitForSeconds(tweenWidthTime);
		
		// Only a sticker on the current page shows its tile and can be dragged. A sticker from
		// another page shows DefaultTileTexture, and clicking it turns the book to that page.
		if(currentSticker.Page == GameModule.Instance.CurrentPage)
		{
			stickerDragDrop.enabled = true;
			SetStickerPicture(currentSticker);
		}
		else
		{
			stickerDragDrop.enabled = false;
			SetRevealSticker();
		}

		// Scale Out
		TweenWidth.Begin(stickerPicture, tweenWidthTime, stickerFullWidth);
		TweenWidth.Begin(stickerGlow, tweenWidthTime, stickerGlowFullWidth);
		
		// Cleared as soon as the widen tweens start, without waiting for them to finish.
		animating = false;
	}
    public void EnablePulseEffect(bool onOff)
    {
        if(onOff)
        {
            pulseScaleEffect.PlayForward();
        }
        else
        {
            // Playing forward before the reset makes ResetToBeginning jump to the forward start.
            // Disabling then holds the pulse at that scale.
            pulseScaleEffect.PlayForward();
            pulseScaleEffect.ResetToBeginning();
            pulseScaleEffect.enabled = false;
        }
    }

	private bool IsStickerDuplicate()
	{
		if(currentSticker != null)
		{
			PageProgress pageProgress = StoryBookDataManager.Instance.GetPageProgress(currentSticker.Page);
			// A tile already unlocked on its page marks the offered sticker as a duplicate.
			return pageProgress.UnlockedTiles[currentSticker.Index];
		}
        return false;
	}

    public void OnClickNextSticker()
	{
		if(bookScreen.IsInteractionBlocked)
			return;
		
		if(currentSticker.Page != GameModule.Instance.CurrentPage)
		{
			bookScreen.SetPage(currentSticker.Page);
		}
		else if(IsStickerDuplicate())
		{
			StartCoroutine(OnClickDuplicate());
		}
		else
		{		
			StartCoroutine(AnimateStickerIntoBook());
		}
	}

    private IEnumerator OnClickDuplicate()
    {
		animating = true;
		
		// Scale In
		float tweenWidthTime = 0.15f;
		TweenWidth.Begin(stickerPicture, tweenWidthTime, 40);
		TweenWidth.Begin(stickerGlow, tweenWidthTime, 60);
		// The sticker and glow shrink and fade while the gold sprite grows with a bounce from 40
		// px to stickerFullWidth over 0.3 s.
		TweenAlpha.Begin(stickerPicture.gameObject, tweenWidthTime, 0f);
		TweenAlpha.Begin(stickerGlow.gameObject, tweenWidthTime, 0f);
        particleTrail.Stop();
		
		WelteTix.NGUITools.SetActive(goldSprite.gameObject, true);
		goldSprite.transform.localPosition = stickerPicture.transform.localPosition;
		goldSprite.width = 40;
		goldSprite.height = 40;
		
		float tweenUpTime = 0.2f;
		TweenWidth.Begin(goldSprite, tweenUpTime * 1.5f, stickerFullWidth).method = UITweener.Method.BounceIn;
		TweenHeight.Begin(goldSprite, tweenUpTime * 1.5f, stickerFullWidth).method = UITweener.Method.BounceIn;
		
		yield return new WaitForSeconds(tweenWidthTime);
		
		// Move Gold into Pocket
		Reparent(goldSprite, bookScreen.footerGoldCoinObject.gameObject);
		
		yield return new WaitForSeconds(0.5f);
		
		// Called before UpdateCurrentSticker below, so the next query sees the data after this
		// call.
		StoryBookDataManager.Instance.PopRevealBookSticker(CurrentSticker.Page, CurrentSticker.Index);
		
		UISprite targetGoldSprite = bookScreen.footerGoldCoinObject.GetComponent<UISprite>();
		// One depth below the footer coin, so the flying coin is drawn behind it as it lands.
		goldSprite.depth = targetGoldSprite.depth - 1;
        
		// Move Into Position
		float tweenToPositionTime = 0.3f;
		TweenPosition.Begin(goldSprite.gameObject, tweenToPositionTime, Vector3.zero);
		// Ends 10 px smaller than the footer coin in each dimension.
		TweenWidth.Begin(goldSprite, tweenToPositionTime, targetGoldSprite.width - 10);
		TweenHeight.Begin(goldSprite, tweenToPositionTime, targetGoldSprite.height - 10);
		yield return new WaitForSeconds(tweenToPositionTime);
        
		WelteTix.NGUITools.SetActive(goldSprite.gameObject, false);
		goldSprite.transform.localScale = Vector3.one;
		// The coin is hidden and returned under posTween's object, so the next duplicate starts
		// from the button.
		Reparent(goldSprite, posTween.gameObject);
		goldSprite.transform.localPosition = Vector3.zero;
		
		float punchTime = 0.6f;
		iTween.PunchScale(bookScreen.footerGoldCoinObject, Vector3.one * 1.6f, punchTime);

		SoundShot.PlaySoundShot(GameUISounds.SoundFXs.AngryGameCoin);
		
		yield return new WaitForSeconds(punchTime);
		
		// Reset restores the button first. RevealSticker then picks up the next sticker, and
		// AnimateNextIn slides it in if there is one.
		Reset();
		
		UpdateCurrentSticker();
		StartCoroutine(RevealSticker());
		
		AnimateNextIn();

		animating = false;
    }
		
	private bool UpdateCurrentSticker()
	{
		StickerData prevSticker = currentSticker;

		currentSticker = StoryBookDataManager.Instance.GetRevealBookSticker(GameModule.Instance.CurrentPage);
	
		//Grab next sticker on the book, if current page have no stickers.
		if(currentSticker == null)
		{
			// Used when the current page has nothing to reveal.
			currentSticker = StoryBookDataManager.Instance.GetFirstBookUnlockSticker();
		}
        
        // Compares references, so the same StickerData object counts as unchanged.
        return prevSticker != currentSticker;
	}
	
	private void OnStickerUnlocked()
	{
		StartCoroutine(RevealSticker());
		
		// RevealSticker runs up to its first yield inside StartCoroutine, so currentSticker is
		// already updated here. If nothing remains, the button slides back out.
		if(currentSticker == null)
		{
			posTween.PlayReverse();
		}
	}

	private void Reset()
	{
		// Playing forward then resetting puts the slide-in tween at its from position, and
		// disabling it holds the button there.
		posTween.PlayForward();
		posTween.ResetToBeginning();
		posTween.enabled = false;
		
		// Move the sticker out of parent if it is still a child of goldSprite
		Reparent(goldSprite, posTween.gameObject);
		Reparent(stickerPicture, pulseScaleEffect.gameObject);
		
		WelteTix.NGUITools.SetActive(goldSprite.gameObject, false);
		WelteTix.NGUITools.SetActive(stickerPicture.gameObject, true);
		stickerPicture.transform.localPosition = Vector3.zero;
		// Making width equal height undoes the shrink tweens and leaves a square.
		stickerPicture.width = stickerPicture.height;
		stickerGlow.width = stickerGlow.height;
		stickerPicture.alpha = 1f;
		stickerGlow.alpha = 1f;
		buttonCollider.enabled = true;
        particleTrail.Play();
	}

    private void OnEnable()
    {
		if (StoryBookDataManager.Instance == null)
        {
			return;//Not sure why this is called when setting book page with book screen scene only
        }		
        
		buttonCollider.enabled = true;
		UpdateCurrentSticker();
		StartCoroutine(RevealSticker());
		AnimateNextIn();
    }

    private void AnimateNextIn()
    {
        Reset();
		
        if(currentSticker != null)
        {
            posTween.PlayForward();
        }
    }

    private bool CreateStickerTexture(int page)
    {
		StoryBookLevelData bookData = StoryBookDataManager.Instance.GetPageData(page);		
        
		if (bookData != null && bookData.HasImage())
		{
            // Decodes the page image only when the page differs from the cached one.
            // lastPageLoaded is updated before the load, so if the load leaves pictureTexture
            // null, later calls for that page do not retry.
            if(lastPageLoaded != page)
            {
                lastPageLoaded = page;

                LoadTextureUtility.LoadBestTextureFromTextAsset(bookData.MinigameAsset, ref pictureTexture, false);
            }

			if(pictureTexture == null)
			{
				Debug.LogWarning("Unexpected null texture, load from resources?");
				return false;
			}
			
			return true;
		}
        
        return false;
	}

    private int lastPageLoaded = -1;

    private void SetRevealSticker()
    {
        stickerPicture.uvRect = normalUVs;
        stickerPicture.mainTexture = DefaultTileTexture;
    }

    private void SetStickerPicture(StickerData sticker)
    {
        if(lastPageLoaded != sticker.Page)
        {
            CreateStickerTexture(sticker.Page);
        }

        // Crops the page image to this sticker's grid cell.
        stickerPicture.uvRect = texCoords[sticker.Index];
        stickerPicture.mainTexture = pictureTexture;
    }

    private void OnPlayStickerPlacedAnimation()
    {
        if (IsStickerDuplicate())
        {
            // A placed duplicate plays the appear sound before paying out gold.
            SoundShot.PlaySoundShot(GameUISounds.SoundFXs.StickerAppear);
            StartCoroutine(OnClickDuplicate());
        }
        else
        {
            StartCoroutine(PlayStickerPlacedAnimation());
        }
    }
    
	private IEnumerator AnimateStickerIntoBook()
	{
		if(currentSticker == null)
		{
			yield break;
		}
		
		animating = true;
		// The page slot this sticker index belongs to, which is the flight target.
		GameObject target = bookScreen.GetCurrentPageStickerObject(currentSticker.Index);
		
		// Change parents over to the BookScreen page to position the sticker
		float animateToPositionTime = 0.25f;
		// Parented to the target page slot for the flight; the position tween moves it to the
		// slot's local origin.
		Reparent(stickerPicture, target);
		// The glow is notified too, so NGUI refreshes it after the picture moves.
		stickerGlow.ParentHasChanged();
		TweenPosition.Begin(stickerPicture.gameObject, animateToPositionTime, Vector3.zero).method = UITweener.Method.EaseInOut;
		
		yield return new WaitForSeconds(animateToPositionTime);
		
		// Reparent to this object so that the animation will scale down towards it
		Reparent(stickerPicture, pulseScaleEffect.gameObject);
		stickerGlow.ParentHasChanged();
		
		yield return StartCoroutine(PlayStickerPlacedAnimation());

		animating = false;
	}

    private void Reparent(UIWidget child, GameObject parent)
    {
        child.transform.parent = parent.transform;
        child.ParentHasChanged();
    }

    private IEnumerator PlayStickerPlacedAnimation()
    {
        animating = true;
		
        particleTrail.Stop();
        
		// Scale Up
        TweenScale.Begin(stickerPicture.gameObject, 0.15f, Vector3.one * 1.2f);
        TweenAlpha.Begin(stickerGlow.gameObject, 0.15f, 0);
        yield return new WaitForSeconds(0.15f);
        
		// Scale Down
        TweenScale.Begin(stickerPicture.gameObject, 0.15f, Vector3.one * 0.875f);
        yield return new WaitForSeconds(0.15f);
        
        Reset();
		
		stickerPicture.transform.localPosition = Vector3.zero;
		// Reset does not touch scale, so the 0.875x from the scale-down is undone here.
		stickerPicture.transform.localScale = Vector3.one;
		stickerGlow.alpha = 1f;
		
		// Waits for the book screen's own animation on the slot before sliding the next sticker
		// in.
		yield return StartCoroutine(bookScreen.PlayStickerPlacedAnimation(currentSticker.Index));
        
        AnimateNextIn();
        buttonCollider.enabled = true;
        particleTrail.Play();
        
		animating = false;
    }
}
