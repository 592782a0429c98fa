/// <summary>
/// Pet log sources numbered 1 to 6, with Null as 0.
/// </summary>
public enum ENUM_PetLogType
{
	Null = 0,
	GmGive,
	GiftBox,
	UseItem,
	StoreBuy,
	DungeonGive,
	Lotto
}
