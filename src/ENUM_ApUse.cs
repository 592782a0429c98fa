/// <summary>
/// ApUse values: Null is 0, and Dungeon, the only other member, is 1.
/// </summary>
public enum ENUM_ApUse
{
	Null,
	Dungeon
}
