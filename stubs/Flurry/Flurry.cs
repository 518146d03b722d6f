// Stand-in for the Prime31 Flurry plugin (FlurryAndroid, FlurryManager, FlurryAdSize): analytics calls print their event; no ad space is ever filled.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum FlurryAdSize { BannerTop, BannerBottom, FullscreenVertical }

public static class FlurryManager
{
	public static event Action<string> spaceDidDismissEvent;
	public static event Action<string> spaceWillLeaveApplicationEvent;
	public static event Action<string> spaceDidFailToRenderEvent;
	public static event Action<string> spaceDidReceiveAdEvent;
	public static event Action<string> spaceDidFailToReceiveAdEvent;
	public static event Action<string> videoDidFinishEvent;
}

public static class FlurryAndroid
{
	/// <summary>
	/// Does nothing in this stub. Flurry starts a session here.
	/// </summary>
	public static void onStartSession(string apiKey, bool initializeAds, bool enableTestAds) { }

	public static void setUserID(string userId) { }

	public static void logEvent(string eventName, Dictionary<string, string> parameters)
	{
		string text = parameters == null ? "" : string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value).ToArray());
		Debug.Log("Analytics: " + eventName + " " + text);
	}
}
