/*
 * Abstract Unity component base for an in-game character. In Awake it fetches a CharacterData
 * record by character type and registers message listeners. Its stats and reward tuning numbers
 * are exposed as read-only properties that return defaults (0, or 10 for tickle time) until that
 * record exists. Stat changes take points on a 0-100 scale, clamp the stored 0-1 fraction and
 * broadcast OnCharacterDataChanged through MessageManager so listeners can refresh. A
 * ModelEventHandler on the same GameObject serves animation, light and state queries, and minigame
 * energy, food and XP can be queued and applied later in one pass. Subclasses supply the character
 * type, custom stat name, custom action and item consumption.
 */
using System;
using System.Collections;
using UnityEngine;

public abstract class Character : MonoBehaviour
{
    /// <summary>
    /// Stays null if CharacterDataManager had no instance during Awake. The getters below fall back
    /// to defaults in that case, but the Add and Set methods, the IsSleeping setter and the
    /// seconds-till methods read or write it directly, so they need the data loaded first.
    /// </summary>
    private CharacterData CharData = null;
    /// <summary>
    /// Integer percentage behind Anger, which scales it by 0.01, so 50 reads as 0.5. Anger's setter
    /// discards what is assigned, so this field is the only way to change the value.
    /// </summary>
    public int _Anger = 0;

    /// <summary>
    /// Set and cleared by TutorialSetState. SetNormalMode does not touch it, so grumpiness outlives
    /// a return to normal mode.
    /// </summary>
    public bool IsGrumpy = false;
    /// <summary>
    /// From here to IsPlayingAngryPokeTrigger, every activity and weather flag is cleared in one
    /// step by SetNormalMode.
    /// </summary>
    public bool IsBeingTickled = false;
    public bool IsPlayingMinigame = false;
    public bool IsPlayingMusicbox = false;
    public bool IsPlayingMusicboxDream = false;
    public bool IsPlayingGetFit = false;
    public bool isPlayingAngryGame = false;
    public bool isPlayingFrogBallooon = false;
    public bool IsBeingHeavyTickled = false;
    public bool IsBeingScratched = false;
    public bool IsBeingPoked = false;
    public bool IsSnowing = false;
    public bool IsRaining = false;
    public bool IsWindy = false;
    public bool IsFrosty = false;
    public bool IsFlying = false;

    public bool IsPlayingFionasFavor = false;

    public bool IsPokingStickDonkey = false;
    public bool IsPlayingAngryPokeTrigger = false;
    /// <summary>
    /// Left untouched by SetNormalMode, unlike the flags above it, so whoever sets it must also
    /// clear it.
    /// </summary>
    public bool IsPlayingScenarioAction = false;

    /// <summary>
    /// Backing field for IsEating. Only assigning true through the property forces the eating
    /// animation state.
    /// </summary>
    private bool _eating = false;

    /// <summary>
    /// Filled lazily by the AnimationController property on first use. SetLightController reads
    /// this field directly after going through the property once.
    /// </summary>
    private ModelEventHandler animationController = null;

    /// <summary>
    /// Pending minigame energy in 0-100 points. SetEnergyToProcessLater overwrites rather than
    /// adds, and ProcessEnergyFromMiniGame applies the value and then zeroes it.
    /// </summary>
    private int energyToProcess;
    /// <summary>
    /// Pending food in 0-100 points, with the same overwrite-then-apply-and-zero handling as the
    /// energy field.
    /// </summary>
    private int foodToProcess;
    /// <summary>
    /// Pending XP, passed straight to Player.AddXP by ProcessXpFromMiniGame and then zeroed.
    /// </summary>
    private int xpToProcess;

    /// <summary>
    /// Written on every consume message before the null check, so it becomes null when the message
    /// source carries no GameItem.
    /// </summary>
    private GameItem lastItemUsed;

    /// <summary>
    /// True while the wake-up voice sequence runs, so a second wake-up does not overlap it.
    /// </summary>
    private bool PlayingWakeUpAudioSequence = false;

    /// <summary>
    /// Updated only when CurrentItem is assigned a non-null item. Assigning null leaves the
    /// previous base item here, and PokesLeft keeps counting it.
    /// </summary>
    protected BaseItem currentBaseItem = null;
    /// <summary>
    /// IsItemUseful treats energy or food below this fraction as having room to fill. With 0.994, a
    /// stat at 0.993 still counts, while one at 0.995 does not.
    /// </summary>
    public float usefulThreshold = 0.994f;

    /// <summary>
    /// Members take implicit ordinal values from 0 in declaration order. Inserting a member shifts
    /// the value of every later one wherever the numbers themselves are stored or compared.
    /// </summary>
    public enum AnimEvent
    {
        MUSICBOX_START,
        MUSICBOX_START_DULOC,
        MUSICBOX_START_DW,

        MUSICBOX_END,
        MUSICBOX_GOOD_REACT,
        MUSICBOX_BAD_REACT,

