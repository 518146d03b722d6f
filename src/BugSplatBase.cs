/*
 * Plays a splat animation on a UISprite and fires a debris particle at the peak. It fades in and
 * overshoots, settles, holds, then fades out and shrinks.
 */
using WelteTix;
using UnityEngine;
using System.Collections;

[RequireComponent (typeof (UISprite))]
public class BugSplatBase : MonoBehaviour
{
    public ParticleSystem splatDebrisParticle;

    UISprite splatBase;

    public float startAlpha = 0.85f;
    public float endAlpha = 0.9f;
    public float startScale = 0.6f;
    public float endScale = 0.9f;
    public float fadeInTime = 0.1f;
    public float duration = 0.7f;
    public float fadeOutTime = 0.15f;

    void Awake()
    {
        splatBase = GetComponent<UISprite>();
    }

    void OnEnable()
    {
        // Starts invisible, so a spawned or reused splat shows nothing until Play runs.
        splatBase.alpha = 0.0f;
    }

    public IEnumerator Play()
    {
        splatBase.alpha = startAlpha;
        splatBase.transform.localScale = startScale * Vector3.one;
        // A random Z rotation keeps repeated splats from looking the same.
        splatBase.transform.localEulerAngles = new Vector3(0, 0, Random.Range(0f, 360f));
        TweenAlpha.Begin(gameObject, fadeInTime, 1f);
        TweenScale.Begin(gameObject, fadeInTime, 1.15f * Vector3.one);

        yield return new WaitForSeconds(fadeInTime);

        TweenScale.Begin(gameObject, fadeInTime, Vector3.one);

        splatDebrisParticle.Play();

        // With the defaults, the whole animation lasts about 0.1 + 0.7 + 0.15 = 0.95 seconds,
        // counting the final tweens.
        yield return new WaitForSeconds(duration);

        TweenAlpha.Begin(gameObject, fadeOutTime, 0f);
        TweenScale.Begin(gameObject, fadeOutTime, endScale * Vector3.one);
    }
}
