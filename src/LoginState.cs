/*
 * Drives the login scene: begin clears per-login client data and shows the login UI, and update
 * pumps whichever platform system matches the operator string. StartLogin, CreateAccount and
 * AutoCreateAccount keep credentials in static fields and then go through the policy server, whose
 * connection waits for a maintenance-window check in a coroutine. The server callbacks
 * OnJson_CheckVersionAndLogin and OnJson_CreateAccountResultHandler read those static fields back,
 * so they must be set before the policy server replies. A version match leads to LoginGameServer,
 * which sets up and connects the game server; each failure shows a notify box whose button brings
 * the login UI back.
 */
using UnityEngine;
using System.Collections;

public class LoginState : GameFramework.SceneState
{
    /// <summary>
    /// Set by StartLogin, and reset to Normal when a successful account creation starts its
    /// follow-up login.
    /// </summary>
    static ENUM_LoginType m_emLoginType;
    /// <summary>
    /// Account name used for the game server login; replaced by the account name the policy server
    /// returns for OpenID login types, and by the returned name after automatic account creation.
    /// </summary>
    static string m_Name;
    /// <summary>
    /// Password paired with m_Name, read back when the policy server reply triggers the game server
    /// login.
    /// </summary>
    static string m_Password;

    //類型定義
    public class GameServer
    {
        public string ServerName;
        public string IP;
        public int Port;
        /// <summary>
        /// Sent with the credentials to SetGameServerNameAndPassword; the path that has no policy
        /// server fixes it at 1.
        /// </summary>
        public int WorldID;
    }
    //////////////////////////////////////////////////////////////////////////////////////////////

    public LoginState(string name, string sceneName, GameFramework.GameApplication gameApplication)
        : base(name, sceneName, gameApplication)
    {
    }

    //在這裡寫初始化
    public override void begin()
    {
        base.begin();

        UI_OkCancelBox.Instance.Initialize();
        // Only the RunTime resource type shows the loading overlay on entry; update then calls its
        // CheckUpdate every frame.
        if (C_ResourceControl.NowResourceType == ENUM_ResourceType.RunTime)
        {
            UI_IOnLoading.Instance.Show();
        }
        
        //每次進入選擇角色時都清除上次的資料
        Project1App.RoleSys().ResetData();

        //每次登入都要重置登入時有向Server更新的好友資訊
        Project1App.instance.FriendSys.ResetData();

        //每次登入都要重置登入時有向Server更新的排行榜資訊
        UI_BillBoard.Instance.ResetFirstLogin();

        //每次登入都清除搖骰子的冷卻時間
        UI_LottoSelectCount.Instance.ReleaseColdDownData();

        //讓選角能夠跑
        Project1App.RoleSys().SetRoleSyncDone(false);

        // The login UI is shown only after role, friend, leaderboard and dice cooldown data have
        // been reset, so each login starts from cleared state.
        UI_ILogin.Instance.Show();

        UI_PingCheck.Instance.StopPingCheck();
    }

    //在這裡寫更新
    public override void update()
    {
        base.update();

        // The operator string picks which platform system to pump each frame: containing "9U"
        // drives UCSystem, containing "QH" or "4399" drives ThirdPartySystem, and anything else
        // falls to the Facebook system. These are substring checks made in this order, so a string
        // containing both "9U" and "QH" takes the first branch.
        if (C_ResourceControl.NowOperatorType.IndexOf("9U") >= 0)
        {
            UCSystem.Update();
        }
        else if (
            C_ResourceControl.NowOperatorType.IndexOf("QH") >= 0 ||
            C_ResourceControl.NowOperatorType.IndexOf("4399") >= 0
            )
        {
            ThirdPartySystem.Update();
        }
        else
        {
            Project1App.instance.FacebookSys.Update();
        }

        // Runs every frame whichever platform branch was taken.
        UI_IOnLoading.Instance.CheckUpdate();
    }

    //在這裡寫結束
    public override void end()
    {
        base.end();
        // Hiding the login UI here keeps it from showing over the next scene.
        UI_ILogin.Instance.Hide();
    }
    /////////////////////////////////////////////////////////////////////////////////////

