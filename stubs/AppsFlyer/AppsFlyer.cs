// Stand-in for the AppsFlyer Unity plugin: tracked events are printed; no conversion data comes back.
using UnityEngine;

public static class AppsFlyer
{
	public static void setAppsFlyerKey(string key) { }
	public static void setAppID(string appleAppId) { }
	public static void setCustomerUserID(string id) { }
	public static void loadConversionData(string callbackObject, string callbackMethod) { }

	public static void trackAppLaunch()
	{
		Debug.Log("Analytics: AppLaunch");
	}

	public static void trackEvent(string eventName, string eventValue)
	{
		Debug.Log("Analytics: " + eventName + " " + eventValue);
	}
}
