/*
 * Gathers the children of this object's first child as bubbles, keeping each one's rigidbody,
 * local scale and world position, and runs them through hide, grow and clear. Hiding sets scale
 * and velocity to zero, and repositioning puts each bubble back at its stored position; Increase
 * then grows them back with an elastic iTween. Wash counts calls, and past fifty it marks the
 * bubbles washed, which is what lets Increase run again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Bubbles : MonoBehaviour
{
    /// <summary>
    /// A struct, so the lambdas below read it through the list index and only change the Unity
    /// objects it refers to.
    /// </summary>
    [Serializable]
    public struct Bubble
    {
        public GameObject gameObject { get { return rigidbody.gameObject; } }
        public Rigidbody rigidbody;
        public Vector3 ogScale;
        public Vector3 ogPosition;
    }

    public struct Methods
    {
        public static string setup = "SetupBubbles";
        public static string wash = "Wash";
        public static string increase = "Increase";
        public static string hide = "HideAllBubbles";
    }



    List<Bubble> bubblesList = new List<Bubble>();
    int currentWash = 0;
    public iTween.EaseType easeType = iTween.EaseType.easeOutElastic;
    bool didAnimate = false;
    bool bubblesWashed = false;

    void Awake()
    {
        var root = this.transform.GetChild(0);
        for (int i = 0; i < root.childCount; i++)
        {
            var item = root.GetChild(i);
            var bubble = new Bubble() { rigidbody = item.GetComponent<Rigidbody>(), ogScale = item.localScale, ogPosition = item.position };
            bubblesList.Add(bubble);
        }
    }

    void Start()
    {
        SetupBubbles();
    }

    public void SetupBubbles()
    {
        HideAllBubbles();
        didAnimate = false;
        RepositionBubbles();
    }

    void ResetBubbles()
    {
        bubblesWashed = false;
        HideAllBubbles();
        RepositionBubbles();
        currentWash = 0;
    }

    void Increase()
    {
        // Grows only on the first call or after a wash; while the bubbles are still shown, further
        // calls do nothing.
        if (didAnimate && !bubblesWashed)
            return;

        ResetBubbles();
        didAnimate = true;
        // Each bubble takes a random 0.5 to 1 second to reach its stored scale.
        LoopBubbleList(i => { iTween.ScaleTo(bubblesList[i].gameObject, iTween.Hash("time", UnityEngine.Random.Range(0.5f, 1f), "easetype", easeType, "scale", bubblesList[i].ogScale)); });
    }

    public void Wash()
    {
        currentWash++;

        // After a reset the count is zero, so the 51st call is the first to pass; the flag stops
        // later calls from repeating it.
        if (currentWash > 50 && !bubblesWashed)
        {
            DropBubbles();
            bubblesWashed = true;
            didAnimate = false;
        }
    }

    public void Update()
    {
    }

    public void FlyBubblesAway()
    {
        bubblesWashed = true;
        LoopBubbleList(i =>
        {
            // Integer Random.Range excludes its maximum, so the push is 5 to 14 on x and -3 to 2
            // on y.
            bubblesList[i].rigidbody.AddForce(new Vector3(UnityEngine.Random.Range(5, 15), UnityEngine.Random.Range(-3, 3), 0), ForceMode.Acceleration);
            iTween.ScaleTo(bubblesList[i].gameObject, iTween.Hash("time", UnityEngine.Random.Range(2f, 3f), "easetype", easeType, "scale", Vector3.zero));
        });
    }

    public void DropBubbles()
    {
    }

    public void RepositionBubbles()
    {
        LoopBubbleList(i =>
        {
            bubblesList[i].rigidbody.velocity = Vector3.zero;
            bubblesList[i].gameObject.transform.position = bubblesList[i].ogPosition;
        });
    }

    [ContextMenu("Set All To Zero")]
    public void HideAllBubbles()
    {
        LoopBubbleList(i =>
        {
            bubblesList[i].gameObject.transform.localScale = Vector3.zero;
            bubblesList[i].rigidbody.velocity = Vector3.zero;
        });
    }

    [ContextMenu("Set All To One")]
    public void SetAllToOne()
    {
        LoopBubbleList(i =>
        {
            bubblesList[i].gameObject.transform.localScale = Vector3.one;
        });
    }

    public void LoopBubbleList(Action<int> action)
    {
        for (int i = 0; i < bubblesList.Count; i++)
        {
            action.Invoke(i);
        }
    }

}