    public static void StartLogin(ENUM_LoginType emLoginType, string Name, string Password)
    {
        //記錄登入資訊
        m_emLoginType = emLoginType;
        // Kept static because the policy server answers later through OnJson_CheckVersionAndLogin,
        // which for Normal logins uses these fields rather than its own parameters.
        m_Name = Name;
        m_Password = Password;

        PolicyServerSetting PolicyServer = Project1App.instance.GetPolicyServerSetting();
        // A null or empty policy server IP skips the policy server and logs in straight to the
        // game server from the local setting; otherwise the policy server path runs with
        // bNeedConnect true, so the maintenance check comes before connecting.
        if (
            (PolicyServer.ServerIP == null) ||
            (PolicyServer.ServerIP.Length == 0)
            )
        {
            Debug.LogWarning("PolicyServe的設定不存在,直接登入GameServer");

            LoginGameServer_DebugMode(Name, Password);
            return;
        }
        LoginPolicyServer(
            PolicyServer.ServerIP,
            PolicyServer.ServerPort,
            m_emLoginType,
            m_Name,
            m_Password,
            //需要Connect
            true);

    }
    //////////////////////////////////////////////////////////////////////////////////////////
    static void LoginGameServer_DebugMode(string Name, string Password)
    {
        // Builds a game server target from the local ServerSetting with world 1 and an empty SID;
        // the version check done on the policy server path never runs here.
        ServerSetting ServerSetting = Project1App.instance.GetServerSetting();

        Debug.LogWarning(
            "無法取得PolicyServer的設定資訊,使用預設連線資訊 " +
            "ServerURL[" + ServerSetting.ServerURL + "] " +
            "Port[" + ServerSetting.ServerPort + "]");
        LoginGameServer(new GameServer()
        {
            ServerName = "DevelopGameServer",
            IP = ServerSetting.ServerURL,
            Port = ServerSetting.ServerPort,
            WorldID = 1
        },
            Name,
            Password,
            string.Empty);
    }
    //////////////////////////////////////////////////////////////////////////////////////////
    public static void CreateAccount(string Name, string Password)
    {
        // Unlike StartLogin this leaves m_emLoginType as it was; the success handler sets it to
        // Normal before logging in.
        Debug.Log("Create Account[" + Name + "]");

        //記錄登入資訊
        m_Name = Name;
        m_Password = Password;

        PolicyServerSetting PolicyServer = Project1App.instance.GetPolicyServerSetting();
        // With no policy server IP no account can be created, so this only logs and returns,
        // though m_Name and m_Password have already been overwritten.
        if (string.IsNullOrEmpty(PolicyServer.ServerIP))
        {
            Debug.LogWarning("沒有連向PolicyServer資訊無法建立帳號");
            return;
        }
        CreateAccountOnPolicyServer(
            PolicyServer.ServerIP,
            PolicyServer.ServerPort,
            m_Name,
            m_Password
            );
    }
    /// <summary>
    /// No credentials are stored here; the account name arrives later in
    /// OnJson_CreateAccountResultHandler.
    /// </summary>
    public static void AutoCreateAccount()
    {
        PolicyServerSetting PolicyServer = Project1App.instance.GetPolicyServerSetting();
        if (string.IsNullOrEmpty(PolicyServer.ServerIP))
        {
            Debug.LogWarning("沒有連向PolicyServer資訊無法建立帳號");
            return;
        }
        AutoCreateAccountOnPolicyServer(
            PolicyServer.ServerIP,
            PolicyServer.ServerPort);
    }
    //////////////////////////////////////////////////////////////////////////////////////////
    //使用者要求斷開連結
    public static void DisconnectFormGameServer()
    {
        //因為是使用者手動離開GameServer
        //因此這時需要清空登入資訊防止繼續使用之前的登入資訊自動登入
        UI_ILogin.Instance.ClearLoginSetting();

        //斷開所有連線
        Project1App.instance.serverSevice.DisconnectGameServer();
        Project1App.instance.serverSevice.DisconnectChatServer();
    }
     /////////////////////////////////////////////////////////////////////////////////////
    //GameServer
    /////////////////////////////////////////////////////////////////////////////////////
    //登入遊戲伺服器
    static void LoginGameServer(
        GameServer TheGameServer, string name, string password, string SID)
    {
        Project1App.RoleSys().SetRoleNameAndPassword(name, password);

        // Only for operator strings containing "TT" does the login also call the PrivaTixSDK
        // OpenID login: a Normal name starting with "AU_" passes true, a Normal name with no "AU_"
        // and Facebook logins pass false, and the CN login types make no SDK call.
        if (C_ResourceControl.NowOperatorType.IndexOf("TT") >= 0)
        {
            switch (m_emLoginType)
            {
                case ENUM_LoginType.Normal:
                    // For example "AU_test" passes both checks and calls LoginOpenID(true), while
                    // "xAU_" passes IndexOf but fails the prefix check and makes no SDK call at
                    // all.
                    if (name.IndexOf("AU_") >= 0)
                    {
                        string au_ = name.Substring(0, 3);
                        if (au_ == "AU_")
                        {
                            PrivaTixSDK.Instance.LoginOpenID(true);//帳號密碼登入
                        }
                    }
                    else
                    {
                        PrivaTixSDK.Instance.LoginOpenID(false);//雙平台登入
                    }
                    break;
                case ENUM_LoginType.Facebook:
                    PrivaTixSDK.Instance.LoginOpenID(false);//雙平台登入
                    break;
                case ENUM_LoginType.CN_UC:
                    break;
                case ENUM_LoginType.CN_QH:
                    break;
                case ENUM_LoginType.CN_Open4399:
                    break;
            }
        }

        //建立遊戲伺服器連線
        Project1App.instance.serverSevice.SetGameServerConnectServerInfo(
            TheGameServer.IP, TheGameServer.Port, 0);
        // The SID is empty for Normal and debug logins and comes from the policy server for
        // third-party logins; the world ID goes along with the credentials.
        Project1App.instance.serverSevice.SetGameServerNameAndPassword(name, password, SID, TheGameServer.WorldID);
        // Connecting starts only after both the address and the credentials are set.
        Project1App.instance.serverSevice.ConnectGameServer();

    }



