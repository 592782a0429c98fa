/// <summary>
/// 強化與批次使用介面用的字串編號 (GameDataDB.StrID)。
/// OK/Cancel 與其他介面的確定/取消(50/51)相同; 其餘是語言檔裡這兩個介面自己的字串
/// </summary>
public static class PuzzleUIStrID
{
	public const int OK = 50;
	public const int Cancel = 51;

	/// <summary>
	/// Each value is a string ID looked up in the language data, so renumbering one changes the
	/// text shown; as consts they are compiled into every caller.
	/// </summary>
	public const int ENCHANCE_ERROR = 6113;
	public const int ENCHANCE_LEVEL_MAX = 6213;
	public const int CONFIRM_ENFORCE = 6313;
	public const int ItemEnchanceTitle = 6413;
	public const int ItemMallMoney = 6513;
	public const int ItemUseMoney = 6613;
	public const int ItemUseItemMallMoney = 6713;
	public const int NEXT_LV = 6813;
	public const int NEXT_LV_MAX = 6913;
	public const int NEXT_LV_RATE_INFO = 7013;
	public const int ItemBatchUse_Title = 7113;
	public const int ItemBatchUse_Plus = 7213;
	public const int ItemBatchUse_Minus = 7313;
	public const int ItemBatchUse_MAX = 7413;
}
