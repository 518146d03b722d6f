/*
 * In portrait, sets the UIRoot manual height so the screen width maps to targetWidth; landscape
 * leaves it unchanged.
 */
using UnityEngine;

[RequireComponent(typeof(UIRoot))]
[ExecuteInEditMode]
public class UIRootAdjustment : MonoBehaviour {

	private UIRoot mRoot;
	public int targetWidth = 1536;

	void Awake(){
		mRoot = GetComponent<UIRoot>();
    }

    void Update () {
		
		if (Screen.width > Screen.height) { // landscape
            
      }else{
			// E.g. a 1080x1920 screen gives round(1536 × 1920 / 1080) = 2731.
			mRoot.manualHeight = Mathf.RoundToInt( targetWidth * ((float)Screen.height / (float)Screen.width));
    	}
    }

}
