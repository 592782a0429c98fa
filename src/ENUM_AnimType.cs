/// <summary>
/// Four animation kinds numbered 0 to 3, starting with Null.
/// </summary>
public enum ENUM_AnimType
{
	ENUM_AnimType_Null,
	ENUM_AnimType_Attack,
	ENUM_AnimType_Hit,
	ENUM_AnimType_Dead
}
