/// <summary>
/// Packet 5001 payload pairing a channel number with its current player count.
/// </summary>
public class JSONPG_ChStoC_ChannelInfo
{
    public int PKID = 5001;
    public int ChannelNo;
    public int NowPlayerCount;
}
