/*
 * Gives this object's renderer its own copy of its shared material with the chosen render queue,
 * so other objects using that material keep their draw order; the copy is destroyed along with
 * this component.
 */
using UnityEngine;

public class SetRenderQueue : MonoBehaviour
{
    public Material mMat;
    public int renderQueue = 4000;

	// Use this for initialization
	void Start ()
    {
        // If the component's own renderer is null, it falls back to the particle system's renderer
        // and then to the GameObject's.
        Renderer rr = renderer;
        if (rr == null)
        {
            ParticleSystem parSys = GetComponent<ParticleSystem>();
            if (parSys != null)
            {
                rr = parSys.renderer;
            }
            else
            {
                rr = gameObject.renderer;
            }
        }

        if( rr != null && rr.sharedMaterial != null)
        {
            mMat = new Material(rr.sharedMaterial);
            mMat.renderQueue = renderQueue;
            rr.material = mMat;
        }
	}

    void OnDestroy()
    {
        if (mMat != null)
        {
            GameObject.Destroy(mMat);
        }
    }

}
