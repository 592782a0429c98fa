/// <summary>
/// Packet 5040 payload: the sender's RoleDBID and a guild-channel message.
/// </summary>
public class JSONPG_CtoChS_SendGuildMsg
{
    public int PKID = 5040;

    public int RoleDBID;

    public string Msg;
}
