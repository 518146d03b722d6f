/*
 * Loads the mirror minigame's stage table from a CSV config, one MagicMirrorStageData per row, and
 * serves rows by zero-based stage index. MagicMirrorGame reads it through CurrentStageData and is
 * started through StartMiniGame.
 */
using UnityEngine;
using System.Collections.Generic;

public class MagicMirrorLevelData : ConfigMonoBehaviour 
{	
	private List<MagicMirrorStageData> magicMirrorStageDatas = new List<MagicMirrorStageData>();
	
	protected override void Awake()
	{
		base.Awake();
	}
	
	/// <summary>
	/// Column 0 holds the level, and columns 1 to 6 hold the layout flags in field order. Columns 7
	/// to 10 hold the round time bonus, coin reward, time lost per wrong tap and XP per round. Row
	/// r serves round r+1.
	/// </summary>
	protected override void SetConfig(ConfigFile.CSVData data)
	{
		Debug.Log("SetupData " + configFileType.ToString());
		
		for (int r = 0; r < data.numRows; r++)
		{
			MagicMirrorStageData stageData = new MagicMirrorStageData();
			
			stageData.Level = r+1;
			data.GetIntValue(0, r, out stageData.Level);
			data.GetBoolValue(1, r, out stageData.ButtonOrder);
			data.GetBoolValue(2, r, out stageData.TargetOrder);
			data.GetBoolValue(3, r, out stageData.ButtonRotation);
			data.GetBoolValue(4, r, out stageData.ButtonFlip);
			data.GetBoolValue(5, r, out stageData.ButtonsDisappearingWithProgress);
			data.GetBoolValue(6, r, out stageData.RearrangeButtonsWithProgress);
			stageData.RoundCompleteTimeBonus = 5.0f;
			stageData.NumCoinsReward = 1;
			data.GetFloatValue(7, r, out stageData.RoundCompleteTimeBonus);
			data.GetIntValue(8, r, out stageData.NumCoinsReward);
			data.GetFloatValue(9, r, out stageData.TimeDeductedForWrongAnswer);
			data.GetIntValue(10, r, out stageData.RoundXP);
			
			magicMirrorStageDatas.Add(stageData);
		}
	}
	
	public MagicMirrorStageData GetStageData(int iStage)
	{
		// Out-of-range indices are clamped: with 10 rows, index 14 returns row 9 and -1 returns
		// row 0.
		iStage = Mathf.Clamp(iStage, 0, magicMirrorStageDatas.Count-1);
		return magicMirrorStageDatas[iStage];
	}

	/// <summary>
	/// Every difficulty plays the same stage table; this starts the game's intro.
	/// </summary>
	public void StartMiniGame(int difficulty)
	{
		GetComponent<MagicMirrorGame>().StartMinigame();
	}
}
