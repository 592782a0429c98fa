/// <summary>
/// Exp gain kinds: Null is 0, Normal, Combo and Critical are 1 to 3, and Max is 4.
/// </summary>
public enum ENUM_DungeonRewardExpGainType
{
	Null,
	Normal,
	Combo,
	Critical,
	Max
}
