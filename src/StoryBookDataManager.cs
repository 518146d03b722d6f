using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.Text;
using WelteTix;

/// <summary>
/// Class representing what tiles from a picture are already unlocked from a given page
/// </summary>
public class PageProgress
{
    /// <summary>
    /// The mystery box item for this page. If null or if the 'check for mystery box' was false, the user hasn't found a mystery box.
    /// </summary>
    public BaseItem mysteryBoxItem;

    /// <summary>
    /// Contains the quantity of the item for this page, this value is recalculated only on box creation
    /// </summary>
    public int mysteryBoxItemCount;

    /// <summary>
    /// This array marks if the tiles are revealed  
    /// </summary>
    public bool[] UnlockedTiles = new bool[6];

    /// <summary>
    /// Opened means an item is assigned. Debug_CloseMysteryBoxes nulls it to close the box.
    /// </summary>
    public bool openedMysteryBox
    {
        get { return mysteryBoxItem != null; }
    }

    public bool IsComplete()
    {
        foreach (bool b in UnlockedTiles)
        {
            if (b == false)
                return false;
        }
        return true;
    }

    /// <param name="tileIndex">Tile index 0 to 5</param>
    public void UnlockTile(int tileIndex)
    {
        // Only indexes 0-5 are accepted. Anything else logs a warning and leaves the tiles
        // unchanged.
        if (tileIndex < 0 || tileIndex >= 6)
        {
            DebugLog.Warning("Tile index out of range", DebugType.Game);
            return;
        }

        UnlockedTiles[tileIndex] = true;
    }

    /// <summary>
    /// Get the highest unlocked tile index. -1 if no tiles are unlocked
    /// </summary>
    public int GetHighestUnlockedIndex()
    {
        for (int i = 5; i >= 0; i--)
        {
            if (UnlockedTiles[i])
                return i;
        }
        return -1;
    }

    public int NumUnlockedTiles
    {
        get
        {
            int count = 0;
            foreach (bool b in UnlockedTiles)
            {
                if (b) count++;
            }
            return count;
        }
    }

    /// <summary>
    /// Turns tile state into a string: 
    /// </summary>
    public string Encode()
    {
        // Tile i is written as the letter 'A'+i, followed by "1" if the box is opened. For
        // example, tiles 0 and 2 with a box give "AC1", and no tiles with no box give "".
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < UnlockedTiles.Length; i++)
        {
            if (UnlockedTiles[i])
                sb.Append((char)('A' + i));
        }

        if (openedMysteryBox)
        {
            sb.Append("1");
        }

        return sb.ToString();
    }

    /// <summary>
    /// Load tile state from a coded string
    /// </summary>
    public void Decode(string stringToDecode)
    {
        // Only the letters A-F are read. The trailing "1" is ignored, and the box item is restored
        // from the separate item ID array in Load.
        for (int i = 0; i < 6; i++)
        {
            char c = (char)('A' + i);
            UnlockedTiles[i] = stringToDecode.Contains(c.ToString());
        }
    }
}

public class StickerData
{
    /// <summary>
    /// Page numbers start at 1, matching GetPageProgress.
    /// </summary>
    private int page = 1;
    private int index;

    public Rarity Rarity;

    private StickerData() { }

    public StickerData(int page, int index)
    {
        this.page = page;
        this.index = index;
    }

    /// <summary>
    /// Page's number of this sticker
    /// </summary>
    public int Page
    {
        get { return page; }
    }

    /// <summary>
    /// Sticker's index
    /// </summary>
    public int Index
    {
        get { return index; }
    }
}

/// <summary>
/// Holds information about which tiles are available from which pages
/// </summary>
public class StoryBookDataManager : Singleton<StoryBookDataManager>, SaveGameEntity
{
    public static StoryBookDataManager Instance
    {
        get
        {
            return mInstance;
        }
        set
        {
            mInstance = value;
        }
    }

