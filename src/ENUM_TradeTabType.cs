/// <summary>
/// 當作標題字串編號傳入 (cUIPVPTargetInfo.Init / cUIPackageTitle.Init_ByAutoClone);
/// 值就是語言檔裡的字串編號
/// </summary>
public enum ENUM_TradeTabType
{
	NSCharacterInfoUI = 893,
	PvPRankUI = 7613
}
