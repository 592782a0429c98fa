/// <summary>
/// Show conditions: Null is 0, then Level, FirstLogin and DungeonDBFID as 1 to 3.
/// </summary>
public enum ENUM_CommercialShowCondition
{
	Null,
	Level,
	FirstLogin,
	DungeonDBFID
}
