/// <summary>
/// Room kinds 0 to 2; ROOM_TYPE_MAX equals 3, their count.
/// </summary>
public enum ENUM_ROOM_TYPE
{
	ROOM_TYPE_NORMAL = 0,
	ROOM_TYPE_BOSS,
	ROOM_TYPE_START,
	ROOM_TYPE_MAX
}
