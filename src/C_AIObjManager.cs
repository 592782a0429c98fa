/*
 * Keeps every AI object in a fixed pool of 3000 adapter slots and indexes the pool IDs by dungeon
 * ID, so objects are updated dungeon by dungeon. CreateAIObj takes a slot, builds the concrete AI
 * class for the requested type, stores the object and its dungeon ID in the adapter, and appends
 * the ID to that dungeon's group. DeleteAIObj reverses both steps. Update walks a snapshot of the
 * dungeon keys and hands each object the list of live objects in its own dungeon, so objects only
 * see neighbours from the same dungeon.
 */
using UnityEngine;
using System.Collections.Generic;

public class S_AIObjGroup
{
	// 該群組的DungeonID
	public int DungeonID;

	// 屬於該群組的AIObjID
	public List<int> AIObjIDs = new List<int>();
}

public class C_AIObjManager
{
#region 靜態變數
	// AIObj最大數量
	private const int MAX_AI_OBJ = 3000;
#endregion

	// 事件
	private I_AISysEventHandler m_pEventHandle;
	
	// AIObj池子
	private C_ResourceMgr<S_AIObjAdapter> m_AIObjPool = new C_ResourceMgr<S_AIObjAdapter>();
	
	// AIObj群組
	private Dictionary<int, S_AIObjGroup> m_DungeonIDtoAIObjs = new Dictionary<int, S_AIObjGroup>();
	
	// 建構
	public C_AIObjManager()
	{
		// 初始資源池
		m_AIObjPool.InitResourcePool(MAX_AI_OBJ);
	}
	
	// 完成初始化
	public void SetEventHandler(I_AISysEventHandler pHandler)
	{
		m_pEventHandle = pHandler;
	}
	
	// 更新
	public void Update(int time_elapsed)
	{
		// 取得所有DungeonIDList
		List<int> DungeonIDGroup = new List<int>();
		// The keys are copied first, so the loop runs over a list rather than the dictionary. A
		// group added or removed while objects update therefore does not break the enumeration.
		GetAllDungeonGroupID(DungeonIDGroup);
		foreach (int DungeonGroupID in DungeonIDGroup)
		{
			// 更新群組
			Update_DungeonGroupAI(time_elapsed, DungeonGroupID);
		}
	}
	
	/// <summary>
	/// 更新地城群體A
	/// </summary>
	private void Update_DungeonGroupAI(int time_elapsed, int DungeoinGroupID)
	{
		// 取得群體
		S_AIObjGroup DungeonGroup = GetAIObjGroup_ByDungeonID(DungeoinGroupID);
		// A key that was removed after the snapshot was taken ends up here.
		if (DungeonGroup == null)
		{
			return ;
		}
		
		// 取得群組中所有AIObj
		List<C_AIObj> AIObjs = new List<C_AIObj>();
		foreach (int AIObjID in DungeonGroup.AIObjIDs)
		{
			// IDs whose slot no longer yields an adapter are skipped, but they stay listed in the
			// group.
			C_AIObj pAIObj = GetAIObj(AIObjID);
			if (pAIObj == null)
			{
				// 錯誤的狀況不處理
				continue;
			}
			
			AIObjs.Add(pAIObj);
		}

		foreach (C_AIObj pAIObj in AIObjs)
		{
			// Every object receives the same list, and that list includes the object itself.
			pAIObj.Update(time_elapsed, AIObjs);
		}
	}
	
