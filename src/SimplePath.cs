/*
 * An ordered waypoint list whose first and last entries become startPoint and endPoint in Start;
 * an empty list throws there.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SimplePath : MonoBehaviour {

	public Transform startPoint;
	public Transform endPoint;
	
	public List<Transform> path = new List<Transform>();

	// Use this for initialization
	void Start () {
		startPoint = path[0];
		endPoint = path[path.Count-1];
	}
}
