/*
 * Runs the account settings panel: it shows the signed-in name and lets the player bind the
 * account to Facebook or UC, log out, or send a support mail. Show calls ShowAccountInfo, which
 * picks the name source from the login type and uses the operator type string to choose which bind
 * button to show. A bind goes from a button to a confirm box, then a platform login, then
 * LoginFacebook_RequestBindOpenID or ThirdPartyLogin_Success. Those record the pending platform in
 * m_emNeedBindType and send the server request. RequestBindOpenIDResult handles the reply: it
 * hides the wait indicator, refreshes the panel on success or logs out of the recorded platform on
 * failure, then shows a notice.
 */
using System;
using GameFramework;
using UnityEngine;
using VoxelBusters.NativePlugins.Sharing;
using VoxelBusters.NativePlugins;

//-----------------------------------------------------------
//  UI_SystemAccountSetting.cs
//  系統帳號設定
//-----------------------------------------------------------
public class UI_SystemAccountSetting : NGUIChild
{
    private const string GUI_PREFAB_PATH = "SystemAccountGUI"; //檔名:SystemAccountGUI.prefab

    /// <summary>
    /// Created on first access to Instance and reused after that.
    /// </summary>
    private static UI_SystemAccountSetting _instance = null;

    // NGUIPrefab
    private cUIPackageTitle m_TitleBar;
    private NGUILabel       m_AccountLab;       //帳號登入名稱

    private NGUIButton      m_FacebookBtn;          //連結Facebook按鈕
    private NGUISprite      m_FacebookEnable;       //連結Facebook是否開啟顯示

    //中國版本NCN (UC)
    private NGUIButton      m_UCBtn;
    private NGUISprite      m_UCEnable;             //連結UC是否開啟顯示

    private NGUIButton      m_ReportBtn;            //寄發Email按鈕

    /// <summary>
    /// The platform of the bind request in flight; RequestBindOpenIDResult reads it to know which
    /// session to close when the bind fails.
    /// </summary>
    private ENUM_LoginType  m_emNeedBindType;

    #region Constructor & Destructor

    private UI_SystemAccountSetting()
        : base(GUI_PREFAB_PATH)
    {
    }

    public static UI_SystemAccountSetting Instance
    {
        get
        {
            if (UI_SystemAccountSetting._instance == null)
            {
                UI_SystemAccountSetting._instance = new UI_SystemAccountSetting();
            }
            return _instance;
        }
    }
    #endregion

    //=====================================================================
    // Public
    //=====================================================================

    //-----------------------------------------------------------
    public override void Initialize()
    {
        // Keeps a second call from binding the buttons again or cloning a second title bar.
        if (this.IsInitialize())
        {
            return;
        }

        base.Initialize();

        NGUICustomTools.SetButton(m_BaseGUI, "LogoutBtn",          OnLogoutBtn_Click,  null, 704, "sound002");

        NGUICustomTools.SetLabel(m_BaseGUI, "AccountIconLab", 46);
        m_AccountLab = NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "AccountNameLab");

        NGUICustomTools.SetLabel(m_BaseGUI, "OpenIDIconLab",    718);
        NGUICustomTools.SetLabel(m_BaseGUI, "OpenIDHintLab",    719);
        m_FacebookBtn = NGUICustomTools.SetButton(m_BaseGUI, "FacebookBtn", OnFacebookBtn_Click, null, 0, "sound002");
        // The button's CheckBox child sprite shows whether the account is already bound.
        m_FacebookEnable = NGUICustomTools.GetChild<NGUISprite>(m_FacebookBtn.GetGameObject(), "CheckBox");

        //中國版本NCN (UC)
        m_UCBtn = NGUICustomTools.SetButton(m_BaseGUI, "CNUCBtn", OnUCBtn_Click, null, 0, "sound002");
        m_UCEnable = NGUICustomTools.GetChild<NGUISprite>(m_UCBtn.GetGameObject(), "CheckBox");

        

        m_ReportBtn = NGUICustomTools.SetButton(m_BaseGUI, "ReportBtn", OnReportBtn_Click, null, 1804, "sound002");

