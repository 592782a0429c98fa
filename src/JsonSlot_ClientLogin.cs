/*
 * Handles the account-creation and login results from the server. It sends account, login and
 * change-server login requests through VeldavelServerService.send. Creation results go straight to
 * LoginState, and a failed login goes to LoginState's fault handler. A successful login asks
 * JsonSlot_SystemCmd for the server time, but only when a game-server connection exists.
 */
using UnityEngine;
using GameFramework;

public class JsonSlot_ClientLogin : BaseHandler
{
    #region Init
    public JsonSlot_ClientLogin(NetGameApplication gameApplication)
        : base(gameApplication)
    { }

    protected override void initServerHandler()
    {
        registerServerListener(PacketID.ENUM_JSONPG_StoC_CreateAccountResult, typeof(JSONPG_StoC_CreateAccountResult), _JSONPG_StoC_CreateAccountResult);
        registerServerListener(PacketID.ENUM_JSONPG_StoC_LoginResult, typeof(JSONPG_SotC_LoginResult), _JSONPG_SotC_LoginResult);
    }

    void _JSONPG_StoC_CreateAccountResult(object data)
    {
        var res = data as JSONPG_StoC_CreateAccountResult;
        var createResult = (CreateAccount_Result)res.emCreateAccountResult;
        LoginState.OnJson_CreateAccountResultHandler(createResult, res.AccountName);
    }

    void _JSONPG_SotC_LoginResult(object data)
    {
        var res = data as JSONPG_SotC_LoginResult;
        var result = (PlayerLogin_Result) res.LoginResult;
        // Any value other than Success counts as a failure, and handling ends here.
        if (result != PlayerLogin_Result.Success)
        {
            LoginState.OnJson_LoginResultFaultHandler(result);
            return;
        }

        // A successful login with no game-server connection goes no further.
        if (Project1App.instance.serverSevice.IsConnectToGameServer() == false) return;
        JsonSlot_SystemCmd.GetServerNowTime();
    }
    #endregion

    #region SendPacket
    // 送出 帳號
    public static void CreateAccount(string AccontName ,string Password)
    {
        // AgentsType is not set, so the packet keeps that field's default value.
        VeldavelServerService.send(new JSONPG_CtoS_CreateAccount()
        {
            AccontName = AccontName,
            Password = Password
        });
    }

    // 送出 登入
    public static void Login(string name, string password, string sid, int worldid)
    {
        var sendToLoginData = new JSONPG_CtoS_RequestLogin();
        // This sets PKID to the same value the field already has by default.
        sendToLoginData.PKID = 1;
        sendToLoginData.Password = password;

        sendToLoginData.Account = name;
        sendToLoginData.SID = sid;
        sendToLoginData.WorldID = worldid;

        // The login type, agent type and device are fixed here; they do not come from the caller.
        sendToLoginData.emLoginType = ENUM_LoginType.Normal;
        sendToLoginData.emAgentsType = ENUM_AgentsType.Normal;
        sendToLoginData.Device = "Android";

        VeldavelServerService.send(sendToLoginData);
    }

    public static void ChangeServerLogin(string AccountName, string AuthCode, int RoleDBID)
    {
        // WorldID is not set, so it stays 0.
        VeldavelServerService.send(new JSONPG_CtoS_ChangeServerLogin()
        {
            AccountName = AccountName,
            AuthCode =  AuthCode,
            RoleDBID = RoleDBID
        });
    }
    #endregion
}
