/*
 * Runs a pet that trails its player and collects nearby drop items. Initial_PetAI binds the pet to
 * a C_AIObj_Player and reserves a follower slot. Each Update either follows that slot, heads for
 * the nearest unpicked drop item within pick range, or requests pickup when close. A stall timer
 * forces the pet back to following after it stays put for over five seconds, and the pet is
 * teleported onto its slot when more than 7 units away.
 */
using UnityEngine;
using System.Collections.Generic;

public class C_AIObj_Pet : C_AIObj {

	/// <summary>
	/// 寵物ID
	/// </summary>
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
	public C_AIObj_Pet()
	{
	
	}
	
	/// <summary>
	/// 初始
	/// </summary>
	public void Initial_PetAI(int MainPlayerAIObjID, int PetID)
	{
        // 檢查要跟隨的玩家
        C_AIObj tempAIObj = C_AIObj.m_pAISys.GetAIObj(MainPlayerAIObjID);
        if (tempAIObj == null)
        {
            Debug.LogWarning("C_AIObj_Pet初始時無法取得跟隨者AIObj[" + MainPlayerAIObjID + "]");
            return;
        }
        // The followed object must be a C_AIObj_Player, because that class hands out the follower
        // slots.
        m_pMainPlayerAIObj = tempAIObj as C_AIObj_Player;
        if (m_pMainPlayerAIObj == null)
        {
            Debug.LogWarning("C_AIObj初始時無法將跟隨者AIObj[" + MainPlayerAIObjID + "]轉換成C_AIObj_Player");
            return;
        }
        // The slot is keyed by m_AIObjID, so that ID must already be set. Registration happens
        // before the template check, so the slot is reserved even when the template is missing.
        m_pMainPlayerAIObj.RegisterFollower(m_AIObjID);

		// 拷貝資料
		m_PetID = PetID;

		S_Pet_Tmp petTmp = GameDataDB.PetDB.GetData(PetID);
		// The template is only checked for existence. If it is missing, the view range setup below
		// is skipped.
		if (petTmp == null)
		{
			Debug.LogWarning("建立PetAI時無法取得Pet樣版[" + PetID + "]");
			return;
		}

        // 設定視野
        SetViewRange(8, 160);
	}
	
	/// <summary>
	/// 初始
	/// </summary>
	public override bool Initial(float InitPos_X, float InitPos_Z)
	{
        m_AIState = ENUM_AIState.ENUM_AIState_Follow;
		m_MovingObj.SetPosition(new Vector3(InitPos_X, 0, InitPos_Z));
		m_MovingObj.SetSpeed(3);

		return true;
	}	
	
	/// <summary>
	/// 更新
	/// </summary>
	public override void Update(int time_elapsed, List<C_AIObj> AIObjs)
	{
        base.Update(time_elapsed, AIObjs);

		DropItemSprite pTargetDropItem = null;
		// 如果有目標
		if (m_TargetDropItemID >= 0)
		{
			// A drop item that has vanished clears the target, which makes the pursuit state fall
			// back to following.
			pTargetDropItem = Project1App.instance.DropItemSys.GetDropItem(m_TargetDropItemID);
			// 錯誤的狀況
			if (pTargetDropItem == null)
			{
				Debug.Log("無法取得[" + m_TargetDropItemID + "]的DropItemSprite");
				m_TargetDropItemID = -1;
			}
		}

		// 間距
		Vector3 tempPos = m_MovingObj.GetPosition();

		// 方向
		Vector3 tempDir = m_MovingObj.GetDirection();

		// 距離
		float dist = 0;

		switch (m_AIState)
		{
	        case ENUM_AIState.ENUM_AIState_Follow:
				Follow_Player(time_elapsed);

				// 搜尋掉落物件
				if (FindDropItem())
				{
					m_AIState = ENUM_AIState.ENUM_AIState_Pursuit;
				}
	            break;
	        
			case ENUM_AIState.ENUM_AIState_Pursuit:
	        {
				// FindDropItem already set the path to the item; each tick only advances along it.
				Move(time_elapsed);

				// 目標物件不存在
				if (pTargetDropItem == null || pTargetDropItem.IsPicked())
				{
					m_AIState = ENUM_AIState.ENUM_AIState_Follow;
				}
				else
				{
					// 檢查距離
					dist = Vector3.Distance(m_MovingObj.GetPosition(), pTargetDropItem.GetPosition());
					// Within 1.5 units, the next tick issues the pickup.
					if (dist < 1.5f)
					{
						m_AIState = ENUM_AIState.ENUM_AIState_Attack;
					}
				}
	        }
	            break;

			case ENUM_AIState.ENUM_AIState_Attack:
			{
				// 將拾取的物品給寵物
				if (pTargetDropItem != null && !pTargetDropItem.IsPicked())
				{
					// The item is marked as picked by the pet whether or not the request goes out.
					// The request is sent only when no debug setting exists.
					pTargetDropItem.SetPetPick(true);
					if (Project1App.instance.GetDebugSetting() == null)
                        Project1App.instance.DropItemSys.PickupDropItem(pTargetDropItem.GetDropItemID(), m_PetID);		// 送出拾取物品指令
				}

				// 重新搜尋列表
				if (FindDropItem())
				{
					m_AIState = ENUM_AIState.ENUM_AIState_Pursuit;
				}
				else
				{
					m_AIState = ENUM_AIState.ENUM_AIState_Follow;
				}
			}
				break;
		}

		// 距上次移動的距離
		dist = Vector3.Distance(tempPos, m_MovingObj.GetPosition());
		// Movement is judged per tick, so a pet moving less than 0.2 units each tick counts as
		// standing still. With 100 ms ticks, the timer passes 5000 after 51 still ticks and the
		// state is forced back to Follow.
		if (dist > 0.2f)
		{
			m_NoMoveTime = 0;
		}
		else
		{
			m_NoMoveTime += time_elapsed;
			if (m_NoMoveTime > 5000)
			{
				m_AIState = ENUM_AIState.ENUM_AIState_Follow;
				// 還原
				m_NoMoveTime = 0;
			}
		}
	}
	
