/*
 * Spawns a particle prefab at a character's front feet, using the FeetPositionHolder found on the
 * parent Character.
 */
using UnityEngine;

public class FeetParticle : MonoBehaviour {

	public FeetPositionHolder posHolder;
	public GameObject particle;

	// Use this for initialization
	void Start () {
		if(GameModule.Instance != null) {
			// This is only looked up when GameModule.Instance exists; otherwise posHolder keeps
			// its inspector value, which the spawn methods need to be set.
			posHolder = NGUITools.FindInParents<Character>(this.gameObject).GetComponent<FeetPositionHolder>();
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void FrontRight () {
		// The copy uses the prefab's own rotation, not the foot's.
		GameObject.Instantiate(particle, posHolder.frontRightPos.position, particle.transform.rotation);
	}

	public void FrontLeft () {
		GameObject.Instantiate(particle, posHolder.frontLeftPos.position, particle.transform.rotation);
	}

	public void RearRight () {
	}

	public void RearLeft () {
	}
}
