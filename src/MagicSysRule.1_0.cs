/*
 * Runs the per-frame rule pass that lets spell objects act on each other, one dungeon group at a
 * time. The manager and handler come from Initial, which C_MagicSys.SetEventHandler calls; before
 * that, Update does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 法術系統輸入法術物件,
/// 會以法術物件內部的資料對其他法術物件進行法術系統特有的規則
/// </summary>
public class C_MagicSysRule
{
    public C_MagicSysRule()
    {
        m_pMagicObjMgr      = null;
        m_pEventHandler     = null;
    }

    public void Initial(C_MagicObjManager pMagicObjMgr, I_MagicSysEventHandler pEventHandler)
    {
        m_pMagicObjMgr      = pMagicObjMgr;
        m_pEventHandler     = pEventHandler;
    }

    public void Update()
    {
        if(m_pMagicObjMgr == null)
        {
            return;
        }
        List<int> DungeonGroupIDs = new List<int>();
        m_pMagicObjMgr.GetAllDungeonGroupID(DungeonGroupIDs);
        foreach(var it in DungeonGroupIDs)
        {
            Update_DungeonGroupMagic(it);
        }
    }

    /// <summary>
    /// Only Laser counts as continuous; this decides which spells hold back their cast effect on
    /// creation.
    /// </summary>
    public static bool IsContinueMagic(ENUM_MagicObjType emType)
    {
        if(emType == ENUM_MagicObjType.Laser)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Resolves the group's IDs to live objects first. Each object with a valid type then gets the
    /// full list, itself included, to apply its own rule and, if allowed, to clear enemy bullets.
    /// </summary>
    void Update_DungeonGroupMagic(int DungeoinGroupID)
    {
        S_MagicObjGroup pMagicObjGroup = m_pMagicObjMgr.GetMagicObjGroup_ByDungeonID(DungeoinGroupID);
        if (pMagicObjGroup == null)
        {
            return;
        }
        List<C_MagicObj> pMagicObjs = new List<C_MagicObj>();
        foreach (var it in pMagicObjGroup.MagicObjIDs)
        {
            C_MagicObj pMagicObj = m_pMagicObjMgr.GetMagicObj(it);
            if (pMagicObj != null)
            {
                pMagicObjs.Add(pMagicObj);
            }
        }

        foreach (var it in pMagicObjs)
        {
            ENUM_MagicObjType emType = it.GetMagicObjType();
            if (emType <= ENUM_MagicObjType.Null || emType >= ENUM_MagicObjType.ENUM_MagicObjType_Max)
            {
                continue;
            }
            it.DoMagicRule(pMagicObjs);
            if(it.CanClearEmenyBullet())
            {
                it.DoClearEmenyBullet(pMagicObjs);
            }
        }
    }

    C_MagicObjManager       m_pMagicObjMgr;
    I_MagicSysEventHandler  m_pEventHandler;
}
