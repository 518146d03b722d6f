/*
 * Runs a storybook screen that shows three pages at once: the previous, current and next BookPage,
 * each under its own UIPanel and created once in Awake. SetPage loads the data for the chosen page
 * and its two neighbours and reassigns the three page objects by matching level data. It then
 * reparents them, shows only the current panel, sends a page-set message, queues tutorial overlays
 * and syncs the slider. Every frame, Update sets the panels' clip offsets from the two PageTurn
 * controls. Tutorial overlays are shown one after another through a message listener, and their
 * types are marked completed only after the last one closes.
 */
using UnityEngine;
using WelteTix;
using System;
using System.Collections;
using System.Collections.Generic;

public class BookScreen : ScreenBase {
	public UIPanel			TopPanel;
	public UIPanel			CurrentPanel;					//Panel that displays current page
	public UIPanel			BottomPanel;
	public PageTurn			previousPageTurn;
	public PageTurn			nextPageTurn;

    //next sticker reveal widget
    public GameObject nextStickerRevealPrefab;
    /// <summary>
    /// Created in Awake; while its Animating flag is set, IsInteractionBlocked is true.
    /// </summary>
    NextStickerButton nextStickerButton;
    public GameObject nextStickerRevealPanel;

	/// <summary>
	/// These three fields are reassigned by every SetPage call, so the objects held here move
	/// between panels as pages turn.
	/// </summary>
	private BookPage		TopPage;
	private BookPage		CurrentPage;					
	private BookPage		BottomPage;	

	public BookPage			PagePrefab;

	public UISlider				pageSlider;
	public GameObject			pageTurnControllerObject;		//Object to disable while sticker is being placed
	public GameObject			footerGoldCoinObject;

	private StoryBookLevelData	prevPageData;
	private StoryBookLevelData	currentPageData;
	private StoryBookLevelData	nextPageData;

	/// <summary>
	/// Filled only inside SetPage with the three page objects and expected to be empty again when
	/// SetPage finishes.
	/// </summary>
	private List<BookPage>		pageCache = new List<BookPage>();

	// Tutorial info panel mechanics

	private int		currentTutorialStep;
	/// <summary>
	/// Tutorial types queued by the last ShowTutorials call. TutorialTextList holds their
	/// localization keys in display order, and currentTutorialStep indexes into it.
	/// </summary>
	private List<BookTutorialType> bookTutorialList = new List<BookTutorialType>();
	List<string>	TutorialTextList = new List<string>();
	private int		NumberOfTutorialPanels;

	public IEnumerator PlayStickerPlacedAnimation(int stickerIndex) {
		// The caller resumes only after the current page's animation coroutine has finished.
		yield return StartCoroutine(CurrentPage.OnPlayStickerPlacedAnimation(stickerIndex));
	}
	//	Returns game object of sticker in the current book page given index 
	public GameObject GetCurrentPageStickerObject(int index)
	{
		// Only slot indices 0 to 5 are accepted, the same six slots that OnDisable clears; any
		// other index gives null.
		if (index >= 0 && index < 6)
		{
			return CurrentPage.PictureTiles[index].gameObject;
		}
		return null;
	}

	public void OnStartDragSticker(int stickerIndex)
	{
		// Page turning is switched off for the length of the drag and the target slot is
		// highlighted; OnStopDragSticker undoes both.
		NGUITools.SetActive(pageTurnControllerObject, false);
		CurrentPage.HighlightStickerSlot(stickerIndex, true);
	}
	
	public void OnStopDragSticker(int stickerIndex)
	{
		NGUITools.SetActive(pageTurnControllerObject, true);
		CurrentPage.HighlightStickerSlot(stickerIndex, false);
	}
	
	private void OnDisable()
	{	
		// Restores page turning and clears every slot highlight, so a drag cut short by disabling
		// the screen leaves nothing switched off or lit.
		NGUITools.SetActive(pageTurnControllerObject, true);

		for (int idx = 0; idx < 6; ++idx) {	//Turn off any highlighted sticker slots
			CurrentPage.HighlightStickerSlot(idx, false);
		}
	}

