/*
 * Each frame, turns this object toward cam, then half a turn about the up axis.
 */
using UnityEngine;

public class FaceCamera : MonoBehaviour {

    public Camera cam;

    void Update () {
        if (cam != null)
        {
            transform.LookAt(cam.transform);
            transform.Rotate(Vector3.up, 180f);
        }
    }
}
