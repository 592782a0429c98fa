/// <summary>
/// Packet 5041 payload; its handler adds the sender's message as a Party chat line.
/// </summary>
public class JSONPG_ChsToC_RevcGuildMsg
{
    public int PKID = 5041;

    public int RoleDBID;
    public string RoleName;

    public string Msg;
}
