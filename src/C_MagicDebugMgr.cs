/*
 * Keeps magic-modifier debug records per game object ID in a dictionary, and records them only
 * after SetEnable(true). Each added record creates the object's entry on first use, appends to it,
 * then refreshes the debug UI panel and the object's sprite HUD. GetDebugInfo returns null for IDs
 * that have no records.
 */
using System.Collections.Generic;

/// <summary>
/// 魔法修正调试管理器
/// </summary>
public class C_MagicDebugMgr
{
    private static C_MagicDebugMgr _instance = null;

    /// <summary>
    /// Created lazily on the first access.
    /// </summary>
    public static C_MagicDebugMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new C_MagicDebugMgr();
            }
            return _instance;
        }
    }

    #region 构造函数
    public C_MagicDebugMgr()
    {
    }
    #endregion

    #region 公共函数
    public void SetEnable(bool bValue)
    {
        m_Enable = bValue;
    }
    #endregion

    #region 增删清
    /// <summary>
    /// 增加魔法修正信息
    /// </summary>
    public void AddDebufInfo(int GameObjID, ENUM_MagicDebug emType, float fValue)
    {
        // Recording is off by default, so nothing is stored and no UI is refreshed until
        // SetEnable(true).
        if (!m_Enable)
        {
            return;
        }
        // Later records for the same ID build up in this one entry.
        if (!m_MagicDebugDB.ContainsKey(GameObjID))
        {
            m_MagicDebugDB.Add(GameObjID, new MagicDebugInfo());
        }
        m_MagicDebugDB[GameObjID].AddDebugRecord(emType, fValue);
        UI_MagicDebug.Instance.ShowInfo_MagicInfo();

        //再加上场景对象的调试信息
        GameObjectSprite pSprite = Project1App.instance.GameObjSystem.GetGameObjectSpriteByID(GameObjID);
        // If no sprite has this ID, the record is still kept and only the HUD refresh is skipped.
        if (pSprite != null)
        {
            pSprite.RefreshMagicDebugHud();
        }
    }

    public MagicDebugInfo GetDebugInfo(int GameObjID)
    {
        if (!m_MagicDebugDB.ContainsKey(GameObjID))
        {
            return null;
        }
        return m_MagicDebugDB[GameObjID];
    }

    public void ClearAllRecord()
    {
        // Each entry gets Clear called before the dictionary drops it.
        foreach (MagicDebugInfo pInfo in m_MagicDebugDB.Values)
        {
            pInfo.Clear();
        }
        m_MagicDebugDB.Clear();
    }
    #endregion

    #region 变量
    private bool m_Enable = false;//是否启用
    private Dictionary<int, MagicDebugInfo> m_MagicDebugDB = new Dictionary<int, MagicDebugInfo>();//(单位ID，调试信息)
    #endregion
}
