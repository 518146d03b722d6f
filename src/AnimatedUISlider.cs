using UnityEngine;

/// <summary>
/// Moves a slider or progress bar smoothly toward currentValue (0 to 1).
/// </summary>
public class AnimatedUISlider : MonoBehaviour
{
	public UIProgressBar slider;
	public float currentValue;
	public float speed = 5f;

	void Update()
	{
		slider.value = Mathf.Lerp(slider.value, currentValue, Mathf.Clamp01(speed * Time.deltaTime));
	}
}