	public override void Awake ()
	{
		base.Awake();
		TopPage			= NGUITools.AddChild(TopPanel.gameObject,		PagePrefab.gameObject).GetComponent<BookPage>();          //Adding child returns the thing we just created
		CurrentPage		= NGUITools.AddChild(CurrentPanel.gameObject,	PagePrefab.gameObject).GetComponent<BookPage>();
		BottomPage		= NGUITools.AddChild(BottomPanel.gameObject,	PagePrefab.gameObject).GetComponent<BookPage>();
		// All three pages are anchored to this screen's object, whichever panel they are parented
		// to.
		TopPage.SetAnchor(this.gameObject);
		CurrentPage.SetAnchor(this.gameObject);
		BottomPage.SetAnchor(this.gameObject);
		
		// Duplicate sticker unlocks award gold through OnStickerUnlockedDuplicate. OnDestroy
		// removes every listener registered for this game object, including the tutorial one.
		MessageManager.RegisterListener(new Listener(MessageID.OnStickerUnlockedDuplicate, gameObject, "OnStickerUnlockedDuplicate"));
        //add "next sticker" button
        nextStickerButton = NGUITools.AddChild(nextStickerRevealPanel, nextStickerRevealPrefab).GetComponent<NextStickerButton>();
	}

	void OnDestroy()
	{
		MessageManager.UnregisterListeners(gameObject);
	}

	public override void OnTransitionIn ()
	{
		SetPage(GameModule.Instance.CurrentPage);
		RefreshPageSlider();
		// SetPage has just set the top panel's clip offset to minus one screen width through
		// ResetClipping; ResetPage sets it back to zero.
		ResetPage();
		base.OnTransitionIn();
	}

    bool IsFirstTimeOpeningBook()
    {
        // Only the presence of the key matters; its stored value is never read.
        if(PlayerPrefs.HasKey("BOOK_HAS_BEEN_OPENED"))
            return false;
        else
            return true;
    }

	public string PageSliderNumber 
	{
		get
		{
			if (StoryBookDataManager.Instance == null)
				return string.Empty;

			int totalNumOfPages     = StoryBookDataManager.Instance.GetHighestPageNumber();
			// Example: a slider value of 0.5 over 20 pages gives 10; a value of 0 gives 0, which
			// the clamp raises to 1.
			int sliderValue			= Mathf.RoundToInt(pageSlider.value * totalNumOfPages);
			sliderValue				= Mathf.Clamp(sliderValue, 1, totalNumOfPages); 
			
			return sliderValue.ToString();
		}
	}
	
	// Page Slider
	// call sets when slider value changes and user input is allow
	// set page based on  UISlider's value which is a normalized value
	public void SetSliderValue(float slider)
	{
		// While interaction is blocked, the page stays the same and the slider snaps back to it;
		// for example, page 5 of 20 sets the slider to 0.25.
		if(!IsInteractionBlocked)
		{
			int totalNumOfPages     = StoryBookDataManager.Instance.GetHighestPageNumber();
			int sliderValue			= Mathf.RoundToInt(slider * totalNumOfPages);
			SetPage(Mathf.Clamp(sliderValue, 1, totalNumOfPages));
		}
		else
		{
			float currentPageNormalized = (float)GameModule.Instance.CurrentPage / (float)StoryBookDataManager.Instance.GetHighestPageNumber();
			pageSlider.value = currentPageNormalized;
		}
	}

	// SetPage

