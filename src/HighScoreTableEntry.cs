/*
 * Fills one leaderboard row's labels and texture from a LeaderBoardEntry, writing the rank as an
 * ordinal such as 1st or 12th.
 */
using UnityEngine;

public class HighScoreTableEntry : MonoBehaviour {
	
	public UILabel rank;
	public UITexture image;
	public UILabel playerName;
	public UILabel score;
 
	public void Set( LeaderBoardEntry entry, int rankPosition )
	{
		rank.text = NumericExtensions.Ordinal(rankPosition);
		image.mainTexture = entry._texture;
		playerName.text = entry._name;
		score.text = entry._score.ToString();
	}
}
