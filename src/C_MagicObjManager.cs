/*
 * Owns every live magic object in a fixed pool of MAX_MAGIC_OBJ slots, and keeps a second index
 * from dungeon ID to the pool IDs created in that dungeon. CreateMagicObj allocates a pool slot,
 * builds the concrete object for the requested type and registers its ID in the dungeon's group.
 * DeleteMagicObj notifies the event handler, unregisters the ID and frees the slot. Update,
 * AfterUpdate and RemoveMagicObj all walk the pool through the single ordered cursor of
 * ResetByOrder and GetMagicObjByOrder, so one walk must finish before another begins. The pool ID
 * returned by CreateMagicObj is the key for every later lookup.
 */
using System.Collections.Generic;
using UnityEngine;


public class C_MagicObjManager
{
    /// <summary>
    /// Pool capacity: once this many objects are live, CreateMagicObj returns -1 until some are
    /// deleted.
    /// </summary>
    public const int MAX_MAGIC_OBJ = 3000;      // 最大同時有法術的數量

    // 法術對應表
    I_MagicSysEventHandler m_pEventHandle;
    /// <summary>
    /// Each slot holds an adapter that pairs the object with its dungeon ID, so deletion can find
    /// the right group without asking the object.
    /// </summary>
    C_ResourceMgr<S_MagicObjAdapter> m_MagicObjPool = new C_ResourceMgr<S_MagicObjAdapter>();          // 法術物件資源
    /// <summary>
    /// Maps a dungeon ID to its group. Groups are created on first registration and are not removed
    /// when they become empty.
    /// </summary>
    Dictionary<int, S_MagicObjGroup> m_DungeonIDtoMagicObjs = new Dictionary<int, S_MagicObjGroup>();   // 副本中法術群組

    public C_MagicObjManager()
    {
        m_MagicObjPool.InitResourcePool(MAX_MAGIC_OBJ);
    
        // Stays null until SetEventHandle is called; until then, deletions happen without any
        // notification.
        m_pEventHandle = null;
    }
    public void SetEventHandle(I_MagicSysEventHandler pHandler)     { m_pEventHandle = pHandler; }


    // 系統循環
    public void Update(int time_elapsed)
    {
        this.ResetByOrder();
        // The loop runs UseSize times and pulls one entry per step from the shared cursor; null
        // entries are skipped.
        for (int n = GetMagicObjID_Size(), i = 0; i < n; ++i)
        {
           C_MagicObj pObj =  this.GetMagicObjByOrder();
           if (pObj != null)
               pObj.Update(time_elapsed);
        }
    }
    public void AfterUpdate()
    {
        this.ResetByOrder();
        for (int n = GetMagicObjID_Size(), i = 0; i < n; ++i)
        {
            C_MagicObj pObj = this.GetMagicObjByOrder();
            if (pObj != null)
                pObj.AfterUpdate();
        }
    }
    /// <summary>
    /// Deletes every object whose GetCanDelete is true and appends each deleted ID to the caller's
    /// list, which is not cleared first.
    /// </summary>
    public void RemoveMagicObj(List<int> RemovedID)
    {
        this.ResetByOrder();
        for (int n = GetMagicObjID_Size(), i = 0; i < n; ++i)
        {
            C_MagicObj pObj = this.GetMagicObjByOrder();
            if (pObj != null && pObj.GetCanDelete())
            {
                int id = pObj.GetMagicObjID();
                DeleteMagicObj(id);
                RemovedID.Add(id);
            }
        }
    }
    /// <summary>
    /// Deletes the given IDs without checking GetCanDelete; IDs that have no adapter in the pool
    /// are ignored by DeleteMagicObj.
    /// </summary>
    public void RemoveMagicObj_ByList(List<int> RemovedID)
    {
        foreach (int id in RemovedID)
        {
            DeleteMagicObj(id);
        }
    }

