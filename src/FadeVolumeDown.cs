// Fade Volume Down, Use this script to slowly fade the main menu music when the user decides to take action (from main to accounts screen).
using UnityEngine;

/// <summary>
/// Fade volume down: This script is used to reduce the volume of the music slowly
/// </summary>
public class FadeVolumeDown : MonoBehaviour
{
    //audio source whose volume needs to be reduced
    AudioSource source;

    //Speed with which the music fades
    public float speed = 5f;
    /// <summary>
    /// Throws every frame until SetSource has been called.
    /// </summary>
    void Update ()
    {
        //every frame the volume of the audio is lerped towards 0 to make a slow fade out
        source.volume = Mathf.Lerp (source.volume, 0, Time.deltaTime * speed);
    }

    /// <summary>
    /// Fading starts on the next frame once a source is set; the volume is never restored here.
    /// </summary>
    public void SetSource(AudioSource source)
    {
        this.source = source;
    }
}
