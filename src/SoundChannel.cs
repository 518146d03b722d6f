/*
 * Cross-fades between two audio sources: a new clip fades in on the idle source while the current
 * one fades out, and Play then swaps which source counts as current. Each fade drives the
 * TweenVolume on the source's own GameObject, restarting it from the beginning. Stop either fades
 * out whichever sources are playing or cuts both at once.
 */
using UnityEngine;

public class SoundChannel : MonoBehaviour
{
    float crossFadeDuration = 0;

    public AudioSource audioSource1;
    public AudioSource audioSource2;
    public TweenVolume tweenVolume1;
    public TweenVolume tweenVolume2;

    public float CrossFadeDuration
    {
        // Setting one value on both tweens keeps fade-in and fade-out the same length.
        set { tweenVolume1.duration = tweenVolume2.duration = value; }
    }


    private AudioSource currentAudioSource;

	void Start() 
    {
        currentAudioSource = audioSource1;
	}

    public void Play(AudioClip clip, bool loop)
    {
        // A null clip fades out the current source without swapping, so the next clip still fades
        // in on the other source.
        if (clip == null)
        {
            FadeOut(currentAudioSource);
        }
        else if (currentAudioSource == audioSource1)
        {
            // Example: with audioSource1 current, the new clip starts on audioSource2 rising from
            // 0 to 1 while audioSource1 falls from its present volume to 0.
            FadeIn(audioSource2, clip, loop);
            FadeOut(audioSource1);
            currentAudioSource = audioSource2;
        }
        else
        {
            FadeIn(audioSource1, clip, loop);
            FadeOut(audioSource2);
            currentAudioSource = audioSource1;
        }
    }

    void FadeIn(AudioSource audioSource, AudioClip clip, bool loop)
    {
        TweenVolume tweenVolume = audioSource.gameObject.GetComponent<TweenVolume>();
        audioSource.enabled = true;
        audioSource.clip = clip;
        audioSource.loop = loop;
        audioSource.Play();

        tweenVolume.from = 0;
        tweenVolume.to = 1;
		tweenVolume.ResetToBeginning();
        tweenVolume.PlayForward();
    }

    void FadeOut(AudioSource audioSource)
    {
        TweenVolume itween = audioSource.gameObject.GetComponent<TweenVolume>();
        // Starting from the present volume, not 1, avoids a jump when a source is faded out part
        // way through a fade-in.
        itween.from = audioSource.volume;
        itween.to = 0;
		itween.ResetToBeginning();
        itween.PlayForward();
    }

    public void OnFadeOutFinished(AudioSource audioSource)
    {
        // Stops only at exactly 0, so a source faded back in before this runs keeps playing.
        if (audioSource.volume == 0f)
            audioSource.Stop();
    }

    public void Stop(bool fade)
    {
        if (fade)
        {
            // Only sources that are playing get a fade-out tween.
            if (audioSource1.isPlaying == true)
                FadeOut(audioSource1);

            if (audioSource2.isPlaying == true)
                FadeOut(audioSource2);
        }
        else
        {
            audioSource1.Stop();
            audioSource2.Stop();
        }
    }
}