        InitTitle();
    }

    //-----------------------------------------------------------
    private void InitTitle()
    {
        // The title bar is cloned into this GUI, and its back button leads to the same handler as
        // the device back button.
        m_TitleBar = new cUIPackageTitle();
        m_TitleBar.Init_ByAutoClone(m_BaseGUI, 711);
        m_TitleBar.SetPreBtn_CB(OnPreBtn_Click);
    }

    //-----------------------------------------------------------
    public override void Show()
    {
        base.Show();

        ShowAccountInfo();
    }

    //-----------------------------------------------------------
    public void ShowAccountInfo()
    {
        // Also called from RequestBindOpenIDResult, which can arrive when the panel is hidden or
        // not yet built; then it does nothing.
        if (!this.IsVisible() || !this.IsInitialize())
        {
            return;
        }

        string userName = string.Empty;

        ENUM_LoginType loginType = UI_ILogin.Instance.GetLoginType();
        switch(loginType)
        {
            case ENUM_LoginType.Normal:
                userName = Project1App.RoleSys().GetAccountName();                
                break;

            case ENUM_LoginType.Facebook:
                // Shown as "Name(Id)", e.g. name Ann and id 42 give "Ann(42)"; with no profile,
                // string 810 is shown instead.
                FacebookRole role = Project1App.instance.FacebookSys.GetPlayerProfile();
                if (role == null)
                {
                    userName = GameDataDB.StrID(810);
                }
                else
                {
                    userName = string.Format("{0}({1})", role.Name, role.Id);
                }
                break;

            //中國平台版本 (NCN)/(UC)
            case ENUM_LoginType.CN_UC:
                userName = Project1App.RoleSys().GetAccountName();                
                break;
			
			//中國平台版本 (NCN)/(QH)
            case ENUM_LoginType.CN_QH:
                userName = Project1App.RoleSys().GetAccountName();
                break;

            //中國平台版本 (NCN)/(4399)
            case ENUM_LoginType.CN_Open4399:
                userName = Project1App.RoleSys().GetAccountName();
                break;

            // An unexpected type shows a debug text with the enum value rather than a blank label.
            default:
                userName = "Unknow LoingType:" + loginType;
                break;
        }

        m_AccountLab.Text = userName;

        // Every bind control is hidden first, so at most one bind button is shown after the
        // operator checks.
        m_FacebookEnable.SetVisible(false);
        m_FacebookBtn.SetVisible(false);
        m_UCBtn.SetVisible(false);
        m_UCEnable.SetVisible(false);

        //中國平台版本 (NCN)/(UC)
        if (C_ResourceControl.NowOperatorType.IndexOf("9U") >= 0)
        {
            // Operators whose type contains "9U" get the UC button, and its check mark follows the
            // UC login state. This test runs before the QH and 4399 test, which shows no bind
            // button at all.
            m_UCBtn.SetVisible(true);
            m_UCEnable.SetVisible(UCSystem.IsLogin());
        }
        //中國平台版本 (NCN)/(QH)/(4399)
        else if (C_ResourceControl.NowOperatorType.IndexOf("QH") >= 0 || C_ResourceControl.NowOperatorType.IndexOf("4399") >= 0)
        {
        }
        else
        {
            // All other operators get the Facebook button, checked when the role has a non-empty
            // bound OpenID.
            m_FacebookBtn.SetVisible(true);
            string strBindID = Project1App.RoleSys().GetBindOpenID();
            m_FacebookEnable.SetVisible(strBindID != null && strBindID.Length > 0);
        }
    }

    //-----------------------------------------------------------
    protected override void ChangePackageTitleParentOnUI()
    {
        m_TitleBar.ChangeParentGameObject(true);
    }

    //-----------------------------------------------------------
    protected override void ChangePackageTitleParentOutUI()
    {
        m_TitleBar.ChangeParentGameObject(false);
    }

   

	//-----------------------------------------------------------
    public override bool OnDeviceReturnBtnPress()
    {
        // Back returns to the system main menu instead of simply closing.
        UI_SystemMain.Instance.Show_ForReturn();
        return true;
    }

    #region Event

    //-----------------------------------------------------------
    private void OnLogoutBtn_Click(NGUIElement Element, object UserData)
    {
        // The logout button calls the same public method other code can call.
        LogoutAccount();
    }

    //-----------------------------------------------------------
    public void LogoutAccount()
    {
        //--- Log out Facebook
        if (Project1App.instance.FacebookSys.IsLoggedIn())
        {
            // Platform sessions are closed first, then the server connection, then local data.
            Project1App.instance.FacebookSys.FBLogoutFacebook();
        }

        //China UC logout procedure
        if (UCSystem.IsLogin())
        {
            UCSystem.Logout();
        }

        ThirdPartySystem.Logout();

        LoginState.DisconnectFormGameServer();

        // This removes every PlayerPrefs key for the app, not just account keys, before the other
        // panels reset their cached guide, campaign and reward state.
        PlayerPrefs.DeleteAll();

        //--- 初始化新手指引
        UI_UserGuide.Instance.ResetUserGuideData(true);
        
        UI_DungeonMap.Instance.ResetUserGuideData();

        UI_CompaignLimitTime.Instance.ResetNewDayCompaignData();

        UI_DungeonMap.Instance.InitComBackFrom();

        UI_RewardBar.Instance.ResetDailyRewardForFirstLogin();

        // GM rights and queued commands are cleared so the next account does not inherit them.
        UI_GMTool.Instance.SetIsGM(false);
        UI_GMTool.Instance.ClearGMCommand();
    }

    //-----------------------------------------------------------
    private void OnFacebookBtn_Click(NGUIElement Element, object UserData)
    {
        // An account that is already bound ignores the click; otherwise a confirm box opens, and
        // OK calls CB_ConnectFacebookOk.
        string strBindID = Project1App.RoleSys().GetBindOpenID();
        if (strBindID != null && strBindID.Length > 0)
        {
            return;
        }

        UI_OkCancelBox.Instance.SetOkCancelBox( GameDataDB.StrID(720), 50, 51, CB_ConnectFacebookOk, null);
    }
    public void CB_ConnectFacebookOk(NGUIButton btn)
    {
        // An existing Facebook session is reused: its profile goes straight to
        // LoginFacebook_Success without a new login.
        if (Project1App.instance.FacebookSys.IsLoggedIn())
        {
            Debug.LogWarning("已經登入過Facebook");
            FacebookRole role = Project1App.instance.FacebookSys.GetPlayerProfile();
            if (role == null)
            {
                Debug.LogWarning("無法取得Facebook資訊");
                return;
            }

            LoginFacebook_Success(role.Id, role.Name);
        }
        else
        {
            // On success the SDK calls LoginFacebook_Success with the id and name.
            Project1App.instance.FacebookSys.FBLoginFacebook(LoginFacebook_Success, null);
        }
    }

    //-----------------------------------------------------------
    void LoginFacebook_Success(string FacebookID, string FacebookName)
    {
        Debug.Log("確認Server是否可以綁定Facebook:" + FacebookID);

        // Operator types containing "TT" go through PrivaTixSDK. All others request the bind
        // directly with the Normal agent type.
        if (C_ResourceControl.NowOperatorType.IndexOf("TT") >= 0)
        {
            PrivaTixSDK.Instance.QueryFaceBookForBindOpenID();
        }
        else
        {
            LoginFacebook_RequestBindOpenID(FacebookID, ENUM_AgentsType.Normal);
        }
    }

    public void LoginFacebook_RequestBindOpenID(string FacebookID, ENUM_AgentsType emAgentsType)
    {
        // Shared by the direct path from LoginFacebook_Success and any caller that gives its own
        // agent type.
        Debug.Log("確認Server是否可以綁定Facebook:" + FacebookID);

        // The wait indicator stays up until RequestBindOpenIDResult hides it.
        UI_WaitRespone.Instance.Show();
        // Set before the request is sent, so the result handler knows to log out of Facebook if
        // the bind fails.
        m_emNeedBindType = ENUM_LoginType.Facebook;
        JsonSlot_Social.RequestBindOpenID(ENUM_LoginType.Facebook, emAgentsType, FacebookID);
    }

    //-----------------------------------------------------------
    private void OnReportBtn_Click(NGUIElement Element, object UserData)
    {
        SendPlainTextMail();
    }

    //-----------------------------------------------------------
    private void SendPlainTextMail()
    {
        // Role data supplies the account name and role name written into the mail body.
        S_RoleData roleData = Project1App.RoleSys().GetRoleData();
        if (roleData == null)
        {
            Debug.LogWarning("無法取得玩家角色資訊");
            return;
        }

        // Recipients come from the current packing info, so without it no mail is composed.
        S_PackingInfo info = PackingInfoMgr.GetNowPackingInfo();
        if (info == null)
        {
            return;
        }

        // Setting up mail configuration that need to shared.
        MailShareComposer _composer = new MailShareComposer();

        // String 1800 is a format string filled with the game title.
        _composer.Subject       = string.Format(GameDataDB.StrID(1800), Project1App.instance.GetGameTileName());// "申訴帳號";
        _composer.Body          = GameDataDB.StrID(1801);//請在此附註您的意見(請勿刪除內文);
        // The body is the note (1801), the account name, the role name after label 1805, and then
        // closing text 1802, each on its own line.
        _composer.Body         += roleData.AccountData.AccountName + "\n";
        _composer.Body += GameDataDB.StrID(1805) + roleData.BaseRoleData.RoleName + "\n";
        _composer.Body         += GameDataDB.StrID(1802);
        _composer.Body         += "\n";
        _composer.IsHTMLBody    = false; // Set to TRUE to use HTML content in the body of the mail.
        _composer.ToRecipients  = info.m_mailToRecipients;
        _composer.CCRecipients  = info.m_mailCCRecipients;
        _composer.BCCRecipients = info.m_mailBCCRecipients;

        // Show mail shared view.
        NPBinding.Sharing.ShowView(_composer, FinishedSharing);
    }

    /// <summary>
    /// The share result is ignored.
    /// </summary>
    private void FinishedSharing(eShareResult _result)
    {
    }

    //-----------------------------------------------------------
    private void OnPreBtn_Click(NGUIElement Element, object UserData)
    {
        // The title bar's back button acts like the device back button.
        OnDeviceReturnBtnPress();
    }
    #endregion


	#region China Third Party Login

    //中國版本NCN (UC)
    private void OnUCBtn_Click(NGUIElement Element, object UserData)
    {
        // Same already-bound check as for Facebook; on OK the box calls CB_ConnectUCOk.
        string strBindID = Project1App.RoleSys().GetBindOpenID();
        if (strBindID != null && strBindID.Length > 0)
        {
            return;
        }

        UI_OkCancelBox.Instance.SetOkCancelBox(GameDataDB.StrID(728), 50, 51, CB_ConnectUCOk, null);
    }
    public void CB_ConnectUCOk(NGUIButton btn)
    {
        // Starts the UC SDK login and then the generic third-party login.
        UCSystem.InitAndLogin(true);
        ThirdPartySystem.Login();
    }


	//-----------------------------------------------------------
	public void ThirdPartyLogin_Success(string SID, ENUM_LoginType loginType)
    {
        Debug.Log("確認Server是否可以綁定 THIRD_PARTY:" + SID);

        // Shown until RequestBindOpenIDResult hides it.
        UI_WaitRespone.Instance.Show();

        // Recorded before the request so a failed bind can close the matching platform session.
        m_emNeedBindType = loginType;
        JsonSlot_Social.RequestBindOpenID(loginType, ENUM_AgentsType.Normal, SID);
    }
    public void RequestBindOpenIDResult(ENUM_BindOpenIDResult emResult)
    {
        // Runs for both outcomes, so the wait indicator always clears when a result arrives.
        UI_WaitRespone.Instance.Hide();

        string strHint  = string.Empty;
        if (emResult == ENUM_BindOpenIDResult.Success)
        {
            strHint     = GameDataDB.StrID(721);

            // Refreshes the name and check marks so the new binding shows.
            ShowAccountInfo();
        }
        else
        {
            // Failure codes map to strings counting up from 722: enum value 2 gives 722, 3 gives
            // 723, and so on.
            strHint     = GameDataDB.StrID((int)emResult - 2 + 722);

            // The platform login made for this bind is undone, so no half-linked session remains.
            switch (m_emNeedBindType)
            {
                case ENUM_LoginType.Facebook:
                    Project1App.instance.FacebookSys.FBLogoutFacebook();
                    break;

                case ENUM_LoginType.CN_UC:
                    // UC is logged out and its SDK closed only while still logged in.
                    if (UCSystem.IsLogin())
                    {
                        UCSystem.Logout();
                        UCSystem.ExitSDK();
                    }
                    break;

                case ENUM_LoginType.CN_QH:
                case ENUM_LoginType.CN_Open4399:
                    // QH and 4399 share the generic third-party system for logout and exit.
                    ThirdPartySystem.Logout();
                    ThirdPartySystem.ExitSDK();
                    break;
            }
        }


        // One notice box shows the success or failure text.
        UI_OkCancelBox.Instance.SetNotifyBox(strHint, 50);
    }
    #endregion


}
