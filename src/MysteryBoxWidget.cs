using System.Collections;
using System.Collections.Generic;
using WelteTix;
using UnityEngine;

// Widget for keeping track of the mystery box control on the book page
public class MysteryBoxWidget : MonoBehaviour
{
	public GameObject LockedBox, LockedBoxIcon, LockedBoxLockIcon, OpenBox;
	public UISprite mysteryBoxItem;
	public NGUISparkles lockedBoxSparkles;
    public UILabel rewardItemLabel;
    public TweenAlpha rewardItemLabelAlphaTween;
    public ParticleSystem openBoxEffect;
    public GameUISounds.SoundFXs lockPopSFX = GameUISounds.SoundFXs.Unlocked;

    private TweenScale boxItemTweenScale;
    private TweenPosition boxItemTweenPosition;
    private TweenAlpha boxItemTweenAlpha;
	private PageProgress pageProgress;
    /// The velocity to set the lock icon to when ripping it off. If (0,0) the lock will have it's velocity set to zero. If this is zero, the lock will have it's velocity left alone.
    public Vector2 removeLockInstantVelocity = new Vector2(1,2);
    public GameUISounds.SoundFXs unlockMeSoundEffect;
    private BookPage page;

	/// <summary>
	/// The three tweens must sit on mysteryBoxItem's GameObject; later calls use them without null
	/// checks.
	/// </summary>
	void Awake()
	{
        boxItemTweenScale = mysteryBoxItem.gameObject.GetComponent<TweenScale>();
        boxItemTweenPosition = mysteryBoxItem.gameObject.GetComponent<TweenPosition>();
        boxItemTweenAlpha = mysteryBoxItem.gameObject.GetComponent<TweenAlpha>();
	}
    void OnDisable()
    {
        // Stops the repeating pulse that Setup schedules. Setup schedules it again when the page
        // is complete.
        CancelInvoke("PlayUnlockMeAnim");
    }
	public void Setup(PageProgress progress)
	{
        
		pageProgress = progress;
        StopCoroutine(OnOpenBox());
        // Cancel before the complete-page branch reschedules, or each Setup call would stack
        // another 2.5 s pulse.
        CancelInvoke("PlayUnlockMeAnim");
        // enable/disable sparkles if we have enough scene tiles unlocked
        UpdateSparkle();

        // reset mystery box item data on the page
        ResetItemAnim(!pageProgress.openedMysteryBox);
        
        // reset lock icon
        ResetLock();

        // Fills sprite and label only for an opened box; otherwise they keep whatever they held
        // before.
        SetMysteryBoxItem();


        // set state based on if we've opened the box, or if we have it unlocked
        if (pageProgress.openedMysteryBox)
		{
            //we opened it, so hide this thing and show the item
			NGUITools.SetActive(LockedBox, false);
			NGUITools.SetActive(OpenBox, true);
		}
        else if (pageProgress.IsComplete())
        { //if the book's complete
            // The lock icon is shown only while this page level still has undisplayed stickers.
            int pageNumber = bookPage.GetPageData().Level;
            bool newItem = StoryBookDataManager.Instance.AreThereAnyUndisplayedStickersForTheBook(pageNumber);
            NGUITools.SetActive(LockedBoxLockIcon, newItem);
            //book is now complete, give them the box!
            NGUITools.SetActive(LockedBox, true);
            NGUITools.SetActive(OpenBox, false);
            // Pulse every 2.5 s, first one 2.5 s from now.
            InvokeRepeating("PlayUnlockMeAnim", 2.5f, 2.5f);
        }
        else
        {
            NGUITools.SetActive(LockedBox, true);
            NGUITools.SetActive(LockedBoxLockIcon, true);
            NGUITools.SetActive(OpenBox, false);
        }
	}

    private void SetMysteryBoxItem()
    {
        // if we've opened the mystery box, fill in the reward data
        if (pageProgress.openedMysteryBox)
        {
            mysteryBoxItem.atlas = pageProgress.mysteryBoxItem.iconAtlas;
            mysteryBoxItem.spriteName = pageProgress.mysteryBoxItem.iconName;

            // A count of 1 shows the bare name; a count of 3 shows "x3 " followed by the name.
            if(pageProgress.mysteryBoxItemCount == 1)
            {
                rewardItemLabel.text = pageProgress.mysteryBoxItem.NameAlt;
            }
            else
            {
                rewardItemLabel.text = "x" + pageProgress.mysteryBoxItemCount.ToString() + " " + pageProgress.mysteryBoxItem.NameAlt;
            }
        }
    }

    // sparkles should be enabled if there are more than four scene tiles unlocked
    public void UpdateSparkle()
    {
        // Make sure sparkles are entirely killed
        int numTilesUnlocked = pageProgress.NumUnlockedTiles;
        // Clear running sparkles before changing visibility and rate.
        lockedBoxSparkles.Reset();

        // Visible at 5 or more unlocked tiles. At exactly 6 the rate is 4 per second, otherwise
        // 0.5 (one every 2 s).
        NGUITools.SetActive(lockedBoxSparkles.gameObject, numTilesUnlocked > 4);
        lockedBoxSparkles.particlesPerSecond = (numTilesUnlocked == 6) ? 4 : 0.5f;
    }

