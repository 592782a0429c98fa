/// <summary>
/// Packet 5004 request with no fields beyond its ID, sent to ask for channel state.
/// </summary>
public class JSONPG_CtoChS_GetChannelState
{
    public int PKID = 5004;
}
