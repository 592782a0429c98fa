/// <summary>
/// Revive choices numbered 1 to 3, with Null as 0.
/// </summary>
public enum ENUM_ReviveType
{
	Null = 0,
	InDeadPlace,
	StartRoom,
	ExitDungeon
}
