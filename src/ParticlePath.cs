/*
 * Runs the same looping four-segment node path, but spawns its particle system from the board's
 * overlap gem prefab under this transform on each Play, and recycles it on Stop.
 */
using UnityEngine;
using System.Collections;

public class ParticlePath : MonoBehaviour 
{	
	private ParticleSystem effect;
	private Transform particleTransform;
	
	/// <summary>
	/// There is no default for size, so a size of 0 keeps the particle at the local origin.
	/// </summary>
	public float size;
	public float loopDuration = 2f;
	
	public Vector3[] nodes = new Vector3[]
	{
		new Vector3(0f,-0.5f,0f),
		new Vector3(0.1f,0f,0f),
		new Vector3(0f,0.5f,0f),
		new Vector3(-0.1f,0f,0f),
		new Vector3(0f,-0.5f,0f)
	};
	
	
	private void Setup()
	{
		// Every call to Play spawns a fresh instance, and only the latest one is kept in effect.
		effect = Match3.Board.Instance.prefabs.overlapGemParticleSystem.Spawn( transform ) ;
		particleTransform = effect.transform;
		particleTransform.localScale = Vector3.one;
	}
	

	public IEnumerator Play()
	{
		Setup();
		
		effect.Play(true);
		
		
		float totalTime = 0f;
		float numCorners = 4f;	// nodes length
		
		while( true  )
		{
			float time = totalTime % loopDuration;
			float position = Mathf.Clamp01( time/loopDuration );
			float position4 = numCorners * position;
			int startCorner = Mathf.FloorToInt(position4);
			float posNormal = position4 - startCorner;
			
			Vector3 from = nodes[startCorner];
			Vector3 to = nodes[startCorner + 1];
			
			particleTransform.localPosition = size *  Vector3.Lerp( from, to, posNormal);
			
			yield return null;
			// Time advances after the yield, so the first frame always starts at the first node.
			totalTime += Time.deltaTime;
		}
		
	}
	
	public void Stop()
	{
		// Unity's object test skips the stop when no effect has been spawned or it has been
		// destroyed.
		if( effect )
		{
			effect.Stop(true);
			effect.Recycle();
		}
	}
}
