/*
 * Plays VO and SFX clips chosen by name from two inspector arrays and sends them to SoundManager's
 * VO and SFX channels. Start hashes every clip name into two dictionaries. PlayAudio and
 * PlayAudioRandom split an input string into names, hash them the same way and look them up,
 * checking VO before SFX. Both entry points first call GetShouldPlayAudio, which compares the
 * Animator's current and next clip names on layer 0 with the pair seen last, so repeated calls
 * during one blend are dropped. Validate and ValidateMaxLength search the arrays directly by name
 * and do not use the dictionaries.
 */
using UnityEngine;
using System.Collections.Generic;
using WelteTix;

public class PlayAnimationAudio : MonoBehaviour {

    /// <summary>
    /// Clips routed to the VO channel; a name present in both arrays always plays as VO because
    /// LookUp checks this table first.
    /// </summary>
    public AudioClip[] clipsVO;
    public AudioClip[] clipsSFX;

    /// <summary>
    /// Keyed by clip.name.GetHashCode() and filled in BuildLookupTable; queries hash the parsed
    /// names the same way, so a lookup matches only an exact, case-sensitive name.
    /// </summary>
    private Dictionary<int, AudioClip> audioLookupVO = new Dictionary<int, AudioClip>();
    private Dictionary<int, AudioClip> audioLookupSFX = new Dictionary<int, AudioClip>();
    /// <summary>
    /// Delimiters for the name list; with RemoveEmptyEntries, "Hit1, Grunt!" yields ["Hit1",
    /// "Grunt"], and runs of separators produce no empty names.
    /// </summary>
    private static string[] separators = { ",", ".", "!", "?", ";", ":", " " };

    /// <summary>
    /// Result of LookUp; NotSet means the name hash is in neither table.
    /// </summary>
    private enum AudioType
    {
        NotSet,
        VO,
        SFX
    }
    /// <summary>
    /// Current and next layer-0 clip names from the last GetShouldPlayAudio call that allowed
    /// playback; both start empty.
    /// </summary>
    private string lastCurrentAnim = string.Empty;
    private string lastNextAnim = string.Empty;

    private void Start()
    {
        // The tables are filled only here, so PlayAudio or PlayAudioRandom calls made before Start
        // find no clips.
        BuildLookupTable();
    }
    #region Helpers
    /// <summary>
    /// Rebuilds both tables from the arrays, clearing them first so a repeated call replaces
    /// entries instead of adding to them. Null entries are skipped with a warning. When a name hash
    /// is already present, the earlier clip stays and the later one is reported as an error.
    /// </summary>
    private void BuildLookupTable()
    {
        audioLookupVO.Clear();

        foreach (var clip in clipsVO)
        {
            if (clip == null)
            {
                Debug.LogWarning("VO Audio Clip  is null");
                continue;
            }

            var hash = clip.name.GetHashCode();
            if (!audioLookupVO.ContainsKey(hash))
            {
                audioLookupVO.Add(hash, clip);
            }
            else
            {
                Debug.LogError("VO Audio Clip " + clip.name + " already added");
            }
        }

        audioLookupSFX.Clear();

        foreach (var clip in clipsSFX)
        {
            if (clip == null)
            {
                Debug.LogWarning("SFX Audio Clip  is null");
                continue;
            }
            var hash = clip.name.GetHashCode();
            if (!audioLookupSFX.ContainsKey(hash))
            {
                audioLookupSFX.Add(hash, clip);
            }
            else
            {
                Debug.LogError("SFX Audio Clip " + clip.name + " already added");
            }
        }
    }

    private string[] GetClipNames(string audioClipNames)
    {
        var clipNames = audioClipNames.Split(separators, System.StringSplitOptions.RemoveEmptyEntries);
        return clipNames;
    }

    /// <summary>
    /// Hashes come back in input order; a name repeated in the string appears twice and is played
    /// twice.
    /// </summary>
    private List<int> GetClipNamesHash(string audioClipNames)
    {
        List<int> hashes = new List<int>();
        var names = audioClipNames.Split(separators, System.StringSplitOptions.RemoveEmptyEntries);
        foreach (var n in names) { hashes.Add(n.GetHashCode()); }
        return hashes;
    }

    private void PlayAudioHash(int clipHash)
    {
        PlayAudioHash(new List<int> { clipHash });
    }
    #endregion

    /// <summary>
    /// Plays every named clip that is found. Names that match nothing are skipped, with a warning
    /// when audio debugging is on.
    /// </summary>
    public void PlayAudio(string audioClipNames)
    {
        if(!GetShouldPlayAudio())
        {
            DebugLog.Warning("Animation already set audio, skipping", DebugType.Audio);
            return;
        }
        var clipHashes = GetClipNamesHash(audioClipNames);
        PlayAudioHash(clipHashes);
    }

