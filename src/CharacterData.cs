/*
 * Holds a character's tunable settings and its food, energy and custom stats. The stats are stored
 * as epoch-second timestamps from GameTimeManager, so they keep draining or refilling even while
 * nothing reads them. Each getter turns a timestamp into a 0–1 fraction of a duration, and each
 * setter turns a fraction back into a timestamp. While TutorialManager reports a tutorial playing,
 * the getters return the last value set instead. Energy keeps an awake drain timestamp and a
 * sleeping refill timestamp, and IsSleeping converts between them when the state changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterData
{
	public CharacterType TypeofCharacter;
	public string CharacterName;

	/// <summary>
	/// Durations in seconds for a stat to go between full and empty: 21600 is six hours, while
	/// sleeping restores energy in 600, ten minutes.
	/// </summary>
	public int TimeToRestoreFood = 21600;
	public int TimeToRestoreInteract = 21600;
	public int TimeToRestoreEnergy = 21600;
	public int TimeToRestoreCustom = 21600;
	public int TimeToRestoreEnergyWhenSleeping = 600;

	// The time remaining is calculated in Epoch time
	public int TimeFoodEmpty;
	public int TimeInteractEmpty;
	public int TimeEnergyEmpty;
	/// <summary>
	/// Unlike the empty timestamps, these mark when the stat reaches 1, because energy while asleep
	/// and custom rise over time.
	/// </summary>
	public int TimeEnergyFull;
	public int TimeCustomFull;

   	//		stat values
	public float Interact{ get {return 1;}set{}}

	private float _tutorialFoodValue;
	public float Food
	{
		get
		{
			if (TutorialManager.Instance != null && TutorialManager.Instance.IsPlayingTutorial)
			{
				return _tutorialFoodValue;
			}
			
			// Example: TimeFoodEmpty 10800 seconds ahead gives 10800/21600 = 0.5; once the
			// timestamp has passed the ratio goes negative and clamps to 0.
			return Mathf.Clamp01((float)(TimeFoodEmpty - GameTimeManager.GetEpochTime()) / TimeToRestoreFood);
		}
		set
		{
			// Both the tutorial value and the timestamp are written on every set, so whichever
			// source the getter reads afterwards reflects this value.
			_tutorialFoodValue = value;
			int epochTime = GameTimeManager.GetEpochTime();
			TimeFoodEmpty = epochTime + Mathf.RoundToInt(value * TimeToRestoreFood);
		}
	}

	private float _tutorialEnergyValue;
	public float Energy
	{
		get
		{
			if (TutorialManager.Instance != null && TutorialManager.Instance.IsPlayingTutorial)
			{
				return _tutorialEnergyValue;
			}
			
			if (IsSleeping)
			{
				// Example: TimeEnergyFull 300 seconds ahead gives 1 - 300/600 = 0.5, rising to 1
				// as that moment arrives.
				return Mathf.Clamp01(1 - ((float)(TimeEnergyFull - GameTimeManager.GetEpochTime()) / TimeToRestoreEnergyWhenSleeping));
			}
			else
			{
				return Mathf.Clamp01((float)(TimeEnergyEmpty - GameTimeManager.GetEpochTime()) / TimeToRestoreEnergy);
			}
		}
		set
		{
			_tutorialEnergyValue = value;
			int epochTime = GameTimeManager.GetEpochTime();
			// Both timestamps are written so the getter returns the same value whether or not the
			// character is sleeping; a value of 0.5 gives empty in 10800 seconds and full in 300.
			TimeEnergyEmpty = epochTime + Mathf.RoundToInt(value * TimeToRestoreEnergy);
			TimeEnergyFull = epochTime + Mathf.RoundToInt(TimeToRestoreEnergyWhenSleeping * (1 - value));
		}
	}

	private float _tutorialCustomValue;
	public float Custom
	{
		get
		{
			if (TutorialManager.Instance != null && TutorialManager.Instance.IsPlayingTutorial)
			{
				return _tutorialCustomValue;
			}
			
			return Mathf.Clamp01(1 - ((float)(TimeCustomFull - GameTimeManager.GetEpochTime()) / TimeToRestoreCustom));
		}
		set
		{
			_tutorialCustomValue = value;
			int epochTime = GameTimeManager.GetEpochTime();
			// Example: a value of 0.75 puts TimeCustomFull 0.25 * 21600 = 5400 seconds ahead.
			TimeCustomFull = epochTime + Mathf.RoundToInt((1 - value) * TimeToRestoreCustom);
		}
	}

	public bool TutorialCompleted;

	public int TickleTimeToGiveReward = 2;
	public int TickleInteractionPointsReward = 2;
	public int TickleXPReward = 1;
	
	public int PokeHeadInteractionReward = 1;
	public int PokeHeadXpReward = 1;
	public int PokeEarsInteractionReward = 1;
	public int PokeEarsXpReward = 1;
	public int PokeMouthInteractionReward = 1;
	public int PokeMouthXpReward = 1;
	public int PokeUpperTorsoInteractionReward = 1;
	public int PokeUpperTorsoXpReward = 1;
	public int PokeLowerTorsoInteractionReward = 1;
	public int PokeLowerTorsoXpReward = 1;
	public int PokeLeftShoulderInteractionReward = 1;
	public int PokeLeftShoulderXpReward = 1;
	public int PokeLeftHandInteractionReward = 1;
	public int PokeLeftHandXpReward = 1;
	public int PokeRightShoulderInteractionReward = 1;
	public int PokeRightShoulderXpReward = 1;
	public int PokeRightHandInteractionReward = 1;
	public int PokeRightHandXpReward = 1;
	public int PokeLeftKneeInteractionReward = 1;
	public int PokeLeftKneeXpReward = 1;
	public int PokeLeftFootInteractionReward = 1;
	public int PokeLeftFootXpReward = 1;
	public int PokeRightKneeInteractionReward = 1;
	public int PokeRightKneeXpReward = 1;
	public int PokeRightFootInteractionReward = 1;
	public int PokeRightFootXpReward = 1;
	
	public int BelchVeryLargeMinimumCustomValue = 85;
	public int BelchVeryLargeInteractionReward = 1;
	public int BelchVeryLargeXpReward = 1;
	public int BelchLargeMinimumCustomValue = 60;
	public int BelchLargeInteractionReward = 1;
	public int BelchLargeXpReward = 1;
	public int BelchMediumMinimumCustomValue = 30;
	public int BelchMediumInteractionReward = 1;
	public int BelchMediumXpReward = 1;
	public int BelchSmallMinimumCustomValue = 30;
	public int BelchSmallInteractionReward = 1;
	public int BelchSmallXpReward = 1;
	
	public int FartVeryLargeMinimumCustomValue = 85;
	public int FartVeryLargeInteractionReward = 1;
	public int FartVeryLargeXpReward = 1;
	public int FartLargeMinimumCustomValue = 60;
	public int FartLargeInteractionReward = 1;
	public int FartLargeXpReward = 1;
	public int FartMediumMinimumCustomValue = 60;
	public int FartMediumInteractionReward = 1;
	public int FartMediumXpReward = 1;
	public int FartSmallMinimumCustomValue = 60;
	public int FartSmallInteractionReward = 1;
	public int FartSmallXpReward = 1;
	
	public int BelchVeryLargeGasDecrease = 1;
	public int BelchLargeGasDecrease = 1;
	public int BelchMediumGasDecrease = 1;
	public int BelchSmallGasDecrease = 1;
	public int FartVeryLargeGasDecrease = 1;
	public int FartLargeGasDecrease = 1;
	public int FartMediumGasDecrease = 1;
	public int FartSmallGasDecrease = 1;
	
	public int PokeAsleepInteractionReward = 1;
	public int PokeAsleepXpReward = 1;
	
	
	public List<DonkeyBoredomData> DonkeyBoredomDataList = new List<DonkeyBoredomData>();
	public int DonkeyReleaseBordeomMinimumValue = 1;

	public int InitialFood = 1;
	public int InitialEnergy = 1;
	public int InitialInteract = 1;
	public int InitialCustom = 1;

	public int MaxEnergyForPotion = 1;
	public int MaxFoodForPotion = 1;

	public int PokeWarningXpReward = 1;
	public int PokeWarningInteractionReward = 1;

	public int PokesToWarn = 1;

	private bool _IsSleeping;

	public bool IsSleeping
	{
		set
		{
			// Only a real change converts timestamps; setting the same state again leaves the
			// current drain or refill untouched.
			if (_IsSleeping != value)
			{
				// Both readings are taken before either timestamp is rewritten, because the two
				// assignments below would otherwise feed into each other.
				float currEnergy = Mathf.Clamp01((float)(TimeEnergyEmpty - GameTimeManager.GetEpochTime()) / TimeToRestoreEnergy);
				float currSleepEnergy = Mathf.Clamp01(1 - ((float)(TimeEnergyFull - GameTimeManager.GetEpochTime()) / TimeToRestoreEnergyWhenSleeping));

				// The awake reading becomes the sleeping starting point: energy 0.5 makes
				// TimeEnergyFull 300 seconds ahead. The timestamp the new mode does not read gets
				// a value that is recomputed at the next switch.
				TimeEnergyFull = GameTimeManager.GetEpochTime() + Mathf.RoundToInt(TimeToRestoreEnergyWhenSleeping * (1 - currEnergy));
				TimeEnergyEmpty = GameTimeManager.GetEpochTime() + Mathf.RoundToInt(TimeToRestoreEnergy * currSleepEnergy);
			}

			_IsSleeping = value;
		}

		get
		{
			return _IsSleeping;
		}
	}

	/// <summary>
	/// Sets the flag without rewriting TimeEnergyFull or TimeEnergyEmpty, so the stored timestamps
	/// are kept as they are.
	/// </summary>
	public bool IsSleepingFromStart
	{
		set
		{
			_IsSleeping = value;
		}
	}
}
