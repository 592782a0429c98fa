/// <summary>
/// Store item kinds numbered 1 to 6, with Null as 0.
/// </summary>
public enum ENUM_StoreItemType
{
	Null = 0,
	NormalItem,
	ItemMallMoney,
	GameMoney,
	APSP,
	WeekCard,
	MonthCard
}
