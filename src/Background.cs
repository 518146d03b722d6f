/*
 * Pushes this background's parallax limits into the static ParralaxCameraEffect on Start, so the
 * most recently started background sets the limits.
 */
using UnityEngine;
using WelteTix;

public class Background : MonoBehaviour
{
    public AudioClip ambientTrack;

    public float maxHorizontalParralax = 12f;
    public float maxVerticalParralax = 12f;

    void Start()
    {
        ParralaxCameraEffect.SetMaxHorizontal(maxHorizontalParralax);
        ParralaxCameraEffect.SetMaxVertical(maxVerticalParralax);
    }
}
