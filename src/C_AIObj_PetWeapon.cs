/*
 * Ties a pet weapon to its player as a registered follower. Each tick it advances along its
 * current path and runs the base target search over the objects of its dungeon.
 */
using UnityEngine;
using System.Collections.Generic;

public class C_AIObj_PetWeapon : C_AIObj 
{

	private int m_PetID;
    
    /// <summary>
    /// 要跟隨的玩家
    /// </summary>
    private C_AIObj_Player m_pMainPlayerAIObj = null;
    
    /// <summary>
    /// 跟隨者的位置
    /// </summary>
    private int m_FollowerPosIndex;


	/// <summary>
	/// 不動的時間
	/// </summary>
	private int m_NoMoveTime;
    
    /// <summary>
    /// 主角上一次的位置
    /// </summary>
    private Vector3 m_LastMainPlayerPos = Vector3.zero;
    
    /// <summary>
    /// 撿拾範圍
    /// </summary>
    private float m_PickRange = 5;
    
    /// <summary>
	/// 要撿的目標
	/// </summary>
	private int m_TargetDropItemID = -1;


	//-------------------------------------------------------
	public C_AIObj_PetWeapon()
	{
	
	}
	
	/// <summary>
	/// 初始
	/// </summary>
	public void Initial_PetWeaponAI(int MainPlayerAIObjID, int PetID)
	{
        // 檢查要跟隨的玩家
        C_AIObj tempAIObj = m_pAISys.GetAIObj(MainPlayerAIObjID);
        if (tempAIObj == null)
        {
			Debug.LogWarning("C_AIObj_Pet初始時無法取得跟隨者AIObj[" + MainPlayerAIObjID + "]");
            return;
        }
        m_pMainPlayerAIObj = tempAIObj as C_AIObj_Player;
        if (m_pMainPlayerAIObj == null)
        {
            Debug.LogWarning("C_AIObj初始時無法將跟隨者AIObj[" + MainPlayerAIObjID + "]轉換成C_AIObj_Player");
            return;
        }
        // No template lookup follows registration here, so the view range is always set once the
        // player is found.
        m_pMainPlayerAIObj.RegisterFollower(m_AIObjID);

		// 拷貝資料
		m_PetID = PetID;
		
		// 設定視野
        SetViewRange(8, 160);
	}
	
	/// <summary>
	/// 初始
	/// </summary>
	public override bool Initial(float InitPos_X, float InitPos_Z)
	{
		m_AIState = ENUM_AIState.ENUM_AIState_Follow;
		// The given coordinates are not used; the object starts at the origin with speed 0.
		m_MovingObj.SetPosition(Vector3.zero);
		m_MovingObj.SetSpeed(0.0f);

		return true;
	}	
	
	/// <summary>
	/// 更新
	/// </summary>
	public override void Update(int time_elapsed, List<C_AIObj> AIObjs)
	{
		base.Update(time_elapsed, AIObjs);
		
		// The result of FindAttackTarget is discarded; nothing in this class acts on it.
		Move(time_elapsed);
        
        // 搜尋攻擊對象
        FindAttackTarget(AIObjs);
	}
		
	/// <summary>
	/// 檢查碰撞
	/// </summary>
	public override bool CheckCollision(C_AIObj pTarget)
	{
		return false;
	}
}
