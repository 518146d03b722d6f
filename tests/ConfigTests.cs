using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ConfigTests : GameTest
{
	/// The cells of a shipped config CSV (header dropped), as the file holds them.
	static string[][] Csv(string file)
	{
		// Carriage returns are dropped so CRLF files split the same, and blank lines are skipped.
		// Cells split on every comma, so a quoted comma would shift the columns.
		return Resources.Load<TextAsset>("Config/" + file).text.Replace("\r", "").Split('\n').Skip(1)
			.Where(l => l.Trim().Length > 0).Select(l => l.Split(',')).ToArray();
	}

	/// <summary>
	/// Throws on a non-integer cell, which fails the test.
	/// </summary>
	static int Int(string file, int row, int col) { return int.Parse(Csv(file)[row][col]); }

	static T Config<T>() where T : Object { return Object.FindObjectOfType<T>(); }

	[Fact]
	public void ShippedCsvsFeedEveryConfigComponent()
	{
		Boot();
		Assert.Equal(Int("LevelXPTable", 0, 0), GameModule.Instance.LevelXPTable.GetXP(1));
		// One CSV row per level.
		Assert.Equal(Csv("LevelXPTable").Length, GameModule.Instance.LevelCap);
		Assert.Equal(Int("PlayerConfig", 0, 0), P.StartGold);
		Assert.Equal(Int("PlayerConfig", 0, 1), P.StartGems);
		Assert.Equal(Int("PlayerConfig", 0, 8), DailyRewardManager.Instance.Day1GoldReward);
		Assert.Equal(Int("PlayerConfig", 0, 19), TimedQuestManager.Instance.timedQuestUnlockLevel);
		Assert.Equal(Int("PlayerConfig", 0, 21), P.MinigameStickerRewardMaxDaily);
		Assert.Equal(Csv("StoryBookData")[0][1], Config<StoryBookData>().MapDataDict[Int("StoryBookData", 0, 0)].MinigameAsset);
		Assert.Equal(Csv("TutorialConfig")[1][1], Config<TutorialConfig>().tutorialConfigList[1].StringData);
		Assert.Equal(Csv("ScheduledTaskConfig")[0][0], Config<ScheduledTaskConfig>().tasks[0].taskName);
		Assert.Equal(Int("ScheduledTaskConfig", 0, 8), Config<ScheduledTaskConfig>().tasks[0].minLevel);
		Assert.Equal(Csv("TimedQuestActivityConfig").Length, Config<TimedQuestActivityConfig>().timedQuestActivities.Count);
		Assert.Equal(Int("DailyRewards", 0, 1), DailyRewardManager.Instance.dailyPrizes[0].prizes[0].num);
		// First throws if the file has no Donkey row.
		string[] donkey = Csv("CharacterDataConfig").First(r => r[0] == "Donkey");
		Assert.Equal(int.Parse(donkey[1]), CharacterDataManager.Instance.GetCharacterData(CharacterType.Donkey).TimeToRestoreFood);
	}

	[Fact]
	public void BadCellsAreReportedAndReadAsDefaultsNotThrown()
	{
		var errors = new List<string>();
		System.Action<string, string> log = (kind, text) => { if (kind == "Error") errors.Add(text); };
		// Unhooked in finally so later tests don't collect these errors.
		Engine.Logged += log;
		try
		{
			var data = new ConfigFile.CSVData("PlayerConfig", "StartGold,StartGems,Shrek,Ids,Who\nlots,20,maybe,1;x;3,Fiona;Nobody\n");
			int gold, gems;
			bool shrek;
			var ids = new List<int>();
			var who = new List<CharacterType>();
			data.GetIntValue(0, 0, out gold);
			data.GetIntValue(1, 0, out gems);
			data.GetBoolValue(2, 0, out shrek);
			data.GetIntListValue(3, 0, ref ids);
			data.GetEnumListValue(4, 0, ref who);
			// Column 9 does not exist; gold is overwritten with the default.
			data.GetIntValue(9, 0, out gold);
			Assert.Equal(20, gems);
			Assert.Equal(0, gold);
			Assert.Equal(new[] { 1, 3 }, ids);
			Assert.Equal(new[] { CharacterType.Fiona }, who);
			// Five errors: lots, maybe, x, Nobody and the missing column 9.
			Assert.Equal(5, errors.Count);
		}
		finally { Engine.Logged -= log; }
	}
}