	public void SetPage(int page)
	{
       
        //At the very first time the book page is opened
        if(IsFirstTimeOpeningBook()){
            // On the very first open, the requested page is ignored and page 1 is forced. Setting
            // the key makes every later call honour the page argument.
            GameModule.Instance.CurrentPage = 1;
            PlayerPrefs.SetInt("BOOK_HAS_BEEN_OPENED", 1);

        }else
		{
            GameModule.Instance.CurrentPage = page;
        }

        // The neighbours of the first or last page may have no data. If GetPageData returns null,
        // GetCachedPage returns null and SetupNewPage passes a spare page that null data.
        prevPageData = StoryBookDataManager.Instance.GetPageData(GameModule.Instance.CurrentPage - 1);
		currentPageData = StoryBookDataManager.Instance.GetPageData(GameModule.Instance.CurrentPage);
		nextPageData = StoryBookDataManager.Instance.GetPageData(GameModule.Instance.CurrentPage + 1);

		// All three page objects are pooled first. Each slot then claims the pooled page whose
		// data has the same Level, and slots left empty take leftovers in SetupNewPage. All three
		// lookups must run before any SetupNewPage call, or a leftover taken early could be a page
		// that another slot would have matched.
		SetupPageCache();

		TopPage = GetCachedPage(prevPageData);
		CurrentPage = GetCachedPage(currentPageData);
		BottomPage = GetCachedPage(nextPageData);

		SetupNewPage(ref TopPage, prevPageData);
		SetupNewPage(ref CurrentPage, currentPageData);
		SetupNewPage(ref BottomPage, nextPageData);
		
		// Three pages go into the pool and three come out, so anything left over means a slot did
		// not take its page.
		if(pageCache.Count != 0)
		{
			DebugLog.Warning("Expected zero pages in the page cache", DebugType.General);
		}

		//Set Page Parents here
		TopPage.transform.parent = TopPanel.transform;
		// Reused objects may belong to another panel. Reparenting moves them, and
		// MarkParentAsChanged makes NGUI widgets update to their new parent panel.
		CurrentPage.transform.parent = CurrentPanel.transform;
		BottomPage.transform.parent = BottomPanel.transform;

		NGUITools.MarkParentAsChanged(TopPanel.gameObject);
		NGUITools.MarkParentAsChanged(CurrentPanel.gameObject);
		NGUITools.MarkParentAsChanged(BottomPanel.gameObject);

		// The neighbour panels stay hidden until SetPrevPageActive or SetNextPageActive turns them
		// on.
		NGUITools.SetActive(TopPanel.gameObject, false);
		NGUITools.SetActive(CurrentPanel.gameObject, true);
		NGUITools.SetActive(BottomPanel.gameObject, false);
		
		ResetClipping();

		MessageManager.SendToListeners(new Message(this.gameObject, MessageID.BookScreenPageSet));

		// This uses the requested page, which on the first open can differ from the forced page 1.
		ShowTutorials(page);
        
		RefreshPageSlider();
	}

	public void SetNextPageActive(bool onOff)
	{
		NGUITools.SetActive(BottomPanel.gameObject, onOff);
	}
	
	public void SetPrevPageActive(bool onOff)
	{
		NGUITools.SetActive(TopPanel.gameObject, onOff);
	}
	
	private void SetupNewPage(ref BookPage page, StoryBookLevelData pageData)
	{
		// A slot is null when its data was null or no pooled page had a matching Level.
		if(page == null)
		{
			//We were unable to find the page in the cache for some reason.
			//Grab one from the cache and set it up
			page = PopCachedPage();
		}
		page.Setup(pageData);
	}
	
	private void SetupPageCache()
	{
		pageCache.Add(TopPage);
		pageCache.Add(CurrentPage);
		pageCache.Add(BottomPage);
	}
	
	private BookPage GetCachedPage(StoryBookLevelData pageData)
	{
		if(pageData == null)
		{
			return null;
		}

		BookPage foundPage = null;
		foreach(BookPage page in pageCache)
		{
			// Pages are matched by Level; null pages and pages without data are skipped.
			if(page != null && page.GetPageData() != null && page.GetPageData().Level == pageData.Level)
			{
				foundPage = page;
				break;
			}
		}

		// If no page matched, foundPage is null and the Remove leaves the pool unchanged.
		pageCache.Remove(foundPage);
		return foundPage;
	}
	
