/*
 * Serializable bundle of one track type's bass, mid and treble clips and timing settings.
 */
using UnityEngine;

[System.Serializable]
public class GuitarTrackSet  {

	public GuitarTrackType trackType;
	public AudioClip bass;
	public AudioClip mid;
	public AudioClip treble;

	public int NumBars = 4;
	public int gameTimeMultiplier = 7;
}
