/*
 * Drives a score slider and places three star markers and a target marker along it. Setup fixes
 * the display range and marker positions. After that only CurrentScore changes, and Update copies
 * it into the slider every frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScoreBar : MonoBehaviour
{
    public GameObject starPrefab;
	public GameObject starNode;
	private int currentScore = 0;
    private int maxDisplayScore;
	public UISlider slider = null;
	private ScoreBarStar star1;
	private ScoreBarStar star2;
    private ScoreBarStar star3;
	public UISprite target = null;
  
    public void Setup(List<int> starScores, int targetScore)
	{
		// The target marker is hidden unless the target is positive.
		NGUITools.SetActive(target.gameObject, targetScore > 0);
		// starScores needs at least three entries; the range ends 5% above the larger of the third
		// star and the target.
		maxDisplayScore = Mathf.Max(starScores[2], targetScore);
        maxDisplayScore = (int)(1.05f * maxDisplayScore);
        int width = slider.foregroundWidget.width;
        int relativeZeropos = (int)(width * -0.5f);

		// Example: stars 6000, 12000 and 16000 with target 6000 give a range of 16800; with width
		// 400, star 1 sits at -200 + 142 = -58.
		SetXPos(Star1.gameObject, relativeZeropos + (int)(width * GetPercentageOfMax(starScores[0])));
		Star1.enableAtScore = starScores[0];

		SetXPos(Star2.gameObject, relativeZeropos + (int)(width * GetPercentageOfMax(starScores[1])));
		Star2.enableAtScore = starScores[1];

        SetXPos(Star3.gameObject, relativeZeropos + (int)(width * GetPercentageOfMax(starScores[2])));
		Star3.enableAtScore = starScores[2];

		SetXPos(target.gameObject, relativeZeropos + (int)(width * GetPercentageOfMax(targetScore)));
	}

	private void SetXPos(GameObject go, int x)
	{
		Vector3 localPos = go.transform.localPosition;
		localPos.x = x;
		go.transform.localPosition = localPos;
	}
    
	private float CurrentScoreSliderValue
	{
		get
		{
			return GetPercentageOfMax(currentScore);
		}
	}

	private float GetPercentageOfMax(int value)
	{
		// Scores above the range pin the bar at full.
		return Mathf.Clamp01(value / (float)maxDisplayScore);
	}

	void Update()
	{
		slider.value = CurrentScoreSliderValue;
	}

	public int CurrentScore
	{
		get
		{
			return currentScore;
		}
		set
		{
			currentScore = value;
		}
	}

	public ScoreBarStar Star1
	{
		get
		{
			if (star1 == null)
			{
				// Each star is instantiated under starNode the first time it is read.
				star1 = NGUITools.AddChild(starNode, starPrefab).GetComponent<ScoreBarStar>();
			}
			return star1;
		}
	}

	public ScoreBarStar Star2
	{
		get
		{
			if (star2 == null)
			{
				star2 = NGUITools.AddChild(starNode, starPrefab).GetComponent<ScoreBarStar>();
			}
			return star2;
		}
	}

    public ScoreBarStar Star3
	{
		get
		{
			if (star3 == null)
			{
				star3 = NGUITools.AddChild(starNode, starPrefab).GetComponent<ScoreBarStar>();
			}
			return star3;
		}
	}
}
