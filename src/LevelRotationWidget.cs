/*
 * Restarts the object's TweenRotation from the start on demand, and when the tween finishes,
 * activates, clears and replays a particle effect together with a sound.
 */
using UnityEngine;

public class LevelRotationWidget : MonoBehaviour {
    TweenRotation rotationTween;

    public ParticleSystem particleEffect;
    public AudioClip particleEffectAudio;

    void Awake() {
        // The tween is looked up once; if none is found Play will fail, and only an error is
        // logged here.
        rotationTween = gameObject.GetComponent<TweenRotation>();
        if (rotationTween == null) {
            Debug.LogError("No rotation tween component found");
        }
    }

    void OnEnable() {
        
    }

    public void Play() {
        rotationTween.ResetToBeginning();
        rotationTween.PlayForward();
    }

    void Update() {

    }

    public void OnTweenFinished() {
        NGUITools.SetActive(particleEffect.gameObject, true);
        // Clearing first removes particles left from an earlier play, so each finish starts a
        // fresh burst.
        particleEffect.Clear(true);
        particleEffect.Play();

        NGUITools.PlaySound(particleEffectAudio);
    }
}