	/// <summary>
	/// 檢查碰撞
	/// </summary>
	public override bool CheckCollision(C_AIObj pTarget)
	{
		return false;
	}

	/// <summary>
	/// 跟隨目標
	/// </summary>
    public void Follow_Player(int time_elapsed)
	{
        // 沒有 pTarget
        if (m_pMainPlayerAIObj == null)
		{
            Debug.LogWarning("C_AIObj_Pet沒有可以跟隨的目標");
			return ;
		}

		// 如果與玩家距離小於一定距離就不移動了
		if (CheckDistWithPlayer(7, 7))
		{
			return;
		}

        Vector3 newTargetPos = m_pMainPlayerAIObj.GetFollowerPos_ByAIObjID(m_AIObjID);
        float dist = Vector3.Distance(newTargetPos, m_LastMainPlayerPos);
        // The slot is re-pathed only after it shifts by at least 1 unit; smaller drifts keep
        // walking the existing path.
        if (dist < 1)
        {
            Move(time_elapsed);
        }
        else
        {
            m_LastMainPlayerPos = newTargetPos;
            PathSearch(m_LastMainPlayerPos);
        }
	}

	/// <summary>
	/// 玩家離寵物太遠會強制傳送過來
	/// </summary>
	private bool CheckDistWithPlayer(float Dist, int MovingPathCount)
	{
		// 計算與主角的距離
        Vector3 mainPlayerPos = m_pMainPlayerAIObj.GetFollowerPos_ByAIObjID(m_AIObjID);
		float dist = Vector3.Distance(mainPlayerPos, GetPosition());
		// Distance is measured to the follower slot, not to the player. Beyond 7 units the pet is
		// set onto the slot, which is also recorded as the last path goal, so Follow_Player does
		// not re-path immediately.
		if (dist > Dist)
		{
            SetPosition(mainPlayerPos);
            m_LastMainPlayerPos = mainPlayerPos;
			m_pEventHandler.OnEvent_UpdateAIObj_Position(m_AIObjID, true, true);
			return true;
		}

		return false;
	}

	/// <summary>
	/// 搜尋掉落物件
	/// </summary>
	private bool FindDropItem()
	{
		Dictionary<int, DropItemSprite> DropItemDic = Project1App.instance.DropItemSys.GetAllDropItem();
		float m_MaxDist = 9999.0f;

		DropItemSprite m_pTarget = null;

		// 尋找最近的物件
		Vector3 m_pPos = GetPosition();
		foreach (DropItemSprite item in DropItemDic.Values)
		{
			// 計算距離
			float dist = Vector3.Distance(m_pPos, item.GetPosition());
			if (dist > m_PickRange)
			{
				continue;
			}

			if (item.IsPicked())
				continue;
			
			// Items beyond m_PickRange (5) or already picked were skipped above; the closest
			// remaining item wins.
			if (dist < m_MaxDist)
			{
				m_MaxDist = dist;
				m_pTarget = item;
			}
		}

		// 沒有任何物件
		if (m_pTarget == null)
		{
			m_TargetDropItemID = -1;
			return false;
		}

		// 有物件要拾取
		m_TargetDropItemID = m_pTarget.GetDropItemID();
		
		// 檢查目標是否存在
		DropItemSprite targetDropItem = Project1App.instance.DropItemSys.GetDropItem(m_TargetDropItemID);
		// The item is looked up again by ID before the path search, so the stored target is one
		// the drop system can resolve.
		if (targetDropItem == null)
		{
			Debug.LogWarning("FindDropItem:[" + m_TargetDropItemID + "]的DropItemSprite不存在");
			m_TargetDropItemID = -1;
			return false;
		}

		// 找路徑
		if (targetDropItem != null)
		{
			PathSearch(targetDropItem.GetPosition());
		}

		return true;
	}
}
