/// <summary>
/// Packet 5002 payload the client sends to ask to move to ChannelNo.
/// </summary>
public class JSONPG_CtoChS_ChangeChannel
{
    public int PKID = 5002;
    public int ChannelNo;
}
