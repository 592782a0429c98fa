/// <summary>
/// Role attribute kinds with NULL 0, MaxHP 1 through UnCritsRate 25, all numbered implicitly by
/// order.
/// </summary>
public enum ENUM_RoleAttr
{
	NULL = 0,
	MaxHP,
	MaxMP,
	RestoreHP,
	RestoreMP,
	MoveSpeed,
	BallDistance,
	Attack,
	Define,
	Focus,
	Agility,
	Explosive,
	Stamina,
	DropItemRate,
	DropItemParam,
	DropMoneyRate,
	DropMoneyParam,
	DropBallRate,
	GiftBoxParam,
	SkillMPCost,
	Damage,
	DamageDecRate,
	HitRate,
	DodgeRate,
	CritsRate,
	UnCritsRate
}