    /// <summary>
    /// Contains all the level info to render the storybook pages
    /// </summary>
    public StoryBookData storyBookData;

    private List<PageProgress> PageProgresses = new List<PageProgress>();

    public static string MinigameHighScoresStrID = "MinigameHighScores";

    public static string UnlockedBookTilesStrID = "UnlockedBookTiles";
    public static string MysteryBoxItemsStrID = "MysteryBoxItemIDs";
    public static string MysteryBoxItemCountsStrID = "MysteryBoxItemCounts";

    // Stickers that are ready to be shown with reveal sequence and unlocked in the book
    public static string BookUnlockStickerPagesStrID = "BookUnlockStickerPages";
    public static string BookUnlockStickerIndicesStrID = "BookUnlockStickerIndices";
    
    private List<StickerData> stickersForUnlockInTheBook = new List<StickerData>();
    // Tiles that are ready to be shown with reveal sequence
    private List<StickerData> TilesForRevealSequenceList = new List<StickerData>();

    private int highestPage = -1;

    public int GetHighestPageNumber()
    {
        // The result is cached once a positive page is found. Load resets it to -1.
        if (highestPage > 0)
            return highestPage;

        foreach (KeyValuePair<int, StoryBookLevelData> kvp in storyBookData.MapDataDict)
        {
            if (kvp.Key > highestPage)
            {
                highestPage = kvp.Key;
            }
        }
        return highestPage;
    }

    public List<int> GetUnlockedMinigameImages()
    {
        List<int> unlockedPages = new List<int>();

        int highestPageNumber = GetHighestPageNumber();

        // The loop covers pages 1 up to highestPageNumber. Each page checked must exist in
        // MapDataDict, or the indexer throws.
        for (int i = 1; i <= highestPageNumber; i++)
        {
            if (IsPageCompleted(i) && storyBookData.MapDataDict[i].CanUseInMagicMirrorGame)
            {
                unlockedPages.Add(i);
            }
        }

        return unlockedPages;
    }

    /// <summary>
    /// Gets random completed page, if there is no completed page, it returns -1;
    /// </summary>
    public int GetRandomUnlockedMiniGameImagePage()
    {
        List<int> unlockedPages = GetUnlockedMinigameImages();

        if (unlockedPages.Count > 0)
            return unlockedPages[Random.Range(0, unlockedPages.Count)];
        else
            return -1;
    }

    /// <summary>
    /// Retrieves the level data.
    /// </summary>
    /// <returns>Level data.</returns>
    public StoryBookLevelData GetPageData(int page)
    {
        StoryBookLevelData pageData = null;
        // Returns null when the page is missing. Callers such as IsPageCompleted call HasImage on
        // the result straight away.
        bool success = storyBookData.MapDataDict.TryGetValue(page, out pageData);
        if (!success)
            Debug.Log("Can't find map level " + page);

        return pageData;
    }

    /// <summary>
    /// Loads the initial data for a new game
    /// </summary>
    public void InitDefault()
    {
        PageProgresses = new List<PageProgress>();
    }

    public void PreSave()
    {
    }

