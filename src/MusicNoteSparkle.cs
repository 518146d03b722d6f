/*
 * After fullSparkleDelay seconds, raises the attached particle system's emission rate to
 * fullParticles and sets isFullSparkle.
 */
using UnityEngine;
using System.Collections;

public class MusicNoteSparkle : MonoBehaviour {

	public float fullSparkleDelay;
	public int fullParticles;
	public bool isFullSparkle;

	// Use this for initialization
	IEnumerator Start () {
		yield return new WaitForSeconds(fullSparkleDelay);
		GetComponent<ParticleSystem>().emissionRate = fullParticles;
		isFullSparkle = true;
	}
	
}
