/// <summary>
/// Packet 5010 payload; its handler adds RoleName and Msg as an Area chat line.
/// </summary>
public class JSONPG_ChStoC_ChannelMsg
{
    public int PKID = 5010;

    public int ChannelNo;

    public int RoleDBID;
    public string RoleName;

    public string Msg;
}
