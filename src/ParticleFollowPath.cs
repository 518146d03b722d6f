/*
 * Moves a particle system, or this object if no effect is set, around a closed loop of nodes
 * scaled by size. The loop takes loopDuration seconds and runs in an endless coroutine that only
 * ends when it is stopped or the object is disabled.
 */
using UnityEngine;
using System.Collections;

public class ParticleFollowPath : MonoBehaviour 
{
	public ParticleSystem effect;

	private Transform particleTransform;
	
	public bool playOnEnable;
	public float size = 100f;
	public float loopDuration = 2f;
	
	public Vector3[] nodes = new Vector3[]
	{
		new Vector3(0f,-0.5f,0f),
		new Vector3(0.1f,0f,0f),
		new Vector3(0f,0.5f,0f),
		new Vector3(-0.1f,0f,0f),
		new Vector3(0f,-0.5f,0f)
	};
	
	void OnEnable()
	{
		if( playOnEnable )
		{
			StartCoroutine( Play() );
		}
	}
	
	void Setup()
	{
		if( effect != null )
		{
			particleTransform = effect.transform;
		}
		else
		{
			particleTransform = this.transform;
		}
		
		particleTransform.localScale = Vector3.one;
	}
	
	public IEnumerator Play()
	{
		Setup();
		
		if( effect != null )
		{
			effect.Play(true);
		}
		
		
		float totalTime = 0f;
		// The path is fixed at four segments, so nodes needs at least five entries, and the last
		// one repeats the first to close the loop.
		float numCorners = 4f;	// nodes length
		
		while( true  )
		{
			// For example, with loopDuration 2 and totalTime 5.3: time is 1.3, position 0.65,
			// position4 2.6, so the point lies 60% of the way from node 2 to node 3.
			float time = totalTime % loopDuration;
			float position = Mathf.Clamp01( time/loopDuration );
			float position4 = numCorners * position;
			int startCorner = Mathf.FloorToInt(position4);
			float posNormal = position4 - startCorner;
			
			Vector3 from = nodes[startCorner];
			Vector3 to = nodes[startCorner + 1];
			
			particleTransform.localPosition = size *  Vector3.Lerp( from, to, posNormal);
			
			yield return null;
			totalTime += Time.deltaTime;
		}
	}
	
	public void Stop()
	{
		if( effect != null )
		{
			// This only stops emission; the coroutine keeps moving the transform.
			effect.Stop(true);
		}
	}
}
