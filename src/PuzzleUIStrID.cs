/// <summary>
/// 強化與批次使用介面用的字串編號 (GameDataDB.StrID)。
/// OK/Cancel 與其他介面的確定/取消(50/51)相同; 其餘編號在程式中查不到, 先設為 -1 (StrID 傳回空字串)
/// </summary>
public static class PuzzleUIStrID
{
	public const int OK = 50;
	public const int Cancel = 51;

	public const int ENCHANCE_ERROR = -1;
	public const int ENCHANCE_LEVEL_MAX = -1;
	public const int CONFIRM_ENFORCE = -1;
	public const int ItemEnchanceTitle = -1;
	public const int ItemMallMoney = -1;
	public const int ItemUseMoney = -1;
	public const int ItemUseItemMallMoney = -1;
	public const int NEXT_LV = -1;
	public const int NEXT_LV_MAX = -1;
	public const int NEXT_LV_RATE_INFO = -1;
	public const int ItemBatchUse_Title = -1;
	public const int ItemBatchUse_Plus = -1;
	public const int ItemBatchUse_Minus = -1;
	public const int ItemBatchUse_MAX = -1;
}
