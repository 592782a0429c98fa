/// <summary>
/// Packet 5022 payload echoing a whisper; only Success equal to 1 makes the client show Msg with
/// the target.
/// </summary>
public class JSONPG_ChsToC_SendMsgToPlayerResult
{
    public int PKID = 5022;

    public int FromRoleDBID;
    public string FromRoleName;

    public int TargetRoleDBID;
    public string TargetRoleName;

    public string Msg;

    public int Success;
}
