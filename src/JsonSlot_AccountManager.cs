/*
 * Handles the account and role packets from the game server, and sends requests to log in, create
 * or delete a role. Each listener casts its object argument to the packet type and forwards the
 * fields to LoginState, SelectRoleState or RoleSys(). When account data reports no roles, the
 * name-entry flow starts. The account ID is kept in a static field, and a callback checks the
 * typed name before CreateRole sends it. Each static send helper builds one packet and passes it
 * to VeldavelServerService.send.
 */
using System;
using UnityEngine;
using GameFramework;

public class JsonSlot_AccountManager : BaseHandler
{
    public JsonSlot_AccountManager(NetGameApplication gameApplication) : base(gameApplication) { }

    /// <summary>
    /// Each call pairs a packet ID with the payload type given to the framework, and the handler
    /// casts its object argument back to that same type.
    /// </summary>
    protected override void initServerHandler()
    {
        registerServerListener(PacketID.ENUM_JSONPG_StoC_GameServerInfo, typeof(JSONPG_StoC_GameServerInfo), _JSONPG_StoC_GameServerInfo);
        registerServerListener(PacketID.ENUM_JSONPG_StoC_AccountData, typeof(JSONPG_StoC_AccountData), _JSONPG_StoC_AccountData);
        registerServerListener(PacketID.ENUM_JSONPG_StoC_RoleSampleData, typeof(JSONPG_StoC_RoleSampleData), _JSONPG_StoC_RoleSampleData);
        registerServerListener(PacketID.ENUM_JSONPG_StoC_LoginRoleResult, typeof(JSONPG_StoC_LoginRoleResult), _JSONPG_StoC_LoginRoleResult);
        registerServerListener(PacketID.ENUM_JSONPG_StoC_CreateRoleResult, typeof(JSONPG_StoC_CreateRoleResult), _JSONPG_StoC_CreateRoleResult);
        registerServerListener(PacketID.ENUM_JSONPG_StoC_UpdateAccountData, typeof(JSONPG_StoC_UpdateAccountData), _JSONPG_StoC_UpdateAccountData);
        registerServerListener(PacketID.ENUM_JSONPG_StoC_DeleteRoleResult, typeof(JSONPG_StoC_DeleteRoleResult), _JSONPG_StoC_DeleteRoleResult);

    }

    void _JSONPG_StoC_GameServerInfo(object data)
    {
        var res = data as JSONPG_StoC_GameServerInfo;
        LoginState.OnJson_CheckVersionAndLogin(
            res.Version,
            res.WorldID,
            res.ServerName,
            res.IP,
            res.Port,
            res.AccountID,
            res.SID);
    }

    void _JSONPG_StoC_AccountData(object data)
    {
        var res = data as JSONPG_StoC_AccountData;
        // The account data is stored in every case. The early return only skips the name-entry
        // flow, which runs only when RoleSize is 0 or less.
        Project1App.RoleSys().UpdateAccountData(res.AccountID, res.MaxRoleCount, res.RoleSize);
        if (res.RoleSize > 0) return;
        CreateRole_PlayerEnterName(res.AccountID);
    }
    
    void _JSONPG_StoC_RoleSampleData(object data)
    {
        var res = data as JSONPG_StoC_RoleSampleData;
        var baseData = new S_BaseRoleData();
        baseData.WorldID  = res.WorldID;
        baseData.RoleDBID = res.RoleDBID;
        baseData.RoleName = res.RoleName;
        // Each RoleSampleData packet adds one role to the selection list.
        Project1App.RoleSys().AddSelectRoleBasicData(baseData);
    }

    void _JSONPG_StoC_LoginRoleResult(object data)
    {
        var res = data as JSONPG_StoC_LoginRoleResult;
        // The result arrives as an int and is cast to LoginRoleResult. The success or failure
        // handler runs before m_ServerUTC and the reset hour below are updated.
        var loginResult = (LoginRoleResult)res.LoginRoleResult;
        if (loginResult == LoginRoleResult.Success)
        {
            SelectRoleState.LoginRoleSuccessResultHandler();    
        }
        else
        {
            SelectRoleState.LoginRoleFaultResultHandler(loginResult);
        }

        Project1App.instance.m_ServerUTC = res.iTimeDiff;
        // The daily reset hour is 24 minus the server offset, kept in the range 0 to 24. An offset
        // of 8 gives 16 % 24 = 16, and an offset of 0 gives 24 % 24 = 0. An offset of -3 gives 27,
        // which the first branch reduces to 3.
        var resetHour = (24 - Project1App.instance.m_ServerUTC);
        if (resetHour > 24)
        {
            resetHour = resetHour - 24;
        }
        else
        {
            resetHour = resetHour % 24;
        }
        Project1App.instance.m_GameSysDailyResetHour = resetHour;
    }

