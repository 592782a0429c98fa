using UnityEngine;

/// <summary>
/// 登入帳號型態
/// </summary>
public enum ENUM_LoginType
{
	/// <summary>
	/// 一般帳號
	/// </summary>
	Normal=0,
	/// <summary>
	/// FB
	/// </summary>
    Facebook = 1,
    /// <summary>
    /// 優酷
    /// </summary>
    CN_UC = 2,
    /// <summary>
    /// 奇虎360
    /// </summary>
    CN_QH = 3,
    /// <summary>
    /// 開心網
    /// </summary>
    CN_Open4399 = 4
}
