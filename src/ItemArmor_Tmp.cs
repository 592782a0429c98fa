/// <summary>
/// Holds one armor item's template values: armor type, sex type, a role-attribute bonus ID, four
/// start/end ID pairs for stone attributes, an upgrade start ID, a set-effect index, the
/// next-evolution item ID, two avatar strings and nine numbered EnchangeAttr values. It has no
/// methods, so other code fills and reads these public fields directly.
/// </summary>
public class ItemArmor_Tmp
{
	public ENUM_ArmorType	emArmorType;									// 防具類型
	public ENUM_EquipSex	emArmorSexType;									// 防具性別
	
	public int		ArmorRoleAttrPlusID;								// 防具附帶的屬性加乘ID
	
	public int		StoneAttr1_StartID;								// 原石附帶技能1
	public int		StoneAttr1_EndID;								
	public int		StoneAttr2_StartID;								// 原石附帶技能2
	public int		StoneAttr2_EndID;								
	public int		StoneAttr3_StartID;								// 原石附帶技能3
	public int		StoneAttr3_EndID;								
	public int		StoneAttr4_StartID;								// 原石附帶技能4
	public int		StoneAttr4_EndID;								
	
	public int		ArmorLvUpBeginID;									// 防具強化的起始地
	public int		ArmorSuitEffectID;								// 防具收集套裝的效果index
	public int		ArmorNextProductID;								// 防具進化下個道具id

	public string	Avatar2ID;
	public string	Avatar3ID;
	public int		EnchangeAttr0;
	public int		EnchangeAttr1;
	public int		EnchangeAttr2;
	public int		EnchangeAttr3;
	public int		EnchangeAttr4;
	public int		EnchangeAttr5;
	public int		EnchangeAttr6;
	public int		EnchangeAttr7;
	public int		EnchangeAttr8;
}
