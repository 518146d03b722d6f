/*
 * Lets coroutines and delayed calls be started or stopped from a method reference: each overload
 * takes the delegate's method name and calls Unity's string-based version.
 */
using UnityEngine;
using System.Collections;
using System;

public class CoolMonoBehaviour : MonoBehaviour
{
	public void StartCoroutine(Func<IEnumerator> method)
	{
		StartCoroutine(method.Method.Name);
	}

	public void StopCoroutine(Func<IEnumerator> method)
	{
		StopCoroutine(method.Method.Name);
	}
	
	public void Invoke(Action method, float time)
	{
		Invoke(method.Method.Name, time);
	}
}
