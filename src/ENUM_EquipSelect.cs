/// <summary>
/// Null is 0, so each slot sits one above ENUM_EquipPosition; Item is 11.
/// </summary>
public enum ENUM_EquipSelect
{
	Null,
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
	Item,
	Max
}
