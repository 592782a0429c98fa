/*
 * Keeps a table of role data keyed by game object ID and, once per frame, advances every entry,
 * handles deaths and applies periodic HP/MP restoration. Dead non-player roles are reported to the
 * object, magic and server systems, and their sprites and magic data are removed after the loop. A
 * dead player goes through a state machine built from m_ProcessPlayerDead, m_bShowReviveUI and
 * m_UIReviveTimer that shows the revive UI after a delay, and PlayerReviveSuccess resets it.
 * SetBossDead recomputes m_bAllBossDead, and once that is true a dead player is put back to 1 HP
 * instead of dying. InitGameObjMgr resets the flags and reads the unit-test setting before use.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class C_GameObjMgr
{
    //---------------------------------
    // Declaration
    //---------------------------------
    private const float MAX_REVIVE_TIME = 1.5f;  // 多久後會秀出復活UI

    //---------------------------------
    // Variable
    //---------------------------------
    private Dictionary<int, C_GameObjData> m_GameObjs = new Dictionary<int, C_GameObjData>();  // [GameObjID, RoleClass]
    /// <summary>
    /// Written only by SetBossDead and cleared by InitGameObjMgr; while true, Update keeps a dead
    /// player alive at 1 HP rather than running the death flow.
    /// </summary>
    private bool m_bAllBossDead;
    /// <summary>
    /// Becomes true after the one-time death handling in Process_PlayerRole_Dead has run, so later
    /// frames only count down the revive timer.
    /// </summary>
    private bool m_ProcessPlayerDead;
    private bool m_bShowReviveUI;  // 如果角色死亡時，要秀出復活的選項

    //---------------------------------
    // Function
    //---------------------------------

    // ----- 單元測試 -----
    private static bool m_UnitTestMode = false;  // 不會送C->S 的封包告知角色死亡

    /// <summary>
    /// Resets the three flow flags but neither the role table nor m_UIReviveTimer. m_UnitTestMode
    /// is static and is only ever switched on here, so once set it stays on for every later call.
    /// </summary>
    public void InitGameObjMgr()
    {
        m_ProcessPlayerDead = false;
        m_bShowReviveUI = false;
        m_bAllBossDead = false;

        Project1App_DebugSetting pDebugSetting = Project1App.instance.GetDebugSetting();
        if (pDebugSetting != null && pDebugSetting.MagicUnitTest == true)
        {
            m_UnitTestMode = true;
        }
    }
    public void Update()
    {
        float fElapseTime = UnityEngine.Time.deltaTime;

        // Dead non-player IDs are gathered so that sprite and magic cleanup waits until every role
        // has been updated this frame.
        List<int> listTmpGameObjID = new List<int>();
        foreach (C_GameObjData pRole in m_GameObjs.Values)
        {
            pRole.Update(fElapseTime);

            if (pRole.IsPet())
            {
                continue;  // 寵物不參與這邊死亡判斷的流程
            }

            // 死亡表演需要執行完畢後才逐一刪除，否則會有突然瞬移的現象
            if (pRole.IsDead())
            {
                if (pRole.IsPlayer() == false)
                {
                    listTmpGameObjID.Add(pRole.GetGameObjID());
                    Project1App.instance.GameObjSystem.RoleDead(pRole.GetGameObjID());
                    Project1App.instance.ClientMagicSys.CancelAllBuff(pRole.GetGameObjID());
                    if (pRole.IsBoss())
                    {
                        SetBossDead(pRole);
                    }
                    // In unit-test mode no server notice is sent.
                    if (m_UnitTestMode == false)
                    {
                        // PetPVP deaths are reported through a coroutine after a 1.0 second delay,
                        // with the ID passed as the first element of the parameter list. Other
                        // deaths are reported at once.
                        if (pRole.GetObjectType() == ENUM_ObjectType.PetPVP)
                        {
                            List<object> parms = new List<object>() { pRole.GetGameObjID() };
                            Project1App.instance.StartCoroutineForCommon(new CallBackForCommonWithParms(CB_SendServer_DelGameObjID), parms, 1.0f);
                        }
                        else
                        {
                            SendServer_DelGameObjID(pRole.GetGameObjID());
                        }
                    }
                }
                else 
                {
                    // The player is handled only while at least one boss is alive.
                    if (m_bAllBossDead == false)
                    {             
                        Process_PlayerRole_Dead(pRole);
                    }
                    else
                    {
                        // 如果都打死了要讓角色HP保持不要死掉
                        // 1. 讓死掉的角色復活
                        UpdateRoleData_HP(pRole.GetGameObjID(), 1);
                    }
                }
            }
            else if (pRole.m_HPMPRestoreTimer.UpdateTimer(fElapseTime)) // Time to Rise HP or MP
            {
                OnTimer_HPMPRise(pRole);
            }
        }
        foreach (int GameObjID in listTmpGameObjID)
        {
            // Re-looked up so that an entry removed from the table since it was collected is
            // skipped.
            C_GameObjData pTmpRoleEx = GetRoleExByGameObjID(GameObjID);
            if (pTmpRoleEx == null)
            {
                continue;
            }

            // 刪除角色在 Magic 的資料
            Project1App.instance.ClientMagicSys.DelMagicObj_ForRoleData(GameObjID);
            Project1App.instance.GameObjSystem.RemoveGameObjectSprite(GameObjID);
        }
    }
    /// <summary>
    /// Coroutine callback for the delayed PetPVP notice. An empty list does nothing, and the first
    /// element must be a boxed int or the cast throws.
    /// </summary>
    public void CB_SendServer_DelGameObjID(List<object> parms)
    {
        if (parms.Count == 0) {return;}
        int GameObjID = (int)parms[0];
        SendServer_DelGameObjID(GameObjID);
    }
    /// <summary>
    /// Without a sprite there is no position, so a warning is logged and the server is not told. In
    /// PetPVP mode it sends 0 for a PetPVP object and 1 for any other type, together with the
    /// weapon position. Otherwise it sends the ID and the x/z ground position, with y dropped.
    /// </summary>
    public static void SendServer_DelGameObjID(int GameObjID)
    {
        GameObjectSprite pGameObject = Project1App.instance.GameObjSystem.GetGameObjectSpriteByID(GameObjID);
        if (pGameObject == null) 
        { 
            Debug.LogWarning("因為無法取得GameObjectSprite[" + GameObjID + "]所以無法通知Server"); 
            return; 
        }

        Vector3 vPos = pGameObject.GetPosition();
        if (Project1App.instance.DungeonSystem.IsPetPVPMode())
        {
            S_PlayerGraph pPlayerGraph = pGameObject.GetPlayerGraph();

            JsonSlot_Dungeon.PetPVP_PetDead(pPlayerGraph.emGameObjType == ENUM_ObjectType.PetPVP ? 0:1, pPlayerGraph.PetWeaponPos);
        }
        else
        {
            JsonSlot_Dungeon.StoryMode_DelGameObjID(GameObjID, 0.85f, vPos.x, vPos.z);
        }
    }
    /// <summary>
    /// The amounts come from the role's RestoreHP and RestoreMP attributes. Any clamping to the
    /// maximum is left to AddHP/AddMP.
    /// </summary>
    private void OnTimer_HPMPRise(C_GameObjData pRole)
    {
        if (pRole == null) { return; }

        int iRoleHPRestoreOnce = pRole.GetRoleAttr_IntValue(ENUM_RoleAttr.RestoreHP);
        pRole.AddHP(iRoleHPRestoreOnce);

        int iRoleMPRestoreOnce = pRole.GetRoleAttr_IntValue(ENUM_RoleAttr.RestoreMP);
        pRole.AddMP(iRoleMPRestoreOnce);
    }

    // ----- Player Dead -----
    private float m_UIReviveTimer = MAX_REVIVE_TIME;
    private void Process_PlayerRole_Dead(C_GameObjData pRole)
    {
        if (pRole == null) { return; }        
        if (pRole.IsDead() == false)
        {
            // 符合復活條件便把判斷的Flow重新啟動
            m_ProcessPlayerDead = false;
            m_bShowReviveUI = false;
          
            return; 
        }

        // Later frames only count down. For example, at 60 fps each frame takes about 0.0167 from
        // 1.5, so the UI appears once after about 90 frames, and m_bShowReviveUI then stops
        // further countdown.
        if (m_ProcessPlayerDead == true) 
        { 
            if (m_bShowReviveUI == false)
            {
                m_UIReviveTimer -= Time.deltaTime;
                if (m_UIReviveTimer <= 0.0f)  // 再等復活冷卻結束才秀出來
                {
                    UI_DungeonState.Instance.ShowReviveUI();
                    m_bShowReviveUI = true;
                }
            }
            return; 
        }

        // If the sprite is missing, the server is told the player died at the origin.
        Vector3 vDeadPos = Vector3.zero;
        GameObjectSprite pGameObject = Project1App.instance.GameObjSystem.GetGameObjectSpriteByID(pRole.GetGameObjID());
        if (pGameObject != null) { vDeadPos = pGameObject.GetPosition(); }
        
        JsonSlot_Dungeon.StoryMode_PlayerDead(vDeadPos.x, vDeadPos.z);
        Project1App.instance.GameObjSystem.RoleDead(pRole.GetGameObjID());
        Project1App.instance.ClientMagicSys.SetGameObjEnable(pRole.GetGameObjID(), false);
        Project1App.instance.ClientMagicSys.CancelAllBuff(pRole.GetGameObjID());
        Project1App.RoleSys().PlayerRoldDead();
        
        if(Project1App.RoleSys().GetNowHeroID() == 1) {
			SoundEffect.PlaySoundEffect( "sound116", 0f );			
        } else {
			SoundEffect.PlaySoundEffect( "sound117", 0f );
        }

        // The timer is reset here so that each new death starts a full 1.5 second countdown.
        m_ProcessPlayerDead = true;
        m_UIReviveTimer = MAX_REVIVE_TIME;
    }

    /// <summary>
    /// Update calls this after the boss is already dead, so the scan counts only the other living,
    /// non-pet, non-player bosses. With two bosses, the first death leaves m_bAllBossDead false and
    /// the second makes it true. It then finds the stage entry for this boss ID to run the stage's
    /// boss-death handling.
    /// </summary>
    public void SetBossDead(C_GameObjData pBossRole)
    {
        Debug.Log("SetBossDead");
        bool bAllDead = true;
        foreach (C_GameObjData pRole in m_GameObjs.Values)
        {
            if (pRole.IsPet()) { continue; }
            if (pRole.IsDead() == false && pRole.IsPlayer() == false)
            {
                if (pRole.IsBoss() == true)
                {
                    bAllDead = false;
                }
            }
        }
        m_bAllBossDead = bAllDead;

        S_DungeonStageData pStageData = Project1App.instance.DungeonSystem.GetDungeonStageData(pBossRole.GetGameObjID());
        if (pStageData != null)
        {
            int idx = pStageData.MobDatas.FindIndex(r => r.GameObjID.Equals(pBossRole.GetGameObjID()));
            if (idx != -1)
            {
                S_DungeonStageData_Mob pMobData = pStageData.MobDatas[idx];
                if (pMobData != null)
                {
                    Project1App.instance.DungeonSystem.OnBossDead(pBossRole.GetGameObjID(), pStageData, pMobData);

                    // The death camera runs only when the stage has the boss debut warning and
                    // this mob entry asks for it.
                    if (pStageData.bBossDebutWarning && pMobData.bBossDeadCamera)
                    {
                        Project1App.instance.DungeonSystem.StartBossDeadCamera(pBossRole.GetGameObjID());
                    }
                }
            }
        }
    }

    /// <summary>
    /// Button handler that ignores the button and returns to the game server.
    /// </summary>
    private void OnDealNotifyOk(NGUIButton btn)
    {
        // 要移除目前的 Scene
        JsonSlot_Dungeon.BackToGameServer();
    }
    /// <summary>
    /// Clears the flow so the next death runs the full handling again. The timer itself is reset at
    /// that next death.
    /// </summary>
    public void PlayerReviveSuccess()
    {
        m_ProcessPlayerDead = false;
        m_bShowReviveUI = false;
    }

    // 當玩家走到關本終點時，在設定完下一關的角色資料，會呼叫 DelAllRoleData
    // 因為怪物&角色表演的緣故(例如:死亡表演) 原Item會刪掉，再重新產生一個 
    public void AddRoleData(int GameObjID, C_GameObjData RoleData)
    {
        if (m_GameObjs.ContainsKey(GameObjID))
        {
            m_GameObjs[GameObjID] = RoleData;
        }
        else
        {
            m_GameObjs.Add(GameObjID, RoleData);
        }
    }
    /// <summary>
    /// An unknown ID is a no-op.
    /// </summary>
    public void DelRoleData(int GameObjID)
    {
        if (m_GameObjs.ContainsKey(GameObjID))
        {
            m_GameObjs.Remove(GameObjID);
        }
    }
    /// <summary>
    /// Only the table is cleared; the boss and player death flags keep their values.
    /// </summary>
    public void DelAllRoleData()
    {
        m_GameObjs.Clear();
    }
    /// <summary>
    /// The role starts with HP and MP set to the given maximums. A NULL type only logs a warning,
    /// and the role is still added.
    /// </summary>
    public void AddRoleData_ByCreateParam(int GameObjID, CM_CreateParam CreateParam)
    {
        C_GameObjData pData = new C_GameObjData();
        pData.SetGameObjID(GameObjID);
        pData.SetObjectType(CreateParam.emGameObjType);
        pData.SetRoleAttr(CreateParam.sRoleAttr);
        pData.SetHP(CreateParam.iMaxHP);
        pData.SetMP(CreateParam.iMaxMP);
        pData.SetLevel(CreateParam.iLv);
        pData.SetRoleTemplateID(CreateParam.iParamID);
        pData.SetBoss(CreateParam.bBoss);

        if (CreateParam.emGameObjType == ENUM_ObjectType.NULL)
        {
            Debug.LogWarning("加入的角色沒有指明類型 C_GameObjMgr.AddRoleData_ByPlayerGraphic");
        }

        AddRoleData(GameObjID, pData);
    }
    
    /// <summary>
    /// Returns null for an unknown ID, and every caller here checks for that.
    /// </summary>
    public C_GameObjData GetRoleExByGameObjID(int GameObjID)
    {
        if (m_GameObjs.ContainsKey(GameObjID)) { return m_GameObjs[GameObjID]; }
        return null;
    }

    /// <summary>
    /// Returns a new list, so later additions to or removals from the table don't change it.
    /// </summary>
    public List<C_GameObjData> GetAllRoleEx()
    {
        return new List<C_GameObjData>(m_GameObjs.Values);
    }

    /// <summary>
    /// Unknown IDs are ignored, as in the other UpdateRoleData_ setters.
    /// </summary>
    public void UpdateRoleData_Attr(int GameObjID, S_RoleAttr NewRoleAttr)
    {
        C_GameObjData pRole = GetRoleExByGameObjID(GameObjID);
        if (pRole == null)
        {
            return;
        }
        pRole.SetRoleAttr(NewRoleAttr);
    }
    /// <summary>
    /// Also used by Update with 1 to hold a dead player at 1 HP once all bosses are dead.
    /// </summary>
    public void UpdateRoleData_HP(int GameObjID, int HP)
    {
        C_GameObjData pRole = GetRoleExByGameObjID(GameObjID);
        if (pRole == null)
        {
            return;
        }
        pRole.SetHP(HP);
    }

    public void Recover_Mob_HPFull()
    {
        foreach (C_GameObjData pRole in m_GameObjs.Values)
        {
            if (pRole.GetObjectType() != ENUM_ObjectType.Mob) { continue; }

            int iMaxHP = pRole.GetRoleAttr_IntValue(ENUM_RoleAttr.MaxHP);
            int iNowHP = pRole.GetHP();

            if (iNowHP < iMaxHP)
            {
            }
        }
    }

    public void UpdateRoleData_MP(int GameObjID, int MP)
    {
        C_GameObjData pRole = GetRoleExByGameObjID(GameObjID);
        if (pRole == null)
        {
            return;
        }
        pRole.SetMP(MP);
    }
    public void UpdateRoleData_Buff(int GameObjID, int BuffIndex, S_BuffInfo BuffInfo)
    {
        if (BuffInfo == null)
        {
            return;
        }

        C_GameObjData pRole = GetRoleExByGameObjID(GameObjID);
        if (pRole == null)
        {
            return;
        }
    }

    public void UpdateRoleData_Lv(int GameObjID, int Lv)
    {
        C_GameObjData pRole = GetRoleExByGameObjID(GameObjID);
        if (pRole == null)
        {
            return;
        }
        pRole.SetLevel(Lv);
    }
}
