/*
 * Drives one page of a sticker book. Setup fills the page from level data: a picture page gets six
 * tiles, a caption and a mystery box, a text page gets full text, and null gives a blank page.
 * Each tile shows a slice of one page picture once its sticker is unlocked, and a default texture
 * before that. OnPlayStickerPlacedAnimation pops a revealed sticker and runs
 * ShowUnlockStickerSequence, which uncovers the tile under a glow and unlocks the mystery box if
 * that sticker completed the page. IsBookInteractionBlocked reports true while that sequence runs.
 */
using System;
using System.Collections;
using UnityEngine;

public class BookPage : MonoBehaviour
{
    #region Public Members
    public UILabel ImageCaptionLabel;
    public UILabel FullPageTextLabel;
    public UILabel PageLabel;
    public GameObject TilesHolder;
    public UITexture TopDecoration;
    public UITexture BottomDecoration;
    public UITexture[] PictureTiles = new UITexture[6]; // The tiles
    public UITexture PageTexture;
    public Texture2D DefaultTileTexture;
    public UITexture GlowTile;
    /// <summary>
    /// Set while OnPlayStickerPlacedAnimation runs and cleared by Setup; read through
    /// IsShowingRevealStickerSequence and IsBookInteractionBlocked.
    /// </summary>
    bool showingRevealStickerSequence;
    public UIWidget backgroundWidget;
    public MysteryBoxWidget mysteryBox;
    #endregion


    #region Constants
    /// <summary>
    /// Splits the page picture into a 3 by 2 grid: entries 0 to 2 are the top row from left to
    /// right (y from 0.5), and entries 3 to 5 are the bottom row; for example, entry 4 covers x
    /// 0.333 to 0.667 and y 0 to 0.5.
    /// </summary>
    Rect[] texCoords =
    { // individual uv's for texture modification
        new Rect(0.0f, 0.5f, 0.333333334f, 0.5f),
        new Rect(0.333333334f, 0.5f, 0.333333334f, 0.5f),
        new Rect(0.666666667f, 0.5f, 0.333333334f, 0.5f),
        new Rect(0f, 0f, 0.333333334f, 0.5f),
        new Rect(0.333333334f, 0f, 0.333333334f, 0.5f),
        new Rect(0.666666667f, 0f, 0.333333334f, 0.5f),
    };

    Rect normalUVs = new Rect(0f, 0f, 1.0f, 1.0f);
    /// <summary>
    /// Tiles rest at depth 21; a highlighted or revealing tile is raised to 23 so it draws above
    /// the other tiles.
    /// </summary>
    int BackStickerDepth = 21;
    int FrontStickerDepth = 23;
    #endregion

    #region Regular Members
    StoryBookLevelData pageLevelData;
    Texture2D minigameTexture;
    #endregion
    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// Completeness is read before the sticker is popped, and ShowUnlockStickerSequence checks it
    /// again at its end, so the box unlock runs only when this sticker turned an incomplete page
    /// into a complete one.
    /// </summary>
    public IEnumerator OnPlayStickerPlacedAnimation(int stickerIndex)
    {
        this.showingRevealStickerSequence = true;
        var page = StoryBookDataManager.Instance.GetPageProgress(pageLevelData.Level);
        bool playUnlockMysteryBox = !page.IsComplete();

        StickerData sticker = StoryBookDataManager.Instance.PopRevealBookSticker(pageLevelData.Level, stickerIndex);

        yield return StartCoroutine(ShowUnlockStickerSequence(sticker, 
            page,
            playUnlockMysteryBox));
        this.showingRevealStickerSequence = false;

    }

    // Update is called once per frame
    void Update()
    {
    }

    public void SetAnchor(GameObject go)
    {
        backgroundWidget.SetAnchor(go);
    }

