/// <summary>
/// Trigger directions: TriggerToGear 0, the default, and TriggerFromGear 1.
/// </summary>
public enum ENUM_TriggerType 
{
	TriggerToGear = 0,
	TriggerFromGear
}
