/*
 * Animates a transform's uniform scale between two values with SmoothStep over duration seconds,
 * after an optional delay. When shrinking ends it can hand its parent Block back to the pool.
 */
using UnityEngine;
using System.Collections;

public class Scaler : MonoBehaviour
{
	#region Variables
	public bool runOnStart = false;
	public float startDelay = 0.0f;
	public float duration = 0.25f;
	#endregion

	#region Unity Hooks
	void OnEnable()
	{
		if (runOnStart)
		{
			StartCoroutine(ScaleUp());
		}
	}
	#endregion

	#region Methods
	public IEnumerator ScaleDown(bool destroyOnFinish)
	{
		yield return StartCoroutine(Scale(destroyOnFinish, 1.0f, 0.0f));
	}

	public IEnumerator ScaleUp()
	{
		yield return StartCoroutine(Scale(false, 0.0f, 1.0f));
	}

	public IEnumerator Scale(bool destroyOnFinish, float from, float to)
	{
		Transform myTransform = this.transform;
		// Applied before the delay, so the object stays at the start scale while it waits.
		myTransform.localScale = from * Vector3.one;

		if (startDelay > 0.01f)
		{
			yield return new WaitForSeconds(startDelay);
		}

		float time = 0.0f;

		do
		{
		    time += Time.deltaTime;

		    // SmoothStep clamps its fraction, so the last frame lands exactly on the target; the
		    // do-while always runs at least one frame.
		    float scaleVal = Mathf.SmoothStep(from, to, time / duration);
			
			myTransform.localScale = scaleVal * Vector3.one;

			yield return null;
		}
		while (time < duration);

        if (destroyOnFinish)
        {
			StartCoroutine(DestroyLater());
        }
	}

    IEnumerator DestroyLater()
    {
        yield return new WaitForSeconds(1.0f);
        // Requires a Block among the parents; it is recycled one second after the shrink ends.
        Block block = NGUITools.FindInParents<Block>(this.gameObject);
		block.Recycle();
    }
	#endregion
}
