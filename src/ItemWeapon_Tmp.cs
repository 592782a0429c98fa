/// <summary>
/// Holds a weapon template's fields: weapon type, an attached skill ID, a role-attribute bonus ID
/// and four start/end ID pairs for stone skills, with no behavior of its own.
/// </summary>
public class ItemWeapon_Tmp
{
	public ENUM_WeaponType	emWeaponType;									// 武器類型
	
	public int		WeaponSkillID;										// 武器附帶的技能
	public int		WeaponRoleAttrPlusID;								// 武器附帶的屬性加乘ID
	
	public int		StoneSkill1_StartID;								// 原石附帶技能1
	public int		StoneSkill1_EndID;								
	public int		StoneSkill2_StartID;								// 原石附帶技能2
	public int		StoneSkill2_EndID;								
	public int		StoneSkill3_StartID;								// 原石附帶技能3
	public int		StoneSkill3_EndID;								
	public int		StoneSkill4_StartID;								// 原石附帶技能4
	public int		StoneSkill4_EndID;								
	
}