    public bool IsCurrentPage
    {
        get
        {
            return this.pageLevelData.Level == GameModule.Instance.CurrentPage;
        }
    }
    public void Setup(StoryBookLevelData pageData)
    {
        // A null pageData gives a blank page with no decorations, mystery box or page number.
        this.name = "Page " + (pageData != null ? pageData.Level.ToString() : "Blank");

        if (this.GlowTile != null)
        {
            NGUITools.SetActive(GlowTile.gameObject, false);
        }
        showingRevealStickerSequence = false;
        pageLevelData = pageData;

        NGUITools.SetActive(this.TopDecoration.gameObject, pageData != null);
        NGUITools.SetActive(this.BottomDecoration.gameObject, pageData != null);

        if (pageData != null)
        {
            PageLabel.text = "" + pageData.Level;

            if (pageData.HasImage())
            {
                NGUITools.SetActive(TilesHolder.gameObject, true);
                NGUITools.SetActive(ImageCaptionLabel.gameObject, true);
                NGUITools.SetActive(FullPageTextLabel.gameObject, false);
                // Loads only when nothing is cached or the cached name does not contain the asset
                // name, so repeated Setup calls for the same level reuse the texture.
                if (minigameTexture == null || !minigameTexture.name.Contains(pageData.MinigameAsset))
                {
                    LoadTextureUtility.LoadBestTextureFromTextAsset(pageData.MinigameAsset, ref minigameTexture, false);
                }
                ImageCaptionLabel.text = pageData.BookText;

                // Facing pages mirror each other: level 4 flips, level 5 does not. Both branches
                // set all three flips, so a reused page never keeps a stale one.
                if (pageData.Level % 2 == 0)
                {
                    TopDecoration.flip = UIBasicSprite.Flip.Horizontally;
                    BottomDecoration.flip = UIBasicSprite.Flip.Horizontally;
                    PageTexture.flip = UIBasicSprite.Flip.Vertically;
                }
                else
                {
                    TopDecoration.flip = UIBasicSprite.Flip.Nothing;
                    BottomDecoration.flip = UIBasicSprite.Flip.Nothing;
                    PageTexture.flip = UIBasicSprite.Flip.Nothing;
                }
                // Must come after the load, because CreateTileTextures gives up when
                // minigameTexture is null.
                CreateTileTextures();
            }
            else
            {
                minigameTexture = null;
                SetupFullPage(pageData.BookText);
            }

            if (pageData.HasImage())
            {
                NGUITools.SetActive(this.mysteryBox.gameObject, true);
                PageProgress page = StoryBookDataManager.Instance.GetPageProgress(pageLevelData.Level);
                mysteryBox.Setup(page);
            }
            else
            {
                NGUITools.SetActive(this.mysteryBox.gameObject, false);
            }
        }
        else
        {
            NGUITools.SetActive(this.mysteryBox.gameObject, false);
            SetupFullPage(string.Empty);
            PageLabel.text = string.Empty;
        }

    }

    private void SetupFullPage(string text)
    {
        NGUITools.SetActive(ImageCaptionLabel.gameObject, false);
        NGUITools.SetActive(TilesHolder.gameObject, false);
        NGUITools.SetActive(FullPageTextLabel.gameObject, true);
        FullPageTextLabel.text = text;

    }

    public Texture2D GetTexture()
    {
        return minigameTexture;
    }

    public void SetTexture(Texture2D tex)
    {
        minigameTexture = tex;
    }

    public StoryBookLevelData GetPageData()
    {
        return pageLevelData;
    }

    /// <summary>
    /// An unlocked tile shows its own slice of the picture, and a locked tile shows the whole
    /// default texture. Every tile is reset to back depth and 350 by 350. With no picture loaded,
    /// an error is logged and the tiles keep their old look.
    /// </summary>
    void CreateTileTextures()
    {
        PageProgress page = StoryBookDataManager.Instance.GetPageProgress(pageLevelData.Level);
        bool[] pageArray = page.UnlockedTiles;

        if (minigameTexture == null)
        {
            Debug.LogError("Unexpected null texture, load from resources?");
            return;
        }
        for (int t = 0; t < 6; t++)
        {
            if (pageArray[t])
            {
                PictureTiles[t].uvRect = texCoords[t];
                PictureTiles[t].mainTexture = minigameTexture;
            }
            else
            {
                PictureTiles[t].uvRect = normalUVs;
                PictureTiles[t].mainTexture = DefaultTileTexture;
            }
            PictureTiles[t].depth = BackStickerDepth;
            PictureTiles[t].width = 350;
            PictureTiles[t].height = 350;
        }
    }

    void OnDestroy()
    {
        MessageManager.UnregisterListeners(this.gameObject);
    }

    public bool IsBookInteractionBlocked()
    {
        return IsShowingRevealStickerSequence;
    }

    public bool IsShowingRevealStickerSequence
    {
        get { return showingRevealStickerSequence; }
    }

