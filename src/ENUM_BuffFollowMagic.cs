/// <summary>
/// BuffFollowMagic values: Null 0, then Caster, CasterOwner, Targer and TargerOwner as 1 to 4.
/// </summary>
public enum ENUM_BuffFollowMagic
{
	Null,
	Caster,
	CasterOwner,
	Targer,
	TargerOwner
}
