/// <summary>
/// Packet 5020 payload addressing Msg to a target role by both ID and name.
/// </summary>
public class JSONPG_CtoChS_SendMsgToPlayer
{
    public int PKID = 5020;

    public int TargetRoleDBID;
    public string TargetRoleName;

    public string Msg;
}
