/*
 * Keeps this button invisible and unclickable for five seconds after it starts, then enables its
 * collider and fades the sprite in over half a second.
 */
using UnityEngine;
using System.Collections;

public class DelayShowExitButton : MonoBehaviour
{
	// Use this for initialization
	IEnumerator Start () 
    {
        GetComponent<BoxCollider>().enabled = false;
        GetComponent<UISprite>().alpha = 0;
        yield return new WaitForSeconds(5f);
        GetComponent<BoxCollider>().enabled = true;
        TweenAlpha.Begin(this.gameObject, 0.5f, 1f);
	}
}
