/*
 * Each time it is enabled, it fills a localized message with the current unlocked page range by
 * replacing [PAGE_LOWER] and [PAGE_UPPER], then restarts the TweenScale and TweenAlpha on the same
 * object. It does nothing when GameModule has no instance. OnClose only deactivates the dialog, so
 * the next enable repeats all of this.
 */
using UnityEngine;

public class StoryBookCompletedPagesDialog : MonoBehaviour 
{
	public UILabel pagesUnlockedLabel;
	
	void OnEnable()
	{
		if( GameModule.Instance == null )
		{
			return;
		}
		
		string pagesUnlocked = Localization.Get( "STORY_BOOK_NEW_PAGES_UNLOCKED" );
		UnlockedPages pageUnlocked = StoryBookDataManager.Instance.GetCurrentUnlockedPages();
		pagesUnlocked = pagesUnlocked.Replace("[PAGE_LOWER]", pageUnlocked.PageMin.ToString() );
		pagesUnlocked = pagesUnlocked.Replace("[PAGE_UPPER]", pageUnlocked.PageMax.ToString() );        
		pagesUnlockedLabel.text = pagesUnlocked;
		
		TweenScale tweenScale = this.GetComponent<TweenScale>();
		TweenAlpha tweenAlpha = this.GetComponent<TweenAlpha>();
		
		tweenScale.ResetToBeginning();
		tweenAlpha.ResetToBeginning();

		tweenScale.PlayForward();
		tweenAlpha.PlayForward();
	}
	
	public void OnClose()
	{
		NGUITools.SetActive( gameObject, false );
	}
}
