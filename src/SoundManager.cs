/*
 * Owns four SoundChannel objects, for music, VO, one-shot effects and looped effects, each made in
 * Awake as a child from the same prefab and given its own cross-fade duration. The Play and Stop
 * methods route to the matching channel. Messages about video ads and screen changes switch audio
 * off or on by deactivating or activating all four channel objects together.
 */
using UnityEngine;

public class SoundManager : Singleton<SoundManager>
{
    public static SoundManager Instance {
        // Casts the base class's shared instance, so it yields a SoundManager only if that
        // instance was set to one.
        get { return (SoundManager)mInstance; }
        set { mInstance = value; }
    }

    public GameObject soundChannelPrefab;
    SoundChannel musicSoundChannel;
    SoundChannel voSoundChannel;
    SoundChannel sfxSoundChannel;
    SoundChannel sfxLoopedSoundChannel;
    bool audioEnabled = true;
    public float musicCrossFade = 1.5f;
    public float voCrossFade = 0.1f;
    public float sfxCrossFade = 0.1f;
    public float sfxLoopedCrossFade = 0.1f;

    void Awake()
    {
        // The channels exist only after Awake, and the Play methods use them without null checks.
        musicSoundChannel = NGUITools.AddChild(gameObject, soundChannelPrefab).GetComponent<SoundChannel>();
        voSoundChannel = NGUITools.AddChild(gameObject, soundChannelPrefab).GetComponent<SoundChannel>();
        sfxSoundChannel = NGUITools.AddChild(gameObject, soundChannelPrefab).GetComponent<SoundChannel>();
        sfxLoopedSoundChannel = NGUITools.AddChild(gameObject, soundChannelPrefab).GetComponent<SoundChannel>();
        // The cross-fade fields are read once here; changing them later does not reach the
        // channels.
        musicSoundChannel.CrossFadeDuration = musicCrossFade;
        voSoundChannel.CrossFadeDuration = voCrossFade;
        sfxSoundChannel.CrossFadeDuration = sfxCrossFade;
        sfxLoopedSoundChannel.CrossFadeDuration = sfxLoopedCrossFade;

        // Both an ad ending and a screen change re-enable audio, while an ad starting disables it;
        // each listener names the method to call by its string.
        MessageManager.RegisterListener(new Listener(MessageID.EndVideoAd, gameObject, "EnableAudio"));
        MessageManager.RegisterListener(new Listener(MessageID.OnScreenChanged, gameObject, "EnableAudio"));
        MessageManager.RegisterListener(new Listener(MessageID.StartVideoAd, gameObject, "DisableAudio"));
    }

    void EnableAudio()
    {
        SetEnabledAudio(true);
    }
    void DisableAudio()
    {
        SetEnabledAudio(false);
    }

    void SetEnabledAudio(bool onOff)
    {
        // Repeated messages with the same state do nothing, so two EndVideoAd messages in a row do
        // not reactivate the channels twice.
        if (audioEnabled != onOff)
        {
            audioEnabled = onOff;
            NGUITools.SetActive(musicSoundChannel.gameObject, onOff);
            NGUITools.SetActive(voSoundChannel.gameObject, onOff);
            NGUITools.SetActive(sfxSoundChannel.gameObject, onOff);
            NGUITools.SetActive(sfxLoopedSoundChannel.gameObject, onOff);
        }
    }
    
    /// <summary>
    /// Music loops unless told otherwise, and a null clip fades the current track out.
    /// </summary>
    public void PlayMusic(AudioClip clip, bool looped = true)
    {
        musicSoundChannel.Play(clip, looped);
    }

    public void PlayVO(AudioClip clip)
    {
        voSoundChannel.Play(clip, false);
    }

    public void PlaySFX(AudioClip clip)
    {
        sfxSoundChannel.Play(clip, false);
    }

    public void PlaySFXLooped(AudioClip clip)
    {
        // Plays on sfxLoopedSoundChannel, so a looped effect is not replaced by the next PlaySFX
        // call.
        sfxLoopedSoundChannel.Play(clip, true);
    }


    /// <summary>
    /// Each channel is null-checked, so this can run even if Awake has not created them; music
    /// keeps playing.
    /// </summary>
    public void StopVOAndSFX(bool fade = true)
    {
        if (voSoundChannel != null)
        {
            voSoundChannel.Stop(fade);
        }

        if (sfxSoundChannel != null)
        {
            sfxSoundChannel.Stop(fade);
        }

        if (sfxLoopedSoundChannel != null)
        {
            sfxLoopedSoundChannel.Stop(fade);
        }

    }

    public void StopVO(bool fade = true)
    {
        voSoundChannel.Stop(fade);
    }

    /// <summary>
    /// Stops both the one-shot and the looped effect channels.
    /// </summary>
    public void StopSFX(bool fade = true)
    {
        sfxSoundChannel.Stop(fade);
        sfxLoopedSoundChannel.Stop(fade);
    }
}