    void _JSONPG_StoC_CreateRoleResult(object data)
    {
        var res = data as JSONPG_StoC_CreateRoleResult;
        var createRoleResult = (CreateRoleResult)res.CreateRoleResult;
        if (createRoleResult == CreateRoleResult.Success)
        {
            SelectRoleState.CreateRoleSuccessResultHandler();    
        }
        else
        {
            SelectRoleState.CreateRoleFaultResultHandler(createRoleResult);
        }
    }

    void _JSONPG_StoC_UpdateAccountData(object data)
    {
        var res = data as JSONPG_StoC_UpdateAccountData;
        Project1App.RoleSys().UpdateAccountData(res.AccountID, res.MaxRoleCount, res.RoleSize);
    }

    void _JSONPG_StoC_DeleteRoleResult(object data)
    {
        var res = data as JSONPG_StoC_DeleteRoleResult;
        var dieleteResult = (DeleteRoleResultType)res.DeleteRoleResult;
        // The role ID is forwarded whatever the result is, and RoleSys receives both.
        Project1App.RoleSys().DeleteRole(res.RoleDBID, dieleteResult);
    }

    #region 創角流程 PlayerEnterName
    /// <summary>
    /// This field is static, so all instances share it. CreateRole_PlayerEnterName writes it before
    /// the name UI appears, and OnCB_PlayerEnterName reads it when the player confirms.
    /// </summary>
    private static int m_AccountID = 0;
    static void CreateRole_PlayerEnterName(int AccountID)
    {
        m_AccountID = AccountID;
        UI_LoginSetName.Instance.SetShowGetRoleName(OnCB_PlayerEnterName);
        UI_IOnLoading.Instance.Hide();
    }

    static void OnCB_PlayerEnterName(NGUIElement Element, object UserData)
    {
        var UserTypeName = UI_LoginSetName.Instance.GetRoleName();
        // An empty name returns without showing a message or sending a packet.
        if (UserTypeName.Length == 0)
        {
            return;
        }

        var nowPackingInfo = PackingInfoMgr.GetNowPackingInfo();
        // ReplaceStr runs only when the packing info turns on the name rule. If it reports a
        // change, the edited name is written back to the input, notice 1021 is shown and nothing
        // is sent.
        if (nowPackingInfo.UseNameRule && S_NameRule_Tmp.ReplaceStr(ref UserTypeName))
        {
            UI_LoginSetName.Instance.SetRoleName(UserTypeName);
            string strID = GameDataDB.StrID(1021);
            UI_OkCancelBox.Instance.SetNotifyBox(strID, 50);
            return;
        }

        int nameCount = GetNameCharCount(UserTypeName);
        // The limit is 16 units from GetNameCharCount. So 16 single-byte characters or 8
        // multi-byte ones pass, while 9 multi-byte ones total 18 and show notice 1017.
        if (nameCount > 16)
        {
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(1017), 50);
            return;
        }

        CreateRole(m_AccountID,UserTypeName);
    }

    /// <summary>
    /// Counts display width by encoding each UTF-16 char on its own: a char that takes one UTF-8
    /// byte counts 1, and a char that takes two or more counts 2. For example, "ab" followed by one
    /// CJK character gives 1 + 1 + 2 = 4. Each half of a surrogate pair is encoded separately, so
    /// an emoji counts 4.
    /// </summary>
    public static int GetNameCharCount(string Name)
    {
        int charCount = 0;
        for (int i = 0; i < Name.Length; i++)
        {
            Byte[] bytestr = System.Text.Encoding.UTF8.GetBytes(Name.Substring(i, 1));
            if (bytestr.Length >= 2)
            {
                charCount += 2;
            }
            else
            {
                charCount++;
            }
        }
        return charCount;
    }
    #endregion
    #region SendPacket

    // 登入角色
    public static void LoginRole(int AccountID, int RoleDBID, string RoleName)
    {
        VeldavelServerService.send(new JSONPG_CtoS_LoginRole()
        {
            AccountID = AccountID,
            RoleDBID = RoleDBID,
            RoleName = RoleName
        });
    }

    // 創角色
    public static void CreateRole(int accountID, string roleName)
    {
        VeldavelServerService.send(new JSONPG_CtoS_CreateRole()
        {
            AccountID = accountID,
            RoleName = roleName
        });
    }

    // 刪除角色
    public static void DeleteRole(int accountID, string dropRolePassword, int RoleDBID)
    {
        VeldavelServerService.send(new JSONPG_CtoS_DeleteRole()
        {
            AccountID = accountID,
            Password = dropRolePassword,
            RoleDBID = RoleDBID
        });
    }

    #endregion
}
