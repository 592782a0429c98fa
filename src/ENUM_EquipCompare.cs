/// <summary>
/// Equipment comparison results: Null is 0, Good 1, Bad 2, and Equal 3.
/// </summary>
public enum ENUM_EquipCompare
{
	Null,
	Good,
	Bad,
	Equal
}
