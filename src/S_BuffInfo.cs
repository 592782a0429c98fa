/// <summary>
/// 角色身上一格Buff的狀態 (C_GameObjData.m_BuffSlot), BuffDBFID 小於等於 0 為空格
/// </summary>
public class S_BuffInfo
{
	public int BuffDBFID;			// Buff樣版編號
	public int CasterGameObjID;		// 施放者
	public int Timer;				// 剩餘時間
	public int Counter;				// 疊加層數
	public int Param;				// 盾剩餘值等參數
	public int FollowMagicObjID;	// 跟隨的法術物件, -1 不跟隨
	public int BuffMagicObjID;		// 附掛的隱形法術物件, -1 沒有

	public S_BuffInfo()
	{
		Reset();
	}

	public void Reset()
	{
		BuffDBFID = -1;
		CasterGameObjID = -1;
		Timer = 0;
		Counter = 0;
		Param = 0;
		FollowMagicObjID = -1;
		BuffMagicObjID = -1;
	}

	public bool IsEmpty()
	{
		return BuffDBFID <= 0;
	}
}
