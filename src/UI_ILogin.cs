/*
 * Drives the login screen. It builds the form and picks which third-party login buttons to show,
 * then either resumes the login saved in the game's system data or waits for the player to choose
 * one. Every route (typed account, quick auto-created account, Facebook, UC, or the QH/4399 SDK)
 * ends in LoginState.StartLogin or an SDK call, and then the screen hides. The type, account and
 * password of the current attempt are kept in shared fields. SaveLoginSetting and LoadLoginSetting
 * copy those fields to and from GameSystemData, and GetLoginType and CheckLogout read the type
 * back. Initialize must run before Show or Update, because they use the controls it looks up.
 */
using System;
using UnityEngine;
using System.Runtime;
using GameFramework;

// 對應[UIPrefab/NGUI_Login.prefab]
public class UI_ILogin : NGUIChild
{
    // Element
    private NGUIInput m_AccountInput;
    /// <summary>
    /// Initialize looks up the account and password inputs by child name; every method that reads
    /// or focuses them depends on that.
    /// </summary>
    private NGUIInput m_PasswordInput;
    private NGUILabel m_ResolutionLab;        
    private NGUIButton m_AutoCreateBtn;
    private NGUIButton m_RegisterLoginBtn;

    // Normal登入
    private GameObject m_NormalLoginObj = null;

    // GridBtn
    private NGUIGrid m_BtnGrid;
    /// <summary>
    /// Exactly one of these three grid buttons is made visible, chosen by the operator type in
    /// Initialize.
    /// </summary>
    private NGUIButton m_OpenIDLoginBtn_FB;
    private NGUIButton m_OpenIDLoginBtn_UC;
    private NGUIButton m_OpenIDLoginBtn_QH;
    
    // 暫時記錄用不用授權
    private ENUM_LoginType m_emLoginType;
    /// <summary>
    /// Account and password of the current or saved attempt. For third-party logins both hold the
    /// same SDK or Facebook ID.
    /// </summary>
    private string m_strAccount;
    private string m_strPassword;

    // Facebook
    private bool m_bFacebook_GameRuleReaded = false;
    
