using UnityEngine;

public class C_AISysRule
{
	// AIObj群組管理者
	private C_AIObjManager m_pAIObjMgr;

	// 提供給外部系統的事件處理者
	private I_AISysEventHandler m_pEventHandler;

	/// <summary>
	/// 初始化
	/// </summary>
	public void Initial(C_AIObjManager pAIObjMgr, I_AISysEventHandler pEventHandler)
	{
		m_pAIObjMgr = pAIObjMgr;

		m_pEventHandler = pEventHandler;
	}

	/// <summary>
	/// 更新
	/// </summary>
	public void Update()
	{

	}

	/// <summary>
	/// 更新群體A
	/// </summary>
	private void Update_DungeonGroupAI(int DungeoinGroupID)
	{

	}

}
