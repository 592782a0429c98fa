/*
 * Receives chat-server packets and routes them to the client's chat display. It also sends chat
 * requests back through VeldavelServerService.SendToCh. Area, whisper, world and guild messages
 * become chatSystem.addNewMsg lines, each with its own ChatType. System broadcasts go to
 * UI_TitleBar, and channel-change results become a notify box. The chat-server login packet only
 * stores the address, port and AuthCode in chatSystem. The area, world and guild senders read the
 * player's RoleDBID from RoleSys().m_PlayerRoleData, so that role data must be set before they are
 * called.
 */
using UnityEngine;
using System.Collections.Generic;
using GameFramework;

public class JsonSlot_ChatRoom : BaseHandler
{
    #region 構造
    public JsonSlot_ChatRoom(NetGameApplication gameApplication)
        : base(gameApplication)
    { }
    protected override void initServerHandler()
    {
        registerServerListener(PacketID.ENUM_JSONPG_StoC_LoginChatServer, typeof(JSONPG_StoC_LoginChatServer), _JSONPG_StoC_LoginChatServer);
        registerServerListener(PacketID.ENUM_JSONPG_ChStoC_ChannelInfo, typeof(JSONPG_ChStoC_ChannelInfo), _JSONPG_ChStoC_ChannelInfo);
     
        registerServerListener(PacketID.ENUM_JSONPG_ChStoC_ChannelState, typeof(JSONPG_ChStoC_ChannelState), _JSONPG_ChStoC_ChannelState);
        registerServerListener(PacketID.ENUM_JSONPG_ChStoC_ChangeChannelResult, typeof(JSONPG_ChStoC_ChangeChannelResult), _JSONPG_ChStoC_ChangeChannelResult);

        //區域頻道
        registerServerListener(PacketID.ENUM_JSONPG_ChStoC_ChannelMsg, typeof(JSONPG_ChStoC_ChannelMsg), _JSONPG_ChStoC_ChannelMsg);
        //密語頻道
        registerServerListener(PacketID.ENUM_JSONPG_ChsToC_RevcMsgFromPlayer, typeof(JSONPG_ChsToC_RevcMsgFromPlayer), _JSONPG_ChsToC_RevcMsgFromPlayer);
        // The whisper echo packet goes to _JSONPG_ChsToC_RevcMsgFromPlayerResult, a handler name
        // that differs from its packet type.
        registerServerListener(PacketID.ENUM_JSONPG_ChsToC_SendMsgToPlayerResult, typeof(JSONPG_ChsToC_SendMsgToPlayerResult), _JSONPG_ChsToC_RevcMsgFromPlayerResult);
        //世界頻道
        registerServerListener(PacketID.ENUM_JSONPG_ChsToC_RevcWorldMsg, typeof(JSONPG_ChsToC_RevcWorldMsg), _JSONPG_ChsToC_RevcWorldMsg);
        //公會頻道
        registerServerListener(PacketID.ENUM_JSONPG_ChsToC_RevcGuildMsg, typeof(JSONPG_ChsToC_RevcGuildMsg), _JSONPG_ChsToC_RevcGuildMsg);
        //系統頻道
        registerServerListener(PacketID.ENUM_JSONPG_ChsToC_RevcSysChannelMsg, typeof(JSONPG_ChsToC_RevcSysChannelMsg), _JSONPG_ChsToC_RevcSysChannelMsg);
		//系統頻道帶參數
		registerServerListener(PacketID.ENUM_JSONPG_ChsToC_RevcSysChannelMsgEx, typeof(JSONPG_ChsToC_RevcSysChannelMsgEx), _JSONPG_ChsToC_RevcSysChannelMsgEx);
    }

    void _JSONPG_StoC_LoginChatServer(object data)
    {
        JSONPG_StoC_LoginChatServer res = data as JSONPG_StoC_LoginChatServer;
        // This only stores the connection info; the handler opens no connection itself.
        Project1App.instance.chatSystem.SetChatServerConnectInfo(res.ChatServerIP, res.Port,res.AuthCode);
    }

    void _JSONPG_ChStoC_ChannelInfo(object data)
    {

        JSONPG_ChStoC_ChannelInfo res = data as JSONPG_ChStoC_ChannelInfo;
    }

    void _JSONPG_ChStoC_ChannelState(object data)
    {
        JSONPG_ChStoC_ChannelState res = data as JSONPG_ChStoC_ChannelState;
    }

