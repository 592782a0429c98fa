/*
 * Packet 5052 payload: a string-table ID plus the values JsonSlot_ChatRoom formats into that
 * string.
 */
using System.Collections.Generic;

public class JSONPG_ChsToC_RevcSysChannelMsgEx
{
    public int PKID = 5052;

    public ENUM_BroadcastType emType;
    public int iStringID;

    public List<string> strValue;
}
