/// <summary>
/// Armor slots numbered 0 to 9, Null first and the two costume slots last.
/// </summary>
public enum ENUM_ArmorType
{
	Null,
	Head,
	Clothes,
	Gloves,
	Pants,
	Shoes,
	Necklace,
	Belt,
	CosHead,
	CosClothes
}
