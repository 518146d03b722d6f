/*
 * Replays on enable and repools itself once its particles finish.
 */
using UnityEngine;

public class PoolableParticle : Poolable {

	void OnEnable () {
		particleSystem.Play();
	}

	void LateUpdate () {
		 if(!particleSystem.IsAlive()) {
		 	pooler.PoolMe(gameObject);
		 }
	}
}
