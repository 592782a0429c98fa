/// <summary>
/// Time sale content kinds: Null 0, Price 1, Count 2.
/// </summary>
public enum ENUM_TimeSaleContent 
{
	Null = 0,
	Price,
	Count
}
