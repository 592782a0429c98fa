/// <summary>
/// Packet 5000 payload with the chat server's address, port and AuthCode, which the client stores.
/// </summary>
public class JSONPG_StoC_LoginChatServer
{
    public int PKID = 5000;
    public string ChatServerIP;
    public int Port;
    public string AuthCode;

}