    void _JSONPG_ChStoC_ChangeChannelResult(object data)
    {
        JSONPG_ChStoC_ChangeChannelResult res = data as JSONPG_ChStoC_ChangeChannelResult;

        string strShow = string.Empty;
        // Three result values map to their own string IDs, and every other value falls through to
        // 1647. A notify box is shown in all cases.
        switch (res.Result)
        {
            case ENUM_ChangeChannelResult.ENUM_ChangeChannelResult_AlreadyIn:
                strShow = GameDataDB.StrID(1649);
                break;
            case ENUM_ChangeChannelResult.ENUM_ChangeChannelResult_Full:
                strShow = GameDataDB.StrID(1650);
                break;
            case ENUM_ChangeChannelResult.ENUM_ChangeChannelResult_NotExit:
                strShow = GameDataDB.StrID(1648);
                break;
            default:
                strShow = GameDataDB.StrID(1647);
                break;
        }


        UI_OkCancelBox.Instance.SetNotifyBox(strShow, 50);

    }

    void _JSONPG_ChStoC_ChannelMsg(object data)
    {
        JSONPG_ChStoC_ChannelMsg res = data as JSONPG_ChStoC_ChannelMsg;
        // Area messages keep the sender's RoleDBID with the line.
        Project1App.instance.chatSystem.addNewMsg(ChatType.Area, res.RoleName, res.Msg, res.RoleDBID);
    }
    void _JSONPG_ChsToC_RevcMsgFromPlayer(object data)
    {
        JSONPG_ChsToC_RevcMsgFromPlayer res = data as JSONPG_ChsToC_RevcMsgFromPlayer;
        
        // Incoming whispers are shown under the sender's name and ID.
        Project1App.instance.chatSystem.addNewMsg(ChatType.OtherPlayer, res.FromRoleName, res.Msg, res.FromRoleDBID);
    }

    void _JSONPG_ChsToC_RevcMsgFromPlayerResult(object data)
    {
        JSONPG_ChsToC_SendMsgToPlayerResult res = data as JSONPG_ChsToC_SendMsgToPlayerResult;

        // Only Success equal to 1 counts. The echo line shows string 1779, a '>' and the target
        // name, tagged with the target's ID. Any other value shows string 1800 with no name and ID
        // -1, and the sent text is not shown.
        if (res.Success == 1)
        {
            Project1App.instance.chatSystem.addNewMsg(
                ChatType.OtherPlayer,
                GameDataDB.StrID(1779) + ">" + res.TargetRoleName,
                res.Msg,
                res.TargetRoleDBID);
        }
        else
        {
            Project1App.instance.chatSystem.addNewMsg(
                ChatType.OtherPlayer,
                string.Empty,
                GameDataDB.StrID(1800),
                -1);
        }

    }

    
    void _JSONPG_ChsToC_RevcWorldMsg(object data)
    {
        JSONPG_ChsToC_RevcWorldMsg res = data as JSONPG_ChsToC_RevcWorldMsg;
        // Only the Player and Notify types are handled. Notify is only logged, and any other type
        // produces no output.
        switch (res.emType)
        {
            case ENUM_WorldChannelType.ENUM_WorldChannelType_Player:
                Project1App.instance.chatSystem.addNewMsg(ChatType.PlayerNormal, res.RoleName, res.Msg, res.RoleDBID);
                break;
            case ENUM_WorldChannelType.ENUM_WorldChannelType_Notify:
                Debug.Log("世界頻道  公告:"+res.Msg);
                break;
        }
    }

    void _JSONPG_ChsToC_RevcGuildMsg(object data)
    {
        JSONPG_ChsToC_RevcGuildMsg res = data as JSONPG_ChsToC_RevcGuildMsg;
        
        // Guild messages are shown under ChatType.Party.
        Project1App.instance.chatSystem.addNewMsg(ChatType.Party, res.RoleName, res.Msg, res.RoleDBID);

        var roleData = Project1App.RoleSys().GetRoleData();
        if (roleData.BaseRoleData.RoleName != res.RoleName)
        {
        }
    }

    void _JSONPG_ChsToC_RevcSysChannelMsg(object data)
    {
        var res = data as JSONPG_ChsToC_RevcSysChannelMsg;
        Debug.Log("收到系統頻道 emType[" + res.emType + "]:" + res.Msg);

        // Only System broadcasts are displayed; every other type logs a warning.
        switch (res.emType)
        {
            case ENUM_BroadcastType.ENUM_BroadcastType_System:
                {
                    UI_TitleBar.Instance.AddSystemMessage(res.Msg);
                }
                break;

            default:
                {
                    Debug.LogWarning("沒有實作收到類型[" + res.emType + "]頻道時的顯示方式");
                } break;
        }
    }

