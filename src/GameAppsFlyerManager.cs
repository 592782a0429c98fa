/*
 * Reads the current packing info to start AppsFlyer tracking for the game, then forwards game
 * milestones and in-app purchases to AppsFlyerManager. Init sets its own flag only when the
 * packing info has a nonempty AppsFlyer key, and each tracking method does nothing until then.
 * Register and role-creation events go out at most once per device, guarded by a PlayerPrefs flag.
 */
using UnityEngine;

public class GameAppsFlyerManager {
    bool m_isInited = false;

    /// <summary>
    /// Saved keys are the prefix plus the event name, for example "GameAppsFlyerManager_Register".
    /// </summary>
    readonly string PREFIX_NAME = "GameAppsFlyerManager_";
    readonly string REGISTER    = "Register";
    readonly string CREATE_ROLE = "CreateRole";

    static GameAppsFlyerManager _instance = null;
    public static GameAppsFlyerManager Instance {
        get {
            if (_instance == null) {
                _instance = new GameAppsFlyerManager();
            }
            return _instance;
        }
    }

    public void Init() {
        S_PackingInfo nowPackingInfo = PackingInfoMgr.GetNowPackingInfo();
        if (nowPackingInfo.AppsFlyerID == string.Empty) {
            return;
        }

        m_isInited = true;

        string bundleIdentifier = NPBinding.Utility.GetBundleIdentifier();
        AppsFlyerManager.Instance.Init(nowPackingInfo.AppsFlyerID, nowPackingInfo.AppleAppID, bundleIdentifier);
        // Comes after AppsFlyerManager.Init because SetCurrencyCode only logs an error until that
        // manager's flag is set.
        AppsFlyerManager.Instance.SetCurrencyCode(nowPackingInfo.CurrencyType);
    }
    
    public void TrackRegister() {
        if (!m_isInited) {
            return;
        }

        TrackOnce(REGISTER);
    }

    public void TrackCreateRole() {
        if (!m_isInited) {
            return;
        }


        TrackOnce(CREATE_ROLE);
    }

    public void TrackIapUseTrackEvent(string productName, double money) {
        if (!m_isInited) {
            return;
        }

        AppsFlyerManager.Instance.TrackRevenueEventUseTrackEvent(productName, money);
    }

    public void TrackIapUseRichEvent(string productName, double money) {
        if (!m_isInited) {
            return;
        }

        AppsFlyerManager.Instance.TrackRevenueUseRichEvent(productName, money);
    }

    void TrackOnce(string trackName) {
        string saveKey = string.Format("{0}{1}", PREFIX_NAME, trackName);
        // GetInt returns 0 for a missing key, so the first call on a device goes on to send the
        // event.
        if (PlayerPrefs.GetInt(saveKey) == 1) {
            return;
        }

        // The flag is saved before the event is sent, so an event that fails to send is not tried
        // again.
        PlayerPrefs.SetInt(saveKey, 1);
        PlayerPrefs.Save();
        // The milestone is sent as a plain event whose value is "0".
        AppsFlyerManager.Instance.TrackRevenueEventUseTrackEvent(trackName, 0);
    }
}
