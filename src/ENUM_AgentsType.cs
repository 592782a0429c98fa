/// <summary>
/// Three agent kinds numbered 0 to 2, so Normal is the default zero value.
/// </summary>
public enum ENUM_AgentsType
{
	Normal,
	TTPlay,
	LanteFen
}