    void _JSONPG_ChsToC_RevcSysChannelMsgEx(object data)
    {
        var res = data as JSONPG_ChsToC_RevcSysChannelMsgEx;
        Debug.Log("收到帶參數系統頻道 iStringID[" + res.iStringID + "] emType[" + res.emType + "]");

        // The list is padded to exactly 20 slots, so string.Format always gets 20 arguments.
        // Templates may use {0} to {19}, and any slot with no value becomes an empty string.
        int targetValueCount = 20;
        string EmptyString = string.Empty;
        List<string> strValue = new List<string>();
        for (int i = 0; i < targetValueCount; i++)
        {
            strValue.Add(EmptyString);
        }

        int rvCount = res.strValue.Count;
        // Values past the 20th are dropped. With 3 values, slots 0 to 2 hold them and slots 3 to
        // 19 stay empty.
        if(rvCount > targetValueCount) rvCount = targetValueCount;
        for (int i = 0; i < rvCount; i++)
        {
            strValue[i] = res.strValue[i];
        }

        // EmptyString is reused here to hold the formatted message, and that is what the title bar
        // shows.
        EmptyString = string.Format( GameDataDB.StrID(res.iStringID),
            strValue[0], strValue[1], strValue[2], strValue[3], strValue[4],
            strValue[5], strValue[6], strValue[7], strValue[8], strValue[9], 
            strValue[10], strValue[11], strValue[12], strValue[13], strValue[14],
            strValue[15], strValue[16], strValue[17], strValue[18], strValue[19]);

        switch (res.emType)
        {
            case ENUM_BroadcastType.ENUM_BroadcastType_System:
                {
                    UI_TitleBar.Instance.AddSystemMessage(EmptyString);
                }
                break;

            default:
                {
                    Debug.LogWarning("沒有實作收到類型[" + res.emType + "]頻道時的顯示方式");
                } break;
        }
    }
    #endregion

    #region SendPacket

    /// <summary>
    /// 聊天伺服器連線註冊
    /// </summary>
    public static void RequestLoginChatServer(int WorldID,int RoleDBID,string AccountName, string AuthCode)
    {
        // This goes out over the chat connection. Unlike the ChangeServerLogin in
        // JsonSlot_ClientLogin, it fills in WorldID.
        VeldavelServerService.SendToCh(new JSONPG_CtoS_ChangeServerLogin()
        {
            WorldID = WorldID,
            AccountName = AccountName,
            AuthCode = AuthCode,
            RoleDBID = RoleDBID,
        });
    }

    /// <summary>
    /// 請求取得頻道狀態
    /// </summary>
    public static void SendGetChangeState()
    {
        JSONPG_CtoChS_GetChannelState sendData = new JSONPG_CtoChS_GetChannelState();
        // The request carries nothing but its packet ID.
        VeldavelServerService.SendToCh(sendData);
    }

    /// <summary>
    /// 請求切換頻道
    /// </summary>
    public static void SendChangeChannle(int ChannelNo)
    {
        VeldavelServerService.SendToCh(new JSONPG_CtoChS_ChangeChannel()
        {
            ChannelNo = ChannelNo
        });
    }

    /// <summary>
    /// 區域頻道 發送 Player聊天訊息
    /// </summary>
    public static void SendChannelMsg(string Msg)
    {
        VeldavelServerService.SendToCh(new JSONPG_CtoChS_ChannelMsg()
        {
            RoleDBID = Project1App.RoleSys().m_PlayerRoleData.BaseRoleData.RoleDBID,
            Msg= Msg
        });
    }

    /// <summary>
    /// 密語頻道
    /// </summary>
    public static void SendMsgToPlayer(int TargetRoleDBID,string TargetRoleName, string Msg)
    {
        // No sender ID is filled in; the packet names only the target, by both ID and name.
        VeldavelServerService.SendToCh(new JSONPG_CtoChS_SendMsgToPlayer()
        {
            TargetRoleDBID = TargetRoleDBID,
            TargetRoleName = TargetRoleName,
            Msg = Msg,
        });
    }

    /// <summary>
    /// 世界頻道 發送訊息
    /// </summary>
    public static void SendWorldMsg(string Msg)
    {
        // This uses the same sender lookup as SendChannelMsg, with the world-channel packet.
        VeldavelServerService.SendToCh(new JSONPG_CtoChS_SendWorldMsg()
        {
            RoleDBID = Project1App.RoleSys().m_PlayerRoleData.BaseRoleData.RoleDBID,
            Msg = Msg
        });
    }

    /// <summary>
    /// 會方頻道 發送Player聊天訊息
    /// </summary>
    public static void SendGuildMsg(string Msg)
    {
        // This uses the same sender lookup as SendChannelMsg, with the guild packet.
        VeldavelServerService.SendToCh(new JSONPG_CtoChS_SendGuildMsg() {
            RoleDBID = Project1App.RoleSys().m_PlayerRoleData.BaseRoleData.RoleDBID,
            Msg = Msg
        });
    }
    #endregion
}
