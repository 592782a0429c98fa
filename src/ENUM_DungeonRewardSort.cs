/// <summary>
/// Two reward sort keys: Null is 0 and Qaulity is 1.
/// </summary>
public enum ENUM_DungeonRewardSort
{
	Null,
	Qaulity
}
