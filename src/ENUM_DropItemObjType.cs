/// <summary>
/// Drop object kinds in value bands: weapon kinds 1 to 5, armor 11 to 18, items 31 to 35, Stone 41,
/// Money 51, Exp 61, and Max 100.
/// </summary>
public enum ENUM_DropItemObjType
{
	Null,
	Weapon,
	LightBow,
	HeaveBow,
	LightStaff,
	HeaveStaff,
	Armor = 11,
	Head = 12,
	Clothes = 13,
	Gloves = 14,
	Pants = 15,
	Shoes = 16,
	Necklace = 17,
	Belt = 18,
	Item1 = 31,
	Item2 = 32,
	Item3 = 33,
	Item4 = 34,
	Item5 = 35,
	Stone = 41,
	Money = 51,
	Exp = 61,
	ActiveItem = 98,
	ItemCanCastSkill = 99,
	Max = 100
}