    /// <summary>
    /// Save the specified serialiser.
    /// </summary>
    /// <param name="serialiser">Serialiser.</param>
    public void Save(Serialiser serialiser)
    {
        //book tiles & mystery items
        List<int> itemIDList = new List<int>();
        List<int> itemCountList = new List<int>();
        List<string> tileList = new List<string>();
        // The three arrays are aligned by page index. A page with no box stores ID -1 and count 0,
        // so the positions stay matched.
        for (int i = 0; i < PageProgresses.Count; i++)
        {
            PageProgress progress = PageProgresses[i];
            tileList.Add(progress.Encode());
            if (progress.mysteryBoxItem != null)
            {
                itemIDList.Add(progress.mysteryBoxItem.id16);
                itemCountList.Add(progress.mysteryBoxItemCount);
            }
            else
            {
                itemIDList.Add(-1);
                itemCountList.Add(0);
            }
        }
        serialiser.SetStringArray(UnlockedBookTilesStrID, tileList.ToArray());
        serialiser.SetIntArray(MysteryBoxItemsStrID, itemIDList.ToArray());
        serialiser.SetIntArray(MysteryBoxItemCountsStrID, itemCountList.ToArray());

        //Stickers for the book and reveal sequence
        List<int> stickerPages = new List<int>();
        List<int> stickerIndices = new List<int>();

        // Only the book-unlock list is saved. TilesForRevealSequenceList is not persisted, so
        // pending reveal sequences are lost across a load.
        foreach (StickerData data in stickersForUnlockInTheBook)
        {
            stickerPages.Add(data.Page);
            stickerIndices.Add(data.Index);
        }

        serialiser.SetIntArray(BookUnlockStickerPagesStrID, stickerPages.ToArray());
        serialiser.SetIntArray(BookUnlockStickerIndicesStrID, stickerIndices.ToArray());
    }

    /// <summary>
    /// Load the specified serialiser.
    /// </summary>
    /// <param name="serialiser">Serialiser.</param>
    public void Load(Serialiser serialiser)
    {   //book tiles & mystery items
        string[] tileStrings;
        if (!serialiser.GetStringArray(UnlockedBookTilesStrID, out tileStrings))
        {
            tileStrings = new string[0];
        }
        // The ID and count arrays may be shorter than the tile array. Pages past their end get no
        // box and a zero count.
        int[] itemIDs = new int[0];
        serialiser.GetIntArray(MysteryBoxItemsStrID, out itemIDs);
        int[] itemCounts = new int[0];
        serialiser.GetIntArray(MysteryBoxItemCountsStrID, out itemCounts);

        if (PageProgresses == null)
            PageProgresses = new List<PageProgress>();

        highestPage = -1;
        PageProgresses.Clear();
        for (int i = 0; i < tileStrings.Length; i++)
        {
            PageProgress newPage = new PageProgress();
            newPage.Decode(tileStrings[i]);
            // An ID of -1 or less marks no box, which matches the placeholder written in Save.
            if (i < itemIDs.Length && itemIDs[i] >= 0)
            {
                newPage.mysteryBoxItem = GameModule.Instance.GameItemDatabase.GetItem(itemIDs[i]);
            }
            else
            {
                newPage.mysteryBoxItem = null;
            }
            if (i < itemCounts.Length)
            {
                newPage.mysteryBoxItemCount = itemCounts[i];
            }
            PageProgresses.Add(newPage);
        }


        //Stickers for the book and reveal sequence
        int[] stickerPages;
        serialiser.GetIntArray(BookUnlockStickerPagesStrID, out stickerPages);
        int[] stickerIndices;
        serialiser.GetIntArray(BookUnlockStickerIndicesStrID, out stickerIndices);

        if (stickerPages.Length != stickerIndices.Length)
        {
            DebugLog.Error("Array length mismatch", DebugType.Serialization);
        }

        // This clears the existing list before reading. On a length mismatch, only the
        // pairs both arrays cover are read.
        stickersForUnlockInTheBook.Clear();
        for (int i = 0, length = Mathf.Min(stickerPages.Length, stickerIndices.Length); i < length; i++)
        {
            stickersForUnlockInTheBook.Add(new StickerData(stickerPages[i], stickerIndices[i]));
        }
    }

    public void PostLoad()
    {
    }

    /// <summary>
    /// Get the data for a single page
    /// </summary>
    public PageProgress GetPageProgress(int page)
    {
        // The list grows with empty pages so that any 1-based page has an entry. Page N is stored
        // at index N-1.
        while (PageProgresses.Count < page)
        {
            PageProgresses.Add(new PageProgress());
        }
        // Page 0 logs an error and returns index 0, which is page 1's entry.
        if (page == 0)
        {
            DebugLog.Error("Page zero doesn't exist, always use page 1 as the first page", DebugType.General);
            return PageProgresses[page];
        }
        else
        {
            return PageProgresses[page - 1];
        }
    }

