using UnityEngine;

/// <summary>
/// Holds the packing info of the running build: the plain build signs in with its own accounts,
/// shows the test login and the Traditional Chinese loading screen, and pays through Google Play.
/// </summary>
public static class PackingInfoMgr
{
    private static S_PackingInfo m_NowPackingInfo;

    public static void Init()
    {
        S_PackingInfo Info = new S_PackingInfo();
        Info.LoginUI = UI_LoginTest.Instance;
        Info.OnLoadingUI = UI_OnLoadingTW.Instance;
        Info.OpeningLogo = "opening_logo_tw";
        Info.bGooglePlay = true;
        m_NowPackingInfo = Info;
    }

    public static S_PackingInfo GetNowPackingInfo()
    {
        if (m_NowPackingInfo == null)
        {
            Init();
        }
        return m_NowPackingInfo;
    }

    /// <summary>
    /// Every resource kind shares the build's packing flag and pack time.
    /// </summary>
    public static void GetNowPackingInfo(ENUM_GameResourceType emType, ref bool bInResource, ref int ResourcePackTime)
    {
        S_PackingInfo Info = GetNowPackingInfo();
        bInResource = Info.bInResource;
        ResourcePackTime = Info.ResourcePackTime;
    }
}
