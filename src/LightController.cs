/*
 * Blends the attached Light and the scene's ambient colour between a day preset and a night preset
 * over a set time, using a coroutine. It also runs in the editor because of ExecuteInEditMode.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public class LightController : MonoBehaviour {
    [System.Serializable]
    public class LightProperties {
        public Color32 col;
        public Vector3 direction;
        public float intensity;
        public Color ambient;

        public void SetFrom(Light light) {
            col = light.color;
            direction = light.transform.localEulerAngles;
            intensity = light.intensity;
        }

        public void Get(Light light) {
            light.color = col;
            light.transform.localEulerAngles = direction;
            light.intensity = intensity;
        }

        public static void Lerp(ref LightProperties result, LightProperties from, LightProperties to, float pos) {
            result.col = Color.Lerp(from.col, to.col, pos);
            // Slerp of the two rotations takes the shortest path, so blending 350° to 10° passes
            // through 0° instead of sweeping back through 180°.
            result.direction = Quaternion.Slerp(Quaternion.Euler(from.direction), Quaternion.Euler(to.direction), pos).eulerAngles;
            result.intensity = Mathf.Lerp(from.intensity, to.intensity, pos);
            result.ambient = Color.Lerp(from.ambient, to.ambient, pos);
            
        }
    }

    public LightProperties dayLightProp = new LightProperties();
    public LightProperties nightLightProp = new LightProperties();
    private LightProperties currentLightProp = new LightProperties();

    private Light activeLight;
    private bool sceneChanged = false;
    private Coroutine lerpRoutine;

    [Range(0, 1)]
    public float debugPosition;

    /// <summary>
    /// Fetches the Light component lazily and caches it, so it also works in edit mode before Awake
    /// has set anything.
    /// </summary>
    private Light ActiveLight {
        get {
            if (activeLight == null) {
                activeLight = GetComponent<Light>();
            }
            return activeLight;
        }
    }
    
    void Awake() {
        
    }

    public void TurnOffLights(float duration = 5f) {
        // Any blend in progress is stopped first, so two coroutines never write to the light at
        // once.
        if (lerpRoutine != null) StopCoroutine(lerpRoutine);
        lerpRoutine = StartCoroutine(LerpLight(dayLightProp, nightLightProp, duration));
    }

    public void TurnOnLights(float duration = 2f) {
        if (lerpRoutine != null) StopCoroutine(lerpRoutine);
        lerpRoutine = StartCoroutine(LerpLight(nightLightProp, dayLightProp, duration));
    }

    private void UpdateActiveLight(LightProperties properties) {
        properties.Get(ActiveLight);
        RenderSettings.ambientLight = properties.ambient;
    }

    private IEnumerator LerpLight(LightProperties from, LightProperties to, float duration) {
        // A zero or negative duration snaps straight to the target and avoids dividing by zero in
        // the rate.
        if (duration <= 0) {
            UpdateActiveLight(to);
            yield break;
        }

        sceneChanged = false;

        float t = 0;
        // For example, a 2s duration gives a rate of 0.5 per second, so at 60fps t grows by about
        // 0.0083 each frame.
        float rate = 1 / duration;

        while (t < 1) {
            // After a scene load, t jumps to 1, so the blend finishes on this frame at the end
            // values.
            if (sceneChanged) {
                t = 1;
                sceneChanged = false;
            }

            // t can pass 1 on the last frame; the Lerp and Slerp calls clamp their factor, so the
            // end values are not overshot.
            t += Time.deltaTime * rate;
            LightProperties.Lerp(ref currentLightProp, from, to, t);
            UpdateActiveLight(currentLightProp);

            yield return null;
        }
    }

    void OnEnable() {
    }

    /// <summary>
    /// Sets a flag that the running blend reads on its next step.
    /// </summary>
    void OnLevelWasLoaded() {
        sceneChanged = true;
    }
}
