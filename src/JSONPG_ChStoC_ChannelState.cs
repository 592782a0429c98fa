/// <summary>
/// Packet 5005 payload pairing a channel number with its ENUM_ChannelState value.
/// </summary>
public class JSONPG_ChStoC_ChannelState
{
    public int PKID = 5005;
    public int ChannelNo;
    public ENUM_ChannelState emState;
}
