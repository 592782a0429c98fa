/// <summary>
/// Five channel-change results numbered 0 to 4, starting with the Null value.
/// </summary>
public enum ENUM_ChangeChannelResult
{
	ENUM_ChangeChannelResult_Null,
	ENUM_ChangeChannelResult_NotExit,
	ENUM_ChangeChannelResult_AlreadyIn,
	ENUM_ChangeChannelResult_Full,
	ENUM_ChangeChannelResult_Error
}
