/// <summary>
/// Cast sources numbered 0 to 2; the default is WeaponSkill.
/// </summary>
public enum ENUM_PlayerCastType 
{
	WeaponSkill = 0,
	ComboSkill,
	ItemSkill
}