    /// <summary>
    /// Drops the game server connection first, then builds the message as the generic failure text,
    /// the numeric result code and a text chosen by the result.
    /// </summary>
    public static void OnJson_LoginResultFaultHandler(PlayerLogin_Result emResult)
    {
        Project1App.instance.serverSevice.DisconnectGameServer();

        Debug.LogWarning("登入失敗!:" + emResult);
        
        bool NeedBackToLoginSelectRole = false;
        // For example a result whose int value is 5 gives StrID(10) + " 5:" followed by the reason
        // text picked below.
        string LoginFaultMsgStrID = GameDataDB.StrID(10/*登入失敗!*/) + string.Format(" {0}:", (int)emResult);
        switch (emResult)
        {
            case PlayerLogin_Result.AccountNotExist:
                LoginFaultMsgStrID += GameDataDB.StrID(22);//帳號不存在!
                NeedBackToLoginSelectRole = true;
                break;
            case PlayerLogin_Result.AccountError:
                LoginFaultMsgStrID += GameDataDB.StrID(23);//帳號錯誤!
                NeedBackToLoginSelectRole = true;
                break;
            case PlayerLogin_Result.PasswordError:
                LoginFaultMsgStrID += GameDataDB.StrID(24);//密碼錯誤!
                NeedBackToLoginSelectRole = true;
                break;
            // The three duplicate-login results share one message.
            case PlayerLogin_Result.LoginDuplicate_DBLock:
            case PlayerLogin_Result.LoginDuplicate_CliLock:
            case PlayerLogin_Result.LoginDuplicate_AccountLock:
                LoginFaultMsgStrID += GameDataDB.StrID(25);//玩家已經登入,可能再其他地方登入!
                break;
            case PlayerLogin_Result.Banned:
                LoginFaultMsgStrID += GameDataDB.StrID(26);//帳號已經被Ban!(loginresult)
                break;
            case PlayerLogin_Result.QueryError:
                LoginFaultMsgStrID += GameDataDB.StrID(27);//登入資料錯誤(db query error)!
                break;
            case PlayerLogin_Result.ServerShutdown:
                LoginFaultMsgStrID += GameDataDB.StrID(28);//伺服器關閉中(server shutdown)!
                break;
            //強化功能
            case PlayerLogin_Result.SIDPasswordNotExist:                  //帳號(SID，kbid)不存在
                LoginFaultMsgStrID += GameDataDB.StrID(29);//帳號(SID，kbid)不存在
                break;
            case PlayerLogin_Result.SIDPasswordError:                     //帳號(SID，kbid)密碼錯誤
                LoginFaultMsgStrID += GameDataDB.StrID(30);//帳號(SID，kbid)密碼錯誤
                break;
            case PlayerLogin_Result.ConnectionsFull:                      //伺服器滿線拉 (777port的滿線)
                LoginFaultMsgStrID += GameDataDB.StrID(32);//伺服器滿線拉
                break;
            case PlayerLogin_Result.GetUCIDError:                         //WSecurity取得UCID錯誤
                LoginFaultMsgStrID += GameDataDB.StrID(1022);
                break;
            default:
                // Results not listed get the unknown-error text, but still carry their numeric
                // code from the prefix.
                LoginFaultMsgStrID += GameDataDB.StrID(33/*未知錯誤!*/);
                break;
        }

        // Closing the notify box reopens the login UI through OnLoginFaultBtn, after the saved
        // login settings below have been cleared.
        UI_OkCancelBox.Instance.SetNotifyBox(LoginFaultMsgStrID, 50,
            new MouseEventCallbackDelegate(OnLoginFaultBtn), 0);

        //執行登入失敗的處理
        UI_ILogin.Instance.LoginResultProcess(emResult);

        //清除登入時所使用的登入資訊全部丟棄
        UI_ILogin.Instance.ClearLoginSetting();
    }
    /// <summary>
    /// Shared button handler for login failures, server list failures and the maintenance notice;
    /// it only shows the login UI again.
    /// </summary>
    public static void OnLoginFaultBtn(NGUIButton btn)
    {
        //顯示登入介面,讓使用者有機會重新輸入資訊
        UI_ILogin.Instance.Show();
    }

