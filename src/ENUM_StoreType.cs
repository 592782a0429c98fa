/// <summary>
/// Store kinds 1 to 5 with Null 0; Max equals 6.
/// </summary>
public enum ENUM_StoreType 
{
	Null = 0,
	Normal,
	ItemMallMoney,
	Pet,
	Cosplay,
    Commercial,
	Max
}
