using UnityEngine;

public class FireLightFlicker : MonoBehaviour {

    float random;

    public float minIntensity = 2;
    public float maxIntensity = 6;

	// Use this for initialization
	void Start () {
        // A random offset gives each light its own noise track, so lights never flicker in step.
        random = Random.Range(0.0f, 65535.0f);
	}
	
	// Update is called once per frame
	void Update () {
        // Perlin noise stays near 0..1. Time*2 sets the flicker speed.
        float noise = Mathf.PerlinNoise(random, Time.time * 2);
        light.intensity = Mathf.Lerp(minIntensity, maxIntensity, noise);
    }
}
