/// <summary>
/// Static front for the active third-party login channel. Init swaps in QHChannel or
/// Open4399Channel by login type, otherwise keeps NormalThirdPartyChannel, and then calls its Init.
/// Login sets m_isLogining so repeat calls wait until the channel reports OnLoginSuccess or
/// OnLoginFail. Success arms m_canDoLoginUIUpdate, so the next Update hands the SID once to the
/// account-setting UI if it is visible, else to the login UI. Other calls forward only while logged
/// in. On resume, a channel UID that differs from the one saved at pause sets
/// m_isSwitchAccountState and logs out, and the following Logout just clears flags.
/// </summary>
public class ThirdPartySystem 
{
    private static IThirdPartyChannel m_channel = new NormalThirdPartyChannel();
    private static bool m_isLogin = false;
    private static bool m_canDoLoginUIUpdate = false;
    private static bool m_isLogining = false;
    private static bool m_isSwitchAccountState = false;
    private static string m_currentSdkUid = string.Empty;

    public static void Init(ENUM_LoginType loginType)
    {
        switch (loginType)
        {
            case ENUM_LoginType.CN_QH:
                {
                    m_channel = new QHChannel();
                    break;
                }
            case ENUM_LoginType.CN_Open4399:
                {
                    m_channel = new Open4399Channel();
                    break;
                }
            default:
                {
                    break;
                }
        }

        m_channel.Init();
    }

    public static string GetPrefixName()
    {
        if (false == m_isLogin)
            return string.Empty;
        return m_channel.GetPrefixName();
    }

    public static void Update()
    {
        if (false == m_isLogin) return;
        if (false == m_canDoLoginUIUpdate) return;

        string sid = m_channel.GetSid();
        ENUM_LoginType eLoginType = m_channel.GetLoginType();
        string strSid = "SID:" + sid;

        if (UI_SystemAccountSetting.Instance.IsVisible())
        {
            UnityEngine.Debug.LogError("UI_SystemAccountSetting.Instance.ThirdPartyLogin_Success, SID:" + strSid + ", loginType" + ((int)eLoginType).ToString());
            UI_SystemAccountSetting.Instance.ThirdPartyLogin_Success(strSid, eLoginType);
        }
        else
        {
            UnityEngine.Debug.LogError("UI_ILogin.Instance.LoginThirdParty_Success, SID:" + strSid + ", loginType" + ((int)eLoginType).ToString());
            UI_ILogin.Instance.LoginThirdParty_Success(sid, eLoginType);
        }

        m_canDoLoginUIUpdate = false;
    }

    public static void Login()
    {
        if(m_isLogin)
        {
            OnLoginSuccess();
            return;
        }

        if (m_isLogining)
            return;

        m_isLogining = true;
        m_channel.Login();
    }

    public static bool IsLogin()
    {
        return m_isLogin;
    }

    public static void Logout()
    {
        if (false == m_isLogin)
            return;

        if(m_isSwitchAccountState)
        {
            m_isLogin = false;
            m_isSwitchAccountState = false;
            return;
        }

        m_channel.Logout();
    }

    public static void ExitSDK()
    {
        if (false == m_isLogin)
            return;

        m_channel.ExitSDK();
    }

    public static void SubmitRoleData()
    {
        if (false == m_isLogin)
            return;

        m_channel.SubmitRoleData();
    }

    public static void Pay(float amount, string productId)
    {
        if (false == m_isLogin)
            return;

        string accountName = Project1App.RoleSys().GetAccountName();
        string roleName = Project1App.RoleSys().GetRoleName();
        m_channel.Pay(amount, productId, accountName, roleName);
    }

    public static void OnLoginSuccess()
    {
        m_isLogin = true;
        m_canDoLoginUIUpdate = true;
        m_isLogining = false;
    }

    public static void OnLoginFail()
    {
        m_isLogin = false;
        m_isLogining = false;
    }

    public static void OnLogoutSuccess()
    {
        m_isLogin = false;
        UI_SystemAccountSetting.Instance.LogoutAccount();
    }

    public static void OnLoginUIExist()
    {
        if (!m_isLogin && Project1App.instance.GetCurrentGameState().name == "LoginState")
        {
            UI_ILogin.Instance.ShowForUCLoginReturn();
        }
    }

    public static void OnPaySuccess()
    {
        Project1App.instance.StoreSys.CB_PurchaseSuccessForThirdPartyPay();
    }

    public static void OnPayFail(string message)
    {
        UnityEngine.Debug.Log(string.Format("OnPayFail, message:{0}", message));
        Project1App.instance.StoreSys.CB_PurchaseFailedForThirdPartyPay();
    }

    public static void OnApplicationPause(bool pauseStatus)
    {
        if(pauseStatus)
        {
            m_currentSdkUid = m_channel.GetUid();
        }
        else
        {
            if (m_currentSdkUid == string.Empty)
                return;

            string currentRequestSdkUid = m_channel.GetUid();
            if (m_currentSdkUid != currentRequestSdkUid)
            {
                UnityEngine.Debug.Log(string.Format("start SwtichAccount and logout game. current:{0}, channel:{1}", m_currentSdkUid, currentRequestSdkUid));
                m_isSwitchAccountState = true;
                UI_SystemAccountSetting.Instance.LogoutAccount();
            }
        }
    }
}
