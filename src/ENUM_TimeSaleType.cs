/// <summary>
/// Time sale kinds: Null 0, TimeSale 1, ItemShowUp 2.
/// </summary>
public enum ENUM_TimeSaleType 
{
	Null = 0,
	TimeSale,
	ItemShowUp
}