    /// <summary>
    /// Plays each hash through PlaySingle and records which channels received a clip. Afterwards, a
    /// channel that got nothing is stopped, so a list with only SFX names ends any VO still
    /// playing, and an empty list stops both. The log string is built only when audio debugging is
    /// enabled.
    /// </summary>
    private void PlayAudioHash(List<int> clipHashes)
    {
        string Log = string.Empty;
        bool debug = DebugLog.GetEnabled(DebugType.Audio);
        if(debug) Log += string.Format("[PlayAudio][CurentAnimation: {0}, Time {1:0.000}]", GetCurrentAnimationState(), Time.time);

        bool playedVO = false;
        bool playedSFX = false;
        foreach (int hash in clipHashes)
        {
            AudioType t = PlaySingle(hash, ref Log, debug);
            if (t == AudioType.VO)
            {
                playedVO = true;
            }
            else if (t == AudioType.SFX)
            {
                playedSFX = true;
            }
        }

        if (!playedVO)
        {
            if (debug) Log += "[No VO, Stopping VO channel]";
            SoundManager.Instance.StopVO(true);
        }
        if(!playedSFX)
        {
            if (debug) Log += "[No SFX, Stopping SFX channel]";
            SoundManager.Instance.StopSFX(true);
        }
        if(debug)
        {
            DebugLog.Info(Log, DebugType.Audio);
        }
    }

    /// <summary>
    /// Returns true, storing the new pair, when no transition is in progress (the next clip is
    /// empty) or when the current/next pair differs from the stored one. Example: during a blend
    /// from A to B, the first call sees (A,B), stores it and plays; a later call while the pair is
    /// still (A,B) returns false.
    /// </summary>
    private bool GetShouldPlayAudio()
    {
        //if the animation clips have changed we should play the audio to avoid the 
        //sound multiple times due to blending error.
        string c = GetAnimationClipName(false);
        string n = GetAnimationClipName(true);
        if(string.IsNullOrEmpty(n))
        {
            lastCurrentAnim = c;
            lastNextAnim = n;
            return true;
        }
        if (lastCurrentAnim != c || lastNextAnim != n)
        {
            lastCurrentAnim = c;
            lastNextAnim = n;
            return true;
        }
        Debug.Log("GetHaveAnimationClipsChanged: " + c + ":" +  n);
        return false;
    }

    /// <summary>
    /// Returns the name of the first clip in the layer-0 current or next clip state array, or an
    /// empty string when that array is null or empty.
    /// </summary>
    private string GetAnimationClipName(bool next)
    {
        AnimationInfo[] ai = next ? Animator.GetNextAnimationClipState(0) : Animator.GetCurrentAnimationClipState(0);
        if (ai != null && ai.Length > 0)
        {
            return ai[0].clip.name;
        }
        return string.Empty;
    }

    private Animator animator;
    /// <summary>
    /// Fetches the Animator component on first access and caches it in the field.
    /// </summary>
    private Animator Animator
    {
        get
        {
            if (animator == null)
            {
                animator = GetComponent<Animator>();
            }
            return animator;
        }
    }

    /// <summary>
    /// Builds debug text listing every current and next layer-0 clip with its blend weight.
    /// </summary>
    private string GetCurrentAnimationState()
    {
        AnimationInfo[] info = Animator.GetCurrentAnimationClipState(0);
        string toLog = string.Empty;

        foreach(var i in info)
        {
            toLog += "[CurrentAnim: " + i.clip.name + ":" + i.weight + "]";
        }
        // Reads the field directly; the Animator property call above has already filled it.
        var n = animator.GetNextAnimationClipState(0);
        if (n != null && n.Length > 0)
        {
            foreach (var i in n)
            {
                toLog += "[NextAnim: " + i.clip.name + ":" + i.weight + "]";
            }
        }
        return toLog;
    }