    // 操控
    public int CreateMagicObj(ENUM_MagicObjType emType, int DungeonID, int GroupID)
    {
        // 配置空間裝magicobj
        int MaigcObjID = m_MagicObjPool.AddData(new S_MagicObjAdapter());
        // A negative ID means the pool has no free slot left.
        if (MaigcObjID < 0)
        {
            Debug.LogWarning("CreateMagicObj無法再加入法術物件");
            return -1;
        }
        
        S_MagicObjAdapter pObjAdapter = m_MagicObjPool.GetData(MaigcObjID);
        if (pObjAdapter == null)
        {
            Debug.LogWarning("CreateMagicObj無法取得S_MagicObjAdapter[" + MaigcObjID + "]");
            return -1;
        }

        C_MagicObj pMagicObj = null;
        switch (emType)
        {
            case ENUM_MagicObjType.Bullet:
                pMagicObj = new C_MagicObj_Bullet();
                break;

            case ENUM_MagicObjType.Laser:
                pMagicObj = new C_MagicObj_Laser();
                break;

            case ENUM_MagicObjType.Explode:
                pMagicObj = new C_MagicObj_Explode();
                break;

            case ENUM_MagicObjType.Ground:
                pMagicObj = new C_MagicObj_Ground();
                break;

            case ENUM_MagicObjType.Combat:
                pMagicObj = new C_MagicObj_Combat();
                break;

            case ENUM_MagicObjType.Shell:
                pMagicObj = new C_MagicObj_Shell();
                break;

            case ENUM_MagicObjType.Role:
                pMagicObj = new C_MagicObj_Role();
                break;
        }

        // Reached for any type not handled above. The slot allocated earlier is released so that a
        // failed create does not use up capacity.
        if (pMagicObj == null)
        {
            m_MagicObjPool.DelData(MaigcObjID);     // 把配置好的釋放
            Debug.Log("無法產生法術物件");
            return -1;
        }

        pMagicObj.SetMagicObjID(MaigcObjID);
        pMagicObj.SetDungeonID(DungeonID);
        pMagicObj.SetGroupID(GroupID);
        // Every new object starts with collision radius 1 and faces forward.
        pMagicObj.SetCollisionRadius(1d);
        pMagicObj.SetDirection(Vector3.forward);
        // The adapter keeps its own copy of the dungeon ID so DeleteMagicObj can find the right
        // group.
        pObjAdapter.DungeonID = DungeonID;
        pObjAdapter.pMagicObj = pMagicObj;

        AddMagicObjIDToDungeonGroup(DungeonID, MaigcObjID);

        return MaigcObjID;
    }
    public void DeleteMagicObj(int MagicObjID)
    {
        // Unknown or already freed IDs return here, so a second delete of the same ID has no
        // further effect.
        S_MagicObjAdapter pObjAdapter = m_MagicObjPool.GetData(MagicObjID);
        if (pObjAdapter == null)
            return;

        // 移除原本obj的引用
        if (m_pEventHandle != null)
            m_pEventHandle.OnEvent_DeleteMagicObj(MagicObjID);

        // The handler is notified first, while the object can still be fetched through
        // GetMagicObj. Only then is the ID dropped from its group and the slot freed.
        RemoveMagicObjIDfromDungeonGroup(pObjAdapter.DungeonID, MagicObjID);
        m_MagicObjPool.DelData(MagicObjID);
    }
    public C_MagicObj GetMagicObj(int MagicObjID)
    {
        S_MagicObjAdapter pObjAdapter = m_MagicObjPool.GetData(MagicObjID);
        if (pObjAdapter == null)
            return null;
        return pObjAdapter.pMagicObj;
    }
    public int GetMagicObjSize()
    {
        return m_MagicObjPool.UseSize();
    }



    // 品團對應表
    public void AddMagicObjIDToDungeonGroup(int DungeonID, int MagicObjID)
    {
        m_DungeonIDtoMagicObjs.ContainsKey(DungeonID);
        // The first ID for a dungeon creates its group; later IDs are appended, with no check for
        // duplicates.
        if (!m_DungeonIDtoMagicObjs.ContainsKey(DungeonID))
        {
            S_MagicObjGroup d = new S_MagicObjGroup();
            d.ID = DungeonID;
            d.MagicObjIDs.Add(MagicObjID);
            m_DungeonIDtoMagicObjs.Add(DungeonID, d);
        }
        else
        {
            S_MagicObjGroup d = m_DungeonIDtoMagicObjs[DungeonID];
            d.MagicObjIDs.Add(MagicObjID);
        }
    }
    public S_MagicObjGroup GetMagicObjGroup_ByDungeonID(int DungeonID)
    {
        if (!m_DungeonIDtoMagicObjs.ContainsKey(DungeonID))
            return null;

        return m_DungeonIDtoMagicObjs[DungeonID];
    }
    /// <summary>
    /// Clears only the dungeon index; the objects stay in the pool and keep updating.
    /// </summary>
    public void RemoveDungeonGroup()
    {
        m_DungeonIDtoMagicObjs.Clear();
    }
    /// <summary>
    /// Returns false if the dungeon has no group. Either way, that dungeon's objects are left in
    /// the pool.
    /// </summary>
    public bool RemoveDungeonGroup(int DungeonID)
    {
        if (!m_DungeonIDtoMagicObjs.ContainsKey(DungeonID))
            return false;

        m_DungeonIDtoMagicObjs.Remove(DungeonID);
        return true;
    }
    /// <summary>
    /// True means the group exists, even if the ID was not in it; a group that becomes empty stays
    /// in the dictionary.
    /// </summary>
    public bool RemoveMagicObjIDfromDungeonGroup(int DungeonID, int MagicObjID)
    {
        S_MagicObjGroup pGroup = GetMagicObjGroup_ByDungeonID(DungeonID);
        if (pGroup == null)
            return false;

        pGroup.MagicObjIDs.Remove(MagicObjID);
        return true;
    }
    public int DungeonMagicObjIDGroupSize()
    {
        return m_DungeonIDtoMagicObjs.Count;
    }
    /// <summary>
    /// Appends the keys to the caller's list without clearing it.
    /// </summary>
    public void GetAllDungeonGroupID(List<int> DungeonGrdoupIDs)
    {
        foreach (int iData in m_DungeonIDtoMagicObjs.Keys)
        {
            DungeonGrdoupIDs.Add(iData);
        }
    }



    // 迭代器功能
    public int GetMagicObjID_Size()    { return m_MagicObjPool.UseSize(); }
    /// <summary>
    /// Must be called before a sequence of GetMagicObjByOrder calls, because every walk in this
    /// class shares this one cursor.
    /// </summary>
    public void ResetByOrder()         { m_MagicObjPool.ResetByOrder(); }
    public C_MagicObj GetMagicObjByOrder()
    {
        S_MagicObjAdapter pAdapter = m_MagicObjPool.GetDataByOrder();
        if (pAdapter == null)
            return null;
        return pAdapter.pMagicObj;
    }
}
