/// <summary>
/// Trigger condition rules 0 to 2; the default is AllOn.
/// </summary>
public enum ENUM_TriggerConditionType 
{
	AllOn = 0,
	OneOn,
	AllOff
}
