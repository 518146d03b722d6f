/*
 * Keeps one transform per foot and spawns the particle prefab at a chosen foot, 0.05 units below
 * it, keeping the prefab's rotation.
 */
using UnityEngine;


public class FeetPositionHolder : MonoBehaviour {

	public Transform frontRightPos;
	public Transform frontLeftPos;
	public Transform rearRightPos;
	public Transform rearLeftPos;
	public GameObject particle;
	
	public void FrontRight () {
		// The downward offset is in world units, added after reading the foot's world position.
		GameObject.Instantiate(particle, frontRightPos.position + new Vector3(0,-0.05f,0), particle.transform.rotation);
	}

	public void FrontLeft () {
		GameObject.Instantiate(particle, frontLeftPos.position + new Vector3(0,-0.05f,0), particle.transform.rotation);
	}

	public void RearRight () {
		GameObject.Instantiate(particle, rearRightPos.position + new Vector3(0,-0.05f,0), particle.transform.rotation);
	}

	public void RearLeft () {
		GameObject.Instantiate(particle, rearLeftPos.position + new Vector3(0,-0.05f,0), particle.transform.rotation);
	}

}
