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
	Max,
	// 可刪除道具的檢查範圍 Head~BagPack 只含防具, 武器另外檢查
	BagPack = Belt
}
