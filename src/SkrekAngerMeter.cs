/*
 * Shows an anger meter while the current character, if it is a Shrek, is being poked. OnEnable
 * binds the slider to its Anger property, and Update plays the meter tween forward once when
 * poking starts and in reverse once when it stops, using tweenedOn to detect each change.
 */
using UnityEngine;

public class SkrekAngerMeter : MonoBehaviour {

    public TweenPosition meterTween;
    public UISlider slider;

    Shrek shrek;
    bool tweenedOn = false;

    void OnEnable()
    {
        shrek = GameModule.Instance.CurrentCharacter as Shrek;
        if (shrek != null)
        {
            PropertyBinding pBinding = slider.GetComponent<PropertyBinding>();
            pBinding.source = new PropertyReference(shrek, "Anger");
        }
    }
    void Start()
    {

    }

	void Update () 
    {
        if (shrek != null)
        {
            if (shrek.IsBeingPoked)
            {
                if (!tweenedOn)
                {
                    tweenedOn = true;
                    NGUITools.SetActive(slider.gameObject, true);
                    meterTween.PlayForward();
                }
            }
            else
            {
                if(tweenedOn)
                {
                    tweenedOn = false;
                    meterTween.PlayReverse();
                }
                
            }
        }
	}
}
