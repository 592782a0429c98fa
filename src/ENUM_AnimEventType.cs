/// <summary>
/// Two animation event kinds: Null is 0 and CastMagic is 1.
/// </summary>
public enum ENUM_AnimEventType
{
	ENUM_AnimEventType_Null,
	ENUM_AnimEventType_CastMagic
}
