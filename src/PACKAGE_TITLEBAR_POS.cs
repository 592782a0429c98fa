/// <summary>
/// 當作 cUIPackageTitle.Init_ByAutoClone 的 TitleStrID 傳入; 實際字串編號查不到, 先用 0 (不設標題)
/// </summary>
public enum PACKAGE_TITLEBAR_POS
{
	eLeft = 0
}
