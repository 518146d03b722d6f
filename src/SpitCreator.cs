/*
 * Spawns one pooled spit sprite per entry in positions when Spit is called. Each sprite gets one
 * of three random sprite names, a position jittered around its transform and a random size shared
 * by x and y. Start collects the child transforms into positions, and the gizmo draws their create
 * range in the editor.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpitCreator : MonoBehaviour {


	public float createRange;

	[Header("Size Variation")]
	public Vector3 minSize;
	public Vector3 maxSize;

	[Header("Prefabs")]
	public GameObject spitDroplet;

	SimplePool pool;
	public Vector3 variation;

	[Header("Gizmo Control")]
	public bool showGizmo = true;

	[Header("Spit Positions")]
	public List<Transform> positions = new List<Transform>();

	// Use this for initialization
	void Start () {
		pool = GetComponent<SimplePool>();
		// Children are appended to any inspector entries, so a transform listed in both is used
		// twice.
		foreach(Transform t in this.transform) {
			positions.Add(t);
		}
	}

	public void Spit () {

		variation = Vector3.zero;

		foreach(Transform t in positions) {

			GameObject obj = pool.CreateObject(Vector3.zero, Quaternion.identity, true);
			// Random.Range with int bounds excludes the maximum, so f is 0, 1 or 2.
			int f = Random.Range(0,3);
			if(f == 0) {obj.GetComponent<UISprite>().spriteName  = "spit1";}
			if(f == 1) {obj.GetComponent<UISprite>().spriteName  = "spit2";}
			if(f == 2) {obj.GetComponent<UISprite>().spriteName  = "spit3";}
			
			obj.transform.localScale = new Vector3 (1, 1, 1);
			variation = t.transform.localPosition;
			// The jitter is up to ten times createRange each way; for example, createRange 5 gives
			// up to ±50 local units.
			variation.x += Random.Range(-createRange*10, createRange*10);
			variation.y += Random.Range(-createRange*10, createRange*10);
			obj.transform.localPosition = variation;
			variation = Vector3.one;
			// Only minSize.x and maxSize.x are read; y copies x and z stays 1.
			variation.x = Random.Range(minSize.x, maxSize.x);
			variation.y = variation.x;
			obj.transform.localScale = variation;
		}
	}

	void OnDrawGizmos () {
		if(!showGizmo)
			return;
		Gizmos.color = Color.red;
		foreach(Transform t in this.transform) {
			// The gizmo radius is createRange/100 in world units, a different scale from the spawn
			// jitter.
			Gizmos.DrawWireSphere(t.position, createRange / 100);
		}
	}
}
