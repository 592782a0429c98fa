/// <summary>
/// Stone sources with explicit values 1 to 4, Null as 0.
/// </summary>
public enum ENUM_StoneGet 
{
	Null = 0,
	Dungeon = 1,
	Lotto = 2,
	Lotto_Friend = 3,
	GiftBox = 4
}
