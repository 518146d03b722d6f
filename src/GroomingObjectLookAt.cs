/*
 * While the grooming game reports a drag, turns the target (this object unless one is assigned) a
 * step toward facing a fixed world point each frame.
 */
using UnityEngine;

public class GroomingObjectLookAt : MonoBehaviour
{
    public CharacterGameUI_PussGrooming pussGrooming;
    public GameObject target;
    public Vector3 lookTarget = new Vector3(0f, 0.5f, 0f);

    void Start()
    {
        if (target == null)
        {
            target = this.gameObject;
        }
    }

    void Update()
    {
        if (!pussGrooming.isDragging)
            return;
        // Saves the rotation, lets LookAt compute the facing rotation, restores the saved one,
        // then moves 15 × deltaTime of the way there.
        var qTo = target.transform.rotation;
        
        target.transform.LookAt(lookTarget);
        var lookRotation = target.transform.rotation;
        target.transform.rotation = qTo;
        target.transform.rotation = Quaternion.Lerp(target.transform.rotation, lookRotation, Time.deltaTime * 15f);
    }
}
