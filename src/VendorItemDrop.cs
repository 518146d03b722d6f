/*
 * Copies a UI sprite's look, size and position onto this physics sprite, flings it with a random
 * push and hides it once it falls far enough. SetItem is a coroutine, so it must be started with
 * StartCoroutine.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(UISprite))]
public class VendorItemDrop : MonoBehaviour
{
    UISprite sprite;

    void Awake()
    {
        sprite = this.GetComponent<UISprite>();
    }

    public IEnumerator SetItem(UISprite target)
    {
        sprite.atlas = target.atlas;
        sprite.spriteName = target.spriteName;
        this.transform.position = target.transform.position;
        sprite.width = target.width;
        sprite.height = target.height;
        rigidbody2D.velocity = Vector3.zero;
        rigidbody2D.isKinematic = false;
        // Integer Range excludes its maximum, so x is 15 to 37 and y is 30 to 39.
        rigidbody2D.AddForce(new Vector3(Random.Range(15, 38), Random.Range(30, 40), 0));
        // Polls once per frame until the local height drops below -1500.
        while (this.transform.localPosition.y > -1500f)
        {
            yield return new WaitForEndOfFrame();
        }

        NGUITools.SetActive(this.gameObject, false);
        // Turns the body kinematic again so it stays put until the next SetItem.
        this.GetComponent<Rigidbody2D>().isKinematic = true;
    }
}