    /// <summary>
    /// The constructor is protected, so each subclass supplies its own prefab path.
    /// </summary>
    protected UI_ILogin(string GUI_PREFAB_PATH) : base(GUI_PREFAB_PATH){}
    public static UI_ILogin Instance
    {
        get
        {
            // The instance is looked up again on every access from the current packing info, so
            // the object returned depends on which package is active.
            S_PackingInfo PackingInfo = PackingInfoMgr.GetNowPackingInfo();
            return PackingInfo.LoginUI;
        }        
    }
    public override void Initialize()
    {
        // Repeated calls return at once, so controls and event handlers are wired only once.
        if (IsInitialize() == true)
            return;
        
        // Init GUI        
        base.Initialize();
        // Element
        m_AccountInput = NGUICustomTools.GetChild<NGUIInput>(m_BaseGUI, "AccountInput");
        // The input limits are 64 characters for the account and 32 for the password.
        m_AccountInput.SetCharacterLimit(64);
        m_PasswordInput = NGUICustomTools.GetChild<NGUIInput>(m_BaseGUI, "PasswordInput");
        m_PasswordInput.SetCharacterLimit(32);
        SetBottomInfo();

        // Button        
        NGUICustomTools.SetButton(m_BaseGUI, "ReturnBtn", OnReturnBtn_Click, null, 1024, "sound002");
        NGUICustomTools.SetButton(m_BaseGUI, "LoginBtn", OnOkBtn_Click, null, 48, "sound002");
        NGUICustomTools.SetButton(m_BaseGUI, "RegisterBtn", OnRegisterBtn_Click, null, 1000, "sound002");
        // 快速進入
        m_AutoCreateBtn = NGUICustomTools.SetButton(m_BaseGUI, "AutoCreateBtn", OnAutoCreateBtn_Click, null, 1019, "sound002");
        // A function-switch row controls the button: it shows when DungeonDBFID is 1 or more and
        // hides at 0. If the row is missing, a warning is logged and the button keeps its prefab
        // visibility.
        S_FunctionSwitch_Tmp Tmp = GameDataDB.FunctionSwitchDB.GetData((int)ENUM_Function.Login_AutoCreateBtn);
        if (Tmp == null)
        {
            Debug.LogWarning("沒有功能[" + (int)ENUM_Function.Login_AutoCreateBtn + "]對應的樣版");
        }
        else
        {
            m_AutoCreateBtn.SetVisible(Tmp.DungeonDBFID >= 1);
        }
        // QuckLogin
        m_RegisterLoginBtn = NGUICustomTools.SetButton(m_BaseGUI, "RegisterLoginBtn", OnRegisterLoginBtn_Click, null, 1023, "sound002");
        Tmp = GameDataDB.FunctionSwitchDB.GetData((int)ENUM_Function.Login_RegisterLoginBtn);
        if (Tmp == null)
        {
            Debug.LogWarning("沒有功能[" + (int)ENUM_Function.Login_RegisterLoginBtn + "]對應的樣版");
        }
        else
        {
            m_RegisterLoginBtn.SetVisible(Tmp.DungeonDBFID >= 1);
        }

        // Submitting the password field starts the same typed-account login as the OK button.
        EventDelegate.Add(m_PasswordInput.GetUIInput().onSubmit, OnPasswordInput_Submit);


        // 設定文字
        NGUICustomTools.SetLabel(m_BaseGUI, "TitleLab", 45);
        NGUICustomTools.SetLabel(m_BaseGUI, "AccountLab", 46);
        NGUICustomTools.SetLabel(m_BaseGUI, "PasswordLab", 47);
        NGUICustomTools.SetLabel(m_BaseGUI, "ClickIconOpenIDLoginLab", 1700);
        NGUICustomTools.SetLabel(m_BaseGUI, "VersionLab", "Ver. " + Project1ConfigReader.ClientVersion);

        // 一般登入
        m_NormalLoginObj = NGUICustomTools.GetGameObject(m_BaseGUI, "NormalLogin", true);
        // The typed-account panel starts hidden. The register-login button opens it and the return
        // button closes it.
        m_NormalLoginObj.SetActive(false);

        // OpenID登入
        m_BtnGrid = NGUICustomTools.GetChild<NGUIGrid>(m_BaseGUI, "BtnGrid");        
        m_OpenIDLoginBtn_FB = NGUICustomTools.SetButton(m_BtnGrid.GetGameObject(), "OpenIDLoginBtn_FB", OnFacebookLogin_Click, null, 0, "sound002");
        m_OpenIDLoginBtn_UC = NGUICustomTools.SetButton(m_BtnGrid.GetGameObject(), "OpenIDLoginBtn_UC", OnUCLogin_Click, null, 0, "sound002");
        m_OpenIDLoginBtn_QH = NGUICustomTools.SetButton(m_BtnGrid.GetGameObject(), "OpenIDLoginBtn_QH", OnQHLogin_Click, null, 0, "sound002");
        // All three buttons are hidden first, and then one is shown by a substring test on the
        // operator type, in the order 9U, QH, 4399. Anything else gets Facebook.
        m_OpenIDLoginBtn_FB.SetVisible(false);
        m_OpenIDLoginBtn_UC.SetVisible(false);
        m_OpenIDLoginBtn_QH.SetVisible(false);
        if (C_ResourceControl.NowOperatorType.IndexOf("9U") >= 0)
        {
            m_OpenIDLoginBtn_UC.SetVisible(true);
        }
        else if (C_ResourceControl.NowOperatorType.IndexOf("QH") >= 0)
        {
            m_OpenIDLoginBtn_QH.SetVisible(true);
        }
        else if (C_ResourceControl.NowOperatorType.IndexOf("4399") >= 0)
        {
            // The 4399 operator reuses the QH button and its click handler, changing only the
            // sprite on the button and on its Background child.
            string Icon = "Login_icon_4399";
            m_OpenIDLoginBtn_QH.SetVisible(true);
            m_OpenIDLoginBtn_QH.SetSpriteName(Icon);

            NGUISprite Sprite = NGUICustomTools.GetChild<NGUISprite>(m_OpenIDLoginBtn_QH.GetGameObject(), "Background");
            Sprite.SetSpriteName(Icon);
        }
        else
        {
            m_OpenIDLoginBtn_FB.SetVisible(true);
        }

        // The grid is laid out again after the visibility changes, so the visible button takes the
        // place of the hidden ones.
        m_BtnGrid.Reposition();
    }

