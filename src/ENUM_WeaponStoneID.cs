/// <summary>
/// 武器 S_ItemData.iStone 的索引: 0~3 為玄石加值, 4 為技能
/// </summary>
public enum ENUM_WeaponStoneID
{
	StoneID_SmallSkill = 4
}
