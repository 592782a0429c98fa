/// <summary>
/// Two DungeonCompaignType values: Week is 0 and Day is 1.
/// </summary>
public enum ENUM_DungeonCompaignType
{
	Week,
	Day
}
