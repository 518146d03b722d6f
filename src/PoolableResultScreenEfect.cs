using UnityEngine;

/// <summary>
/// Coin effect on the result screen that reports completion, then returns to the pool.
/// </summary>
public class PoolableResultScreenEfect : Poolable {
	ResultScreen nrsc;

	void Start () {
		nrsc = listener.GetComponent<ResultScreen>();
	}

	public void FinishedMovement () {
		nrsc.AnimateCoinComplete();
		pooler.PoolMe(gameObject);
	}
	
}
