/// <summary>
/// Experience display modes: Need 0, the default, and Now 1.
/// </summary>
public enum ENUM_ShowExpMode
{
	Need = 0,
	Now 
}
