/// <summary>
/// Packet 5021 payload; its handler shows the sender's name and text as an OtherPlayer line.
/// </summary>
public class JSONPG_ChsToC_RevcMsgFromPlayer
{
    public int PKID = 5021;

    public int FromRoleDBID;
    public string FromRoleName;

    public string Msg;
}
