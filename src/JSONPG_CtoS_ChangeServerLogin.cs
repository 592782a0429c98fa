/// <summary>
/// Packet 11 login-by-AuthCode payload, sent through both send and SendToCh.
/// </summary>
public class JSONPG_CtoS_ChangeServerLogin
{
    public int PKID = 11;
    public int WorldID;
    public int RoleDBID;
    public string AccountName;
    public string AuthCode;
}
