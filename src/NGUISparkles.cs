using System;
using UnityEngine;
using System.Collections.Generic; // Include collections
using WelteTix;

[RequireComponent(typeof(UIWidget))]
public class NGUISparkles : MonoBehaviour 
{
    /// <summary>
    /// Read only in Awake; changing it later does not resize the pool.
    /// </summary>
    public int numSparkles = 5; // number of sparkles
    public float minDuration = 1.0f; // this is the minimum duration of a sparkle
    public float maxDuration = 2.5f; // this is the maximum duration of a sparkle
    public NGUISparkle sparklePrefab; // the prefab we get our sparkles from

    public float particlesPerSecond = 2.0f;

    private List<GameObject> sparkles = new List<GameObject>();

    private UIWidget widget;
    private float nextSparkleTime = 0;

    void Awake()
    {
        widget = GetComponent<UIWidget>();

        // build sparkles
        for (int i = 0; i < numSparkles; ++i)
        {
            GameObject sparkle = NGUITools.AddChild(gameObject, sparklePrefab.gameObject);
            sparkles.Add(sparkle);
            NGUITools.SetActive(sparkle, false);
        }
    }

    // spawn a sparkle at the configured rate
    public void FixedUpdate()
    {
        // Interval is 1 / particlesPerSecond: 0.5 gives one every 2 s, 4 one every 0.25 s. At zero
        // the next time becomes infinity and spawning stops. nextSparkleTime starts at 0, so the
        // first spawn comes on the first fixed step.
        if (Time.fixedTime > nextSparkleTime)
        {
            SpawnSparkle();
            nextSparkleTime = Time.fixedTime + 1.0f / particlesPerSecond;
        }
    }

    // reset all sparkles
    public void Reset()
    {
        // kill all the particles
        foreach (GameObject curSparkle in sparkles)
        {
            NGUISparkle nguiSparkle = curSparkle.GetComponent<NGUISparkle>();
            nguiSparkle.Reset();
        }
    }



    private void SpawnSparkle()
    {
        // we don't want sparkles outside our widget
        float minXPos = -0.5f * widget.width;
        float maxXPos =  0.5f * widget.width;
        float minYPos = -0.5f * widget.height;
        float maxYPos =  0.5f * widget.height;

        // spawn sparkle!
        foreach (GameObject curSparkle in sparkles)
        {
            NGUISparkle nguiSparkle = curSparkle.GetComponent<NGUISparkle>();
            // Starts only the first idle sparkle. If all are busy, none spawns this tick but the
            // timer still advances.
            if (nguiSparkle != null && !nguiSparkle.Playing)
            {
                nguiSparkle.transform.localPosition = new Vector3(UnityEngine.Random.Range(minXPos, maxXPos), UnityEngine.Random.Range(minYPos, maxYPos), 0.0f);
                // The coroutine runs on this component, so it ends if this object is deactivated.
                StartCoroutine(nguiSparkle.Play(UnityEngine.Random.Range(minDuration, maxDuration)));
                break;
            }
        }
    }
}
