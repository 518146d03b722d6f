/*
 * When its movement finishes, calls AnimateCoinComplete on the listener's ResultScreen, then
 * repools itself.
 */
using UnityEngine;

public class PoolableResultScreenEfect : Poolable {
	ResultScreen resultScreen;

	void Start () {
		resultScreen = listener.GetComponent<ResultScreen>();
	}

	public void FinishedMovement () {
		resultScreen.AnimateCoinComplete();
		pooler.PoolMe(gameObject);
	}
	
}
