// Stand-in for the AppsFlyer SDK: tracking calls are taken and dropped, no conversion data ever arrives, and getAppsFlyerId answers "" (no AppsFlyer id: the service is not available).
using System.Collections.Generic;
using UnityEngine;

public static class AppsFlyer
{
	public static void setAppsFlyerKey(string key) { }
	public static void setAppID(string appId) { }
	public static void loadConversionData(string callbackObject, string callbackMethod, string callbackFailedMethod) { }
	public static void trackAppLaunch() { }
	public static string getAppsFlyerId() { return string.Empty; }
	public static void setCustomerUserID(string id) { }
	public static void setCurrencyCode(string currencyCode) { }
	public static void trackEvent(string eventName, string eventValue) { }
	public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues) { }
}

// The object the SDK would send conversion data to by name; nothing is ever sent.
public class AppsFlyerTrackerCallbacks : MonoBehaviour
{
}