	private BookPage PopCachedPage()
	{
		BookPage cachedPage = null;
		if(pageCache.Count > 0)
		{
			// Leftover pages are handed out in the order they were added: top, then current, then
			// bottom.
			cachedPage = pageCache[0];

			pageCache.Remove(cachedPage);
		}
		return cachedPage;
	}
	
	// Page Turn Controls
	public void SetPreviousPage ()
	{
		if (GameModule.Instance.CurrentPage > 1)			// User cannot go before first page
		{
			GameModule.Instance.CurrentPage--;
			SetPage(GameModule.Instance.CurrentPage);
		}
	}

	public void SetNextPage ()
	{	
		// On the last page nothing advances; only the top panel's clip offset is reset.
		if (GameModule.Instance.CurrentPage >= StoryBookDataManager.Instance.GetHighestPageNumber())
		{
			ResetPage();
			return;
		}
		
		GameModule.Instance.CurrentPage++;

		SetPage(GameModule.Instance.CurrentPage);
	}
	
	private void RefreshPageSlider( )		//Sets the slider to whatever page the player is currently on
	{
		// The casts avoid integer division. Page 1 of 4 gives 0.25, and the last page gives 1.
		pageSlider.value = (float)GameModule.Instance.CurrentPage / (float)StoryBookDataManager.Instance.GetHighestPageNumber();
	}

	
	// Graphical/Animation Functions
	private void ResetClipping()
	{
		// Moves the top panel's clip window one screen width to the left and leaves the current
		// panel's window unshifted.
		TopPanel.clipOffset = new Vector3(-PageTurn.uiScreenWidth, 0, 0);
		CurrentPanel.clipOffset = Vector3.zero;
	}
	
	public bool IsPageTurning
	{
		get	{ return	(previousPageTurn.IsTweening || nextPageTurn.IsTweening); }
	}
	
	public bool IsInteractionBlocked 
	{
		get	{ return CurrentPage.IsBookInteractionBlocked() || nextStickerButton.Animating; }
	}
	
	void Update()
	{
		// These offsets are rewritten every frame, so any value set elsewhere on these two panels
		// lasts until the next Update.
		TopPanel.clipOffset = new Vector3(previousPageTurn.PositionScrollOffSet, 0, 0);
		CurrentPanel.clipOffset = new Vector3(nextPageTurn.PositionScrollOffSet, 0, 0);
	}
	
	public void PlayPageTurnSound()
	{
		AudioClipInfo audioInfo = GameUISounds.Instance.GetAudioClip(GameUISounds.SoundFXs.BookPageTurn);
		NGUITools.PlaySound(audioInfo.audioClip, audioInfo.volume, audioInfo.pitch);
	}
	
	void OnScrollUpdated (float val)
	{
		// The clip offset and the panel position move by opposite amounts, so the clip window
		// stays in place on screen while the page content slides by -val.
		CurrentPanel.clipOffset = new Vector2(val, 0);
		CurrentPanel.transform.localPosition = new Vector3(-val, 0, 0);
	}
	
	void ResetPage()
	{
		TopPanel.clipOffset = Vector2.zero;
	}
	
	void NextPage()
	{
		ResetPage();
		
		SetNextPage();
	}
	
	//Called by the Screen Manager when a trigger occurs. This function is responsible for setting the valid triggers the screen will respond to.
	public override ScreenState GetSetupState()
	{
		// The as-cast gives null for any state that is not a BookScreenState, and that state is
		// replaced by a new BookScreenState(0); an existing BookScreenState is kept.
		this.screenState = this.screenState as BookScreenState;
		if(this.screenState == null)
		{
			this.screenState = new BookScreenState(0);
		}
		return this.screenState;
	}

	public void OnTapMysteryBox()
	{
		if (!IsPageTurning && !IsInteractionBlocked)
		{
			// Taps are ignored while a page is turning or interaction is blocked.
			CurrentPage.OnTapMysteryBox();
		}
	}

