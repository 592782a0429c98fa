/// <summary>
/// Two damage kinds: HP is 0 and therefore the default, and MP is 1.
/// </summary>
public enum ENUM_DmgType
{
	HP,
	MP
}
