using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic; // Include collections
using WelteTix;

public class NGUISparkle : MonoBehaviour
{
    public float rotationSpeed; // Speed at which the sparkle will spin
    
    public float maxScale; // Should be different for some stars
    public float minScale; // Should be different for some stars
    public float growTime; // Time the particle takes to grow
    public float duration; // Time the particle will stay alive
    public float shrinkTime; // Time the particle takes to shrink

    private bool playing;
    
    private UITexture texture;

    public bool Playing { get { return playing; } }

    void Awake()
    {
        playing = false;
        texture = GetComponent<UITexture>();
    }

    /// <summary>
    /// Playing stays true from start until the shrink ends; NGUISparkles uses it to find an idle
    /// sparkle. A newDuration above zero replaces the stored duration for later plays too.
    /// </summary>
    public IEnumerator Play(float newDuration = 0.0f)
    {
        if (playing) { DebugLog.Warning("Component already playing", DebugType.UI); }
        playing = true;
        if (newDuration > 0.0f) { duration = newDuration; }
        
        // Initial states
        texture.alpha = 1.0f;
        transform.localScale = Vector3.zero;
        transform.localEulerAngles = Vector3.zero;

        // Animate me
        float fGrowToScale = UnityEngine.Random.Range(minScale, maxScale);
        iTween.ScaleTo(this.gameObject, new Vector3(fGrowToScale,fGrowToScale,fGrowToScale), growTime);
        // Duration counts from the start of the grow. Grow 0.5, duration 2 and shrink 0.5 keep the
        // sparkle up for 2.5 s.
        yield return new WaitForSeconds(duration);
        iTween.ScaleTo(this.gameObject, Vector3.zero, shrinkTime);
        yield return new WaitForSeconds(shrinkTime);
        
        playing = false;
    }

    /// <summary>
    /// Marks the sparkle idle at once and hides it at scale zero.
    /// </summary>
    public void Reset()
    {
        playing = false;

        // Animations
        iTween.Stop(this.gameObject);

        // Initial states
        texture.alpha = 1.0f;
        transform.localScale = Vector3.zero;
        transform.localEulerAngles = Vector3.zero;
    }
}
