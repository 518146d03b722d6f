/*
 * Keeps a label showing the time left before an ad can be watched at adLocation, refreshed every
 * physics step, and shows a localized watch prompt once the time reaches zero.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class WatchAdvertTimerLabel : UnityEngine.MonoBehaviour {
	public AdvertLocation adLocation;
	
	private UILabel label;

	void Awake() {

		label = GetComponent<UILabel>();
		SetLabel();
	}

	void FixedUpdate() {
		SetLabel();
	}

	void SetLabel() {
		if(AdManager.Instance == null) {
			return;
		}
		TimeSpan timespan = AdManager.Instance.GetSecondsUntilCanWatch(adLocation);

		if(timespan.TotalSeconds <= 0) {
			label.text = Localization.Get("COMMON_WATCH_VIDEO_AD");
		}
		else {
			if((int)timespan.TotalHours > 0) {
				// Total hours keep the format past a day: 26 h 5 min 3 s shows 26:05:03. Under an
				// hour it shows MM:SS.
				label.text = string.Format("{0:00}:{1:00}:{2:00}", (int)timespan.TotalHours, timespan.Minutes, timespan.Seconds);
			}
			else {
				label.text = string.Format("{0:00}:{1:00}", timespan.Minutes, timespan.Seconds);
			}

		}
	}
}
