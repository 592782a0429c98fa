/// <summary>
/// 當作標題字串編號傳入 (cUIPVPTargetInfo.Init / cUIPackageTitle.Init_ByAutoClone);
/// 實際的字串編號在程式中查不到, 先用 0 (不設標題)
/// </summary>
public enum ENUM_TradeTabType
{
	NSCharacterInfoUI = 0,
	PvPRankUI = 0
}
