/// <summary>
/// Five DungeonCompaignLevel values, from Rookie at 0 through Expert at 4.
/// </summary>
public enum ENUM_DungeonCompaignLevel
{
	Rookie,
	Easy,
	Normal,
	Hard,
	Expert
}
