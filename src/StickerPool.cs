/*
 * Picks random stickers from the pages that are currently unlocked and have an image. It keeps two
 * lists: every candidate sticker, and those the player still needs. Building the lists is cached
 * by rarity and unlocked range; drawing prefers needed stickers, and each drawn sticker is removed
 * from the needed list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class StickerPool {
    private UnlockedPages lastUnlockedPages;
    public List<StickerData> randomStickerPool = new List<StickerData>();
    private List<StickerData> needStickerPool = new List<StickerData>();
    /// <summary>
    /// Num marks a pool that has never been built.
    /// </summary>
    private Rarity lastRarity = Rarity.Num;
    /// <summary>
    /// Percent chances that a drawn rare or epic sticker is rerolled when any rarity is allowed.
    /// </summary>
    private int chanceOfKeepingRare = 40;
    private int chanceOfKeepingEpic = 25;
    public StickerPool() {}

    public void BuildRandomStickerPool(Rarity rarity) {
        //this is really costly, so we only update the pool if we need to
        UnlockedPages currentUnlockPage = StoryBookDataManager.Instance.GetCurrentUnlockedPages();
        // A rebuild also refills the needed list, undoing removals from earlier draws.
        if (rarity == lastRarity && lastUnlockedPages.Equals(currentUnlockPage))
            return;
            
        lastRarity = rarity;
        lastUnlockedPages = currentUnlockPage;
        randomStickerPool.Clear();
        needStickerPool.Clear();
        StoryBookDataManager dataManager = StoryBookDataManager.Instance;
        
        List<int> unlockedPages = new List<int>();
        for (int page = currentUnlockPage.PageMin; page <= currentUnlockPage.PageMax; page++) {
            StoryBookLevelData pageData = dataManager.GetPageData(page);
            if (pageData != null && pageData.HasImage())
                unlockedPages.Add(page);
        }
        
        foreach (int page in unlockedPages) {
            // On a completed page each sticker has a 50% chance to be left out of the random pool,
            // but a needed one still enters the needed list.
            int chanceOfSkip = 50;
            bool isComplete = dataManager.GetPageProgress(page).IsComplete();
            // Each page holds six stickers, indexed 0 to 5.
            for (int index = 0; index < 6; index++) {
                StickerData randomSticker = new StickerData(page, index);
                if (rarity != Rarity.Any && randomSticker.Rarity != rarity)
                    continue;

                bool needsSticker = dataManager.NeedsSticker(randomSticker);
                if (needsSticker)
                    needStickerPool.Add(randomSticker);
                
                if (isComplete && Random.Range(0, 100) < chanceOfSkip)
                    continue;

                randomStickerPool.Add(randomSticker);
            }
        }
    }

    public StickerData GetRandomSticker(Rarity rarity, bool allowDuplicates) {
        // With nothing left to need, the draw falls back to the full pool and logs a warning.
        if (needStickerPool.Count == 0 && !allowDuplicates) {
            WelteTix.DebugLog.Warning("No stickers left that are needed (" + rarity.ToString() + ")", WelteTix.DebugType.Game);
            allowDuplicates = true;
        }
        List<StickerData> rarityPool = allowDuplicates ? randomStickerPool : needStickerPool;
        if (rarity != Rarity.Any)
            rarityPool = rarityPool.Where(s => s.Rarity == rarity).ToList();
        if (rarityPool.Count == 0)
            return default(StickerData);
        // Random.Range with ints excludes the upper bound, so the index is always inside the non-empty list.
        int randomIndex = Random.Range(0, rarityPool.Count);
        StickerData sticker = rarityPool[randomIndex];
        // Rare picks are rerolled 40% of the time and epic picks 25%, so a pool holding one rare
        // returns it on each try with 60% chance.
        if (rarity == Rarity.Any) {
            bool tryAgain = false;
            if (sticker.Rarity == Rarity.Rare && Random.Range(0, 100) < chanceOfKeepingRare) 
                tryAgain = true;
            if (sticker.Rarity == Rarity.Epic && Random.Range(0, 100) < chanceOfKeepingEpic) 
                tryAgain = true;

            if (tryAgain)
                return GetRandomSticker(rarity, allowDuplicates);
        }
        // Has no effect when the sticker was not in the needed list.
        needStickerPool.Remove(sticker);
        return sticker;
    }

    public bool GetHasStickersToCollect() {
        UnlockedPages currentUnlockPage = StoryBookDataManager.Instance.GetCurrentUnlockedPages();
        // True before the first build.
        bool pageUnlocked = (lastRarity == Rarity.Num || lastUnlockedPages == null);
        // True when the last build was for any rarity and the unlocked range is unchanged, so the
        // pool is current.
        bool shouldUpdate = (lastRarity == Rarity.Any && lastUnlockedPages.Equals(currentUnlockPage));
        if (pageUnlocked || !shouldUpdate)
            BuildRandomStickerPool(Rarity.Any);
        return needStickerPool.Count > 0;
    }
}
