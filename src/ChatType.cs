/// <summary>
/// Eleven chat kinds numbered 0 to 10, with Null as the last value rather than the first.
/// </summary>
public enum ChatType
{
	System,
	Debug,
	NPC,
	Normal,
	OtherPlayer,
	PlayerNormal,
	PlayerGM,
	Party,
	Area,
	Notify,
	Null
}
