/*
 * Package view button IDs: view toggles, page turning and four execute buttons.
 */
using UnityEngine;

public enum ENUM_PGBtn
{
	
	//包包的檢視功能切換Btn
	PackageViewBtnUp =0,
	PackageViewBtnDown=1,
	
	
	//包包上下一頁Btn
	PrevPageBtn=2,
	NextPageBtn=3,
	
	//包包可使用的Btn
	ExecuteBtn = 4,
    Execute2Btn = 5,
    Execute3Btn = 6,
    Execute4Btn = 7,
};
