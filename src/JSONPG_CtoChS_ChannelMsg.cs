/// <summary>
/// Packet 5011 payload: the sender's RoleDBID and the text for the area channel.
/// </summary>
public class JSONPG_CtoChS_ChannelMsg
{
    public int PKID = 5011;

    public int RoleDBID;

    public string Msg;
}
