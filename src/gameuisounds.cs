/*
 * Supplies sound-effect settings for UI and mini-game feedback from a singleton that persists
 * across scene loads. Each SoundFXs value maps to an inspector-filled list of AudioClipInfo
 * entries, each pairing a clip with a volume and pitch. GetAudioClip picks the list for the
 * requested value and GetRandom returns one entry from it at random, so repeated plays of one
 * effect can vary. An empty list yields a shared placeholder entry instead of null, while None and
 * unmapped values yield null.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Serializable so lists of it can be edited in the Unity inspector.
/// </summary>
[Serializable]
public class AudioClipInfo
{
    public AudioClip audioClip;
    /// <summary>
    /// Range draws an inspector slider limited to 0 to 1; it does not clamp values set from code.
    /// </summary>
    [Range(0.0f, 1.0f)]
    public float volume = 1.0f;
    /// <summary>
    /// Pitch 1 plays at normal speed; the inspector limits edits to 0.1 to 3.
    /// </summary>
    [Range(0.1f, 3.0f)]
    public float pitch = 1.0f;

}
public class GameUISounds : Singleton<GameUISounds>
{
    public enum SoundFXs
    {
        /// <summary>
        /// None is handled first in GetAudioClip and returns null without logging, so callers can
        /// pass it to mean no sound.
        /// </summary>
        None = -1,

        /// <summary>
        /// Values count up from 0 in declaration order, so inserting a name shifts every later
        /// value; anything that stores these as numbers would then point at different effects.
        /// </summary>
        ButtonClick = 0,
        MenuClick ,
        CloseWindow,
        ItemClick,
        ScrollOpen,
        ScrollClose,
        AngryGameCoin,
        AngryGameItemAppear,
        AngryGameNegative,
        AngryGamePositive,
        MusicBoxNegative,
        MusicBoxPositive,
        MagicPotionAura,
        FrogBallonInflateSmall,
        FrogBallonInflateLarge,
        FrogBallonRelease,
        ScratchItchBugHit,

        BookPageTurn,
        FirstStarParticle,
        SecondStarParticle,
        ThirdStarParticle,
        AlarmButtonPress,
        StickerAppearInBook,
        StickerPress,
        StickerAppear,
        LevelUpAppear,
        LevelUpUnlockItem,

        DailyChallengeCompleted,
        CurrencyTickLoop,
        CurrencyTickEnd,
        TutorialPopupAppear,
        DonkeySoundBite,
        ItemLocked,
        Unlocked,
        TimerCollect,
        BoxUnlockMe,
        BubblePop,
        QuestParticleSplash,
        QuestMenuOpen,
        QuestMenuClose,
        QuestComplete,
        QuestCompleteShort,
        QuestPanelClosed,

        /// <summary>
        /// Num follows the last effect, so its value equals the number of real effects; it has no
        /// list, and GetAudioClip logs an error and returns null for it.
        /// </summary>
        Num
    }

    /// <summary>
    /// Casts the base Singleton's stored instance to this type.
    /// </summary>
    public static GameUISounds Instance
    {
        get { return (GameUISounds)mInstance; }
        set { mInstance = value; }
    }

    /// <summary>
    /// One list per effect. GetAudioClip names each list explicitly, so adding an effect needs an
    /// enum value, a list and a branch there.
    /// </summary>
    public List<AudioClipInfo> audioClipsButtonClick = new List<AudioClipInfo>();
    public List<AudioClipInfo> audioClipsMenuItemClick = new List<AudioClipInfo>();
    public List<AudioClipInfo> audioClipsCloseWindow = new List<AudioClipInfo>();
    public List<AudioClipInfo> audioClipsItemClick = new List<AudioClipInfo>();
    public List<AudioClipInfo> audioClipsScrollOpen = new List<AudioClipInfo>();
    public List<AudioClipInfo> audioClipsScrollClose = new List<AudioClipInfo>();
    public List<AudioClipInfo> audioClipsAngryGameCoin = new List<AudioClipInfo>();
    public List<AudioClipInfo> audioClipsAngryGameItemAppear = new List<AudioClipInfo>();
    public List<AudioClipInfo> audioClipsAngryGameNegative = new List<AudioClipInfo>();
    public List<AudioClipInfo> audioClipsAngryGamePositive = new List<AudioClipInfo>();
    public List<AudioClipInfo> audioClipsMusicBoxPositive = new List<AudioClipInfo>();
    public List<AudioClipInfo> audioClipsMusicBoxNegative = new List<AudioClipInfo>();
    public List<AudioClipInfo> audioClipsMagicPotionAura = new List<AudioClipInfo>();
    public List<AudioClipInfo> audioClipsFrogBalloonInflateSmall = new List<AudioClipInfo>();
    public List<AudioClipInfo> audioClipsFrogBalloonInflateLarge = new List<AudioClipInfo>();
    public List<AudioClipInfo> audioClipsFrogBalloonRelease = new List<AudioClipInfo>();
    public List<AudioClipInfo> audioClipsScratchItchBugHit = new List<AudioClipInfo>();

    public List<AudioClipInfo> audioBookPageTurn = new List<AudioClipInfo>();
    public List<AudioClipInfo> audioClipsFirstStar = new List<AudioClipInfo>();
    public List<AudioClipInfo> audioClipsSecondStar = new List<AudioClipInfo>();
    public List<AudioClipInfo> audioClipsThirdStar = new List<AudioClipInfo>();
    public List<AudioClipInfo> audioClipsAlarmButtonPress = new List<AudioClipInfo>();
    public List<AudioClipInfo> audioClipsStickerAppearInBook = new List<AudioClipInfo>();
    public List<AudioClipInfo> audioClipsStickerPress = new List<AudioClipInfo>();
    public List<AudioClipInfo> audioClipsStickerAppear = new List<AudioClipInfo>();
    public List<AudioClipInfo> audioClipsLevelUpAppear = new List<AudioClipInfo>();
    public List<AudioClipInfo> audioClipsLevelUpItemUnlocked = new List<AudioClipInfo>();
    public List<AudioClipInfo> audioClipsDailyChallengeCompleted = new List<AudioClipInfo>();
    public List<AudioClipInfo> audioClipsCurrencyTickEnd = new List<AudioClipInfo>();
    public List<AudioClipInfo> audioClipsCurrencyTickLoop = new List<AudioClipInfo>();
    public List<AudioClipInfo> audioClipsTutorialPopupAppear = new List<AudioClipInfo>();
    public List<AudioClipInfo> audioClipsDonkeySoundBites = new List<AudioClipInfo>();
    public List<AudioClipInfo> audioClipsItemLocked = new List<AudioClipInfo>();
    public List<AudioClipInfo> audioClipsUnlocked = new List<AudioClipInfo>();
    public List<AudioClipInfo> audioClipsTimerCollect = new List<AudioClipInfo>();
    public List<AudioClipInfo> audioClipsBoxUnlockMe = new List<AudioClipInfo>();
    public List<AudioClipInfo> audioClipsBubblePop = new List<AudioClipInfo>();
    public List<AudioClipInfo> audioClipsQuestParticleSplash = new List<AudioClipInfo>();
    public List<AudioClipInfo> audioClipsQuestMenuOpen = new List<AudioClipInfo>();
    public List<AudioClipInfo> audioClipsQuestMenuClose = new List<AudioClipInfo>();
    public List<AudioClipInfo> audioClipsQuestComplete = new List<AudioClipInfo>();
    public List<AudioClipInfo> audioClipsQuestCompleteShort = new List<AudioClipInfo>();
    public List<AudioClipInfo> audioClipsQuestPanelClosed = new List<AudioClipInfo>();

    /// <summary>
    /// Fallback for empty lists: a default AudioClipInfo with no clip, volume 1 and pitch 1. Every
    /// empty effect returns this same object, so a change made to it is seen by all of them.
    /// </summary>
    private AudioClipInfo missingAudioClipInfo = new AudioClipInfo();

    void Awake()
    {
        // Keeps this object and its clip lists alive across scene loads.
        DontDestroyOnLoad(transform.gameObject);
    }

    /// <summary>
    /// Matches by enum name rather than position, so list order and enum order need not agree.
    /// Returns null for None and for any value without a branch, and otherwise a non-null entry
    /// whose clip may still be null.
    /// </summary>
    public AudioClipInfo GetAudioClip(SoundFXs type)
    {
        if (type == SoundFXs.None) return null;
        else if (type == SoundFXs.ButtonClick) return GetRandom(audioClipsButtonClick);
        else if (type == SoundFXs.MenuClick) return GetRandom(audioClipsMenuItemClick);
        else if (type == SoundFXs.CloseWindow) return GetRandom(audioClipsCloseWindow);
        else if (type == SoundFXs.ItemClick) return GetRandom(audioClipsItemClick);
        else if (type == SoundFXs.ScrollOpen) return GetRandom(audioClipsScrollOpen);
        else if (type == SoundFXs.ScrollClose) return GetRandom(audioClipsScrollClose);
        else if (type == SoundFXs.AngryGameCoin) return GetRandom(audioClipsAngryGameCoin);
        else if (type == SoundFXs.AngryGameItemAppear) return GetRandom(audioClipsAngryGameItemAppear);
        else if (type == SoundFXs.AngryGameNegative) return GetRandom(audioClipsAngryGameNegative);
        else if (type == SoundFXs.AngryGamePositive) return GetRandom(audioClipsAngryGamePositive);
        else if (type == SoundFXs.MusicBoxPositive) return GetRandom(audioClipsMusicBoxPositive);
        else if (type == SoundFXs.MusicBoxNegative) return GetRandom(audioClipsMusicBoxNegative);
        else if (type == SoundFXs.MagicPotionAura) return GetRandom(audioClipsMagicPotionAura);
        else if (type == SoundFXs.FrogBallonInflateSmall) return GetRandom(audioClipsFrogBalloonInflateSmall);
        else if (type == SoundFXs.FrogBallonInflateLarge) return GetRandom(audioClipsFrogBalloonInflateLarge);
        else if (type == SoundFXs.FrogBallonRelease) return GetRandom(audioClipsFrogBalloonRelease);

        else if (type == SoundFXs.BookPageTurn) return GetRandom(audioBookPageTurn);
        else if (type == SoundFXs.FirstStarParticle) return GetRandom(audioClipsFirstStar);
        else if (type == SoundFXs.SecondStarParticle) return GetRandom(audioClipsSecondStar);
        else if (type == SoundFXs.ThirdStarParticle) return GetRandom(audioClipsThirdStar);
        else if (type == SoundFXs.AlarmButtonPress) return GetRandom(audioClipsAlarmButtonPress);
        else if (type == SoundFXs.StickerAppearInBook) return GetRandom(audioClipsStickerAppearInBook);
        else if (type == SoundFXs.StickerPress) return GetRandom(audioClipsStickerPress);
        else if (type == SoundFXs.StickerAppear) return GetRandom(audioClipsStickerAppear);
        else if (type == SoundFXs.LevelUpAppear) return GetRandom(audioClipsLevelUpAppear);
        else if (type == SoundFXs.LevelUpUnlockItem) return GetRandom(audioClipsLevelUpItemUnlocked);
        else if (type == SoundFXs.DailyChallengeCompleted) return GetRandom(audioClipsDailyChallengeCompleted);
        else if (type == SoundFXs.CurrencyTickEnd) return GetRandom(audioClipsCurrencyTickEnd);
        else if (type == SoundFXs.CurrencyTickLoop) return GetRandom(audioClipsCurrencyTickLoop);
        else if (type == SoundFXs.ScratchItchBugHit) return GetRandom(audioClipsScratchItchBugHit);

        else if (type == SoundFXs.TutorialPopupAppear) return GetRandom(audioClipsTutorialPopupAppear);
        else if (type == SoundFXs.DonkeySoundBite) return GetRandom(audioClipsDonkeySoundBites);
        else if (type == SoundFXs.ItemLocked) return GetRandom(audioClipsItemLocked);
        else if (type == SoundFXs.Unlocked) return GetRandom(audioClipsUnlocked);

        else if (type == SoundFXs.TimerCollect) return GetRandom(audioClipsTimerCollect);
        else if (type == SoundFXs.BoxUnlockMe) return GetRandom(audioClipsBoxUnlockMe);

        else if (type == SoundFXs.BubblePop) return GetRandom(audioClipsBubblePop);
        else if (type == SoundFXs.QuestParticleSplash) return GetRandom(audioClipsQuestParticleSplash);
        else if (type == SoundFXs.QuestMenuOpen) return GetRandom(audioClipsQuestMenuOpen);
        else if (type == SoundFXs.QuestMenuClose) return GetRandom(audioClipsQuestMenuClose);
        else if (type == SoundFXs.QuestComplete) return GetRandom(audioClipsQuestComplete);
        else if (type == SoundFXs.QuestCompleteShort) return GetRandom(audioClipsQuestCompleteShort);
        else if (type == SoundFXs.QuestPanelClosed) return GetRandom(audioClipsQuestPanelClosed);

        else Debug.LogError("Unhandled sound fx type");
        // Reached after the error log for an unmapped value such as Num.
        return null;
    }

    /// <summary>
    /// Picks one entry from the list with equal chance for each.
    /// </summary>
    AudioClipInfo GetRandom(List<AudioClipInfo> audioClips)
    {
        // An empty list logs through the Audio debug channel and returns the shared placeholder
        // instead of failing on index 0.
        if (audioClips.Count == 0)
        {
            WelteTix.DebugLog.Error("GameUISounds is missing any audio", WelteTix.DebugType.Audio);
            return missingAudioClipInfo;
        }
        // The int overload of Random.Range excludes the upper bound: with three entries it yields
        // 0, 1 or 2, so the index stays in range.
        return audioClips[UnityEngine.Random.Range(0, audioClips.Count)];
    }

}
