/// <summary>
/// UIPackageBaseParam.BackGroundType 的背景樣式 (PackageBaseBG 的子物件索引, 0~2);
/// 副本中的商店沿用副本介面(UI_DungeonReward)的背景 0
/// </summary>
public enum ENUM_PackageViewBGType
{
	STORE = 0
}
