/*
 * Describes one step of a timed quest as loaded from config: which character must do it, which
 * action, data for that action and where it can happen. GetDescription fills the placeholders in a
 * localised template from these fields. IsPlayable uses the player's characters, unlocked
 * backgrounds, level and items to decide whether the step can be done now. RequiredData1 holds
 * either enum values or item IDs as ints, depending on ActionNeeded.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class TimedQuestActivity
{
    public int ID;

    public CharacterType TypeOfCharacter;
    public TimedQuestActivityAction ActionNeeded;

    /// <summary>
    /// Use case of the activity defines what data should be parsed
    /// bodypart, itemobject group, fartscale bloat, fartsize etc
    /// </summary>
    public List<int> RequiredData1;
    /// <summary>
    /// Second number from config, shown in place of the [DATA2] placeholder.
    /// </summary>
    public int RequiredData2;

    public string DescriptionLocalizationKey;

    /// <summary>
    /// Backgrounds where the step can be done. If the list contains Backgrounds.Any, IsPlayable
    /// skips the unlock check; an empty list makes the step unplayable.
    /// </summary>
    public List<Backgrounds> Locations = new List<Backgrounds>();
    

    public string GetDescription()
    {
        // Every replacement runs whether or not the template uses its placeholder, so
        // RequiredData1 needs at least one entry or reading index 0 throws.
        string localizedString = Localization.Get( DescriptionLocalizationKey );

        // The first data value is read both as a body part and as a fart size; only the
        // placeholder that the template contains shows up in the text.
        localizedString = localizedString.Replace( "[BODYPART]", string.Empty + GetStringBodyPart( ( BodyParts )RequiredData1[ 0 ], TypeOfCharacter ) );
        localizedString = localizedString.Replace( "[FARTSIZE]", string.Empty + GetStringFartsize( RequiredData1[0] ) );
        localizedString = localizedString.Replace( "[CHARACTER]", string.Empty + GetStringCharacter( TypeOfCharacter ) );
        localizedString = localizedString.Replace( "[DATA1]", string.Empty + RequiredData1[ 0 ] );
        localizedString = localizedString.Replace( "[DATA2]", string.Empty + RequiredData2 );
        // A missing location gives empty text, for example a step with one location replaces
        // [BACKGROUND2] and [BACKGROUND3] with nothing.
        localizedString = localizedString.Replace( "[BACKGROUND1]", GetBackgroundString(0));
        localizedString = localizedString.Replace( "[BACKGROUND2]", GetBackgroundString(1));
        localizedString = localizedString.Replace( "[BACKGROUND3]", GetBackgroundString(2));

        return localizedString;
    }


    private string GetBackgroundString ( int iLocationIndex )
    {
        // Only the upper bound is checked; GetDescription passes indexes 0 to 2.
        if ( iLocationIndex >=  Locations.Count )
        {
            return string.Empty;
        }
        Backgrounds backgroundIndex = Locations[ iLocationIndex ];

        // The key is built from the enum member's name in upper case, so a member named Foo reads
        // TIMED_QUEST_LOCATION_FOO.
        return Localization.Get( "TIMED_QUEST_LOCATION_" + backgroundIndex.ToString().ToUpper() );
    }


    public string GetStringCharacter( CharacterType characterType )
    {
        string res = string.Empty;
        // Only Shrek and Donkey have their own keys; every other type, including AnyCharacter,
        // uses the generic key.
        switch ( characterType )
        {
            case CharacterType.Shrek:
                res = Localization.Get( "CHARACTER_SHREK" );
                break;
            case CharacterType.Donkey:
               res = Localization.Get("CHARACTER_DONKEY");
                break;
            case CharacterType.AnyCharacter:
            default:
                res = Localization.Get( "CHARACTER_ANY" );
                break;
        }

        return res;
    }


    public string GetStringFartsize( int fartsize )
    {
        string res = string.Empty;
        // The scale runs from 0, the largest, to 4, run out; any other value gives an empty
        // string.
        switch ( fartsize )
        {
            case 0:
                res = Localization.Get( "FARTSIZE_VERY_LARGE" );
                break;
            case 1:
                res = Localization.Get( "FARTSIZE_LARGE" );
                break;
            case 2:
                res = Localization.Get( "FARTSIZE_MEDIUM" );
                break;
            case 3:
                res = Localization.Get( "FARTSIZE_SMALL" );
                break;
            case 4:
                res = Localization.Get( "FARTSIZE_RUN_OUT" );
                break;
        }

        return res;
    }


    public string GetStringBodyPart( BodyParts bodypart, CharacterType character )
    {
        string res = string.Empty;

        // Donkey gets its own key prefix; every other character, including AnyCharacter, uses the
        // Shrek keys.
        string charTypeText = "SHREK";

        if ( character == CharacterType.Donkey )
        {
            charTypeText = "DONKEY";
        }

        // A body part with no case gives an empty string.
        switch ( bodypart )
        {
            case BodyParts.Ears:
                res = Localization.Get( charTypeText + "_BODYPART_EARS" );
                break;
            case BodyParts.Head:
                res = Localization.Get( charTypeText + "_BODYPART_HEAD" );
                break;
            case BodyParts.LeftFoot:
                res = Localization.Get( charTypeText + "_BODYPART_LEFT_FOOT" );
                break;
            case BodyParts.LeftHand:
                res = Localization.Get( charTypeText + "_BODYPART_LEFT_HAND" );
                break;
            case BodyParts.LeftKnee:
                res = Localization.Get( charTypeText + "_BODYPART_LEFT_KNEE" );
                break;
            case BodyParts.LeftShoulder:
                res = Localization.Get( charTypeText + "_BODYPART_LEFT_SHOULDER" );
                break;
            case BodyParts.LowerTorso:
                res = Localization.Get( charTypeText + "_BODYPART_LOWERTORSO" );
                break;
            case BodyParts.Mouth:
                res = Localization.Get( charTypeText + "_BODYPART_MOUTH" );
                break;
            case BodyParts.RightFoot:
                res = Localization.Get( charTypeText + "_BODYPART_RIGHT_FOOT" );
                break;
            case BodyParts.RightHand:
                res = Localization.Get( charTypeText + "_BODYPART_RIGHT_HAND" );
                break;
            case BodyParts.RightKnee:
                res = Localization.Get( charTypeText + "_BODYPART_RIGHT_KNEE" );
                break;
            case BodyParts.RightShoulder:
                res = Localization.Get( charTypeText + "_BODYPART_RIGHT_SHOULDER" );
                break;
            case BodyParts.UpperTorso:
                res = Localization.Get( charTypeText + "_BODYPART_UPPERTORSO" );
                break;
        }

        return res;
    }


    public bool IsPlayable()
    {
        // The checks are joined with AND, so any one that fails makes the step unplayable.
        bool playable = CanUseCharacterType();

        // With Any in the list there is no location check; otherwise at least one listed
        // background must be unlocked.
        if ( !this.Locations.Contains( Backgrounds.Any ) )
        {
            bool found = false;
            foreach ( Backgrounds background in this.Locations )
            {
                if ( Player.Instance.IsUnlocked( background ) )
                {
                    found = true;
                    break;
                }
            }
            playable &= found;
        }

        // Only minigame, eat and feed actions add an item check; other actions depend on character
        // and location alone.
        if (this.ActionNeeded == TimedQuestActivityAction.PlayMiniGame)
        {
            playable &= CanPlayMinigame();
        }

        else if (this.ActionNeeded == TimedQuestActivityAction.Eat || this.ActionNeeded == TimedQuestActivityAction.Feed )
        {
            playable &= CanUseItem();
        }

        return playable;
    }


    private bool CanPlayMinigame()
    {
        // Returns true on the first usable minigame item. IDs not found in the database are
        // skipped, and items of another type are logged and skipped.
        foreach ( int mgItemID in this.RequiredData1 )
        {
            BaseItem item = GameModule.Instance.GameItemDatabase.GetItem(mgItemID);
            if ( item == null ) continue;

            if ( item.itemType != BaseItem.ItemType.MiniGameObjects )
            {
                WelteTix.DebugLog.Error( "unexpected item type, expected a MiniGame gameObject, items is: " + item.itemType.ToString() + " " + ID, WelteTix.DebugType.Game );
                continue;
            }
            else
            {
                // Level must be strictly above unlockLevel, so an item with unlockLevel 5 needs
                // level 6, unless the player already owns it.
                if ( Player.Instance.Level > item.unlockLevel || Player.Instance.HasItem(item) )
                {
                    return true;
                }
            }
            
        }
        return false;
    }


    private bool CanUseCharacterType()
    {
        if ( this.TypeOfCharacter == CharacterType.AnyCharacter || Player.Instance.IsCharacterAvailable(this.TypeOfCharacter) )
        {
            return true;
        }
        return false;
    }


    private bool CanUseItem()
    {
        // Only food and potion items count, and owning the item does not help here: level must be
        // above unlockLevel, for example level 4 for an item unlocked at 3.
        foreach ( int itemID in this.RequiredData1 )
        {
            BaseItem item = GameModule.Instance.GameItemDatabase.GetItem(itemID);
            if ( item == null ) continue;

            if ( item.itemType == BaseItem.ItemType.Food || item.itemType == BaseItem.ItemType.Potions )
            {
                if ( Player.Instance.Level > item.unlockLevel ) 
                {
                    return true;
                }
            }
        }

        // Also false when RequiredData1 is empty or none of its IDs are found.
        return false;
    }

}