    // this resets item data and intro animation
    private void ResetItemAnim(bool start)
    {
        // start/reset the animation for the item
        if(start)
        {
            boxItemTweenScale.PlayForward();
            boxItemTweenPosition.PlayForward();
            rewardItemLabelAlphaTween.PlayForward();
            boxItemTweenAlpha.PlayForward();
        }
        else
        {
            boxItemTweenScale.PlayReverse();
            boxItemTweenPosition.PlayReverse();
            rewardItemLabelAlphaTween.PlayReverse();
            boxItemTweenAlpha.PlayReverse();
        }

        // reset anim vars: scale, position, alpha
        boxItemTweenScale.ResetToBeginning();
        // Playing forward or reverse sets the direction, so the rewind snaps to the hidden start
        // (unopened) or the shown end (opened). Disabling holds that pose.
        boxItemTweenScale.enabled = false;
        boxItemTweenPosition.ResetToBeginning();
        boxItemTweenPosition.enabled = false;
        rewardItemLabelAlphaTween.ResetToBeginning();
        rewardItemLabelAlphaTween.enabled = false;
        boxItemTweenAlpha.ResetToBeginning();
        boxItemTweenAlpha.enabled = false;
    }

    /// Triggers events to occur that reveal the mystery box and it's reward, and tracks the opening
	/// should only call after all scene tiles are unlocked
	public IEnumerator OnOpenBox()
	{
        // Returns while book interaction is blocked, so repeated taps don't replay the reveal.
        if (bookPage.IsBookInteractionBlocked()) //prevent spamming tap
        {
            yield break;
        }


        CancelInvoke("PlayUnlockMeAnim");

        // set values
        SetMysteryBoxItem();

        // play reward reveal sounds/particles
        SoundShot.PlaySoundShot(GameUISounds.SoundFXs.LevelUpUnlockItem);
        // The locked box shrinks in 0.2 s (0.4 × 0.5). Cleanup waits the full 0.5 s.
        float animationTime = 0.5f;
        openBoxEffect.Play();

        // shrink the locked box away
        iTween.ScaleTo(LockedBox, Vector3.zero, animationTime * 0.4f);

        // play box item animation
        boxItemTweenScale.PlayForward();
        boxItemTweenPosition.PlayForward();
        rewardItemLabelAlphaTween.PlayForward();
        boxItemTweenAlpha.PlayForward();

        // show the open box
        NGUITools.SetActive(OpenBox, true);

		// wait for animations
        yield return new WaitForSeconds(animationTime);

        SoundShot.PlaySoundShot(GameUISounds.SoundFXs.StickerAppearInBook);
        // cleanup
        NGUITools.SetActive(LockedBox, false);
        // iTween left LockedBox at scale zero. Restore it so the next Setup that shows it is
        // visible.
        LockedBox.transform.localScale = Vector3.one;
        OpenBox.transform.localScale = Vector3.one;


        //track it!
		Dictionary<string, string> eventData = new Dictionary<string, string>();
		// Logs the page level as text and the item's string id.
		eventData.Add("MysteryBoxPage", bookPage.GetPageData().Level.ToString());
		eventData.Add("MysteryBoxItem", pageProgress.mysteryBoxItem.nameStrID);
		MetricsManager.Instance.TrackEvent(MetricsManager.TrackingEvent.OpenMysteryBox, eventData, true);
	}

	public IEnumerator PlayLockedAnim(){
        // While a tween is present, stop the icon, restore its scale and wait to end of frame.
        // Components removed by Stop are destroyed only then, before the new punch starts.
        if (LockedBox.GetComponent<iTween>() != null)
        {
            SoundShot.PlaySoundShot(GameUISounds.SoundFXs.ItemLocked);
            iTween.Stop(LockedBoxIcon);
            LockedBoxIcon.transform.localScale = Vector3.one;
            yield return new WaitForEndOfFrame();
        }
		iTween.PunchScale(LockedBoxIcon, Vector3.one * 0.5f,  0.8f);
	}
    public void PlayUnlockMeAnim()
    {
        // Sound only on the current page; the punch plays on every page.
        if(bookPage.IsCurrentPage)
        {
            SoundShot.PlaySoundShot(unlockMeSoundEffect);
        }
        iTween.PunchScale(LockedBoxIcon, Vector3.one * 0.5f, 0.8f);
    }
    public BookPage bookPage
    {
        get
        {
            if(page == null)
            {
                // Looked up once in the parents and cached; stays null if no BookPage is above
                // this widget.
                page = NGUITools.FindInParents<BookPage>(this.gameObject);
            }
            return page;
        }
    }

    /// <summary>
    /// Physics, bleh
    /// </summary>
    void Update()
    {
        // hide the guy after he falls off screen.
        if(LockedBoxLockIcon.transform.localPosition.y < -2000)
        {
            // After RemoveLock the icon falls under gravity. It is hidden once its local y drops
            // below -2000.
            NGUITools.SetActive(LockedBoxLockIcon, false);
        }
    }

    /// <summary>
    /// Start the lock deletion animation. This will set the rigidbody's velocity to whatever removeLockInstantVelocity was set as.
    /// </summary>
    public void RemoveLock()
    {
        SoundShot.PlaySoundShot(lockPopSFX);
        // Turns gravity on and spins the lock at -270 degrees per second. ResetLock zeroes all
        // three values.
        LockedBoxLockIcon.rigidbody2D.velocity = removeLockInstantVelocity;
        LockedBoxLockIcon.rigidbody2D.gravityScale = 1f;
        LockedBoxLockIcon.rigidbody2D.angularVelocity = -270f;
    }
    /// <summary>
    /// Reset the lock if the player is flipping backwards.
    /// </summary>
    private void ResetLock()
    {
        // Puts the lock back at the origin with gravity off so it stays in place.
        NGUITools.SetActive(LockedBoxLockIcon, true);
        LockedBoxLockIcon.transform.localPosition = Vector3.zero;
        LockedBoxLockIcon.transform.localEulerAngles = Vector3.zero;
        LockedBoxLockIcon.rigidbody2D.velocity = Vector3.zero;
        LockedBoxLockIcon.rigidbody2D.gravityScale = 0f;
        LockedBoxLockIcon.rigidbody2D.angularVelocity = 0f;
    }

}
