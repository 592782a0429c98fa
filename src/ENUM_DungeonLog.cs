/// <summary>
/// Dungeon log codes start at 1: Open is 1, Finish 2, and Failed 3, with no zero member.
/// </summary>
public enum ENUM_DungeonLog
{
	Open = 1,
	Finish,
	Failed
}
