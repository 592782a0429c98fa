/// <summary>
/// Cooldown entries indexed 0 to 3; Null is -1, and Max, 4, equals the number of real entries.
/// </summary>
public enum ENUM_ColdDownType
{
	Null = -1,
	FreedStoneLotto_ItemMall = 0,
	FreedStoneLotto_Friend = 1,
	FreedPetLotto_ItemMall = 2,
	FreedPetLotto_Friend = 3,
	Max = 4
}
