/*
 * Counts play time in fixed steps for the current session and across runs, and reports to
 * MetricsManager each threshold in an ascending table once the time passes it. The run total is
 * restored in Start and saved in OnDestroy under a PlayerPrefs key built from metricName. Start
 * also skips thresholds already passed, so a restart does not resend them. Each counter reports at
 * most one threshold per fixed step.
 */
using UnityEngine;

public class MetricTimeMilestone : MonoBehaviour
{	
	private static float secondsInMin  = 60.0f;
	private static float secondsInHour = secondsInMin * 60.0f;
	private static float secondsInDay = secondsInHour * 24.0f;

	/// <summary>
	/// Must stay ascending, because each index only moves forward and tests just the next entry.
	/// </summary>
	private static float[] timeMileStones = { 
		0.5f * secondsInMin,
		1.0f * secondsInMin,
		2.0f * secondsInMin,
		5.0f * secondsInMin,
		10.0f * secondsInMin,
		20.0f * secondsInMin,
		30.0f * secondsInMin,
		1.0f * secondsInHour,
		2.0f * secondsInHour,
		3.0f * secondsInHour,
		4.0f * secondsInHour,
		6.0f * secondsInHour,
		12.0f * secondsInHour,
		18.0f * secondsInHour,
		1.0f * secondsInDay,
		2.0f * secondsInDay,
		3.0f * secondsInDay,
		4.0f * secondsInDay,
		8.0f * secondsInDay,
		16.0f * secondsInDay,
		32.0f * secondsInDay,
		48.0f * secondsInDay,
		64.0f * secondsInDay,
	};

	// store this is so we don't have repeated events when a user restarts
	private int iSessionTimeMilestone = 0;
	private int iTotalTimeMilestone   = 0;

	private float fSessionTime = 0.0f;
	private float fTotalTime   = 0.0f;

	public float Session { 
		get { 
			return fSessionTime;  
		}
	}

	public float Total  { 
		get { 
			return fTotalTime;  
		}
	}

	public string metricName;

	// Use this for initialization
	void Start () 
	{
		if(string.IsNullOrEmpty(metricName))
		{
			Debug.LogError("Missing metric name");
		}

		// load time from play prefs
		fTotalTime = PlayerPrefs.GetFloat("MetricTimeMilestone_" + metricName, 0.0f);
		// A loaded total of 700 seconds passes 30, 60, 120, 300 and 600, which leaves the index at
		// 5 with 1200 next.
		while(iTotalTimeMilestone < timeMileStones.Length && 
			fTotalTime > timeMileStones[iTotalTimeMilestone])
		{
			iTotalTimeMilestone++;
		}
	}

	void OnDestroy()
	{
		PlayerPrefs.SetFloat("MetricTimeMilestone_" + metricName, fTotalTime);
		PlayerPrefs.Save();
	}

	// Called once per fixed time step
	void FixedUpdate () 
	{
		fSessionTime += Time.fixedDeltaTime;
		fTotalTime   += Time.fixedDeltaTime;

		// Without a manager, time still accumulates, and pending thresholds are reported one per
		// step once it appears.
		if(MetricsManager.Instance)
		{
			if(iSessionTimeMilestone < timeMileStones.Length && 
				fSessionTime > timeMileStones[iSessionTimeMilestone])
			{
				MetricsManager.Instance.TrackTimeMilestone(
					"TimeMilestone:" + metricName + ":Session",
					timeMileStones[iSessionTimeMilestone]);

				iSessionTimeMilestone++;
			}

			if(iTotalTimeMilestone < timeMileStones.Length && 
				fTotalTime > timeMileStones[iTotalTimeMilestone])
			{
				MetricsManager.Instance.TrackTimeMilestone(
					"TimeMilestone:" + metricName + ":Total", 
					timeMileStones[iTotalTimeMilestone]);

				iTotalTimeMilestone++;
			}
		}
	}
}
