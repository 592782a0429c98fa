/*
 * Keeps the chat server's address, port and auth code, connects and logs in to it through the
 * app's server service and JsonSlot_ChatRoom, and routes outgoing chat by type.
 * SetChatServerConnectInfo stores the connection data and starts the connect at once.
 * RequestLoginToChatServer is a separate call that uses the stored auth code, so the connection
 * info must be set before it. Added messages are written into one reused ChatData object rather
 * than a list.
 */
using UnityEngine;
using GameFramework;

public class ChatSystem
{
    private string m_ChatServerIP = null;
    private string m_AuthCode = null;
    private int m_Port = 0;
    private S_RoleData roleData;
    /// <summary>
    /// Holds only the latest message; each addNewMsg call overwrites all four of its fields.
    /// </summary>
    private ChatData chatData = new ChatData(ChatType.Null, string.Empty, string.Empty, -1);

    private const int MAX_CHAT_COUNT = 20;

    #region init
    private const string CHAT_TYPE_ME_STR = "我";
    private const string CHAT_TYPE_GM_STR = "GM";
    private const string CHAT_TYPE_SYSTEM_STR = "系統";

    public ChatSystem()
    {
    }

    public void initialize(S_RoleData roleData)
    {
        this.roleData = roleData;
    }

    /// <summary>
    /// Overwrites any earlier connection info, then tries to connect right away; the connect is
    /// skipped if the IP is empty or a chat connection already exists.
    /// </summary>
    public void SetChatServerConnectInfo(string IP, int Port, string AuthCode)
    {
        UnityEngine.Debug.Log("設定連接的ChatServer:IP[" + IP + "] Port[" + Port + "]");
        m_ChatServerIP = IP;
        m_Port = Port;
        m_AuthCode = AuthCode;

        //------------------------
        RequestConnectToChatServer();
    }

    void RequestConnectToChatServer()
    {
        if (m_ChatServerIP == null || m_ChatServerIP.Length == 0)
        {
            UnityEngine.Debug.LogWarning("沒有連向ChatServer的資訊");
            return;
        }

        // Returning here keeps a second call from opening another connection while one is up.
        if (Project1App.instance.serverSevice.IsChatServerConnected())
        {
            return;
        }

        UnityEngine.Debug.Log("要求登入ChatServer IP[" + m_ChatServerIP +
                              "] Port[" + m_Port + "]");
        Project1App.instance.serverSevice.ConnectToChatServer(m_ChatServerIP, m_Port);        
    }

    /// <summary>
    /// Role data comes from the role system at call time, not from the field set by initialize; if
    /// it is not yet available, no login request is sent.
    /// </summary>
    public void RequestLoginToChatServer()
    {
        S_RoleData roleData = Project1App.RoleSys().GetRoleData();
        if (roleData == null)
        {
            UnityEngine.Debug.LogWarning("無法取得玩家角色資訊");
            return;
        }

        int WorldID = roleData.BaseRoleData.WorldID;
        int RoleDBID = roleData.BaseRoleData.RoleDBID;
        string AccountName = roleData.AccountData.AccountName;
        JsonSlot_ChatRoom.RequestLoginChatServer(WorldID, RoleDBID, AccountName, m_AuthCode);
    }

    #endregion

    #region send chat
    public void sendChat(ChatType chatType, string msg)
    {
        // A leading slash takes priority over chatType: "/x" on any channel goes out as a GM
        // command, while a slash later in the text does not count.
        if (msg.IndexOf('/') == 0)
        {
            JsonSlot_SystemCmd.SendGMCommand(msg);
        }
        else if (chatType == ChatType.Normal)
        {
            JsonSlot_ChatRoom.SendWorldMsg(msg);
        }
        else if (chatType == ChatType.PlayerNormal)
        {
            JsonSlot_ChatRoom.SendWorldMsg(msg);
        }
        else if (chatType == ChatType.Area)
        {
            JsonSlot_ChatRoom.SendChannelMsg(msg);
        }
        else if (chatType == ChatType.Party)
        {
            JsonSlot_ChatRoom.SendGuildMsg(msg);
        }
    }
    #endregion

    #region add chat
    /// <summary>
    /// System messages are only written to the log as warnings; they never reach chatData.
    /// </summary>
    public void addNewSystemChat(string msg)
    {
        UnityEngine.Debug.LogWarning(msg);
    }

    public void addNewPartyChat(string roleName, string msg)
    {
        addNewMsg(ChatType.Party, roleName, msg, -1);
    }

    public void addDebugChat(string msg)
    {
        addNewMsg(ChatType.Debug, "Debug", msg, -1);
    }

    public void addNewMsg(ChatType talkType, string roleName, string msg, int roleDBID)
    {
        chatData.chatType = talkType;
        chatData.roleName = roleName;
        chatData.roleDBID = roleDBID;
        chatData.msg = msg;

    }
    #endregion
}

public class ChatData
{
    public ChatData(ChatType chatType, string roleName, string msg, int roleDBID)
    {
        this.chatType = chatType;
        this.roleName = roleName;
        this.roleDBID = roleDBID;
        this.msg = msg;
    }

    public ChatType chatType { get; set; }
    public string roleName { get; set; }
    public int roleDBID { get; set; }
    public string msg { get; set; }

}
