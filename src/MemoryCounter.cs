/*
 * Writes Unity's used heap size and the managed GC total, in megabytes, to two labels, refreshing
 * every updatePeriod seconds from the first frame.
 */
using UnityEngine;

public class MemoryCounter : MonoBehaviour {
    public UILabel labelUnityMemory;
    public UILabel labelSystemMemory;

    public float updatePeriod = 0.5f;

    void Start() {
        InvokeRepeating("UpdateCounters", 0, updatePeriod);
    }

    void Update() {

    }

    void UpdateCounters() {
        labelUnityMemory.text = "Unity memory: " + ((float)UnityEngine.Profiler.usedHeapSize / 1048576f).ToString("F2") + "MB";
        // Passing false means reading the figure never forces a garbage collection.
        labelSystemMemory.text = "System memory: " + ((float)System.GC.GetTotalMemory(false) / 1048576f).ToString("F2") + "MB";
    }
}
