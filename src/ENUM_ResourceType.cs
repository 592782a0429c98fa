/// <summary>
/// Two resource modes: Developer 0, the default, and RunTime 1.
/// </summary>
public enum ENUM_ResourceType
{
	Developer = 0,
	RunTime
}
