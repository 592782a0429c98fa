/// <summary>
/// Null is -1, Weapon to Item are 0 to 3, and Max is 4; Card, declared after Max, gets 5.
/// </summary>
public enum ENUM_DungeonRewardSortType
{
	Null = -1,
	Weapon,
	Armor,
	Stone,
	Item,
	Max,
	Card
}