	// Tutorial info panel mechanics
	public void ShowTutorials(int page)
	{	
		//Clean up for next time
		bookTutorialList			= new List<BookTutorialType>();
		// Each call discards the previous queue without marking any of its types completed.
		currentTutorialStep			= 0;
		TutorialTextList			= new List<string>();
		NumberOfTutorialPanels		= 0;

		//Check tutorials in order
		if (!Player.Instance.IsBookTutorialCompleted(BookTutorialType.FirstTime))
		{
			// The order of these checks sets the display order: FirstTime, then StickerPage, then
			// CompletedPage.
			NumberOfTutorialPanels += CreateOverlaysForTranslationKey(BookTutorialType.FirstTime);
		}

		if (!Player.Instance.IsBookTutorialCompleted(BookTutorialType.StickerPage))
		{
			// check that current page has image				
			if (StoryBookDataManager.Instance.GetPageData(page).HasImage())
			{
				NumberOfTutorialPanels += CreateOverlaysForTranslationKey(BookTutorialType.StickerPage);
			}
		}

		if (!Player.Instance.IsBookTutorialCompleted(BookTutorialType.CompletedPage))
		{
			if(StoryBookDataManager.Instance.IsPageCompleted(page))
			{
				NumberOfTutorialPanels += CreateOverlaysForTranslationKey(BookTutorialType.CompletedPage);
			}
		}

		//Get first tutorial
		if (NumberOfTutorialPanels > 0) 
		{
			//Set up listener for clicks on show tutorial panels
			MessageManager.RegisterListener(new Listener(MessageID.TutorialInfoOverlayClosed, this.gameObject, "OnTutorialInfoOverlayClosed"));
			ScreenManager.Instance.ShowInfoOverlay(TutorialTextList[currentTutorialStep], true, UIWidget.Pivot.Bottom);
		}
	}

	int CreateOverlaysForTranslationKey(BookTutorialType tutorialType)
	{
		// The type is recorded even when it has no keys, so it is marked completed once any queued
		// overlays finish.
		bookTutorialList.Add(tutorialType);
		string key = string.Empty;
		switch (tutorialType)
		{
		case BookTutorialType.FirstTime:
			key = "TUTORIAL_BOOK_PANEL_";
			break;
		case BookTutorialType.StickerPage:
			key = "TUTORIAL_BOOK_PICTURE_PAGE_PANEL_";
			break;
		case BookTutorialType.CompletedPage:
			key = "TUTORIAL_BOOK_COMPLETE_PAGE_PANEL_";
			break;
		}

		int index = 0;
		// Keys are numbered from 1 and counted while they keep existing. The check after each add
		// stops once the eleventh key is added, so at most 11 keys are added.
		while (Localization.Exists(key + (index + 1)))    
		{
			TutorialTextList.Add(key + (index + 1));		
			index++;
			if(index > 10)
			{
				break;
			}
		}
		return index;
	}

	void OnTutorialInfoOverlayClosed()
	{
		// Each close advances one step. After the last step, every queued type is marked completed
		// and the overlay is removed.
		currentTutorialStep++;
		//Is there another tutorial
		if (currentTutorialStep < TutorialTextList.Count)
		{
			ScreenManager.Instance.ShowInfoOverlay(TutorialTextList[currentTutorialStep], true, UIWidget.Pivot.Bottom);
		}
		else  //No more tutorials
		{
			//Tell the player data for the tutorials shown
			for (int idx = 0; idx < bookTutorialList.Count; ++idx)
			{
				Player.Instance.MarkBookTutorialAsCompleted(bookTutorialList[idx]);
			}

			ScreenManager.Instance.DestroyInfoOverlay();

		}
	}

	void OnStickerUnlockedDuplicate(Message message)
	{
		Player.Instance.AddGold(Player.Instance.DuplicateStickerGoldReward, 1);
	}
}
