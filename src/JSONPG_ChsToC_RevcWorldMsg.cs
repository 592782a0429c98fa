/// <summary>
/// Packet 5031 payload; Player-type messages become chat lines, while Notify-type ones are only
/// logged.
/// </summary>
public class JSONPG_ChsToC_RevcWorldMsg
{
    public int PKID = 5031;

    public ENUM_WorldChannelType emType;
    public int ChannelNo;

    public int RoleDBID;
    public string RoleName;

    public string Msg;

}