	// 創建AIObj
	public int CreateAIObj(ENUM_AIObjType emType, int DungeonID, int GroupID)
	{
		// 加入一筆資料
		int AIObjID = m_AIObjPool.AddData(new S_AIObjAdapter());
		// A negative ID from the pool is treated as a failed add.
		if (AIObjID < 0)
		{
			Debug.LogWarning("CreateAIObj無法再加入法術物件");
			return -1;
		}
		
		S_AIObjAdapter pAdapte = m_AIObjPool.GetData(AIObjID);
		if (pAdapte == null)
		{
			Debug.LogWarning("CreateAIObj無法取得S_AIObjAdapter[" + AIObjID + "]");
			return -1;
		}

		// 依照類型來創建AIObj
		C_AIObj pAIObj = null;
		float radius = 0.0f;
		// Player objects get collision radius 1 and every other type gets 0.1. ENUM_AIObjType.Pet
		// builds a C_AIObj_PetWeapon, not a C_AIObj_Pet.
		switch (emType)
		{
		case ENUM_AIObjType.Player:
			{
				C_AIObj_Player pNew = new C_AIObj_Player();
				pAIObj = pNew;
				radius = 1;
			}
			break;
		
		case ENUM_AIObjType.NearFrontAttack:
			{
		        C_AIObj_NearFrontAttack pNew = new C_AIObj_NearFrontAttack();
				pAIObj = pNew;
				radius = 0.1f;
			}
			break;		
		
		case ENUM_AIObjType.DestoryObj:
			{
		        C_AIObj_DestoryObj pNew = new C_AIObj_DestoryObj();
				pAIObj = pNew;
				radius = 0.1f;
			}
			break;
		
		case ENUM_AIObjType.Pet:
			{
				C_AIObj_PetWeapon pNew = new C_AIObj_PetWeapon();
				pAIObj = pNew;
				radius = 0.1f;
			}
			break;
		
		case ENUM_AIObjType.PVPTargetHero:
			{
				C_AIObj_PVPTargetHero pNew = new C_AIObj_PVPTargetHero();
				pAIObj = pNew;
				radius = 0.1f;
			}
			break;
		
		case ENUM_AIObjType.PetPVP:
			{
				C_AIObj_PetPVP pNew = new C_AIObj_PetPVP();
				pAIObj = pNew;
				radius = 0.1f;
			}
			break;
		}
		
		// A type without a case leaves pAIObj null. The slot taken above is released, so it is not
		// left holding an empty adapter.
		if (pAIObj == null)
		{
			Debug.LogWarning("無法建立AI物件[" + emType + "]");
			m_AIObjPool.DelData(AIObjID);
			return -1;
		}
		
		pAIObj.SetCollisionRadius(radius);
		
		// 設定該角色AI的ID值
		pAIObj.SetAIObjID(AIObjID);
		
		// 設定所在DungeonID
		pAIObj.SetDungeonID(DungeonID);
		
		// 設定跟隨群組
		pAIObj.SetGroupID(GroupID);
	
		// The adapter keeps the dungeon ID because DeleteAIObj reads it to find which group the ID
		// must leave.
		pAdapte.DungeonID	= DungeonID;
		pAdapte.pAIObj 		= pAIObj;

		// 將該對象的ID加入到DungeonID對應的列表中
		AddAIObjIDToDungeonGroup(DungeonID, AIObjID);

		// 設定朝向
		pAIObj.SetDirection(new Vector3(1, 0, 0));

		return AIObjID;
	}

	/// <summary>
	/// 刪除AIObj
	/// </summary>
	public void DeleteAIObj(int AIObjID)
	{
		// 尋找AIObj
		S_AIObjAdapter pAdapte = m_AIObjPool.GetData(AIObjID);
		// The adapter has to be read before DelData frees the slot, because its DungeonID is
		// needed to find the group.
		if (pAdapte == null)
		{
			return ;
		}

		// 移除AIObjID
		RemoveAIObjIDFromDungeonGroup(pAdapte.DungeonID, AIObjID);

		// 刪除基本物件資料
		m_AIObjPool.DelData(AIObjID);
	}

	/// <summary>
	/// 由清單移除AIObj
	/// </summary>
	public void RemoveAIObj_ByList(List<int> RemovedID)
	{
		// Each ID goes through DeleteAIObj, so IDs without an adapter are skipped one by one.
		foreach(int AIObjID in RemovedID)
		{
			DeleteAIObj(AIObjID);
		}
	}
	
	/// <summary>
	/// 取得AIObj
	/// </summary>
	public C_AIObj GetAIObj(int AIObjID)
	{
		S_AIObjAdapter pAdapte = m_AIObjPool.GetData(AIObjID);
		if (pAdapte == null)
			return null;
		
		return pAdapte.pAIObj;
	}
	
	/// <summary>
	/// 取得AIObj數量
	/// </summary>
	public int GetAIObjSize()
	{
		// Counts pool slots in use, not IDs listed in dungeon groups. GetAIObjID_Size returns the
		// same value.
		return m_AIObjPool.UseSize();
	}
	
