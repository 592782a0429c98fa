/// <summary>
/// 以名稱(ToString)交給 UI_FunctionBar.CheckGameFunctionOpen 檢查的遊戲功能
/// </summary>
public enum EnumGameFunction
{
	StoneLotto
}
