/// <summary>
/// Packet 5030 payload: the sender's RoleDBID and the text for the world channel.
/// </summary>
public class JSONPG_CtoChS_SendWorldMsg
{
    public int PKID = 5030;

    public int RoleDBID;

    public string Msg;
}
