using UnityEngine;

/// <summary>
/// Holds the packing info of the running build: its sign-in, login, loading and game-rule screens
/// by the config's operator and language, and its store channel, Google Play.
/// </summary>
public static class PackingInfoMgr
{
    private static S_PackingInfo m_NowPackingInfo;

    /// <summary>
    /// The operator (C_ResourceControl.NowOperatorType, matched by substring as the game does) picks the sign-in and
    /// its login screen, the currency its payments are charged in, and whether the Taiwan game rules are shown (not for
    /// the mainland operators 9U, QH, 4399);
    /// the language picks the loading screen and the opening logo.
    /// </summary>
    public static void Init()
    {
        string Op = C_ResourceControl.NowOperatorType;
        S_PackingInfo Info = new S_PackingInfo();
        if (Op.IndexOf("9U") >= 0) { Info.LoginType = ENUM_LoginType.CN_UC; Info.LoginUI = UI_LoginCN9U.Instance; }
        else if (Op.IndexOf("QH") >= 0) { Info.LoginType = ENUM_LoginType.CN_QH; Info.LoginUI = UI_LoginCNQH.Instance; }
        else if (Op.IndexOf("4399") >= 0) { Info.LoginType = ENUM_LoginType.CN_Open4399; Info.LoginUI = UI_LoginCN4399.Instance; }
        else if (Op.IndexOf("TW") >= 0) Info.LoginUI = UI_LoginTW.Instance;
        else if (Op.IndexOf("TT") >= 0) Info.LoginUI = UI_LoginENTT.Instance;
        else if (Op.IndexOf("AU") >= 0) Info.LoginUI = UI_LoginENAU.Instance;
        else Info.LoginUI = UI_LoginTest.Instance;
        if (Info.LoginType == ENUM_LoginType.Normal) Info.GameRuleUI = UI_GameRuleTW.Instance;
        Info.CurrencyType = Info.LoginType != ENUM_LoginType.Normal ? "CNY" : Op.IndexOf("TW") >= 0 ? "TWD" : "USD";

        switch (C_ResourceControl.NowLanguageType)
        {
            case ENUM_LanguageType.SimplifiedChinese:
                Info.OnLoadingUI = UI_OnLoadingCN.Instance;
                Info.OpeningLogo = "opening_logo_cn";
                break;
            case ENUM_LanguageType.English:
                Info.OnLoadingUI = UI_OnLoadingEN.Instance;
                Info.OpeningLogo = "opening_logo_en";
                break;
            default:
                Info.OnLoadingUI = UI_OnLoadingTW.Instance;
                Info.OpeningLogo = "opening_logo_tw";
                break;
        }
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
