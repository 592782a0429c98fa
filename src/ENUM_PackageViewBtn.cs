/// <summary>
/// Two button IDs switching the package view's function up or down.
/// </summary>
public enum ENUM_PackageViewBtn
{
	//包包的檢視功能切換Btn
	FuctionBtnUp=0,
	FuctionBtnDown=1,


};