    //////////////////////////////////////////////////////////////////////////////////////////
    //PolicyServer
    static void LoginPolicyServer(
        string ServerIP,
        int ServerPort,
        ENUM_LoginType emLoginType,
        string Name,
        string Password,
        bool bNeedConnect)
    {
        Debug.Log("Connect To PolicyServer " +
            "IP[" + ServerIP + "] " +
            "Port[" + ServerPort + "]");

        // Address and credentials are set on both paths: with bNeedConnect a new connection opens
        // after the maintenance check, otherwise the login request goes over the policy server
        // connection already opened for account creation.
        Project1App.instance.serverSevice.SetPolicyServerConnectServerInfo(ServerIP, ServerPort);
        Project1App.instance.serverSevice.SetPolicyServerNameAndPassword(emLoginType, Name, Password);
        if (bNeedConnect)
        {
            ConnectToPolicyServer();
        }
        else
        {
            Project1App.instance.serverSevice.LoginToPolicyServer();
        }
    }

    /// <summary>
    /// The user sees the fixed StrID(14) text rather than ErrorMsg, and the notice's button returns
    /// to the login UI.
    /// </summary>
    static void CB_RecvServerListFail(string ErrorMsg)
    {
        string Msg = GameDataDB.StrID(14);
        UI_OkCancelBox.Instance.SetNotifyBox(Msg, 50, new MouseEventCallbackDelegate(OnLoginFaultBtn), 0);


    }

    public static void OnJson_CheckVersionAndLogin(
        string ServerVersion,
        int WorldID,
        string ServerName,
        string IP,
        int Port,
        string AccountName_ForOpenID,
        string SID)
    {
        // The policy server connection is closed before the version check, so a mismatch returns
        // with no policy connection left open.
        Project1App.instance.serverSevice.DisconnectPolicyServer();

        //確認版本
        if (!CheckVersion(ServerVersion))
        {
            // CheckVersion has already shown the update notice on a mismatch.
            return;
        }

        //連向遊戲伺服器
        GameServer TheGameServer = new GameServer();
        TheGameServer.WorldID = WorldID;
        TheGameServer.ServerName = ServerName;
        TheGameServer.IP = IP;
        TheGameServer.Port = Port;
        Debug.Log("WorldID[" + WorldID + "] " +
                  "GameServer[" + TheGameServer.ServerName + "] " +
                  "IP[" + TheGameServer.IP + "] " +
                  "Port[" + TheGameServer.Port + "]");

        UI_IOnLoading.Instance.ShowForLoginServer(
            ENUM_ShowLoginStep.Policy_WorldInfo, ServerVersion);

        // Normal logins use the name and password stored by StartLogin with no SID; Facebook and
        // the CN types replace m_Name with the returned OpenID account name and send the returned
        // SID, keeping the stored password. Any other type only logs and never connects.
        switch (m_emLoginType)
        {
            //使用者自己的平台
            case ENUM_LoginType.Normal:
                LoginGameServer(TheGameServer, m_Name, m_Password, string.Empty);
                break;

            //第三方平台
            case ENUM_LoginType.Facebook:
            case ENUM_LoginType.CN_UC:
            case ENUM_LoginType.CN_QH:
            case ENUM_LoginType.CN_Open4399:
                //記錄登入帳號
                Debug.Log("使用OpenID登入,對應帳號[" + AccountName_ForOpenID + "]");
                m_Name = AccountName_ForOpenID;

                LoginGameServer(TheGameServer, m_Name, m_Password, SID);
                break;

            default:
                Debug.LogWarning("OnJson_CheckVersionAndLogin:未知的登入方式[" + m_emLoginType + "]");
                break;
        }

    }

