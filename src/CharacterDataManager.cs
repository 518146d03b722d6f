/*
 * Loads per-character tuning values from a CSV config into a dictionary keyed by character type,
 * and saves and restores each character's timer and flag state. Start fetches the character config
 * and passes it to SetupData, which builds one CharacterData per row. Load, Save, InitDefault and
 * the tutorial setup then only walk or look up entries already in that dictionary, so they do
 * nothing for a type whose row was never read. Timers are stored as absolute epoch times: the
 * current game time plus a configured duration. Saved keys are built from each character's name
 * text, so renaming a character in the config makes Load fall back to defaults for it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CharacterDataManager : Singleton<CharacterDataManager>, SaveGameEntity  {

    //Data structure holds all the current game data for each character type
    private Dictionary<CharacterType, CharacterData> CharacterDataDict = new Dictionary<CharacterType, CharacterData>();

    public static CharacterDataManager Instance
    {
        // If the stored instance is not a CharacterDataManager, "as" yields null instead of
        // throwing.
        get { return mInstance as CharacterDataManager; }
        set { Singleton<CharacterDataManager>.mInstance = value; }
    }

    private void Start () {
        //Retrieves the character config file
        ConfigFile characterDataFile = ConfigFileManager.Instance.GetConfigFile(ConfigFileType.CharacterDataConfig);
        // SetupData must run before Load or InitDefault, because both only loop over rows already
        // in the dictionary.
        SetupData(characterDataFile);
    }

    public void SetupData(ConfigFile file)
    {
        ConfigFile.CSVData data = file.CsvData;
        // A new dictionary is built on every call, so a second call discards timers set by Load or
        // ResetCharacterData.
        CharacterDataDict = new Dictionary<CharacterType, CharacterData>();

        // Each row is one character. Column 0 is the name and columns 1 to 99 are integers read in
        // the fixed order below, so inserting a column in the file shifts every later field.
        for (int iRow = 0; iRow < data.numRows; iRow++)
        {
            CharacterData charData = new CharacterData();
            data.GetStringValue(0, iRow, out charData.CharacterName);
            // The type comes from the name text through ParseCharacterType, not from a separate
            // column.
            charData.TypeofCharacter = ParseCharacterType(charData.CharacterName);
            data.GetIntValue(1, iRow, out charData.TimeToRestoreFood);
            data.GetIntValue(2, iRow, out charData.TimeToRestoreEnergy);
            data.GetIntValue(3, iRow, out charData.TimeToRestoreInteract);
            data.GetIntValue(4, iRow, out charData.TimeToRestoreCustom);
            data.GetIntValue(5, iRow, out charData.TimeToRestoreEnergyWhenSleeping);
            data.GetIntValue(6, iRow, out charData.TickleTimeToGiveReward);
            data.GetIntValue(7, iRow, out charData.TickleInteractionPointsReward);
            data.GetIntValue(8, iRow, out charData.TickleXPReward);
            data.GetIntValue(9, iRow, out charData.PokeHeadInteractionReward);
            data.GetIntValue(10, iRow, out charData.PokeHeadXpReward);
            data.GetIntValue(11, iRow, out charData.PokeEarsInteractionReward);
            data.GetIntValue(12, iRow, out charData.PokeEarsXpReward);
            data.GetIntValue(13, iRow, out charData.PokeMouthInteractionReward);
            data.GetIntValue(14, iRow, out charData.PokeMouthXpReward);
            data.GetIntValue(15, iRow, out charData.PokeUpperTorsoInteractionReward);
            data.GetIntValue(16, iRow, out charData.PokeUpperTorsoXpReward);
            data.GetIntValue(17, iRow, out charData.PokeLowerTorsoInteractionReward);
            data.GetIntValue(18, iRow, out charData.PokeLowerTorsoXpReward);
            data.GetIntValue(19, iRow, out charData.PokeLeftShoulderInteractionReward);
            data.GetIntValue(20, iRow, out charData.PokeLeftShoulderXpReward);
            data.GetIntValue(21, iRow, out charData.PokeLeftHandInteractionReward);
            data.GetIntValue(22, iRow, out charData.PokeLeftHandXpReward);
            data.GetIntValue(23, iRow, out charData.PokeRightShoulderInteractionReward);
            data.GetIntValue(24, iRow, out charData.PokeRightShoulderXpReward);
            data.GetIntValue(25, iRow, out charData.PokeRightHandInteractionReward);
            data.GetIntValue(26, iRow, out charData.PokeRightHandXpReward);
            data.GetIntValue(27, iRow, out charData.PokeLeftKneeInteractionReward);
            data.GetIntValue(28, iRow, out charData.PokeLeftKneeXpReward);
            data.GetIntValue(29, iRow, out charData.PokeLeftFootInteractionReward);
            data.GetIntValue(30, iRow, out charData.PokeLeftFootXpReward);
            data.GetIntValue(31, iRow, out charData.PokeRightKneeInteractionReward);
            data.GetIntValue(32, iRow, out charData.PokeRightKneeXpReward);
            data.GetIntValue(33, iRow, out charData.PokeRightFootInteractionReward);
            data.GetIntValue(34, iRow, out charData.PokeRightFootXpReward);
            data.GetIntValue(35, iRow, out charData.FartVeryLargeMinimumCustomValue);
            data.GetIntValue(36, iRow, out charData.FartVeryLargeInteractionReward);
            data.GetIntValue(37, iRow, out charData.FartVeryLargeXpReward);
            data.GetIntValue(38, iRow, out charData.FartLargeMinimumCustomValue);
            data.GetIntValue(39, iRow, out charData.FartLargeInteractionReward);
            data.GetIntValue(40, iRow, out charData.FartLargeXpReward);
            data.GetIntValue(41, iRow, out charData.FartMediumMinimumCustomValue);
            data.GetIntValue(42, iRow, out charData.FartMediumInteractionReward);
            data.GetIntValue(43, iRow, out charData.FartMediumXpReward);
            data.GetIntValue(44, iRow, out charData.FartSmallMinimumCustomValue);
            data.GetIntValue(45, iRow, out charData.FartSmallInteractionReward);
            data.GetIntValue(46, iRow, out charData.FartSmallXpReward);
            data.GetIntValue(47, iRow, out charData.BelchVeryLargeMinimumCustomValue);
            data.GetIntValue(48, iRow, out charData.BelchVeryLargeInteractionReward);
            data.GetIntValue(49, iRow, out charData.BelchVeryLargeXpReward);
            data.GetIntValue(50, iRow, out charData.BelchLargeMinimumCustomValue);
            data.GetIntValue(51, iRow, out charData.BelchLargeInteractionReward);
            data.GetIntValue(52, iRow, out charData.BelchLargeXpReward);
            data.GetIntValue(53, iRow, out charData.BelchMediumMinimumCustomValue);
            data.GetIntValue(54, iRow, out charData.BelchMediumInteractionReward);
            data.GetIntValue(55, iRow, out charData.BelchMediumXpReward);
            data.GetIntValue(56, iRow, out charData.BelchSmallMinimumCustomValue);
            data.GetIntValue(57, iRow, out charData.BelchSmallInteractionReward);
            data.GetIntValue(58, iRow, out charData.BelchSmallXpReward);
            data.GetIntValue(59, iRow, out charData.FartVeryLargeGasDecrease);
            data.GetIntValue(60, iRow, out charData.FartLargeGasDecrease);
            data.GetIntValue(61, iRow, out charData.FartMediumGasDecrease);
            data.GetIntValue(62, iRow, out charData.FartSmallGasDecrease);
            data.GetIntValue(63, iRow, out charData.BelchVeryLargeGasDecrease);
            data.GetIntValue(64, iRow, out charData.BelchLargeGasDecrease);
            data.GetIntValue(65, iRow, out charData.BelchMediumGasDecrease);
            data.GetIntValue(66, iRow, out charData.BelchSmallGasDecrease);
            data.GetIntValue(67, iRow, out charData.PokeAsleepInteractionReward);
            data.GetIntValue(68, iRow, out charData.PokeAsleepXpReward);
            //Donkey data
            charData.DonkeyBoredomDataList = new List<DonkeyBoredomData>();
            // Each of the seven boredom levels takes three consecutive columns starting at 69:
            // level i reads columns 69+3i, 70+3i and 71+3i. Level 2 uses 75, 76 and 77, and the
            // last level ends at 89, just before column 90 below.
            for (int i = 0; i < 7; i++)
            {
                DonkeyBoredomData boredomData = new DonkeyBoredomData();
                data.GetIntValue(69 + i * 3, iRow, out boredomData.DonkeyBoredomXPReward);
                data.GetIntValue(70 + i * 3, iRow, out boredomData.DonekyBoredomEnergyDecrease);
                data.GetIntValue(71 + i * 3, iRow, out boredomData.DonkeyBordedomCustomDecrease);
                charData.DonkeyBoredomDataList.Add(boredomData);
            }
            data.GetIntValue(90, iRow, out charData.DonkeyReleaseBordeomMinimumValue);
            data.GetIntValue(91, iRow, out charData.InitialFood);
            data.GetIntValue(92, iRow, out charData.InitialEnergy);
            data.GetIntValue(93, iRow, out charData.InitialInteract);
            data.GetIntValue(94, iRow, out charData.InitialCustom);
            data.GetIntValue(95, iRow, out charData.MaxEnergyForPotion);
            data.GetIntValue(96, iRow, out charData.MaxFoodForPotion);
            data.GetIntValue(97, iRow, out charData.PokeWarningXpReward);
            data.GetIntValue(98, iRow, out charData.PokeWarningInteractionReward);
            data.GetIntValue(99, iRow, out charData.PokesToWarn);
            // Integer division halves the sleeping restore time, so a value of 601 gives now plus
            // 300.
            charData.TimeEnergyFull = GameTimeManager.GetEpochTime() + charData.TimeToRestoreEnergyWhenSleeping / 2;
            charData.IsSleepingFromStart = false;
            // When a type repeats, the first row is kept and later rows are only logged. Names
            // that match no keyword all map to Shrek, so two such rows also collide here.
            if (!CharacterDataDict.ContainsKey(charData.TypeofCharacter))
            {
                CharacterDataDict.Add(charData.TypeofCharacter, charData);
            }
            else
            {
                Debug.Log("Duplicate character type " + charData.CharacterName + " in character data config file!");
            }
        }
    }

    /// <summary>
    /// Matches keywords case-insensitively as substrings and defaults to Shrek. The checks run in
    /// order and a later match overwrites an earlier one, so "anycharacter" beats every other
    /// keyword, and a name containing both "donkey" and "puss" becomes Puss. For example,
    /// "Donkey_01" gives Donkey and "Ogre" stays Shrek.
    /// </summary>
    public static CharacterType ParseCharacterType(string characterString)
    {
        CharacterType type = CharacterType.Shrek;

        if (characterString.ToLower().Contains("donkey"))
            type = CharacterType.Donkey;

        if (characterString.ToLower().Contains("fiona"))
            type = CharacterType.Fiona;

        if (characterString.ToLower().Contains("gingy"))
            type = CharacterType.Gingy;

        if (characterString.ToLower().Contains("pinoccio"))
            type = CharacterType.Pinoccio;

        if (characterString.ToLower().Contains("puss"))
            type = CharacterType.Puss;

        if (characterString.ToLower().Contains("anycharacter"))
            type = CharacterType.AnyCharacter;

        return type;
    }

    /// <summary>
    /// Case-insensitive substring test: "Yes", "TRUE" and "yes please" give true, while "no", "1"
    /// and an empty string give false.
    /// </summary>
    public static bool ParseBool(string booleanString)
    {
        string boolString = booleanString.ToLower();

        if (boolString.Contains("yes") || boolString.Contains("true"))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    private void Update () {
    }

    public void PreSave()
    {

    }

    public void Save(Serialiser serialiser)
    {
        foreach (KeyValuePair<CharacterType, CharacterData> pair in CharacterDataDict)
        {
            // Each character writes seven entries under its name plus a suffix, such as
            // "Donkey_TimeFoodEmpty", and Load reads the same keys back.
            serialiser.SetInt(pair.Value.CharacterName + "_TimeFoodEmpty", pair.Value.TimeFoodEmpty);
            serialiser.SetInt(pair.Value.CharacterName + "_TimeEnergyEmpty", pair.Value.TimeEnergyEmpty);
            serialiser.SetInt(pair.Value.CharacterName + "_TimeInteractEmpty", pair.Value.TimeInteractEmpty);
            // The custom timer lives in TimeCustomFull but is stored under the "_TimeCustomEmpty"
            // key, and Load reads that key back into TimeCustomFull.
            serialiser.SetInt(pair.Value.CharacterName + "_TimeCustomEmpty", pair.Value.TimeCustomFull);
            serialiser.SetInt(pair.Value.CharacterName + "_TimeEnergyFull", pair.Value.TimeEnergyFull);
            // The live IsSleeping flag is saved, but Load restores it into IsSleepingFromStart
            // rather than IsSleeping.
            serialiser.SetBool(pair.Value.CharacterName + "_IsSleeping", pair.Value.IsSleeping);
            serialiser.SetBool(pair.Value.CharacterName + "_IsTutorialCompleted", pair.Value.TutorialCompleted);
        }
    }

    /// <summary>
    /// Sets each time to now plus the configured restore time scaled by the initial percentage.
    /// With TimeToRestoreFood 3600 and InitialFood 50, TimeFoodEmpty becomes now +
    /// round(3600*50/100) = now + 1800. If the type has no row, GetCharacterData returns a fresh
    /// record that is not stored, so these times are lost.
    /// </summary>
    public void ResetCharacterData(CharacterType character)
    {
        var charData = GetCharacterData(character);
        charData.TimeFoodEmpty = GameTimeManager.GetEpochTime() + Mathf.RoundToInt(charData.TimeToRestoreFood * charData.InitialFood/100.0f);
        charData.TimeEnergyEmpty = GameTimeManager.GetEpochTime() + Mathf.RoundToInt(charData.TimeToRestoreEnergy * charData.InitialEnergy / 100.0f);
        charData.TimeInteractEmpty = GameTimeManager.GetEpochTime() + Mathf.RoundToInt(charData.TimeToRestoreInteract * charData.InitialInteract / 100.0f);
        charData.TimeCustomFull = GameTimeManager.GetEpochTime() + Mathf.RoundToInt(charData.TimeToRestoreCustom * charData.InitialCustom / 100.0f); 
    }

    /// <summary>
    /// Gives every loaded character freshly reset timers and marks each one as sleeping from the
    /// start.
    /// </summary>
    public void InitDefault()
    {
        foreach (KeyValuePair<CharacterType, CharacterData> pair in CharacterDataDict)
        {
            ResetCharacterData(pair.Key);
            pair.Value.IsSleepingFromStart = true;
        }
    }

    /// <summary>
    /// A key missing from the save falls back to now plus the full restore time for food, energy,
    /// interact and custom, and to now for TimeEnergyFull. A character with no saved entries
    /// therefore starts with full timers.
    /// </summary>
    public void Load(Serialiser serialiser)
    {
        foreach (KeyValuePair<CharacterType, CharacterData> pair in CharacterDataDict)
        {
            int timeFoodEmpty;
            serialiser.GetInt(pair.Value.CharacterName + "_TimeFoodEmpty", out timeFoodEmpty, GameTimeManager.GetEpochTime() + pair.Value.TimeToRestoreFood);
            pair.Value.TimeFoodEmpty = timeFoodEmpty;

            int timeEnergyEmpty;
            serialiser.GetInt(pair.Value.CharacterName + "_TimeEnergyEmpty", out timeEnergyEmpty, GameTimeManager.GetEpochTime() + pair.Value.TimeToRestoreEnergy);
            pair.Value.TimeEnergyEmpty = timeEnergyEmpty;

            int timeInteractEmpty;
            serialiser.GetInt(pair.Value.CharacterName + "_TimeInteractEmpty", out timeInteractEmpty, GameTimeManager.GetEpochTime() + pair.Value.TimeToRestoreInteract);
            pair.Value.TimeInteractEmpty = timeInteractEmpty;

            int timeCustomEmpty;
            serialiser.GetInt(pair.Value.CharacterName + "_TimeCustomEmpty", out timeCustomEmpty, GameTimeManager.GetEpochTime() + pair.Value.TimeToRestoreCustom);
            pair.Value.TimeCustomFull = timeCustomEmpty;

            int timeEnergyFull;
            serialiser.GetInt(pair.Value.CharacterName + "_TimeEnergyFull", out timeEnergyFull, GameTimeManager.GetEpochTime());
            pair.Value.TimeEnergyFull = timeEnergyFull;

            bool isSleeping;
            serialiser.GetBool(pair.Value.CharacterName + "_IsSleeping", out isSleeping);
            pair.Value.IsSleepingFromStart = isSleeping;

            bool tutorialCompleted;
            serialiser.GetBool(pair.Value.CharacterName + "_IsTutorialCompleted", out tutorialCompleted);
            pair.Value.TutorialCompleted = tutorialCompleted;
        }
    }

    public void PostLoad()
    {
    }

    /// <summary>
    /// A missing type logs an error and returns a new default CharacterData that is never added to
    /// the dictionary, so changes made to it are neither kept nor saved.
    /// </summary>
    public CharacterData GetCharacterData(CharacterType character)
    {
        CharacterData charData;
        bool returned = CharacterDataDict.TryGetValue(character, out charData);
        if (!returned)
        {
            Debug.LogError(character.ToString() + " DATA NOT FOUND!!!! " + CharacterDataDict.Count);
            return new CharacterData();
        }
        return charData;
    }

    //Called by the tutorial to make sure the data for current character is new
    public void SetupDataForTutorialIfNeeded(CharacterType character)
    {
        // Once TutorialCompleted is true it is saved and loaded with the character, so later calls
        // leave the data untouched.
        CharacterData charData = GetCharacterData(character);
        if (charData.TutorialCompleted == false)
        {
            // Timers are reset before both sleep flags are cleared, so the tutorial starts with
            // the character awake and at its initial needs.
            ResetCharacterData(character);
            charData.TutorialCompleted = true;
            charData.IsSleepingFromStart = false;
            charData.IsSleeping = false;
        }
    }
}
