/*
 * Groups several small role and dungeon data holders. S_DungeonData is a dungeon progress entry
 * that plugs into the I_GameData queries, reporting its dungeon ID and counting as empty when that
 * ID is zero or below. S_RoleAttr bundles three attribute sets, table, plus and final; its reset
 * and subtract calls forward to all three in the same order so they stay in step, while info text
 * and the PVP health boost act on the final set alone. S_TempRoleData carries transient per-role
 * values such as spawn positions and death counters, and S_RoleUpdateEvent keeps a flag per update
 * event type.
 */
using System.Collections.Generic;
using UnityEngine;

public class S_DungeonData : I_GameData
{
    public int Pos;
    public int DungeonDBFID;
    public int Class;					//第幾大章節
    public int Score;					//當前關卡的積分
    public int RewardID;				//獎勵編號
    public int FullStarRewardID;		//三星獎勵
    public int ConqureTimes;			//通關次數
    public S_DungeonData()
    {
    }
    
    #region IsEmpty 查詢當前資料是Null or 0
    /// <summary>
    /// 查詢當前資料是Null or 0
    /// </summary>
    public override bool IsEmpty()
    {
        // An ID of zero or below marks the entry as empty, so a newly built S_DungeonData, whose
        // fields are all zero, is empty.
        return (this.DungeonDBFID <= 0);
    }
    #endregion
    #region GetID
    /// <summary>
    /// 取得副本編號
    /// </summary>
    public override int GetID()
    {
        return this.DungeonDBFID;
    }
    #endregion
}
#region RoleAttribute Define

// 角色屬性資料,並不包含血氣這類與Role結合的資料
public class S_RoleAttr
{
    public S_RoleAttr_Table sTable;				//計算用屬性值
    public S_RoleAttr_Plus sAttrPlus;			//計算用改變值
    public S_RoleAttr_Finial sFinial;			//目前角色之屬性值

    public S_RoleAttr()
    {
    }

    #region ResetTable

    /// <summary>
    /// All three sets are reset together so table, plus and final values never drift apart.
    /// </summary>
    public void ResetTable()
    {
        sTable.Reset();
        sAttrPlus.Reset();
        sFinial.Reset();

    }

    #endregion

    #region 計算相減的Function
    //呼叫前端相減
    public void MinusTarget(S_RoleAttr Target)
    {
        // Subtracts each of Target's sets from the matching set here; Target must not be null.
        sTable.MinusTarget(Target.sTable);
        sAttrPlus.MinusTarget(Target.sAttrPlus);
        sFinial.MinusTarget(Target.sFinial);

    }
    #endregion

    #region 取得角色顯示Info字元

    public string GetInfo_ForRole()
    {
        // Role and monster info text both come from the final set only.
        return sFinial.GetInfo_ForRole();
    }

    #endregion

    #region 取得怪物顯示Info字元

    public string GetInfo_ForMob()
    {
        return sFinial.GetInfo_ForMob();
    }

    #endregion

    #region 提高PVP目標的最大血量

    /// <summary>
    /// 提高PVP目標的最大血量
    /// </summary>
    public void ChangeMaxHP_ForPVPTarget()
    {
        // Triples the final max HP in place; each further call triples it again, e.g. two calls
        // give nine times the original.
        sFinial.fMaxHP *= 3;
    }

    #endregion
}





#endregion

#region TempRoleData

public class S_TempRoleData
{
    public S_WeaponSkill_Tmp pWeaponSkillTmp = new S_WeaponSkill_Tmp();		//法術
    public string MagicEffectID;							// 3D魔法特效效果類型 
    /// <summary>
    /// Starts at -1 for every new instance.
    /// </summary>
    public int LifeTime = -1;								// 魔法特效效果生存時間
    public bool ProcessPlayerDead;							//是不是已經處理過玩家的死亡了
    public int PlayerDeadCount;								//玩家已經死亡了多少次
    public Vector3 DungeonBornPos;
    public Vector3 LobbyBornPos;
}

#endregion




#region RoleData2ClientData 發送給Client用的事件資料
public class S_RoleUpdateEvent
{
    /// <summary>
    /// Keys are event types; each instance starts with an empty dictionary.
    /// </summary>
    public Dictionary<ENUM_RoleUpdateEvent, bool> iEvent = new Dictionary<ENUM_RoleUpdateEvent, bool>();
}
#endregion
