/// <summary>
/// Packet 12 payload carrying a login result code as a plain int.
/// </summary>
public class JSONPG_StoC_ChangeServerLoginResult
{
    public int PKID = 12;
    public int LoginResult;//PlayerLogin_Result
}
