/*
 * A transition driven by NGUI anchors. ScaleDown starts the center at scale 120, shrinks it to 1
 * and fades black in. ScaleUp recenters it, grows it from zero to 180 and fades black out. Every
 * frame the side widgets re-evaluate their anchors while the center scales, and the A and D keys
 * trigger the two transitions.
 */
using UnityEngine;

public class ScaleTransition : MonoBehaviour {

	[Header("Objects")]
	public GameObject center;
	public GameObject[] sides;
	public TweenAlpha fullblackIn;
	public TweenAlpha fullblackOut;
	
	[Header("Sacaling")]
	public float time;
	public iTween.EaseType easeType;

	[Header("Color")]
	public Color color;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		if(Input.GetKeyDown(KeyCode.A)) {
			ScaleDown();
		}

		if(Input.GetKeyDown(KeyCode.D)) {
			ScaleUp();
		}

		foreach(GameObject g in sides) {
			g.GetComponent<UIWidget>().ResetAndUpdateAnchors();
		}
	}

	public void ScaleDown () {
		Debug.Log("ScaleDown");
		// Snaps to a large scale first, so the shrink always starts from the same size whatever a
		// previous transition left.
		center.transform.localScale = new Vector3(120,120,1);
		iTween.ScaleTo(center, iTween.Hash("scale", new Vector3(1,1, 0f), "time", time, "easetype", easeType));
		fullblackIn.ResetToBeginning();
		fullblackIn.PlayForward();
	}

	public void ScaleUp () {
		Debug.Log("ScaleUp");
		center.transform.localPosition = Vector3.zero;
		center.transform.localScale = Vector3.zero;

		iTween.ScaleTo(center, iTween.Hash("scale", new Vector3(180, 180, 160), "time", time, "easetype", easeType));
		fullblackOut.ResetToBeginning();
		fullblackOut.PlayForward();
	}

	public void SetAllColors () {
		foreach(GameObject g in sides) {
			// Every entry in sides must carry a UISprite, or this throws.
			g.GetComponent<UISprite>().color = color;
		}
	}
}
