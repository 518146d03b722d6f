/*
 * Holds the grooming sound clips, assigned in the inspector, for other code to play.
 */
using UnityEngine;

public class GroomingAudio : MonoBehaviour {

	[Header("Grooming Audio")]
	public AudioClip UseSpongeEffect;
	public AudioClip UseBucketEffect;
	public AudioClip BackgroundMusic;

	public AudioClip WindEffect;
}
