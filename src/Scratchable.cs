/*
 * Base scratch target: React fires once per drag entry and is re-armed only when DragOut runs.
 */
using UnityEngine;

public class Scratchable : MonoBehaviour {
	public bool shouldReact = true;

	public virtual void React () {

	}
	
	public void DragOut () {
		shouldReact = true;
	}

	public void DragIn () {
		if(shouldReact) {
			React ();
			shouldReact = false;
		}
	}


}
