/*
 * Hides its object unless on a debug device or debug build.
 */
using UnityEngine;

public class DebugDeviceEnabled : MonoBehaviour
{
	void Awake()
	{
		if (SystemModule.Instance.IsDebugDevice == false && Debug.isDebugBuild == false)
		{
			NGUITools.SetActive(gameObject, false);
		}
	}
}
