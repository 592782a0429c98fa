/// <summary>
/// Three channel states, Green, Yellow and Red, numbered 0 to 2.
/// </summary>
public enum ENUM_ChannelState
{
	ENUM_ChannelState_Green,
	ENUM_ChannelState_Yellow,
	ENUM_ChannelState_Red
}