    private void SetBottomInfo()
    {
        m_ResolutionLab = NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "ResolutionLab");

        // Shows the current screen size, for example 1280x720.
        m_ResolutionLab.Text = string.Format("{0}x{1}", Screen.width, Screen.height);

        NGUICustomTools.SetLabel(m_BaseGUI, "VersionLab", "Ver. " + Project1ConfigReader.ClientVersion);        
    }

    public override void Show()
    {
        base.Show();

        // The password field is emptied on every Show. If auto-login then starts a login, the
        // loading overlay stays up; it is hidden only when auto-login returns false.
        m_PasswordInput.Text = String.Empty;
        if (AutoLogin() == false)
        {
            SetupLoginUI();
        }        
    }

    public void ShowForUCLoginReturn()
    {
        // This path skips auto-login and does not clear the password field, so returning from the
        // UC SDK does not start another login at once.
        base.Show();
        SetupLoginUI();
    }

    private void SetupLoginUI()
    {
        UI_IOnLoading.Instance.Hide();        
    }

    public override void Hide()
    {
        base.Hide();        
    }

    public override void Update()
    {
        if (IsInitialize() == false)
            return;

        // Return or Tab moves focus to the password field whenever it is not already focused. It
        // does not submit.
        if (Input.GetKeyUp(KeyCode.Return) == true ||
            Input.GetKeyUp(KeyCode.Tab) == true)
        {
            if (m_PasswordInput.IsFocus() == false)
            {
                m_AccountInput.SetFocus(false);
                m_PasswordInput.SetFocus(true);
            }   
        }
    }

    public ENUM_LoginType GetLoginType()
    {
        return m_emLoginType;
    }

    #region 登入GameServer處理    
    private void LoingServer_ByUI()
    {
        Debug.Log("一般帳號登入...");
        // The loading step is shown before validation. On an empty field the screen hides and a
        // notify box is shown. Its callback, LoingServer_Fail, shows the screen again.
        UI_IOnLoading.Instance.ShowForLoginServer(ENUM_ShowLoginStep.BeginLogin, null);

        m_emLoginType = ENUM_LoginType.Normal;
        m_strAccount = m_AccountInput.Text;
        m_strPassword = m_PasswordInput.Text;

        // If the account is null or empty, this branch returns early and LoginState.StartLogin is
        // never called.
        if (m_strAccount == null || m_strAccount.Length == 0)
        {
            Hide();
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(1025), 50, LoingServer_Fail, 0);
            return;
        }

        if (m_strPassword == null || m_strPassword.Length == 0)
        {
            Hide();
            // The message text is two string-table entries joined together.
            String strInfo = GameDataDB.StrID(10);
            strInfo += GameDataDB.StrID(24);
            UI_OkCancelBox.Instance.SetNotifyBox(strInfo, 50, LoingServer_Fail, 0);
            return;
        }
        
        // StartLogin runs before Hide, so the login is already under way when the screen closes.
        LoginState.StartLogin(m_emLoginType, m_strAccount, m_strPassword);
        Hide();
    }

    private void LoingServer_Fail(NGUIButton btn)
    {
        ClearLoginPassword();
        Show();
    }

    /// <summary>
    /// Runs when the Facebook SDK reports success. It is also called directly from auto-login when
    /// a Facebook session and profile already exist.
    /// </summary>
    private void LoginFacebook_Success(string FacebookID, string FacebookName)
    {
        Debug.Log("使用Facebook帳號[" + FacebookID + "][" + FacebookName + "]登入");

        // Check: LinkAccount
        if (C_ResourceControl.NowOperatorType.IndexOf("TT") >= 0)
        {
            PrivaTixSDK.Instance.QueryFaceBookForLogin();
        }
        else
        {
            Login_ByThirdParty(ENUM_LoginType.Facebook, FacebookID);
        }

        #region AppsFlyer Tracking Event --全球各地
        GameAppsFlyerManager.Instance.TrackRegister();
        #endregion
    }

    /// <summary>
    /// Third-party IDs act as both account and password. This method always returns true.
    /// </summary>
    public bool Login_ByThirdParty(ENUM_LoginType emLoginType, string ThirdPartyID)
    {
        m_emLoginType = emLoginType;
        m_strAccount = ThirdPartyID;
        m_strPassword = ThirdPartyID;
        LoginState.StartLogin(m_emLoginType, m_strAccount, m_strPassword);
        Hide();

        return true;
    }

    private void LoginFacebook_Fail()
    {
        // The saved setting is reset to Normal with an empty account. The following Show therefore
        // finds nothing to auto-login, returns false and leaves the form visible.
        ClearLoginSetting();
        Show();
    }

    public void LoginCNUC_Success(string SID)
    {
        Debug.Log("使用UC帳號登入");
        m_emLoginType = ENUM_LoginType.CN_UC;
        m_strAccount = SID;
        m_strPassword = SID;

        LoginState.StartLogin(m_emLoginType, m_strAccount, m_strPassword);
        Hide();

        #region AppsFlyer Tracking Event --中國UC
        GameAppsFlyerManager.Instance.TrackRegister();
        #endregion
    }

    public void LoginThirdParty_Success(string SID, ENUM_LoginType loginType)
    {
        Debug.Log(String.Format("使用LoginType:{0}登入", loginType));
        m_emLoginType = loginType;
        m_strAccount = SID;
        m_strPassword = SID;

        LoginState.StartLogin(m_emLoginType, m_strAccount, m_strPassword);
        Hide();

        #region AppsFlyer Tracking Event --中國圈外
        GameAppsFlyerManager.Instance.TrackRegister();
        #endregion
    }

    /// <summary>
    /// Returns true when a login or SDK flow was started, which tells Show not to set up the form.
    /// </summary>
    private bool AutoLogin()
    {        
        return AutoLogin_ByUserData();
    }

    private bool AutoLogin_ByUserData()
    {
        Debug.Log("自動登入");

        // The shared fields are overwritten with whatever the system data holds. If there is no
        // system data, the fields keep their current values.
        LoadLoginSetting();
        switch (m_emLoginType)
        {
            case ENUM_LoginType.Normal:
                // NormalLogin的資訊有存，但因為沒有記密碼所以無法登入
                if (m_strAccount.Length == 0 || m_strPassword.Length == 0)
                    return false;

                m_AccountInput.Text = m_strAccount;
                m_PasswordInput.Text = m_strPassword;
                LoingServer_ByUI();
                Hide();

                return true;

            // An existing Facebook session with a profile logs in at once. Otherwise the Facebook
            // login flow is started, and true is still returned, because that flow's callbacks
            // decide what happens next.
            case ENUM_LoginType.Facebook:
                if (Project1App.instance.FacebookSys.IsLoggedIn())
                {
                    FacebookRole Profile = FacebookLogin.GetPlayerProfile();
                    if (Profile != null)
                    {
                        LoginFacebook_Success(Profile.Id, Profile.Name);
                        return true;
                    }
                }
                Project1App.instance.FacebookSys.FBLoginFacebook(LoginFacebook_Success, LoginFacebook_Fail);
                Hide();
                return true;

            case ENUM_LoginType.CN_UC:
                UCSystem.Login();
                Hide();
                return true;

            // QH and 4399 share one SDK entry point, so both saved types resume through
            // ThirdPartySystem.
            case ENUM_LoginType.CN_QH:
            case ENUM_LoginType.CN_Open4399:
                ThirdPartySystem.Login();
                Hide();
                return true;

            default:
                Debug.LogWarning("AutoLogin_ByUserData:未知的登入方式[" + m_emLoginType + "]");
                return false;
        }
    }

    /// <summary>
    /// Uses the account and password from the server setting. It starts a login only when both are
    /// non-empty.
    /// </summary>
    private bool AutoLogin_BySettingXML()
    {
        ServerSetting Setting = Project1App.instance.GetServerSetting();
        if (Setting.ID.Length > 0 && Setting.Password.Length > 0)
        {
            LoginState.StartLogin(ENUM_LoginType.Normal, Setting.ID, Setting.Password);
            Hide();
            return true;
        }
        return false;
    }
    #endregion

    #region 登出/離開處理
    public void CheckLogout(bool DirectShow = false)
    {
        // SDK logins leave through their SDK's exit. Every other type asks for confirmation, and
        // pressing OK closes the application.
        if (Instance.GetLoginType() == ENUM_LoginType.CN_UC)
        {
            UCSystem.ExitSDK();
        }
        else if (Instance.GetLoginType() == ENUM_LoginType.CN_QH || Instance.GetLoginType() == ENUM_LoginType.CN_Open4399)
        {
            ThirdPartySystem.ExitSDK();
        }
        else
        {
            UI_OkCancelBox.Instance.SetOkCancelBox(GameDataDB.StrID(7), 50, 51, CB_Logout, null);

            // DirectShow shows the confirmation box without its opening effect.
            if (DirectShow)
            {
                UI_OkCancelBox.Instance.DirectShowWithoutEffect();
            }
        }
    }
    private void CB_Logout(NGUIButton btn)
    {
        Project1App.instance.ExitApplication();        
    }
    #endregion

    #region Event    
    private void OnPasswordInput_Submit()
    {
        m_PasswordInput.SetFocus(false);
        LoingServer_ByUI();
    }

    private void OnReturnBtn_Click(NGUIElement Element, System.Object UserData)
    {
        m_NormalLoginObj.SetActive(false);
    }
    private void OnOkBtn_Click(NGUIElement Element, System.Object UserData)
    {
        LoingServer_ByUI();
    }
    private void OnRegisterBtn_Click(NGUIElement Element, System.Object UserData)
    {
        // If the package has a game-rule screen, the player must accept it first, and the register
        // screen opens from that screen's OK callback.
        S_PackingInfo PackingInfo = PackingInfoMgr.GetNowPackingInfo();
        if (PackingInfo.GameRuleUI == null)
        {
            Hide();
            UI_LoginAccountRegister.Instance.Show();
        }
        else
        {
            PackingInfo.GameRuleUI.SetShowGameRole(ENUM_Function.Null, OnGameRuleOk_Click_ForRegister);
        }
    }
    private void OnGameRuleOk_Click_ForRegister(NGUIElement Element, System.Object UserData)
    {
        Hide();
        UI_LoginAccountRegister.Instance.Show();
    }

    public void OnFacebookLogin_Click(NGUIElement Element, System.Object UserData)
    {
        S_PackingInfo PackingInfo = PackingInfoMgr.GetNowPackingInfo();
        // The game rules are shown only until they are accepted once. The flag is set in the
        // Facebook OK callback and lasts for the lifetime of this object.
        if ((PackingInfo.GameRuleUI == null) || (m_bFacebook_GameRuleReaded == true))
        {
            Project1App.instance.FacebookSys.FBLoginFacebook(LoginFacebook_Success, LoginFacebook_Fail);
        }
        else
        {
            PackingInfo.GameRuleUI.SetShowGameRole(ENUM_Function.Null, OnGameRuleOk_Click_ForFaceook);
        }       
    }

    public void OnUCLogin_Click(NGUIElement Element, System.Object UserData)
    {
        UCSystem.Login();
    }


    public void OnQHLogin_Click(NGUIElement Element, System.Object UserData)
    {        
        ThirdPartySystem.Login();
    }
    
    private void OnGameRuleOk_Click_ForFaceook(NGUIElement Element, System.Object UserData)
    {
        m_bFacebook_GameRuleReaded = true;
        Project1App.instance.FacebookSys.FBLoginFacebook(LoginFacebook_Success, LoginFacebook_Fail);
    }

    public void OnAutoCreateBtn_Click(NGUIElement Element, System.Object UserData)
    {
        S_PackingInfo PackingInfo = PackingInfoMgr.GetNowPackingInfo();
        // This method reads the same accepted-rules flag as the Facebook button, but its own OK
        // callback does not set it. The login screen hides on both branches, including while the
        // rules are shown.
        if ((PackingInfo.GameRuleUI == null) || (m_bFacebook_GameRuleReaded == true))
        {
            if (AutoCreateLogin_ByUserData() == false)
            {
                LoginState.AutoCreateAccount();
            }
        }
        else
        {
            PackingInfo.GameRuleUI.SetShowGameRole(ENUM_Function.Null, OnGameRuleOk_Click_ForAutoCreate);
        }

        Hide();
    }

    /// <summary>
    /// Reuses the auto-created account stored in system data (arguments 1, 1). It returns false
    /// when there is no system data or no stored account, and the caller then asks LoginState to
    /// create a new account. This method does not hide the screen.
    /// </summary>
    public bool AutoCreateLogin_ByUserData()
    {
        GameSystemData GSData = Project1App.GetGameSystemData();
        if (GSData == null)
            return false;

        string AutoCreateAccount = GSData.GetAutoCreateAccount(1, 1);
        if (AutoCreateAccount == String.Empty)
            return false;

        m_emLoginType = ENUM_LoginType.Normal;
        m_strAccount = AutoCreateAccount;
        m_strPassword = "1234";
        LoginState.StartLogin(m_emLoginType, m_strAccount, m_strPassword);

        return true;
    }

    public void OnRegisterLoginBtn_Click(NGUIElement Element, System.Object UserData)
    {
        // Only opens the typed-account panel; it never closes it.
        if (m_NormalLoginObj.activeInHierarchy == false)
        {
            m_NormalLoginObj.SetActive(true);
        }
    }

    private void OnGameRuleOk_Click_ForAutoCreate(NGUIElement Element, System.Object UserData)
    {
        if (AutoCreateLogin_ByUserData() == false)
        {
            LoginState.AutoCreateAccount();
        }
    }    
    #endregion
        
    public void ClearLoginPassword()
    {
        m_strPassword = String.Empty;
    }

    /// <summary>
    /// For rejection results, an auto-created account is deleted from system data and saved, so the
    /// next quick entry creates a new account. For example, "AU_42" has index 0, so its first three
    /// characters equal "AU_" and it is deleted. "XAU_1" has index 1, so its prefix is "XAU" and it
    /// is kept. Any other result leaves the stored data unchanged.
    /// </summary>
    public void LoginResultProcess(PlayerLogin_Result emResult)
    {
        switch (emResult)
        {
            case PlayerLogin_Result.AccountNotExist:
            case PlayerLogin_Result.AccountError:
            case PlayerLogin_Result.PasswordError:
            case PlayerLogin_Result.Banned:
            case PlayerLogin_Result.QueryError:
                if (m_strAccount.IndexOf("AU_") >= 0)
                {
                    // IndexOf returned 0 or more, so the account has at least three characters and
                    // Substring(0, 3) cannot fail.
                    string Check = m_strAccount.Substring(0, 3);
                    if (Check == "AU_")
                    {
                        Project1App.GetGameSystemData().DelAutoCreateAccount(1, 1);
                        Project1App.SaveData();
                    }
                }            
                break;
            default:
                
                break;
        }
    }

    public void ClearLoginSetting()
    {
        m_emLoginType = ENUM_LoginType.Normal;
        m_strAccount = String.Empty;
        m_strPassword = String.Empty;
        SaveLoginSetting();        
    }

    /// <summary>
    /// Changes only the account and password. The login type is left as it is, and nothing is
    /// written until SaveLoginSetting is called.
    /// </summary>
    public void SetLoginData_ForNewCreateAccount(string Account, string Password)
    {
        m_strAccount = Account;
        m_strPassword = Password;  
    }

    /// <summary>
    /// Writes the current type, account and password to system data and saves at once. It does
    /// nothing when there is no system data.
    /// </summary>
    public void SaveLoginSetting()
    {
        GameSystemData GSData = Project1App.GetGameSystemData();
        if (GSData == null)
            return;

        GSData.emLoginType = m_emLoginType;
        GSData.AccountName = m_strAccount;
        GSData.Password = m_strPassword;
        Project1App.SaveData();
    }

    private void LoadLoginSetting()
    {
        GameSystemData GSData = Project1App.GetGameSystemData();
        if (GSData == null)
            return;
        m_emLoginType = GSData.emLoginType;
        m_strAccount = GSData.AccountName;
        m_strPassword = GSData.Password;

    }
}
