/// <summary>
/// 強化結果 (JSONPG_StoC_ItemEnchanceResult.Result)
/// </summary>
public enum ItemEnchanceType
{
	Success = 0,
	NoItemPos,
	Fail,
	FailUseMoneyToDo
}
