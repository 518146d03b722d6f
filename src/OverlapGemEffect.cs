/*
 * Shows the overlap effect by activating this object and starting both particle path loops, or
 * stops both paths and then deactivates the object.
 */
using UnityEngine;

public class OverlapGemEffect : MonoBehaviour 
{
	public ParticlePath pathVeritcal;
	public ParticlePath pathHorizontal;
	
	public void Play( bool onOff )
	{
		if( onOff )
		{
			NGUITools.SetActive(gameObject, true);
			StartCoroutine( pathVeritcal.Play() );
			StartCoroutine( pathHorizontal.Play() );
		}
		else
		{
			pathVeritcal.Stop();
			pathHorizontal.Stop();
			// The paths are stopped first so that each spawned effect is recycled before the
			// object goes inactive.
			NGUITools.SetActive(gameObject, false);
		}
	}	
}