        GETFIT_START,
        GETFIT_MISTAKE,
        GETFIT_END,

        ANGRYGAME_START,
        ANGRYGAME_END,
        ANGRYGAME_END_GOOD,
        ANGRYGAME_END_BAD,
        ANGRYGAME_ROAR_0,
        ANGRYGAME_ROAR_1,
        ANGRYGAME_ROAR_2,
        ANGRYGAME_ROAR_3,

        SCRATCHITCH_START,
        SCRATCHITCH_STARTANIM,
        SCRATCHITCH_PRAISE,

        SCRATCHITCH_ENDWITHBONUS,
        SCRATCHITCH_ENDNOBONUS,

        SCRATCHITCH_END,

        FIONA_START,
        FIONA_SHREKANIM,
        FIONA_END,

        FIONA_DONKEY_TYPE1,
        FIONA_DONKEY_TYPE2,
        FIONA_PUSS_TYPE1,
        FIONA_PUSS_TYPE2,

        FLY_START,
        FLY_END,

        FROGBALLOON_START,
        FROGBALLOON_REACT_GOOD,
        FROGBALLOON_REACT_BAD,
        FROGBALLOON_END,

        ANGRYTRIGGER_POKE_START,
        ANGRYTRIGGER_POKE_START_TIER1,
        ANGRYTRIGGER_POKE_START_TIER2,
        ANGRYTRIGGER_POKE_START_TIER3,
        ANGRYTRIGGER_POKE_HEAD,
        ANGRYTRIGGER_POKE_LEFTSHOULDER,
        ANGRYTRIGGER_POKE_RIGHTSHOULDER,
        ANGRYTRIGGER_POKE_FOOTPOKE,
        ANGRYTRIGGER_POKE_TORSO,
        ANGRYTRIGGER_POKE_END,

        ANGRYTOUCH_V1_START,
        ANGRYTOUCH_FOOTPOKE,
        ANGRYTOUCH_BELLYPOKE,
        ANGRYTOUCH_HEADPOKE,
        ANGRYTOUCH_LEFTSHOULDERPOKE,
        ANGRYTOUCH_RIGHTSHOULDERPOKE,

        ANGRYTOUCH_LAUGH,
        ANGRYTOUCG_V1_END,

        ANGRYTOUCH_V2_START,
        ANGRYTOUCH_V2_END,

        CONGRATULATE,

        PUSSGUITAR_START,
        PUSSGUITAR_END,
    };

    /// <summary>
    /// Subclass hooks. GetCharacterType drives the data lookup in Awake, the unlock check in
    /// IsUnlocked and the tutorial data setup on exit.
    /// </summary>
    public abstract string GetCustomStatName();
    public abstract CharacterType GetCharacterType();
    public abstract void TriggerCustomAction();

    /// <summary>
    /// Same test as IsDataLoaded: true once Awake obtained a CharacterData record.
    /// </summary>
    public bool CharacterDataIsReady
    {
        get
        { return CharData != null; }
    }

