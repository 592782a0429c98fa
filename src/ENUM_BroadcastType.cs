/// <summary>
/// Broadcast kinds numbered 0 to 3, Null first and PVP last.
/// </summary>
public enum ENUM_BroadcastType
{
	ENUM_BroadcastType_Null,
	ENUM_BroadcastType_System,
	ENUM_BroadcastType_Player,
	ENUM_BroadcastType_PVP
}
