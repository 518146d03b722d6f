/*
 * Switches a star marker between its "Enabled" and "Disabled" child images by comparing its
 * threshold with the parent ScoreBar's score every frame.
 */
using UnityEngine;

public class ScoreBarStar : MonoBehaviour
{	
	private ScoreBar scoreBar;
	public int enableAtScore = 0;
	private GameObject enabledImage;
	private GameObject disabledImage;

	void Start()
	{
		scoreBar = NGUITools.FindInParents<ScoreBar>(gameObject);
		enabledImage = gameObject.transform.Find("Enabled").gameObject;
		disabledImage = gameObject.transform.Find("Disabled").gameObject;
	}

	void Update()
	{
		if (scoreBar != null)
		{
			// Lights only once the score exceeds the threshold; an equal score still shows the
			// disabled image.
			NGUITools.SetActive(enabledImage, enableAtScore < scoreBar.CurrentScore);
			NGUITools.SetActive(disabledImage, enableAtScore >= scoreBar.CurrentScore);
		}
	}
}
