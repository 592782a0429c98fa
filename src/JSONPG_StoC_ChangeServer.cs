/// <summary>
/// Packet 10 payload giving an IP, a port and an AuthCode for another server.
/// </summary>
public class JSONPG_StoC_ChangeServer
{
    public int PKID = 10;
    public string IP;
    public int Port;
    public string AuthCode;
}
