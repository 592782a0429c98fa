/// <summary>
/// ApGet values: Null is 0, DirectBuy 1, and StoreBuy 2.
/// </summary>
public enum ENUM_ApGet
{
	Null,
	DirectBuy,
	StoreBuy
}
