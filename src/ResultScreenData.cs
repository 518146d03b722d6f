/*
 * Static holder that passes one game round's rewards and score to the result screen. The static
 * constructor calls Reset, so the fields start from the same defaults a later Reset gives.
 * highScore and characterGameType are not touched by Reset and keep their last values.
 */
using UnityEngine;

public static class ResultScreenData
{
	public static string name;
	public static int xp;
	public static int gold;
	public static int maxGold;
	public static int gems;
	public static int maxGems;
	public static int score;
	public static int highScore;
	public static bool newHighScore;
	public static float completion;
	public static AudioClip VO;
	public static CharacterMiniGameScreen.CharacterGameType characterGameType;
	public static BaseItem miniGameItem;

	public static int XPTimedQuestMultiplier = 0;
	public static int goldTimedQuestMultiplier = 0;

	
	static ResultScreenData()
	{
		Reset();
	}

	/// <summary>
	/// True only for a positive amount, so zero or negative gold counts as none.
	/// </summary>
	public static bool HasGold
	{
		get{ return gold > 0; }
	}
	
	public static bool HasGems
	{
		get{ return gems > 0; }
	}
	
	public static void Reset()
	{
		name = "none";
		xp = 0;
		gold = 0;
		gems = 0;
		completion = 0f;
		maxGold = 0;
		maxGems = 0;
		VO = null;
		newHighScore = false;
		score = 0;
		miniGameItem = null;

		XPTimedQuestMultiplier = 0;
		goldTimedQuestMultiplier = 0;
	}
}