    /// <summary>
    /// Returns the stored 0-1 fraction, not the 0-100 points AddInteract takes, and 0 when no data
    /// is loaded.
    /// </summary>
    public float Interact
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.Interact;
        }
    }

    /// <summary>
    /// Stored 0-1 fraction, or 0 without data. IsFull, IsStarving and IsItemUseful compare it
    /// against their thresholds.
    /// </summary>
    public float Food
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.Food;
        }
    }

    /// <summary>
    /// Stored 0-1 fraction, or 0 without data. That fallback makes IsTired report true before the
    /// data is loaded.
    /// </summary>
    public float Energy
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.Energy;
        }
    }

    /// <summary>
    /// Stored 0-1 fraction of the subclass-defined custom stat, or 0 without data. IsCustomEmpty
    /// and the fart and belch minimum values relate to it.
    /// </summary>
    public float Custom
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.Custom;
        }
    }

    /// <summary>
    /// Unlike the other getters, this one falls back to 10 rather than 0 when no data is loaded.
    /// </summary>
    public float TickleTimeToGiveReward
    {
        get
        {
            if (CharData == null)
                return 10f;

            return CharData.TickleTimeToGiveReward;
        }
    }

    /// <summary>
    /// This getter and the reward getters after it, down to PokesToWarn, forward one CharacterData
    /// field each and return 0 when no data is loaded.
    /// </summary>
    public int TickleInteractionPointsReward
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.TickleInteractionPointsReward;
        }
    }

    public int TickleXPReward
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.TickleXPReward;
        }
    }

    public int PokeHeadInteractionReward
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.PokeHeadInteractionReward;
        }
    }

    public int PokeHeadXpReward
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.PokeHeadXpReward;
        }
    }

    public int PokeEarsInteractionReward
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.PokeEarsInteractionReward;
        }
    }

    public int PokeEarsXpReward
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.PokeEarsXpReward;
        }
    }

    public int PokeMouthInteractionReward
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.PokeMouthInteractionReward;
        }
    }

    public int PokeMouthXpReward
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.PokeMouthXpReward;
        }
    }

    public int PokeUpperTorsoInteractionReward
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.PokeUpperTorsoInteractionReward;
        }
    }

    public int PokeUpperTorsoXpReward
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.PokeUpperTorsoXpReward;
        }
    }

    public int PokeLowerTorsoInteractionReward
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.PokeLowerTorsoInteractionReward;
        }
    }

    public int PokeLowerTorsoXpReward
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.PokeLowerTorsoXpReward;
        }
    }

    public int PokeLeftShoulderInteractionReward
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.PokeLeftShoulderInteractionReward;
        }
    }

    public int PokeLeftShoulderXpReward
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.PokeLeftShoulderXpReward;
        }
    }

    public int PokeLeftHandInteractionReward
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.PokeLeftHandInteractionReward;
        }
    }

    public int PokeLeftHandXpReward
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.PokeLeftHandXpReward;
        }
    }

    public int PokeRightShoulderInteractionReward
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.PokeRightShoulderInteractionReward;
        }
    }

    public int PokeRightShoulderXpReward
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.PokeRightShoulderXpReward;
        }
    }

    public int PokeRightHandInteractionReward
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.PokeRightHandInteractionReward;
        }
    }

    public int PokeRightHandXpReward
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.PokeRightHandXpReward;
        }
    }

    public int PokeLeftKneeInteractionReward
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.PokeLeftKneeInteractionReward;
        }
    }

    public int PokeLeftKneeXpReward
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.PokeLeftKneeXpReward;
        }
    }

    public int PokeLeftFootInteractionReward
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.PokeLeftFootInteractionReward;
        }
    }

    public int PokeLeftFootXpReward
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.PokeLeftFootXpReward;
        }
    }


    public int PokeRightKneeInteractionReward
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.PokeRightKneeInteractionReward;
        }
    }

    public int PokeRightKneeXpReward
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.PokeRightKneeXpReward;
        }
    }

    public int PokeRightFootInteractionReward
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.PokeRightFootInteractionReward;
        }
    }

    public int PokeRightFootXpReward
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.PokeRightFootXpReward;
        }
    }

    /// <summary>
    /// Fart and belch values come in four size tiers, each with a minimum custom value, an
    /// interaction reward and an XP reward. The matching gas decrease getters follow after the
    /// belch tiers.
    /// </summary>
    public int FartVeryLargeInteractionReward
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.FartVeryLargeInteractionReward;
        }
    }

    public int FartVeryLargeMinimumCustomValue
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.FartVeryLargeMinimumCustomValue;
        }
    }

    public int FartVeryLargeXpReward
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.FartVeryLargeXpReward;
        }
    }

    public int FartLargeMinimumCustomValue
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.FartLargeMinimumCustomValue;
        }
    }

    public int FartLargeInteractionReward
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.FartLargeInteractionReward;
        }
    }

    public int FartLargeXpReward
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.FartLargeXpReward;
        }
    }

    public int FartMediumMinimumCustomValue
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.FartMediumMinimumCustomValue;
        }
    }

    public int FartMediumInteractionReward
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.FartMediumInteractionReward;
        }
    }

    public int FartMediumXpReward
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.FartMediumXpReward;
        }
    }

    public int FartSmallMinimumCustomValue
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.FartSmallMinimumCustomValue;
        }
    }

    public int FartSmallInteractionReward
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.FartSmallInteractionReward;
        }
    }

    public int FartSmallXpReward
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.FartSmallXpReward;
        }
    }

    public int BelchVeryLargeMinimumCustomValue
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.BelchVeryLargeMinimumCustomValue;
        }
    }

    public int BelchVeryLargeInteractionReward
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.BelchVeryLargeInteractionReward;
        }
    }

    public int BelchVeryLargeXpReward
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.BelchVeryLargeXpReward;
        }
    }

    public int BelchLargeMinimumCustomValue
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.BelchLargeMinimumCustomValue;
        }
    }

    public int BelchLargeInteractionReward
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.BelchLargeInteractionReward;
        }
    }

    public int BelchLargeXpReward
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.BelchLargeXpReward;
        }
    }

    public int BelchMediumMinimumCustomValue
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.BelchMediumMinimumCustomValue;
        }
    }

    public int BelchMediumInteractionReward
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.BelchMediumInteractionReward;
        }
    }

    public int BelchMediumXpReward
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.BelchMediumXpReward;
        }
    }

    public int BelchSmallMinimumCustomValue
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.BelchSmallMinimumCustomValue;
        }
    }

    public int BelchSmallInteractionReward
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.BelchSmallInteractionReward;
        }
    }

    public int BelchSmallXpReward
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.BelchSmallXpReward;
        }
    }

    /// <summary>
    /// Per-tier gas decrease amounts, again 0 when no data is loaded.
    /// </summary>
    public int FartVeryLargeGasDecrease
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.FartVeryLargeGasDecrease;
        }
    }

    public int FartLargeGasDecrease
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.FartLargeGasDecrease;
        }
    }

    public int FartMediumGasDecrease
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.FartMediumGasDecrease;
        }
    }

    public int FartSmallGasDecrease
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.FartSmallGasDecrease;
        }
    }

    public int BelchVeryLargeGasDecrease
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.BelchVeryLargeGasDecrease;
        }
    }

    public int BelchLargeGasDecrease
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.BelchLargeGasDecrease;
        }
    }

    public int BelchMediumGasDecrease
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.BelchMediumGasDecrease;
        }
    }

    public int BelchSmallGasDecrease
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.BelchSmallGasDecrease;
        }
    }

    public int PokeAsleepInteractionReward
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.PokeAsleepInteractionReward;
        }
    }

    public int PokeAsleepXpReward
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.PokeAsleepXpReward;
        }
    }

    public int DonkeyReleaseBordeomMinimumValue
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.DonkeyReleaseBordeomMinimumValue;
        }
    }

    public int MaxEnergyForPotion
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.MaxEnergyForPotion;
        }
    }

    public int MaxFoodForPotion
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.MaxFoodForPotion;
        }
    }

    public int PokeWarningXpReward
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.PokeWarningXpReward;
        }
    }

    public int PokeWarningInteractionReward
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.PokeWarningInteractionReward;
        }
    }

    public int PokesToWarn
    {
        get
        {
            if (CharData == null)
                return 0;

            return CharData.PokesToWarn;
        }
    }

    /// <summary>
    /// The level is a direct index into the data list, so for a three-entry list levels 0 to 2
    /// return entries and level 3 or -1 returns null. Null also comes back when no data is loaded.
    /// </summary>
    public DonkeyBoredomData GetDonkeyBoredomDataForBordeomLevel(int level)
    {
        if (CharData == null || level < 0 || level >= CharData.DonkeyBoredomDataList.Count)
            return null;

        return CharData.DonkeyBoredomDataList[level];
    }

    public float Anger
    {
        get { return 0.01f * _Anger; }
        set { }
    }

    /// <summary>
    /// Counts owned copies of the current base item, and only when that item's actions include
    /// MiniGameBegin. Every other case, including no current item, yields 0.
    /// </summary>
    public int PokesLeft
    {
        get
        {
            int pokesLeft = 0;

            if (currentBaseItem != null)
            {
                if (currentBaseItem.actions.Contains(Actions.MiniGameBegin))
                {
                    pokesLeft = Player.Instance.gameItems.GetNumberOfItemsOwned(currentBaseItem);
                }
            }

            return pokesLeft;
        }
    }

    public bool IsDataLoaded
    {
        get
        { return CharData != null; }
    }

    /// <summary>
    /// Food at 0.99 or above counts as full.
    /// </summary>
    public bool IsFull
    {
        get
        {
            return Food >= 0.99f;
        }
    }

    /// <summary>
    /// Energy below 0.05 counts as tired, and that includes the 0 returned when no data is loaded.
    /// </summary>
    public bool IsTired
    {
        get
        {
            return Energy < 0.05f;
        }
    }

    /// <summary>
    /// Food below 0.05 counts as starving, so an unloaded character also reports starving.
    /// </summary>
    public bool IsStarving
    {
        get
        {
            return Food < 0.05f;
        }
    }

    /// <summary>
    /// Custom at or below 0.15 counts as empty; the comparison is inclusive, unlike the other
    /// thresholds.
    /// </summary>
    public bool IsCustomEmpty
    {
        get
        {
			return Custom <= 0.15f;
        }
    }

    public bool IsUnlocked
    {
        get { return Player.Instance.IsCharacterAvailable(GetCharacterType()); }
    }

    /// <summary>
    /// The getter tolerates missing data and reports awake. The setter writes CharData unguarded
    /// and sends no message of its own.
    /// </summary>
    public bool IsSleeping
    {
        get
        {
            if (CharData != null)
                return CharData.IsSleeping;
            else
                return false;
        }
        set
        {
            CharData.IsSleeping = value;
        }
    }

    /// <summary>
    /// Virtual, so subclasses can change how energy is applied. Example: Energy 0.9 plus 25 points
    /// gives 1.15, which clamps to 1; passing -100 drives it to 0.
    /// </summary>
    public virtual void AddEnergy(int energy)
    {
        // energy is passed in as 0-100, we need 0-1
        float NewEnergy = Mathf.Clamp01(Energy + energy * 0.01f);

        CharData.Energy = NewEnergy;

        Message msg = new Message(gameObject, MessageID.OnCharacterDataChanged);
        MessageManager.SendToListeners(msg);
    }

    /// <summary>
    /// Stores the value exactly as given, with no clamping and no change message.
    /// </summary>
    private void EnergyUpdateCallBack(float val)
    {
        CharData.Energy = val;
    }

    /// <summary>
    /// Same 0-100 point scale as AddEnergy. Example: Food 0.3 plus 20 points stores 0.5.
    /// </summary>
    public virtual void AddFood(int food)
    {
        float NewFood = Mathf.Clamp01(Food + food * 0.01f);

        CharData.Food = NewFood;

        Message msg = new Message(gameObject, MessageID.OnCharacterDataChanged);
        MessageManager.SendToListeners(msg);
    }

    /// <summary>
    /// The XP check uses the value before the points are added, and XP is granted only while
    /// Interact is under 0.98. The interaction points are added either way. The return value is
    /// Player.AddXP's result, or false when no XP was attempted.
    /// </summary>
    public virtual bool AddInteract(int interaction, int xpGained = 0)
    {
        bool ReturnResult = false;

        // Example: Interact at 0.99 skips the XP grant and returns false, yet the points are still
        // added and clamped to 1.
        if (Interact < 0.98f)
        {
            ReturnResult = Player.Instance.AddXP(xpGained, 1);
        }

        float NewInteract = Mathf.Clamp01(Interact + interaction * 0.01f);

        CharData.Interact = NewInteract;

        Message msg = new Message(gameObject, MessageID.OnCharacterDataChanged);
        MessageManager.SendToListeners(msg);

        return ReturnResult;
    }

    /// <summary>
    /// Points scale like the other Add methods, so 10 points raises Custom by 0.1, clamped to 0-1.
    /// </summary>
    public virtual void AddCustom1(int custom1)
    {
        float NewCustom = Mathf.Clamp01(Custom + custom1 * 0.01f);

        CharData.Custom = NewCustom;

        Message msg = new Message(gameObject, MessageID.OnCharacterDataChanged);
        MessageManager.SendToListeners(msg);
    }

    /// <summary>
    /// Sets the custom stat to a 0..1 fraction directly, unlike AddCustom1 which adds points.
    /// </summary>
    public void SetCustom1(float custom1)
    {
        // Out-of-range input is clamped, so 1.5 stores 1 and -0.2 stores 0.
        CharData.Custom = Mathf.Clamp01(custom1);

        Message msg = new Message(gameObject, MessageID.OnCharacterDataChanged);
        MessageManager.SendToListeners(msg);
    }

    /// <summary>
    /// Stored epoch deadline minus the current epoch time. The result goes negative once the
    /// deadline has passed.
    /// </summary>
    public int GetSecondsTillFoodEmpty()
    {
        return CharData.TimeFoodEmpty - GameTimeManager.GetEpochTime();
    }

    /// <summary>
    /// Gives a countdown only while sleeping and -1 while awake, so callers must treat -1 as "not
    /// applicable".
    /// </summary>
    public int GetSecondsTillEnergFull()
    {
        if (IsSleeping)
            return CharData.TimeEnergyFull - GameTimeManager.GetEpochTime();
        else
            return -1;
    }

    /// <summary>
    /// Mirror of GetSecondsTillEnergFull: a countdown only while awake, and -1 while sleeping.
    /// </summary>
    public int GetSecondsTillEnergyEmpty()
    {
        if (!IsSleeping)
            return CharData.TimeEnergyEmpty - GameTimeManager.GetEpochTime();
        else
            return -1;
    }

    /// <summary>
    /// Same stored-deadline-minus-now calculation as the food countdown.
    /// </summary>
    public int GetSecondsTillCustomFull()
    {
        return CharData.TimeCustomFull - GameTimeManager.GetEpochTime();
    }

    public bool IsEating
    {
        get { return _eating; }
        // Assigning false only clears the flag; it does not move the animation out of the eating
        // state.
        set
        {
            _eating = value;
            if (_eating)
            {
                AnimationController.ForceEatingState();
            }
        }
    }

    /// <summary>
    /// A character counts as free when it is idle and interruptible, or in the tired or hungry
    /// state. Any other animation state reports busy.
    /// </summary>
    public virtual bool IsBusy()
    {
        return !((AnimationController.IsInTheIdleState() && AnimationController.CanInterupt()) ||
                AnimationController.IsInTiredState() ||
                AnimationController.IsInHungryState());
    }
    public bool IsInteractionBlockedByAnimation()
    {
        return AnimationController.IsInteractionBlockedByAnimation();
    }
    public virtual void OnAnimationEvent( Message message)
    {
    }

    /// <summary>
    /// Initializes iTween on this GameObject before any tweens target it.
    /// </summary>
    public void Start()
    {
        iTween.Init(gameObject);
    }

    /// <summary>
    /// The handlers are named by string, matching OnConsumeItem, OnRejectItem and OnAnimationEvent
    /// below, so renaming any of those methods means changing these strings too. Subclasses
    /// overriding Awake need to call this base version, or the character gets no data and no
    /// listeners.
    /// </summary>
    public virtual void Awake()
    {
        MessageManager.RegisterListener(new Listener(MessageID.OnConsumeItemDoAction, gameObject, "OnConsumeItem"));
        MessageManager.RegisterListener(new Listener(MessageID.OnRejectItem, gameObject, "OnRejectItem"));

        MessageManager.RegisterListener(new Listener(MessageID.AnimEvent, gameObject, "OnAnimationEvent"));


        // Each manager is optional. Without CharacterDataManager, CharData stays null and the
        // data-dependent methods must not be called.
        if (CharacterDataManager.Instance != null)
        {
            CharData = CharacterDataManager.Instance.GetCharacterData(GetCharacterType());
        }
        // This must run after the data lookup above, because SetLightController chooses lights on
        // or off from IsSleeping, which reads CharData.
        if (CustomizationManager.Instance != null)
        {
            SetLightController(CustomizationManager.Instance.GetLightController());
        }
        if( GameModule.Instance != null )
        {
            // Registers this component as the game's current character. ToggleSleep and
            // WakeUpWithoutSound act on that registered character rather than on this instance.
            GameModule.Instance.SetCurrentCharacter( this );
        }
    }

    protected ModelEventHandler AnimationController
    {
        // Looks up ModelEventHandler once and caches it. If the component is missing, the property
        // returns null every time and the lookup repeats.
        get
        {
            if (animationController == null)
            {
                animationController = GetComponent<ModelEventHandler>();
            }
            return animationController;
        }
    }

    /// <summary>
    /// Replaces any amount already pending, so two calls before processing keep only the second
    /// value.
    /// </summary>
    public void SetEnergyToProcessLater(int energy)
    {
        energyToProcess = energy;
    }

    /// <summary>
    /// Energy is applied first, then food, then XP. Each one that is non-zero sends its own change message.
    /// </summary>
    public void ProcessLateEnergyAndFood()
    {
        ProcessEnergyFromMiniGame();
        ProcessFoodFromMiniGame();
        ProcessXpFromMiniGame();
    }

    /// <summary>
    /// Call this when you know there are resources to use up, enery will not update automatically
    /// </summary>
    public void ProcessEnergyFromMiniGame()
    {
        // Zero means nothing is pending. Zeroing after applying stops a second call from adding
        // the same energy twice.
        if (energyToProcess != 0)
        {
            AddEnergy(energyToProcess);
            energyToProcess = 0;
        }
    }

    public void SetFoodToProcessLater(int food)
    {
        foodToProcess = food;
    }

    /// <summary>
    /// Applies pending food through AddFood, then zeroes it so the amount is used once.
    /// </summary>
    public void ProcessFoodFromMiniGame()
    {
        if (foodToProcess != 0)
        {
            AddFood(foodToProcess);
            foodToProcess = 0;
        }
    }

    public void SetXpToProcessLater(int xp)
    {
        xpToProcess = xp;
    }

    /// <summary>
    /// Passes the pending XP to Player.AddXP with its single-argument overload, unlike AddInteract,
    /// which also supplies a second argument.
    /// </summary>
    private void ProcessXpFromMiniGame()
    {
        if (xpToProcess != 0)
        {
            Player.Instance.AddXP(xpToProcess);
            xpToProcess = 0;
        }
    }

    /// <summary>
    /// Only head, lower torso and mouth map to animation nodes. Other parts start from the world
    /// origin but still pass through the camera conversion.
    /// </summary>
    public UnityEngine.Vector3 GetUIWorldPositionOfCharacterBodyPart(BodyParts bodyPart)
    {
        UnityEngine.Vector3 worldPos = UnityEngine.Vector3.zero;

		switch (bodyPart)
		{
			case BodyParts.Head:
				worldPos = AnimationController.NoseNode.transform.position;
				break;
			case BodyParts.LowerTorso:
				worldPos = AnimationController.BellyNode.transform.position;
				break;
			case BodyParts.Mouth:
				worldPos = AnimationController.MouthNode.transform.position;
				break;
			default:
				worldPos = UnityEngine.Vector3.zero;
				break;
		}

        // Projects from the main camera to viewport coordinates, lifts them into the UI camera's
        // world space, and zeroes z so the point sits on the UI plane.
        worldPos = UnityEngine.Camera.main.WorldToViewportPoint(worldPos);
        worldPos = UICamera.mainCamera.ViewportToWorldPoint(worldPos);
        worldPos.z = 0f;

        return worldPos;
    }
    
    /// <summary>
    /// Messages whose source has no GameItem are ignored. Food rejections pick a reaction from the
    /// reason, and any other item type plays a poke reaction instead.
    /// </summary>
    private void OnRejectItem( Message message )
    {
        GameItem item = message.Source.GetComponent<GameItem>();
        if( item != null )
        {
            if( item.baseItem.itemType == BaseItem.ItemType.Food )
            {
                // Enum.Parse throws unless MessageValue is exactly a RejectGameItemReason member
                // name.
                GameItem.RejectGameItemReason reason = (GameItem.RejectGameItemReason)Enum.Parse(typeof(GameItem.RejectGameItemReason), message.MessageValue);
                AnimationController.PlayRejectFoodAnim(reason);
            }
            else
            {
                AnimationController.TriggerNonIdlePoke();
            }
        }
    }

    /// <summary>
    /// Records the item before the null check, then hands it to the virtual ConsumeItem. The base
    /// ConsumeItem does nothing.
    /// </summary>
    private void OnConsumeItem( Message message )
    {
        GameItem item = message.Source.GetComponent<GameItem>();
        lastItemUsed = item;

        if ( item != null)
        {
            ConsumeItem(item);
        }
        else
        {
            Debug.LogError("Couldn't cast game object to GameItem object");
        }
    }

    /// <summary>
    /// Forces the character into a tutorial state. The Hungry and Sleeping cases write CharData
    /// directly and send the change message themselves, while Tired goes through AddEnergy, whose
    /// clamp turns -100 into exactly 0.
    /// </summary>
    public virtual void TutorialSetState(TutorialCharacterState characterState, bool immediately = true)
    {
        switch (characterState)
        {
            case TutorialCharacterState.Grumpy:
                IsGrumpy = true;
                break;
            case TutorialCharacterState.Idle:
                IsGrumpy = false;
                break;
            case TutorialCharacterState.Hungry:
                CharData.Food = 0f;
                MessageManager.SendToListeners(new Message(gameObject, MessageID.OnCharacterDataChanged));
                IsGrumpy = false;
                break;
            // Sets IsSleeping through the property, so no CharacterFallAsleep message is sent,
            // unlike ToggleSleep.
            case TutorialCharacterState.Sleeping:
                CharData.Energy = 0.2f;
                CharData.Food = 0.1f;
                CharData.Custom = 1.0f;
                IsSleeping = true;
                IsGrumpy = false;
                MessageManager.SendToListeners(new Message(gameObject, MessageID.OnCharacterDataChanged));
                break;
            case TutorialCharacterState.Tired:
                AddEnergy(-100);
                IsGrumpy = false;
                break;
            case TutorialCharacterState.ExitTutorial:
                IsGrumpy = false;

				ScreenManager.Instance.DestroyInfoOverlay();
				ScreenManager.Instance.DestroyTutorialGuideOverlay();

                CharacterDataManager.Instance.SetupDataForTutorialIfNeeded(GetCharacterType());
                break;
            // The SoundBite integer is set before the trigger fires, so the animator sees the
            // chosen value when the transition is evaluated.
            case TutorialCharacterState.PlaySoundBite0Animation:
                AnimationController.GiveRewardPoking = false;
                AnimationController.animator.SetInteger("SoundBite", 0);
                AnimationController.PlayTriggerAnim("SoundBiteTrigger");
                break;
            case TutorialCharacterState.PlaySoundBite1Animation:
                AnimationController.GiveRewardPoking = false;
                AnimationController.animator.SetInteger("SoundBite", 1);
                AnimationController.PlayTriggerAnim("SoundBiteTrigger");
                break;
            case TutorialCharacterState.PlaySoundBite4Animation:
                AnimationController.GiveRewardPoking = false;
                AnimationController.animator.SetInteger("SoundBite", 4);
                AnimationController.PlayTriggerAnim("SoundBiteTrigger");
                break;
            case TutorialCharacterState.StopTickling:
                AnimationController.TutorialForceStopTickling();
                break;
        }

        // Only sets the flag here; ToggleSleep and WakeUpWithoutSound are what clear it.
        if (immediately)
        {
            AnimationController.SetStateImmediatly = true;
        }
    }

    public GameItem LastItemUsed
    {
        get
        {
            return lastItemUsed;
        }
    }

    /// <summary>
    /// Called from OnConsumeItem with a non-null item; subclasses override it to apply the item's
    /// effects.
    /// </summary>
    protected virtual void ConsumeItem(GameItem item){}

    /// <summary>
    /// The base version ignores the body part and only reports the IsBeingPoked flag.
    /// </summary>
    public virtual bool Poke(BodyParts bodyPart)
    {
        return IsBeingPoked;
    }

    public void OnDestroy()
    {
        // Removes every listener registered for this GameObject in Awake, so messages stop
        // reaching a destroyed character.
        MessageManager.UnregisterListeners(gameObject);
    }

    /// <summary>
    /// The alarm sound plays on every call, even when the voice line is skipped because one is
    /// already playing or a tutorial is running. _WakeUpVO must hold at least one clip, since the
    /// random index runs from 0 to length minus one.
    /// </summary>
    private IEnumerator PlayWakeUpAudioSequence()
    {
        NGUITools.PlaySound(AnimationController._AlarmSFX);

        if (PlayingWakeUpAudioSequence || (TutorialManager.Instance != null && TutorialManager.Instance.IsPlayingTutorial))
        {
            yield break;
        }

        // Set only after the guard, and cleared once the chosen clip's length has elapsed.
        PlayingWakeUpAudioSequence = true;

        yield return new WaitForSeconds(1.2f);

        int NumVO = AnimationController._WakeUpVO.Length;
        AudioClip wakeUpVO = AnimationController._WakeUpVO[UnityEngine.Random.Range(0, NumVO)];
        NGUITools.PlaySound(wakeUpVO);

        yield return new WaitForSeconds(wakeUpVO.length);

        PlayingWakeUpAudioSequence = false;
    }

    /// <summary>
    /// Wakes the registered current character without the wake-up audio or the CharacterWakeUp
    /// message. GameModule.Instance must exist.
    /// </summary>
    public void WakeUpWithoutSound()
    {
        AnimationController.SetStateImmediatly = false;

        if( GameModule.Instance.CurrentCharacter != null )
        {
            GameModule.Instance.CurrentCharacter.IsSleeping = false;
            Debug.Log("Toggle Sleep! " + GameModule.Instance.CurrentCharacter.IsSleeping);
        }
    }

    /// <summary>
    /// Flips the sleep state of GameModule's current character, then announces the new state. Only
    /// waking starts the audio coroutine, which runs on this component.
    /// </summary>
    public virtual void ToggleSleep()
    {
        AnimationController.SetStateImmediatly = false;

        if( GameModule.Instance.CurrentCharacter != null )
        {
            GameModule.Instance.CurrentCharacter.IsSleeping = !GameModule.Instance.CurrentCharacter.IsSleeping;
            Debug.Log("Toggle Sleep! " + GameModule.Instance.CurrentCharacter.IsSleeping);

            if (GameModule.Instance.CurrentCharacter.IsSleeping)
            {
                Message msg = new Message(gameObject, MessageID.CharacterFallAsleep);
                MessageManager.SendToListeners(msg);
            }
            else
            {
                StartCoroutine(PlayWakeUpAudioSequence());
                Message msg = new Message(gameObject, MessageID.CharacterWakeUp);
                MessageManager.SendToListeners(msg);
            }
        }
    }
	
	void Update()
	{
        
	}

    /// <summary>
    /// Energy or food below usefulThreshold makes an item useful if it restores that stat, and any
    /// XP boost makes it useful regardless. Example: Energy 0.5 with rewardEnergy 10 returns true;
    /// with both stats at 1 and no XP boost it returns false.
    /// </summary>
    public bool IsItemUseful(BaseItem baseItem)
    {
        if (Energy < usefulThreshold && baseItem.rewardEnergy > 0)
        {
            return true;
        }

        if ( Food < usefulThreshold && baseItem.rewardFood > 0)
        {
            return true;
        }

        if (baseItem.rewardXPBoost > 0)
        {
            return true;
        }
        return false;
    }
    private GameItem currentItem = null;
    public GameItem CurrentItem
    {
        get
        {
            return currentItem;
        }
        // Only a non-null assignment updates currentBaseItem.
        set
        {
            currentItem = value;
            if( value != null )
            {
                currentBaseItem = value.baseItem;
            }
        }
    }

    /// <summary>
    /// Stamps LastRandomIdle with the current Time.time and clears the activity and weather flags.
    /// IsGrumpy and IsPlayingScenarioAction are left as they are.
    /// </summary>
    public virtual void SetNormalMode()
    {
        AnimationController.LastRandomIdle = Time.time;

        IsBeingTickled = false;
        IsPlayingMinigame = false;
        IsPlayingMusicbox = false;
        IsPlayingMusicboxDream = false;
        IsPlayingGetFit = false;
        isPlayingAngryGame = false;
        isPlayingFrogBallooon = false;
        IsBeingHeavyTickled = false;
        IsBeingScratched = false;
        IsBeingPoked = false;
        IsSnowing = false;
        IsRaining = false;
        IsWindy = false;
        IsFrosty = false;
        IsFlying = false;

        IsPlayingFionasFavor = false;

        IsPokingStickDonkey = false;
        IsPlayingAngryPokeTrigger = false;
    }

    /// <summary>
    /// Empty hook for subclasses.
    /// </summary>
    public virtual void SetSceneGameMode()
    {
    }

    /// <summary>
    /// Empty hook for subclasses; the part number is passed through uninterpreted.
    /// </summary>
    public virtual void DonkeyReactStick(int part)
    {
    }

    /// <summary>
    /// Goes through the property first, which fills the cached animationController field that the
    /// next lines use directly. Lights go on when awake or when forced, and off when sleeping
    /// without force.
    /// </summary>
    public void SetLightController(LightController lightController, bool forceOn = false)
    {
        AnimationController.LightController = lightController;
        if (!IsSleeping || forceOn)
        {
            animationController.TurnOnLightsImmediatly();
        }
        else
        {
            animationController.TurnOffLightsImmediatly();
        }
    }

    /// <summary>
    /// Empty hook that subclasses can override.
    /// </summary>
    public virtual void GreetPlayer()
    {
    }
}
