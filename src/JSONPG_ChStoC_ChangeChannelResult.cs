/// <summary>
/// Packet 5003 payload; JsonSlot_ChatRoom turns Result into a notify-box message.
/// </summary>
public class JSONPG_ChStoC_ChangeChannelResult
{
    public int PKID = 5003;
    public ENUM_ChangeChannelResult Result;
}
