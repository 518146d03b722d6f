/*
 * A screen transition built from a central square and four rectangles. ScaleDown shrinks the
 * square over two seconds and fades a black backdrop in at the end. ScaleUp grows the square back
 * and fades the backdrop out. LateUpdate keeps each rectangle flush against the square's renderer
 * bounds so the sides follow it as it scales, and the C and V keys trigger the two transitions.
 */
using UnityEngine;

public class NewScaleTransition : MonoBehaviour {


		[Header("Center")]
	public GameObject center; // square
		[Header("Sides")]
	public GameObject left; //rectangle
	public GameObject right; //rectangle
	public GameObject top; //rectangle
	public GameObject bottom; //rectangle
		[Header("BlackBG")]
	public GameObject blackBG;

	void Awake () {

		// The backdrop starts fully transparent, so only the fade in ScaleDown reveals it.
		blackBG.renderer.material.color = new Color(0,0,0,0);
	}

	public void ScaleDown () {
		
		iTween.ScaleTo(center, iTween.Hash("scale", new Vector3(.005f,.005f,.005f), "time", 2f, "easetype", "linear"));
		// The 1.7-second delay plus the 0.3-second fade ends exactly with the 2-second shrink.
		iTween.FadeTo(blackBG, iTween.Hash("alpha", 1, "time", .3f, "delay", 1.7f));
	}
	
	public void ScaleUp () {

		iTween.ScaleTo(center, iTween.Hash("scale", new Vector3(.7f,.7f,.7f), "time", 2f, "easetype", "linear"));
		iTween.FadeTo(blackBG, iTween.Hash("alpha", 0, "time", .2f, "delay", .1f));
	}

	// Update is called once per frame
	void Update () {

		if(Input.GetKeyDown(KeyCode.C)) {
			ScaleDown();
		}

		if(Input.GetKeyDown(KeyCode.V)) {
			ScaleUp();
		}

	}

	/// <summary>
	/// Runs after Update so the sides use the square's bounds after this frame's iTween scaling.
	/// </summary>
	void LateUpdate () {



		Vector3 pos = center.transform.position;
		pos.x = center.renderer.bounds.min.x;
		// Half the rectangle's scale is subtracted so its edge, not its centre, meets the square's
		// edge; this only lines up if the mesh is one unit wide at unit scale.
		pos.x -= left.transform.localScale.x / 2;
		left.transform.position = pos;
		
		Vector3 pos2 = center.transform.position;
		pos2.x = center.renderer.bounds.max.x;
		pos2.x += right.transform.localScale.x / 2;
		right.transform.position = pos2;
		
		Vector3 pos3 = center.transform.position;
		pos3.y = center.renderer.bounds.max.y;
		pos3.y += top.transform.localScale.y / 2;
		top.transform.position = pos3;
		
		Vector3 pos4 = center.transform.position;
		pos4.y = center.renderer.bounds.min.y;
		pos4.y -= bottom.transform.localScale.y / 2;
		bottom.transform.position = pos4;
	}

}