    /// <summary>
    /// Determines whether the specified page is completed.
    /// </summary>
    /// <returns><c>true</c> if the specified page is completed; otherwise, <c>false</c>.</returns>
    /// <param name="page">Page.</param>
    public bool IsPageCompleted(int page)
    {
        //check that page actually has image
        if (!GetPageData(page).HasImage())
        {
            return false;
        }

        PageProgress info = GetPageProgress(page);
        return info.IsComplete();
    }

    private void UnlockSticker(StickerData sticker)
    { 
        UnlockTileForThePage(sticker.Page, sticker.Index);
    }

    private void UnlockTileForThePage(int page, int tileIndex)
    {
        if (!GetPageData(page).HasImage())
        {
            return; //Should not be, but just in case means no images crash
        }

        PageProgress pageInfo = GetPageProgress(page);
        // The duplicate flag must be read before UnlockTile sets the tile. tileIndex must be 0-5
        // here, because this array read comes before UnlockTile's range check.
        bool duplicateSticker = pageInfo.UnlockedTiles[tileIndex];
        pageInfo.UnlockTile(tileIndex);
        // OnStickerUnlocked is sent even for duplicates. The duplicate message follows it and
        // carries the tile index.
        MessageManager.SendToListeners(new Message(gameObject, MessageID.OnStickerUnlocked));

        if(duplicateSticker)
            MessageManager.SendToListeners(new Message(gameObject, MessageID.OnStickerUnlockedDuplicate, tileIndex));
    }

    #region REVEAL BOOK FUNCTIONALITY

    /// <summary>
    /// Gets the first book unlock sticker.
    /// </summary>
    /// <returns>The book unlock sticker.</returns>
    public StickerData GetFirstBookUnlockSticker()
    {
        if (stickersForUnlockInTheBook.Count > 0)
            return stickersForUnlockInTheBook[0];

        return null;
    }

    public static string MakePageTileKey(int page, int tile)
    {
        // For example, page 3, tile 4 gives "3,4". ConvertStringKeyToPageTile reverses this.
        return page + "," + tile;
    }

    public static void ConvertStringKeyToPageTile(string stringKey, out int page, out int tileIndex)
    {
        page = -1;
        tileIndex = -1;

        string[] keys = stringKey.Split(',');

        // A key with no comma, or with more than one, leaves both outputs at -1. A part that will
        // not parse becomes 0 through TryParse.
        if (keys.Length != 2)
        {
            Debug.LogError("Unexcpected string format when unlocking the picture tile");
            return;
        }

        int.TryParse(keys[0], out page);
        int.TryParse(keys[1], out tileIndex);
    }