	/// <summary>
	/// 加入一組AIObj至地城群體
	/// </summary>
	public void AddAIObjIDToDungeonGroup(int DungeonID, int AIObjID)
	{
		// 沒有該群體
		if (!m_DungeonIDtoAIObjs.ContainsKey(DungeonID))
		{
			// 加入新群集
			S_AIObjGroup DungeonGroup = new S_AIObjGroup();
			DungeonGroup.DungeonID = DungeonID;
			DungeonGroup.AIObjIDs.Add(AIObjID);
			m_DungeonIDtoAIObjs.Add(DungeonID, DungeonGroup);
		}
		// 有該群體
		else
		{
			// Duplicates are not checked. An ID added twice is listed twice, and Update then
			// updates that object twice per frame.
			m_DungeonIDtoAIObjs[DungeonID].AIObjIDs.Add(AIObjID);
		}
	}
	
	/// <summary>
	/// 移除一組AIObj
	/// </summary>
	public bool RemoveAIObjIDFromDungeonGroup(int DungeonID, int AIObjID)
	{
		// 沒有該群體
		if (!m_DungeonIDtoAIObjs.ContainsKey(DungeonID))
		{
			return false;
		}
		
		// List.Remove drops only the first occurrence. The group stays even when its list becomes
		// empty, so Update keeps visiting it.
		m_DungeonIDtoAIObjs[DungeonID].AIObjIDs.Remove(AIObjID);
		
		return true;
	}

	/// <summary>
	/// 取得一組地城AIObj群體
	/// </summary>
	/// <param name="DungeonID">要搜尋的地城ID</param>
	/// <returns>若存在則回傳一組地城AIObj群體，否則回傳null</returns>
	public S_AIObjGroup GetAIObjGroup_ByDungeonID(int DungeonID)
	{
		// 沒有該群體
		if (!m_DungeonIDtoAIObjs.ContainsKey(DungeonID))
		{
			return null;
		}
		
		return m_DungeonIDtoAIObjs[DungeonID];
	}
	
	/// <summary>
	/// 移除所有地城AIObj
	/// </summary>
	public void RemoveDungeonGroup()
	{
		// Only the dungeon index is cleared and the pool is left untouched. Objects remain
		// reachable through GetAIObj but are no longer updated.
		m_DungeonIDtoAIObjs.Clear();
	}
	
	/// <summary>
	/// 移除一組地城AIObj群體
	/// </summary>
	/// <param name="DungeonID">要搜尋的地城ID</param>
	/// <returns>若存在則回傳true，否則回傳false</returns>
	public bool RemoveDungeonGroup(int DungeonID)
	{
		// 沒有該群體
		if (!m_DungeonIDtoAIObjs.ContainsKey(DungeonID))
		{
			return false;
		}
		
		// Objects of this dungeon stay in the pool; they just stop being updated.
		m_DungeonIDtoAIObjs.Remove(DungeonID);
		
		return true;
	}
	
	/// <summary>
	/// 取得目前AIObj群組總數
	/// </summary>
	public int DungeonAIObjIDGroupSize()
	{
		return m_DungeonIDtoAIObjs.Count;
	}
	
	/// <summary>
	/// 取得所有DungeonID
	/// </summary>
	public void GetAllDungeonGroupID(List<int> DungeonGroupIDs)
	{
		foreach(int DungeonGroupID in m_DungeonIDtoAIObjs.Keys)
		{
			DungeonGroupIDs.Add(DungeonGroupID);
		}
	}

	public int GetAIObjID_Size()
	{
		return m_AIObjPool.UseSize();
	}
		
	/// <summary>
	/// 重設尋找物件順序
	/// </summary>
	public void ResetByOrder()
	{
		m_AIObjPool.ResetByOrder();
	}
		
	// 依照順序取得下一個AIObj
	public C_AIObj GetAIObjByOrder()
	{
		// Returns null once the pool yields no adapter, so after ResetByOrder a caller can loop
		// until null.
		S_AIObjAdapter pAdapter = m_AIObjPool.GetDataByOrder();
		if (pAdapter == null)
			return null;
		
		return pAdapter.pAIObj;
	}
}
