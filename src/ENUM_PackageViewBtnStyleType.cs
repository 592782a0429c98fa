/// <summary>
/// UI_PackageBaseNew.SetFuncBtn_SpriteNameByStyle 的按鈕樣式: 2 為 PackageView_Button2 黃字(付費按鈕)
/// </summary>
public enum ENUM_PackageViewBtnStyleType
{
	CASH_PAYMENT = 2
}
