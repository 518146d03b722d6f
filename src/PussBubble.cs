/*
 * Drives one bubble in a cluster. It starts hidden at scale zero and grows to its saved size, then
 * can be shaken, washed or blown away. In the last two cases it shrinks and is reset to its start
 * pose so it can grow again. It needs a parent with a BubbleCluster, whose event switches the
 * collider on and off.
 */
using UnityEngine;
using DG.Tweening;

public class PussBubble : MonoBehaviour {
    private Rigidbody _rigidbody;

    public float OriginalScale;
    public Vector3 ogLocalScale;
    public Vector3 OriginalPosition;
    public Quaternion OriginalRotation;
    public bool FinishedScale = false;
    public bool BeingWashed = false;
    public bool BeingWinded = false;

    private int _currentWash = 0;

    void Awake () {
        // Only the x scale is stored; the restored scale is uniform on all three axes.
        OriginalScale = transform.localScale.x;
        ogLocalScale = new Vector3(OriginalScale, OriginalScale, OriginalScale);
        OriginalPosition = transform.localPosition;
        OriginalRotation = transform.rotation;
        _rigidbody = GetComponent<Rigidbody>();
        collider.enabled = false;
        // Disables collider for all children after they are instantiated
        transform.parent.GetComponent<BubbleCluster>().OnToggleCollider += ToggleCollider;
        // Starts invisible, so the first Increase grows it from zero.
        transform.localScale = Vector3.zero;
    }

    void OnDisable() {
    }

    void OnDestroy() {
        transform.parent.GetComponent<BubbleCluster>().OnToggleCollider -= ToggleCollider;
    }

    public void ToggleCollider(bool toggle) {
        collider.enabled = toggle;
    }

    /// <summary>
    /// The amount argument is ignored. The first call grows the bubble over 0.2s; later calls snap
    /// it to full size and shake it, then tween back to full size.
    /// </summary>
    public void Increase(float amount) {
        if (!FinishedScale) {
			SetOriginalScale();
        } else {
            ShortcutExtensions.DOShakeScale(transform, BubbleCluster.ShakeTime, 0.01f, 10, 90).OnComplete(SetOriginalScale);
			SetDefaultScale();
		}
    }

    public void SetOriginalScale() {
        ShortcutExtensions.DOScale(transform, OriginalScale, 0.2f).OnComplete(CompleteScale);
    }

    public void CompleteScale() {
        FinishedScale = true;
    }

    public void SetDefaultScale() {
		transform.localScale = ogLocalScale;
	}

    public void Wash() {
        if (!FinishedScale)return;
        if (BeingWashed)return;
        _currentWash++;
        // The bubble only reacts once it has been washed 26 times since its last reset.
        if (_currentWash <= 25)return;
        _rigidbody.isKinematic = false;
        // Integer Random.Range excludes its upper bound, so the sideways push is -7 to 6.
        _rigidbody.AddForce(new Vector3(Random.Range(-7, 7), Random.Range(-15, -35), 0f), ForceMode.Acceleration);
        BeingWashed = true;
        ShortcutExtensions.DOScale(transform, 0f, 1f).OnComplete(ResetBubble);
    }

    public void FlyBubblesAway() {
        if (!FinishedScale)return;
        if (BeingWinded)return;
        BeingWinded = true;
        _rigidbody.isKinematic = false;
        _rigidbody.AddForce(new Vector3(Random.Range(15, 35), Random.Range(-3, 3), 0f), ForceMode.Acceleration);
        ShortcutExtensions.DOScale(transform, 0f, 1f).OnComplete(ResetBubble);
    }

    /// <summary>
    /// Clears every flag and the wash count, so the bubble must grow again before Wash or
    /// FlyBubblesAway act.
    /// </summary>
    public void ResetBubble() {
        _rigidbody.isKinematic = true;
        BeingWashed = false;
        transform.localPosition = OriginalPosition;
        transform.localScale = Vector3.zero;
        transform.rotation = OriginalRotation;
        _currentWash = 0;
        FinishedScale = false;
        BeingWinded = false;
    }

}
