/// <summary>
/// Packet 5051 payload; only the System broadcast type reaches the title bar.
/// </summary>
public class JSONPG_ChsToC_RevcSysChannelMsg
{
    public int PKID = 5051;

    public ENUM_BroadcastType emType;

    public string Msg;
}
