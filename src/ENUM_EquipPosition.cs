/// <summary>
/// Equipment slots indexed 0 to 9; Null is -1, and Max, 10, equals the slot count.
/// </summary>
public enum ENUM_EquipPosition
{
	Null = -1,
	Head,
	Clothes,
	Gloves,
	Pants,
	Shoes,
	Necklace,
	Belt,
	Weapon,
	CosHead,
	CosClothes,
	Max
}
