/*
 * Switches the scene's weather particles so that at most one effect emits. SetWeather first turns
 * emission off on all four effects, then re-enables and plays the one matching the requested type,
 * and Start applies Clear so every effect begins off.
 */
using UnityEngine;
using WelteTix;

public class WeatherController : MonoBehaviour
{

    public GameObject GodRay;
    public GameObject SnowEffect;
    public GameObject RainEffect;
    public GameObject WindEffect;
    public GameObject FrostEffect;

    /// <summary>
    /// Each effect's ParticleSystem is found with GetComponentInChildren, so each effect object
    /// needs one on itself or a child. GodRay is not touched here.
    /// </summary>
    public void SetWeather(WeatherType weather)
    {

        DebugLog.Info("Set weather " + weather, DebugType.Game);
        SnowEffect.GetComponentInChildren<ParticleSystem>().enableEmission = false;
        RainEffect.GetComponentInChildren<ParticleSystem>().enableEmission = false;
        WindEffect.GetComponentInChildren<ParticleSystem>().enableEmission = false;
        FrostEffect.GetComponentInChildren<ParticleSystem>().enableEmission = false;


        switch (weather)
        {
            case WeatherType.Snow:
                SnowEffect.GetComponentInChildren<ParticleSystem>().enableEmission = true;
                SnowEffect.GetComponentInChildren<ParticleSystem>().Play();
                break;
            case WeatherType.Wind:
                WindEffect.GetComponentInChildren<ParticleSystem>().enableEmission = true;
                WindEffect.GetComponentInChildren<ParticleSystem>().Play();
                break;
            case WeatherType.Frost:
                FrostEffect.GetComponentInChildren<ParticleSystem>().enableEmission = true;
                FrostEffect.GetComponentInChildren<ParticleSystem>().Play();
                break;
            case WeatherType.Rain:
                RainEffect.GetComponentInChildren<ParticleSystem>().enableEmission = true;
                RainEffect.GetComponentInChildren<ParticleSystem>().Play();
                break;
            // Clear relies on the reset above and turns nothing back on.
            case WeatherType.Clear:
            break;

        }
    }
    void Start()
    {
        SetWeather(WeatherType.Clear);
    }

    void Update()
    {

    }
}
