using UnityEngine;

/// <summary>
/// Component used to stop game objects being destroyed when a new scene is loaded.
/// </summary>
public class DontDestroyOnLoad : MonoBehaviour {

	void Start () 
	{
		// Called in Start, so a scene load before Start still destroys the object.
		DontDestroyOnLoad(this.transform.gameObject);
	}
	
	void Update () 
	{
	
	}
}