    /// <summary>
    /// Linear search by exact name that skips null entries; it does not use the hash tables, so it
    /// works before Start.
    /// </summary>
    AudioClip FindMatching(AudioClip[] clips, string searchName)
    {
        foreach(var clip in clips)
        {
            if(clip != null && clip.name == searchName)
            {
                return clip;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the names from the string that are found in neither array, in input order; an empty
    /// result means every name resolves.
    /// </summary>
    public string[] Validate(string audioClipNames)
    {
        List<string> notPresent = new List<string>();
        string[] clipNames = GetClipNames(audioClipNames);
        foreach (var name in clipNames)
        {
            AudioClip clip = FindMatching(clipsVO, name);
            if (clip == null)
            {
                clip = FindMatching(clipsSFX, name);
            }
            if (clip == null)
            {
                notPresent.Add(name);
            }
        }
        return notPresent.ToArray();
    }

    /// <summary>
    /// Concatenates "name: seconds;" for each found clip longer than maxLength; for example,
    /// maxLength 2 and a 2.5 s clip named Hit gives "Hit: 2.50s;". Names that are not found are
    /// ignored here; Validate reports them.
    /// </summary>
    public string ValidateMaxLength(string audioClipNames, float maxLength)
    {
        string msg = string.Empty;
        string[] clipNames = GetClipNames(audioClipNames);
        foreach (var name in clipNames)
        {
            AudioClip clip = FindMatching(clipsVO, name);
            if (clip == null)
            {
                clip = FindMatching(clipsSFX, name);
            }
            if (clip != null)
            {
                if (clip.length > maxLength)
                {
                    msg += string.Format("{0}: {1:0.00}s;", name, clip.length);
                }
            }
        }
        return msg;
    }

    /// <summary>
    /// Looks up one hash, sends the clip to the matching SoundManager channel and returns its type,
    /// so the caller knows which channels played.
    /// </summary>
    AudioType PlaySingle(int clipHash, ref string Log, bool debug)
    {
        AudioClip clip = null;

        AudioType argType = LookUp(clipHash, out clip);
        switch(argType)
        {
            case AudioType.VO:
                if (debug) Log += "[PlayVO: " + clip.name + "]";
                SoundManager.Instance.PlayVO(clip); break;
            case AudioType.SFX:
                if (debug) Log += "[PlaySFX: " + clip.name + "]";
                SoundManager.Instance.PlaySFX(clip);
                break;
            case AudioType.NotSet:
                if (debug) DebugLog.Warning("Audio not found", DebugType.Audio);
                break;
            default:
                if (debug) DebugLog.Warning("Unhandled audio type", DebugType.Audio);
                break;
        }
        return argType;
    }

    /// <summary>
    /// Checks the VO table before the SFX table. TryGetValue leaves clip null on a miss, which is
    /// what the null checks test.
    /// </summary>
    AudioType LookUp(int clipNameHash, out AudioClip clip)
    {
        audioLookupVO.TryGetValue(clipNameHash, out clip);
        if (clip != null)
        {
            return AudioType.VO;
        }

        audioLookupSFX.TryGetValue(clipNameHash, out clip);
        if (clip != null)
        {
            return AudioType.SFX;
        }

        return AudioType.NotSet;
    }

    /// <summary>
    /// Picks one random SFX and one random VO from the listed names, played together through one
    /// PlayAudioHash call.
    /// </summary>
    public void PlayAudioRandom(string audioClipNames)
    {
        if(!GetShouldPlayAudio())
        {
            DebugLog.Warning("Animation already set audio, skipping", DebugType.Audio);
            return;
        }
        var clipHashes = GetClipNamesHash(audioClipNames);
        var clipHashesVO = new List<int>();
        var clipHashesSFX = new List<int>();
        AudioType audioType;
        AudioClip clip = null;
        // Sorts the hashes into VO and SFX buckets without playing anything; unknown names are
        // only logged.
        foreach (int argHash in clipHashes)
        {
            audioType = LookUp(argHash, out clip);
            switch(audioType)
            {
                case AudioType.SFX:
                    clipHashesSFX.Add(argHash);
                    break;
                case AudioType.VO:
                    clipHashesVO.Add(argHash);
                    break;
                case AudioType.NotSet:
                    DebugLog.Info("The AudioClip: " + audioClipNames + "=>[" + argHash + "] Does not exist in the VO or SFX list of this character", DebugType.General);
                    break;
            }
        }

        // Random.Range with int arguments excludes the upper bound, so each index is valid; with
        // three SFX it picks 0, 1 or 2.
        var picked = new List<int>();
        if (clipHashesSFX.Count > 0)
            picked.Add(clipHashesSFX[Random.Range(0, clipHashesSFX.Count)]);

        if (clipHashesVO.Count > 0)
            picked.Add(clipHashesVO[Random.Range(0, clipHashesVO.Count)]);

        // Skipped when nothing was found, so unlike PlayAudio, an all-unknown list leaves both
        // channels running. When only one type was picked, PlayAudioHash stops the other channel.
        if (picked.Count > 0)
            PlayAudioHash(picked);

        if (clipHashesVO.Count == 0 && clipHashesSFX.Count == 0)
            DebugLog.Info("None of the AudioClips set for this Event exists in the VO and SFX lists", DebugType.Audio);
    }
}
