/*
 * Drives two NGUI clipped bars by shifting each panel's clipOffset every frame. The XP bar eases
 * toward a fill set by SetXp, and the time bar follows elapsed time measured against maxTime.
 * Start records the holders' on-screen positions, pushes them off by hideOffset in opposite
 * directions, then slides them back with Show. Hide reverses that slide.
 */
using UnityEngine;

public class GameProgressBar : MonoBehaviour {
	
	public UIPanel xpPanel;
	public UIPanel timePanel;
	public float updateSpeed;

	[Header("XP")]
	public float currentXpValue;
	public float xpValueTo;
	public float xpMultiplier;

	[Header("Time")]
	public float currentTimevalue;
	public float timeValueTo;
	public float timeMultiplier;
	public float rawTime;
	public float internalRawTime;
	public float maxTime;

	[Header("Transitions")]
	public Vector3 xpFinalPosition;
	public GameObject xpHolder;
	public Vector3 timeFinalPosition;
	public GameObject timeHolder;
	public iTween.EaseType easeType;
	public float time;
	public float hideOffset;

	/// <summary>
	/// Shared scratch vector; only its x is ever changed, so y stays zero for both panels.
	/// </summary>
	Vector2 v = Vector2.zero;
	
	void Awake () {
	}
	
	// Use this for initialization
	void Start () {

		v.x = 0;
		xpPanel.clipOffset = v;

		// These must be read before the offsets below, since Show and Hide use them as the
		// on-screen targets.
		xpFinalPosition = xpHolder.transform.position;
		timeFinalPosition = timeHolder.transform.position;
		xpHolder.transform.position += new Vector3(hideOffset,0,0);
		timeHolder.transform.position -= new Vector3(hideOffset,0,0);

		Show();
	}

	public void Show () {
		iTween.MoveTo(xpHolder, iTween.Hash("position", xpFinalPosition, "time", time, "easetype", easeType));
		iTween.MoveTo(timeHolder, iTween.Hash("position", timeFinalPosition, "time", time, "easetype", easeType));
	}

	public void Hide () {
		iTween.MoveTo(xpHolder, iTween.Hash("position", xpFinalPosition + new Vector3(hideOffset, 0,0), "time", time, "easetype", easeType));
		iTween.MoveTo(timeHolder, iTween.Hash("position", timeFinalPosition - new Vector3(hideOffset, 0,0), "time", time, "easetype", easeType));
	}
	
	// Update is called once per frame
	void Update () {

		rawTime += Time.deltaTime;

		// Smooths the displayed time toward rawTime, so a jump from SetRawTime is eased rather
		// than shown at once.
		internalRawTime = Mathf.Lerp(internalRawTime, rawTime, Time.deltaTime * 10f);

		float percent = internalRawTime / maxTime;

		// The offset is width times (multiplier − 1); for example, width 200 with multiplier 0.5
		// gives −100, and multiplier 1 gives 0.
		xpValueTo = xpPanel.baseClipRegion.z * (xpMultiplier - 1);
		
		// The offset grows negative with progress; at 30 of 60 seconds with width 200 it is −100.
		// With maxTime 0, percent becomes infinite or NaN.
		timeValueTo = timePanel.baseClipRegion.z * (- percent);

		currentXpValue = Mathf.Lerp(currentXpValue, xpValueTo, Time.deltaTime * updateSpeed);

		// Unlike the XP bar, the time bar uses the smoothed time directly, with no second easing.
		currentTimevalue = timeValueTo;

		v.x = currentXpValue;
		xpPanel.clipOffset = v;
		
		v.x = currentTimevalue;
		timePanel.clipOffset = v;
	}

	public void SetXp (float xp) {
		xpMultiplier = xp;
	}

	public void SetTime (float time) {
		timeMultiplier = time;
	}

	public void SetRawTime (float time) {
		rawTime = time;
	}

	public void SetMaxTime (int time) {
		maxTime = time;
	}
}
