/*
 * Plays a tap hint each time the object is enabled: the widget fades in, a hand tap with a flash
 * runs twice, then the widget fades out and turns itself off. It turns itself off at the end, so
 * enabling it again replays the whole sequence from a fresh count of 2.
 */
using UnityEngine;
using System.Collections;

public class TapHintWidget : MonoBehaviour 
{
    public TweenPosition handPosTween;
    public TweenAlpha flashAlphaTween;
    public TweenScale flashScaleTween;
    public TweenAlpha widgetAlphaTween;

    int playCount; 

	// Use this for initialization
	void Start () 
    {
	
	}

    void OnEnable()
    {
        playCount = 2;
        StartCoroutine(PlayAnim());
    }

    /// <summary>
    /// Timing per pass is 0.2 s hand move, 0.2 s flash scale, then 0.4 s before the next pass or
    /// 0.3 s after the last; with two passes and the 0.4 s fade the total is about 1.9 seconds.
    /// </summary>
    IEnumerator PlayAnim()
    {
        widgetAlphaTween.PlayForward();

        while (playCount > 0)
        {
            playCount--;
            
            handPosTween.PlayForward();

            // All three tweens are rewound before the hand plays again, so each pass starts from
            // the same pose.
            handPosTween.ResetToBeginning();
            flashAlphaTween.ResetToBeginning();
            flashScaleTween.ResetToBeginning();

            handPosTween.PlayForward();
            yield return new WaitForSeconds(0.2f);

            flashScaleTween.ResetToBeginning();
            flashScaleTween.ResetToBeginning();
            flashScaleTween.PlayForward();

            yield return new WaitForSeconds(0.2f);

            flashAlphaTween.PlayForward();

            if (playCount > 0)
            {
                // Between passes the hand is sent back and rewound so the next tap starts from its
                // start position.
                handPosTween.PlayReverse();
                handPosTween.ResetToBeginning();

                yield return new WaitForSeconds(0.4f);
            }
            else
            {
                yield return new WaitForSeconds(0.3f);
            }
        }

        widgetAlphaTween.PlayReverse();

        yield return new WaitForSeconds(0.4f);

        NGUITools.SetActive(gameObject, false);
    }


	// Update is called once per frame
	void Update () 
    {

	}
}
