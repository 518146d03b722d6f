/*
 * A pooled spit droplet. On each enable it waits a random 0–0.5 seconds, then resets its scale and
 * alpha and restarts its tween components via SendMessage. It then slides down while stretching
 * vertically, and PoolBack returns it to the pool.
 */
using UnityEngine;
using System.Collections;

public class SpitDroplet : Poolable {

	[Header("Scale")]
	public float minY_scale;
	public float maxY_scale;

	[Header("Movement")]
	public float minY_move;
	public float maxY_move;

	[Header("Time")]
	public float move_time;

	/// <summary>
	/// Static and built on the first enable only, so the random stretch factor is drawn once and
	/// shared by every droplet.
	/// </summary>
	static Hashtable strechHash = null;

	void OnEnable () {

		if(strechHash == null) {
			strechHash = new Hashtable();
			strechHash.Add("time", 5f);
			strechHash.Add("amount",new Vector3(1, Random.Range(1.5f, 2f), 1));
			strechHash.Add("delay", .7f);
		}
		Invoke("DelayedEnalbe", Random.Range(0f, .5f));
	}

	void DelayedEnalbe () {


		transform.localScale = new Vector3(1f,1f,1f);
		iTween.Stop(gameObject);
		Color c = GetComponent<UISprite>().color;
		c.a = 1;
		GetComponent<UISprite>().color = c;
		// SendMessage without options requires a receiver, so the object needs components with
		// ResetToBeginning and Play methods.
		gameObject.SendMessage("ResetToBeginning");
		gameObject.SendMessage("Play");
		iTween.Stop(gameObject);
		// The float range gives a drop of between 0.5 and 1 unit, eased in over five seconds.
		iTween.MoveBy(gameObject, iTween.Hash("amount", new Vector3(0, Random.Range(-.5f, -1),0), "time", 5f, "easetype", iTween.EaseType.easeInQuad));
		iTween.ScaleBy(gameObject, strechHash);
	}

	public void PoolBack () {
		pooler.PoolMe(gameObject);	
	}
}