    /// <summary>
    /// Compares the version strings exactly, so any difference, newer or older, shows the update
    /// notice and returns false.
    /// </summary>
    static bool CheckVersion(string ServerVersion)
    {
        //檢查版本
        Debug.Log("Server Version:" + ServerVersion);

        //捉到版本值
        UI_IOnLoading.Instance.ShowForLoginServer(
            ENUM_ShowLoginStep.Policy_Version, ServerVersion);

        //比較版本資訊
        if (ServerVersion != Project1ConfigReader.ClientVersion)
        {
            //版本不同
            string Msg = string.Format(
                GameDataDB.StrID(1),//(遊戲自動更新)版本錯誤!請更新 Client版本({0}) Server版本({1})
                Project1ConfigReader.ClientVersion,
                ServerVersion);

            // The notice's button goes to OnVersionFaultBtn, which may open the store page.
            UI_OkCancelBox.Instance.SetNotifyBox(Msg,50,
                new MouseEventCallbackDelegate(OnVersionFaultBtn), 0);

            return false;
        }
        return true;
    }
    /// <summary>
    /// Reopens the login UI and then, if the current packing info has a non-empty store URL, opens
    /// it; null packing info or an empty URL stop after the login UI is shown.
    /// </summary>
    static void OnVersionFaultBtn(NGUIButton btn)
    {
        //版本不符合,顯示登入畫面
        UI_ILogin.Instance.Show();

        //取得打包資訊
        S_PackingInfo TmpPackingInfo = PackingInfoMgr.GetNowPackingInfo();
        if (TmpPackingInfo == null)
            return;

        //如果沒有設定log出來
        if (TmpPackingInfo.GooglePlayStoreURL.Length == 0)
        {
            Debug.LogWarning("沒有設定Client更新的位置");
            return;
        }

        //開啟打包資訊中的google play store
        PluginSystem.OpenGooglePlay(TmpPackingInfo.GooglePlayStoreURL);

    }
    //////////////////////////////////////////////////////////////////////////////////////////
    //PolicyServer
    //Create Account
    static void CreateAccountOnPolicyServer(
        string ServerIP,
        int ServerPort,
        string Name,
        string Password)
    {
        // Same connect flow as a fresh login, maintenance check included, but the policy server is
        // set for account creation instead of login.
        Project1App.instance.serverSevice.SetPolicyServerConnectServerInfo(ServerIP, ServerPort);
        Project1App.instance.serverSevice.SetPolicyServerCreateAccount(Name, Password);
        ConnectToPolicyServer();
    }
    static void AutoCreateAccountOnPolicyServer(
        string ServerIP,
        int ServerPort)
    {
        Project1App.instance.serverSevice.SetPolicyServerConnectServerInfo(ServerIP, ServerPort);
        // The policy server is set for automatic creation, so no name or password is sent from
        // here.
        Project1App.instance.serverSevice.SetPolicyServerAutoCreateAccount();
        ConnectToPolicyServer();

    }
    /// <summary>
    /// On success the open policy server connection is reused: LoginPolicyServer runs with
    /// bNeedConnect false, so the new account logs in without reconnecting. On failure that
    /// connection is closed and a notice is shown.
    /// </summary>
    public static void OnJson_CreateAccountResultHandler(CreateAccount_Result emResult, string LoginAccountName)
    {

        //隱藏等待畫面
        UI_WaitRespone.Instance.Hide();

        //如果註冊成功
        if (emResult == CreateAccount_Result.Success)
        {
            //隱藏創建帳號UI
            UI_LoginAccountRegister.Instance.Hide();

            PolicyServerSetting PolicyServer = Project1App.instance.GetPolicyServerSetting();
            
            //如果是自動註冊要寫暫存
            if (Project1App.instance.serverSevice.IsPolicyServerAutoCreateAccount())
            {
                //暫存自動創角使用的帳號和密碼
                m_Name = LoginAccountName;
                m_Password = "1234";
                UI_ILogin.Instance.Hide();

                // 暫存註冊帳號註冊數 1
                Project1App.GetGameSystemData().AddAutoCreateAccount(1, 1, LoginAccountName);
                Project1App.SaveData();

            }

            //登入設定好的帳號和密碼
            m_emLoginType = ENUM_LoginType.Normal;
            // The login type was forced to Normal above so OnJson_CheckVersionAndLogin takes the
            // branch that uses m_Name and m_Password.
            LoginPolicyServer(
            PolicyServer.ServerIP,
            PolicyServer.ServerPort,
            ENUM_LoginType.Normal,
            m_Name,
            m_Password,
            //已經連線到PolicyServer狀態下登入
            false);
            // Fills the login UI with the credentials just used.
            UI_ILogin.Instance.SetLoginData_ForNewCreateAccount(m_Name, m_Password);

            // 針對 Appsflyer 監聽 Register
            GameAppsFlyerManager.Instance.TrackRegister();

            return;
        }

        //斷開Policy連線
        Project1App.instance.serverSevice.DisconnectPolicyServer();

        //註冊失敗!
        string Msg = GameDataDB.StrID(1007) + string.Format(" {0}:", (int)emResult);
        // Results not listed leave the ID at 0, so the message gets StrID(0) appended.
        int FaultMsgStrID = 0;
        switch (emResult)
        {
            case CreateAccount_Result.AccountError:
                FaultMsgStrID = 1008; //創建帳號錯誤!(AccountError)
                break;

            case CreateAccount_Result.AccountExist:
                FaultMsgStrID = 1009; //創建帳號失敗,此帳號已經存在(AccountExist)!
                break;

            case CreateAccount_Result.PasswordError:
                FaultMsgStrID = 1010; //創建帳號錯誤!(PasswordError)
                break;

            case CreateAccount_Result.ServerShutdown:
                FaultMsgStrID = 1011; //伺服器關閉中(ServerShutdown)!
                break;

            case CreateAccount_Result.QueryError:
                FaultMsgStrID = 1012; //創建帳號錯誤!(QueryError)
                break;
            case CreateAccount_Result.CreateError:
                FaultMsgStrID = 1013; //創建帳號失敗!(CreateError)
                break;

            default:
                break;
        }
        // The resulting notice has no button callback, so closing it does not reopen the login UI.
        Msg += GameDataDB.StrID(FaultMsgStrID);
        //跳出箱型
        UI_OkCancelBox.Instance.SetNotifyBox(Msg, 50, null, 0);


    }
    public static void OnCreateFaultBtn(NGUIButton btn)
    {
    }
    Project1App getApplication()
    {
        return fc as Project1App;
    }
    /// <summary>
    /// The coroutine runs on the app instance because StartCoroutine is an instance method of
    /// MonoBehaviour and this method is static.
    /// </summary>
    static void ConnectToPolicyServer()
    {
        Project1App.instance.StartCoroutine(DoConnectToPolicyServer());
    }


    /// <summary>
    /// Reads the server status only after the DownloadServerStatus coroutine has finished.
    /// </summary>
    static IEnumerator DoConnectToPolicyServer()
    {
        // 先去 server 拿 status
        yield return Project1App.instance.StartCoroutine(
            Project1App.instance.DownloadServerStatus());

        // 判斷現在是否需要進入維護狀態
        ServerStatus status = Project1App.instance.GetServerStatus();
        System.DateTime now = System.DateTime.Now;
        // The bounds are exclusive and now is local time: a now exactly equal to maintainStart or
        // maintainEnd counts as outside the window, so the connection goes ahead.
        if (now > status.policyServer.maintainStart && now < status.policyServer.maintainEnd)
        {
            string Msg = string.Format(
                GameDataDB.StrID(1701), // 系統維護中，維護時間到 {0}
                status.policyServer.maintainEnd.ToShortTimeString());
            UI_OkCancelBox.Instance.SetNotifyBox(Msg, 50,
                new MouseEventCallbackDelegate(OnLoginFaultBtn), 0);
            // Stops without connecting; the notice's button only brings back the login UI.
            yield break;
        }

        // 如果不需要維護才繼續連線
        Project1App.instance.serverSevice.ConnectToPolicyServer();
    }
}
