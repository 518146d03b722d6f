/*
 * While enabled, replays this object's TweenRotation every 2 seconds, the first time after 0.5
 * seconds.
 */
using UnityEngine;

public class SpinIconPeriodically : MonoBehaviour
{
	void OnEnable()
	{
		InvokeRepeating("Spin", 0.5f, 2f);
	}
	
	void OnDisable()
	{
		CancelInvoke("Spin");
	}
	
	void Spin()
	{	
		TweenRotation tweenRotaion = GetComponent<TweenRotation>();
		tweenRotaion.ResetToBeginning();
		tweenRotaion.PlayForward();	
	}
}
