/*
 * Wraps the AppsFlyer SDK behind a lazily created singleton. Init makes sure a scene object named
 * AppsFlyerTrackerCallbacks with the callback component exists, then configures the SDK and
 * records the app launch. Every other call checks the flag that Init sets, and only logs an error
 * if Init has not run. The revenue helpers turn a double into an invariant-culture string before
 * passing it to the event methods.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AppsFlyerManager {
    /// <summary>
    /// Set only by Init once a nonempty key is given; the setters and tracking methods check it
    /// before calling the SDK.
    /// </summary>
    bool m_isInited = false;


    static AppsFlyerManager s_appsFlyerManager = null;
    public static AppsFlyerManager Instance {
        get {
            if (s_appsFlyerManager == null) {
                s_appsFlyerManager = new AppsFlyerManager();
            }

            return s_appsFlyerManager;
        }
    }

    /// <param name="appsFlyerId">AppsFlyer key</param>
    /// <param name="appleAppID">手机 AppTtore ID</param>
    /// <param name="BundleIdentifier">包名</param>
    public void Init(string appsFlyerId, string appleAppID, string BundleIdentifier) {
        // An empty key leaves the manager uninitialised, so each later call only logs an error.
        if (appsFlyerId == String.Empty) {
            return;
        }

        string AppsFlyerStrName = "AppsFlyerTrackerCallbacks";
        // Reuses an existing object with this name, so repeated Init calls do not create
        // duplicates; the same name is passed to loadConversionData below.
        GameObject AppsFlyerObj = GameObject.Find(AppsFlyerStrName);
        if (AppsFlyerObj == null) {
            AppsFlyerObj = new GameObject("AppsFlyerTrackerCallbacks");
        }

        if (AppsFlyerObj.GetComponent<AppsFlyerTrackerCallbacks>() == null) {
            AppsFlyerObj.AddComponent<AppsFlyerTrackerCallbacks>();
        }

        // The flag is set before the SDK calls.
        m_isInited = true;
        AppsFlyer.setAppsFlyerKey(appsFlyerId);
        AppsFlyer.setAppID(BundleIdentifier);
        AppsFlyer.loadConversionData("AppsFlyerTrackerCallbacks", "didReceiveConversionData", "didReceiveConversionDataWithError");
        AppsFlyer.trackAppLaunch();
        Debug.Log("AppsFlyerId = " + AppsFlyer.getAppsFlyerId());
    }

    public void SetUserId(string id) {
        if (!m_isInited) {
            Debug.LogError("SetUserId AppFlyerManager is not Initialize.");
            return;
        }

        AppsFlyer.setCustomerUserID(id);
    }

    public void SetCurrencyCode(string currencyCode) {
        if (!m_isInited) {
            Debug.LogError("SetCurrencyCode AppFlyerManager is not Initialize.");
            return;
        }

        AppsFlyer.setCurrencyCode(currencyCode);
    }

    public void TrackRevenueEventUseTrackEvent(string eventName, double revenue) {
        // Invariant culture keeps a point as the decimal separator, so 9.99 is sent as "9.99" even
        // on a comma-decimal locale.
        TrackEvent(eventName, string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}", revenue));
    }

    // * 统计首次充值用此种
    public void TrackRevenueUseRichEvent(string eventName, double revenue) {
        Dictionary<string, string> trackParam = new Dictionary<string, string>();
        // The event is always sent as af_purchase, with the revenue stored under af_revenue.
        trackParam.Add("af_revenue", revenue.ToString(System.Globalization.CultureInfo.InvariantCulture));
        TrackRichEvent("af_purchase", trackParam);
    }

    // * 参见链接 https://support.appsflyer.com/hc/en-us/articles/207032126-AppsFlyer-SDK-Integration-Unity
    public void TrackEvent(string eventName, string eventValue) {
        if (!m_isInited) {
            Debug.LogError("TrackEvent AppsFlyerManager is not Initialize.");
            return;
        }

        AppsFlyer.trackEvent(eventName, eventValue);
    }

    public void TrackRichEvent(string eventName, Dictionary<string, string> eventValues) {
        if (!m_isInited) {
            Debug.LogError("TrackRichEvent AppsFlyerManager is not Initialize.");
            return;
        }

        AppsFlyer.trackRichEvent(eventName, eventValues);
    }
}
