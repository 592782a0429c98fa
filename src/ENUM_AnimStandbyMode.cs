/// <summary>
/// Two standby animation modes: Normal is 0, the default, and Fight is 1.
/// </summary>
public enum ENUM_AnimStandbyMode
{
	ENUM_AnimStandbyMode_Normal,
	ENUM_AnimStandbyMode_Fight
}
