/// <summary>
/// Eight buff kinds numbered 0 to 7 with no Null member, so RoleAttrPlus is the default zero.
/// </summary>
public enum ENUM_BuffType
{
	RoleAttrPlus,
	CastShell,
	DmgEliminate,
	DmgReflex,
	HPShell,
	TransfShell,
	CountToExplode,
	State
}