    /// <summary>
    /// Popping first sticker in the queue. 
    /// NOTE: As Queue is the collection where we add $this.AddStickerForUnlockInTheBookAndRevealSequence$ 
    /// </summary>
    /// <returns>Sticker for reveal sequence</returns>
    public StickerData PopStickerForRevealSequence()
    {
        if (TilesForRevealSequenceList.Count > 0)
        {
            StickerData st = TilesForRevealSequenceList[0];
            TilesForRevealSequenceList.RemoveAt(0);
            return st;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// The arguments are in the order tile then page, while StickerData takes page then index. A
    /// page below 1 is logged but still added.
    /// </summary>
    public void AddStickerForUnlockInTheBookAndRevealSequence(int tileIndex, int page)
    {
        if (page < 1)
        {
            Debug.LogError("Inavlid page number");
        }

        StickerData data = new StickerData(page, tileIndex);

        // The same object goes into both lists. Popping from one does not remove it from the
        // other.
        stickersForUnlockInTheBook.Add(data);
        TilesForRevealSequenceList.Add(data);
    }

    /// <summary>
    /// Checks if the book needs to display a revel sequence. 
    /// </summary>
    /// <returns>True if we need to show the reveal sequence to get that sticker. False if we have the sticker and the reveal isn't needed.</returns>
    /// <param name="index">Index of the tile.</param>
    public bool NeedsSticker(int page, int index)
    {
        PageProgress pageData = GetPageProgress(page);
        // Returns false when the sticker is already pending in the book list or the tile is
        // already unlocked. The index must be 0-5.
        return !ContainsRevealBookSticker(page, index) && !pageData.UnlockedTiles[index];
    }

    public bool NeedsSticker(StickerData sticker)
    {
        return NeedsSticker(sticker.Page, sticker.Index);
    }

    /// <summary>
    /// Pages 1 up to the highest page the player's level allows that are in the book data.
    /// </summary>
    public UnlockedPages GetCurrentUnlockedPages()
    {
        UnlockedPages pages = new UnlockedPages();
        int maxPage = GameModule.Instance.LevelXPTable.GetMaxStickerPage(Player.Instance.Level);
        for (int page = 1; page <= maxPage; page++)
        {
            if (storyBookData.MapDataDict.ContainsKey(page))
            {
                pages.AddLevel(page);
            }
        }
        return pages;
    }

    /// <summary>
    /// Determines whether this queue contains a specified sticker
    /// </summary>
    public bool ContainsRevealBookSticker(int page, int index)
    {
        foreach (StickerData st in stickersForUnlockInTheBook)
        {
            if (st.Page == page && st.Index == index)
            {
                return true;
            }
        }
        return false;
    }

    public bool ContainsRevealBookSticker(int page)
    {
        foreach (StickerData st in stickersForUnlockInTheBook)
        {
            if (st.Page == page)
            {
                return true;
            }
        }
        return false;
    }

    public StickerData GetRevealBookSticker(int page)
    {
        foreach (StickerData st in stickersForUnlockInTheBook)
        {
            if (st.Page == page)
            {
                return st;
            }
        }
        return null;
    }

    /// <summary>
    /// A stickerIndex of -1 takes the first sticker for the page. Removing the sticker unlocks its
    /// tile and sends the unlock messages.
    /// </summary>
    public StickerData PopRevealBookSticker(int page, int stickerIndex = -1)
    {
        StickerData st = null;

        foreach (StickerData data in stickersForUnlockInTheBook)
        {
            if (data.Page == page)
            {
                if (stickerIndex >= 0 && stickerIndex != data.Index)
                    continue;

                st = data;
                break;
            }
        }

        if (st != null)
        {
            stickersForUnlockInTheBook.Remove(st);
            UnlockSticker(st);
        }

        return st;
    }

    /// <summary>
    /// Whether if the book still may have new tiles unlocked to reveal
    /// </summary>
    public bool AreThereAnyUndisplayedStickersForTheBook(int page = -1)
    {
        // Any negative page means all pages.
        if (page < 0)
        {
            return !(stickersForUnlockInTheBook.Count == 0);
        }
        else
        {
            return ContainsRevealBookSticker(page);
        }
    }

    /// <summary>
    /// Whether if there is a revealed tile, but it has not been displayed on the board yet
    /// </summary>
    public bool AreThereAnyUndisplayedTilesForRevealSequence()
    {
        return !(TilesForRevealSequenceList.Count == 0);
    }

    private void AutomaticallyResizeList(List<int> list, int level)
    {
        while (list.Count < level)
        {
            list.Add(0);
        }
    }

    /// <summary>
    /// Close all mystery boxes
    /// </summary>
    public void Debug_CloseMysteryBoxes()
    {
        foreach (PageProgress pp in PageProgresses)
        {
            pp.mysteryBoxItem = null;
        }
    }
    #endregion
}