    /// <summary>
    /// Switching on snaps the glow to 0.8 scale, then tweens it to 1.0 and full alpha over 0.25 s.
    /// Switching off tweens it back to 0.8 and alpha 0, which leaves it active but invisible. Only
    /// the highlighted tile sits at front depth.
    /// </summary>
    public void HighlightStickerSlot(int index, bool onOff)
    {
        NGUITools.SetActive(GlowTile.gameObject, true);
        if (onOff)
        {
            GlowTile.gameObject.transform.localScale = Vector3.one * 0.8f;
        }
        TweenScale.Begin(GlowTile.gameObject, 0.25f, onOff ? Vector3.one * 1.0f : Vector3.one * 0.8f);
        TweenAlpha.Begin(GlowTile.gameObject, 0.25f, onOff ? 1.0f : 0.0f);
        GlowTile.transform.localPosition = PictureTiles[index].transform.localPosition;

        PictureTiles[index].depth = onOff ? FrontStickerDepth : BackStickerDepth;
    }

    /// <summary>
    /// The tile shows its slice at once while the glow fades in and bounces from 600 to 500. Sound
    /// and particles fire at 0.1 s, the fade-out starts at 0.4 s, and at 0.6 s the glow is hidden
    /// and the tile goes back to back depth.
    /// </summary>
    IEnumerator ShowUnlockStickerSequence(StickerData sticker, PageProgress page, bool playUnlockMysteryBox)
    {
        int i = sticker.Index;
        PictureTiles[i].depth = FrontStickerDepth;
        NGUITools.SetActive(GlowTile.gameObject, true);

        GlowTile.alpha = 0.5f;
        GlowTile.transform.localPosition = PictureTiles[i].transform.localPosition;
        GlowTile.width = 600;
        GlowTile.height = 600;
        PictureTiles[i].uvRect = texCoords[i];
        PictureTiles[i].mainTexture = minigameTexture;

        TweenAlpha.Begin(GlowTile.gameObject, 0.2f, 1.0f);
        TweenWidth.Begin(GlowTile, 0.2f, 500).method = UITweener.Method.BounceIn;
        TweenHeight.Begin(GlowTile, 0.2f, 500).method = UITweener.Method.BounceIn;

        yield return new WaitForSeconds(0.1f);

        SoundShot.PlaySoundShot(GameUISounds.SoundFXs.StickerAppearInBook);
        GlowTile.GetComponentInChildren<ParticleSystem>().Play(true);

        yield return new WaitForSeconds(0.3f);

        TweenAlpha.Begin(GlowTile.gameObject, 0.2f, 0.0f);

        yield return new WaitForSeconds(0.2f);

        NGUITools.SetActive(GlowTile.gameObject, false);
        PictureTiles[i].depth = BackStickerDepth;
        // With five or six tiles unlocked, the mystery box sparkle is refreshed.
        if (page.NumUnlockedTiles > 4)
        {
            StoryBookDataManager.Instance.AreThereAnyUndisplayedStickersForTheBook(-1);
            mysteryBox.UpdateSparkle();
        }

        // This step needs a BookScreen among this page's parents.
        if (playUnlockMysteryBox)
        {
            if (page.IsComplete())
            {
                var bookScreen = NGUITools.FindInParents<BookScreen>(this.gameObject);
                bookScreen.ShowTutorials(pageLevelData.Level);
                mysteryBox.RemoveLock();
            }
        }
    }

    /// <summary>
    /// An incomplete page plays the locked animation. A complete page with an unopened box draws a
    /// random item and count into the page progress, gives them to the player and plays the opening
    /// animation. An already opened box does nothing.
    /// </summary>
    public void OnTapMysteryBox()
    {
        PageProgress page = StoryBookDataManager.Instance.GetPageProgress(pageLevelData.Level);
        if (!page.IsComplete())
        {
            StartCoroutine(mysteryBox.PlayLockedAnim());
            Debug.LogWarning("TODO: prompt user to complete sticker page here");
        }
        else
        {
            if (!page.openedMysteryBox)
            {
                // Open the box and award the player!
                pageLevelData.GetRandomItem(out page.mysteryBoxItem, out page.mysteryBoxItemCount);
                Player.Instance.AddItems(page.mysteryBoxItem, page.mysteryBoxItemCount);

                StartCoroutine(mysteryBox.OnOpenBox());
            }
        }
    }
}
