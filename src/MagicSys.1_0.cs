/*
 * Keeps the spell objects of a game world in one manager and drives them. Each role gets one
 * persistent role object, mapped from its game-object ID, and each cast creates a separate spell
 * object that is also tracked in a cast dictionary. A cast goes through CastMagic, which either
 * queues itself on a timed coroutine and re-enters through CB_Update_DelayCast, or creates and
 * initializes the object, records its creator and announces it through the event handler. Update
 * advances the manager, prunes the cast dictionary, then runs the rule pass. SetEventHandler must
 * run first, because it hands the handler and this system to the manager, the rule and the static
 * creation helpers.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 透過管理法術物件達到法術系統
/// </summary>
public class C_MagicSys
{
    /// <summary>
    /// Snapshot of a cast waiting out its delay: the create parameters, the start and target XZ
    /// coordinates, and the caster's role object ID, which stays -1 until CastMagic fills it.
    /// </summary>
    public class C_DelayCast
    {
        public S_MagicObjCreateParam    CreateParam         ;
        public float                    Attack_X            ;
        public float                    Attack_Z            ;
        public float                    Target_X            ;
        public float                    Target_Z            ;
        public int                      RoleMagicObjID      = -1;
    }
    #region System

    /// <summary>
    /// The manager, rule and dictionaries are created by their field initializers; events stay
    /// silent until SetEventHandler supplies a handler.
    /// </summary>
    public C_MagicSys()
    {
        m_pEventHandler = null;
    }

    public void Initialize()
    {

    }

    /// <summary>
    /// The same handler goes to the static C_MagicObj, the manager and the rule, so every layer
    /// reports to one place. The rule also receives the manager here, and until this runs its
    /// Update returns at once.
    /// </summary>
    public void SetEventHandler(I_MagicSysEventHandler pHandler)
    {
        m_pEventHandler = pHandler;
        C_MagicObj.SetEventHandler(pHandler);
        C_MagicObj.SetMagicSys(this);
        m_MagicObjMgr.SetEventHandle(pHandler);
        m_MagicSysRule.Initial(m_MagicObjMgr, pHandler);
        I_MagicObjCreate.SetMagicSys(this);
    }

    /// <summary>
    /// The keys are copied first because the dictionary is cleared afterwards. Only cast objects
    /// are handed to the manager here, so role objects and the GameObjID map are left as they are
    /// before RemoveDungeonGroup is called.
    /// </summary>
    public void RemoveAllMagicObj()
    {
        List<int> MagicObjIDs = new List<int>(m_CastMagicObjs.Keys);
        m_MagicObjMgr.RemoveMagicObj_ByList(MagicObjIDs);
        m_CastMagicObjs.Clear();
        m_MagicObjMgr.RemoveDungeonGroup();
    }

    /// <summary>
    /// Order matters here. Objects are advanced first. The IDs the manager reports as removed are
    /// then dropped from the cast dictionary so it does not keep pointing at them. Only then does
    /// the rule pass run over the remaining objects, followed by the manager's post-update step.
    /// </summary>
    public void Update(int time_elapsed)
    {
        m_MagicObjMgr.Update(time_elapsed);

        List<int> RemoveIDs = new List<int>();
        m_MagicObjMgr.RemoveMagicObj(RemoveIDs);
        foreach (var it in RemoveIDs)
        {
            this.DeleteMagicObj_ForCast(it);
        }
        
        m_MagicSysRule.Update();
        m_MagicObjMgr.AfterUpdate();
    }

    void Update_DelayCast(int time_elapsed)
    {

    }

    /// <summary>
    /// 延遲發射(只能給持續性法術用)
    /// </summary>
    /// <param name="parms">[C_DelayCast]</param>
    void CB_Update_DelayCast(List<object> parms)
    {
        // Coroutine callback that completes a queued cast. parms[0] must be the C_DelayCast that
        // CastMagic stored. A cast whose caster was marked for deletion or disabled in the
        // meantime is dropped with a log line.
        if (parms.Count == 0)
        {
            return;
        }
        C_DelayCast pDelatCastInfo = (C_DelayCast)parms[0];
        if (pDelatCastInfo == null)
        {
            return;
        }
        // Zeroing the delay before re-entering CastMagic stops it from queuing the same cast
        // again; otherwise a cast with DelayCastTime 500 would keep rescheduling itself.
        pDelatCastInfo.CreateParam.DelayCastTime = 0;
        C_MagicObj pRoleMagicObj = GetMagicObj(pDelatCastInfo.RoleMagicObjID);
        if (pRoleMagicObj == null)
        {
            return;
        }
        if(pRoleMagicObj.GetCanDelete())
        {
            Debug.Log("攻擊者ID:[" + pDelatCastInfo.RoleMagicObjID + "]已經刪除，移除延遲發射的法術:[" + pDelatCastInfo.CreateParam.MagicDBFID + "]");
            return;
        }
        if (pRoleMagicObj.GetEnable() == false)
        {
            Debug.Log("攻擊者ID:[" + pDelatCastInfo.RoleMagicObjID + "]已死而關閉法術系統，移除延遲發射的法術:[" + pDelatCastInfo.CreateParam.MagicDBFID + "]");
            return;
        }
        // Only link casts get their start point refreshed; other casts keep the Attack_X/Z stored
        // when they were queued.
        if (pDelatCastInfo.CreateParam != null && pDelatCastInfo.CreateParam.pWeaponSkillTmp != null)
        {
            // For link casts from the caster's own position (Self) the start point follows where
            // the caster is now, not where it stood when the cast was queued.
            if (pDelatCastInfo.CreateParam.pWeaponSkillTmp.LinkCastPos == ENUM_TargetType.Self)
            {
                Vector3 _pos = pRoleMagicObj.GetPosition();
                pDelatCastInfo.Attack_X = _pos.x;
                pDelatCastInfo.Attack_Z = _pos.z;
            }
        }
        // The target point is not refreshed here, so a delayed cast still aims where the target
        // was at queue time.
        if (CastMagic(pDelatCastInfo.RoleMagicObjID, pDelatCastInfo.Attack_X, pDelatCastInfo.Attack_Z, pDelatCastInfo.Target_X, pDelatCastInfo.Target_Z, pDelatCastInfo.CreateParam) == false)
        {
            Debug.LogWarning("延遲發射的法術[" + pDelatCastInfo.CreateParam.emType + "]失敗");
        }
    }

    /// <summary>
    /// 技能法術 -> 根據法術庫裡的武器技能類型為本體，自動製作相對應的法術物件，
    /// 主要用於AIObj上的技能使用
    /// </summary>
    /// <param name="pCastMagicParam"></param>
    public bool CastMagic_ByWeaponSkillTmp(CastMagicParam pCastMagicParam)
    {
        // The weapon skill's GUID and skill type pick a creator from I_MagicObjCreate, and that
        // creator decides how the cast proceeds. A null param, a null skill or a missing creator
        // yields false.
        if (pCastMagicParam == null || pCastMagicParam.pWeaponSkillTmp == null)
        {
            return false;
        }
        I_MagicObjCreate pCreate = I_MagicObjCreate.CreateMagicObj(pCastMagicParam.pWeaponSkillTmp.GUID, pCastMagicParam.pWeaponSkillTmp.emSkillType);
        if (pCreate == null)
        {
            return false;
        }
        return pCreate.CastMagic(pCastMagicParam);
    }

    /// <param name="GameObjID">角色GameObjID</param>
    /// <param name="AttackPos">角色位置</param>
    /// <param name="TargetPos">目的位置</param>
    /// <param name="pCreateParam">描述法術資訊</param>
    public bool CastMagic_ByGameObjID(int GameObjID, Vector3 AttackPos, Vector3 TargetPos, S_MagicObjCreateParam pCreateParam)
    {
        // Resolves the game object to its role spell object through the GameObjID map and refuses
        // a disabled role. It then forwards only the X and Z of both positions to CastMagic; the Y
        // components are not used.
        if(pCreateParam == null)
        {
            return false;
        }
        C_MagicObj_Role pRoleMagicObj = GetMagicObj_ForRoleData(GameObjID);
        if(pRoleMagicObj == null)
        {
            Debug.LogWarning("無法取得法術角色[" + GameObjID + "]");
            return false;
        }
        if(pRoleMagicObj.GetEnable() == false)
        {
            return false;
        }

        //由於法術特效有加延遲,導致連續攻擊法術的切割效果不正確,所以在這裡警告一下
        if(pCreateParam.pWeaponSkillTmp != null && pCreateParam.pWeaponSkillTmp.GUID > 0)
        {
            // The effect's bullet time is added to any delay already in the param. An existing
            // delay of 200 and a bullet time of 300 give 500, which CastMagic scales by 0.001 to
            // 0.5 before scheduling.
            int DelayValue = S_WeaponSkill_Tmp.GetSkillEffectTmp_BulletTime(pCreateParam.pWeaponSkillTmp.GUID);
            if(DelayValue > 0)
            {
                pCreateParam.DelayCastTime += DelayValue;
                // Only chained casts, where bFirstCast is false, are warned about; the delay is
                // added either way.
                if(pCreateParam.bFirstCast == false)
                {
                    int EffectID = S_WeaponSkill_Tmp.GetSkillEffectTmp_EffectID(pCreateParam.pWeaponSkillTmp.GUID);
                    Debug.LogWarning("法術特效[" + EffectID + "]被使用在串接法術[" + pCreateParam.pWeaponSkillTmp.GUID + "]上,但法術特效有設定延遲[" + DelayValue + "]會讓串接效果不正確");
                }
            }
        }
        return CastMagic(pRoleMagicObj.GetMagicObjID(), AttackPos.x, AttackPos.z, TargetPos.x, TargetPos.z, pCreateParam);
    }

    /// <summary>
    /// Sentinel for "no spell object". It is returned on failed creation and compared against the
    /// role's laser ID, and the laser reset further down writes the same -1 literally.
    /// </summary>
    const int _NullValue = -1;

    /// <summary>
    /// Central cast path, used directly, by both wrappers and by the delay callback. Returns true
    /// when the cast was queued, created, or skipped because the role already has a laser. Returns
    /// false when the role, the type, the created object or its initialization fails. On success
    /// the param's Start_X/Z are overwritten with the attack point.
    /// </summary>
    public bool CastMagic(int RoleMagicObjID ,float Attack_X, float Attack_Z, float Target_X, float Target_Z, S_MagicObjCreateParam pCreateParam)
    {
        // A positive delay only stores a C_DelayCast and schedules CB_Update_DelayCast. The param
        // object is kept by reference, so changes the caller makes to it before the delay ends
        // show up in the delayed cast.
        if (pCreateParam.DelayCastTime > 0)
        {
            C_DelayCast pDelatCastInfo = new C_DelayCast();
            pDelatCastInfo.RoleMagicObjID   = RoleMagicObjID;
            pDelatCastInfo.CreateParam      = pCreateParam;
            pDelatCastInfo.Attack_X         = Attack_X;
            pDelatCastInfo.Attack_Z         = Attack_Z;
            pDelatCastInfo.Target_X         = Target_X;
            pDelatCastInfo.Target_Z         = Target_Z;
            List<object> parms = new List<object>(){ pDelatCastInfo };
            // The delay is scaled by 0.001 for the coroutine, so DelayCastTime 750 schedules the
            // callback with 0.75.
            Project1App.instance.StartCoroutineForCommon(CB_Update_DelayCast,
                                                         parms,
                                                         pCreateParam.DelayCastTime * 0.001f);
            return true;
        }
        //開始攻擊
        C_MagicObj pRoleMagicObj        = GetMagicObj(RoleMagicObjID);
        // The attacker must be a role object. The new spell is created in the same dungeon and
        // group as its caster.
        C_MagicObj_Role pRoleExtend = pRoleMagicObj as C_MagicObj_Role;
        if (pRoleExtend == null)
        {
            Debug.LogWarning("無法取得法術角色["+ RoleMagicObjID + "]");
            return false;
        }

        pCreateParam.Start_X = Attack_X;
        pCreateParam.Start_Z = Attack_Z;
        int DungeonID   = pRoleExtend.GetDungeonID();
        int GroupID     = pRoleExtend.GetGroupID();

        ENUM_MagicObjType emType = pCreateParam.emType;
        // A Null type aborts. Types outside the switch leave NewMagicObjID at -1, which the lookup
        // below turns into a false return.
        if (emType == ENUM_MagicObjType.Null)
        {
            return false;
        }
        int NewMagicObjID = _NullValue;
        switch (emType)
        {
            case ENUM_MagicObjType.Bullet:
            case ENUM_MagicObjType.Explode:
            case ENUM_MagicObjType.Ground:
            case ENUM_MagicObjType.Combat:
            case ENUM_MagicObjType.Shell:
                NewMagicObjID = CreateMagicObj_ForCast(emType, DungeonID, GroupID);
                break;
            // Through this path a role gets only one laser. While its stored laser ID is set,
            // further laser casts report success without creating anything, until
            // DeleteContinueMagic_ForRoleData resets the ID to -1.
            case ENUM_MagicObjType.Laser:
                if(pRoleExtend.GetLaserMagicObjID() != C_MagicSys._NullValue)
                {
                    return true;
                }
                NewMagicObjID = CreateMagicObj_ForCast(emType, DungeonID, GroupID);
                pRoleExtend.SetLaserMagicObjID(NewMagicObjID);
                break;
        }
        // The variable is reused here: from now on it holds the new spell object, looked up in the
        // cast dictionary.
        pRoleMagicObj = GetMagicObj_ForCast(NewMagicObjID);
        if (pRoleMagicObj == null)
        {
            return false;
        }
        pRoleMagicObj.SetAttackTarge(pCreateParam.IgnoreMagicObjID);
        if (pRoleMagicObj.Initial(pRoleExtend, Target_X, Target_Z, pCreateParam) == false)
        {
            Debug.LogWarning("初始法術物件[" + NewMagicObjID + "]失敗");
            // A failed initialization only flags the object for deletion; it is not removed here.
            pRoleMagicObj.SetCanDelete(true);
            return false;
        }

        //紀錄發射本體
        if(m_pEventHandler != null)
        {
            S_MagicObj_CreatorAttr _Attr = new S_MagicObj_CreatorAttr();
            m_pEventHandler.OnEvent_GetCreatorAttr(pRoleExtend.GetGameObjID(), _Attr);
            pRoleMagicObj.SetCreatorAttr(_Attr);
        }

        // The role remembers the type of its latest cast; DeleteContinueMagic_ForRoleData resets
        // it to Null.
        pRoleExtend.SetCastMagicObjType(emType);
        Event_CreateMagicObj(NewMagicObjID);
        // Bullets get a lifetime of Distance / Speed, and pWeaponSkillTmp must be set for them. A
        // distance of 20 at speed 10 schedules Event_DeleteMagicObj after 2.
        if (emType == ENUM_MagicObjType.Bullet)
        {
            float Speed         = pCreateParam.pWeaponSkillTmp.GetSkillValue_Float(ENUM_WeaponSkillID.Bullet_Speed);
            float Distance      = pCreateParam.pWeaponSkillTmp.GetSkillValue_Float(ENUM_WeaponSkillID.Bullet_Distance);
            float Time_sec      = Distance / Speed  ;
            List<object> parms = new List<object>() { NewMagicObjID };
            Project1App.instance.StartCoroutineForCommon(Event_DeleteMagicObj,
                                                         parms,
                                                         Time_sec);
        }
        return true;
    }

    /// <summary>
    /// 取消持續性法術
    /// </summary>
    /// <param name="GameObjID"></param>
    public bool CancelCastMagic(int GameObjID)
    {
        // Cancelling only covers continuous magic, which in this code is the role's laser.
        return DeleteContinueMagic_ForRoleData(GameObjID);
    }

    #endregion

    #region MagicObj

    public int GetMagicObjSize()
    {
        return m_MagicObjMgr.GetMagicObjSize();
    }

    public C_MagicObj GetMagicObj(int MagicObjID)
    {
        return m_MagicObjMgr.GetMagicObj(MagicObjID);
    }

    /// <summary>
    /// Walks only role objects from the GameObjID map and skips IDs the manager no longer has.
    /// Matches are appended without clearing MagicIDs, so the caller passes an empty list for a
    /// fresh result.
    /// </summary>
    public void GetRoleMagicObjs_InDoungonID(int DungeonID, List<int> MagicIDs)
    {
        foreach (var it in m_GameObjIDtoMagicObjID.Values)
        {
            C_MagicObj pMagicObj = GetMagicObj(it);
            if (pMagicObj == null)
            {
                continue;
            }
            if(pMagicObj.GetDungeonID() == DungeonID)
            {
                MagicIDs.Add(it);
            }
        }
    }
    /// <summary>
    /// 在GameObjSprite上播放特效
    /// </summary>
    /// <param name="GameObjID"></param>
    /// <param name="pWeaponSkillTmp"></param>
    public void PlayMagicEffect_OnGameObjectSprite(int GameObjID, S_WeaponSkill_Tmp pWeaponSkillTmp)
    {
        // The effect record comes from the skill's template. Its GUID goes into the shared scratch
        // list, cleared first. A shoot effect and a timed bullet effect are built from it, and
        // each one that is created is attached to the sprite.
        if (pWeaponSkillTmp == null)
        {
            return;
        }
        GameObjectSprite pGameObjectSprite = Project1App.instance.GameObjSystem.GetGameObjectSpriteByID(GameObjID);
        if (pGameObjectSprite == null)
        {
            Debug.LogWarning("PlayMagicEffect_OnGameObjectSprite無法取得GameObjectSprite[" + GameObjID + "]");
            return;
        }
        S_MagicSkillEffect_Tmp pEffectTmp = S_WeaponSkill_Tmp.GetSkillEffectTmp(pWeaponSkillTmp);
        if (pEffectTmp == null)
        {
            Debug.LogWarning("技能SkillID[" + pWeaponSkillTmp.GUID + "]設定中,無法取得其指定的特效");
            return;
        }
        string effectName = string.Empty;
        m_TempEffectIDs.Clear();
        m_TempEffectIDs.Add(pEffectTmp.GUID);
        GameObject shootEffect = C_EffectCreator.CreateShutEffect(m_TempEffectIDs, ref effectName, true);
        if (shootEffect != null)
        {
            pGameObjectSprite.AddEffectGameObjce(shootEffect);
        }
        GameObject bulletEffect = C_EffectCreator.CreateBulletEffect_WithTime(m_TempEffectIDs, ref effectName, true);
        if (bulletEffect != null)
        {
            pGameObjectSprite.AddEffectGameObjce(bulletEffect);
        }
    }

    public void PlayMagicEffect_OnGround(Vector3 Pos, S_WeaponSkill_Tmp pWeaponSkillTmp)
    {
        if(pWeaponSkillTmp == null)
        {
            return;
        }
        // Unlike the sprite variant, a skill with no EffectID returns before any lookup. Effects
        // created here are only positioned at Pos, not attached to anything.
        if (pWeaponSkillTmp.EffectID == null || pWeaponSkillTmp.EffectID.Length == 0)
        {
            return;
        }
        S_MagicSkillEffect_Tmp pEffectTmp = S_WeaponSkill_Tmp.GetSkillEffectTmp(pWeaponSkillTmp);
        if (pEffectTmp == null)
        {
            Debug.LogWarning("無法取得指定的特效 SkillID[" + pWeaponSkillTmp.GUID + "]");
            return;
        }
        string effectName = string.Empty;
        m_TempEffectIDs.Clear();
        m_TempEffectIDs.Add(pEffectTmp.GUID);
        GameObject shootEffect = C_EffectCreator.CreateShutEffect(m_TempEffectIDs, ref effectName, true);
        if(shootEffect != null)
        {
            shootEffect.transform.position = Pos;
        }
        GameObject bulletEffect = C_EffectCreator.CreateBulletEffect_WithTime(m_TempEffectIDs, ref effectName, true);
        if (bulletEffect != null)
        {
            bulletEffect.transform.position = Pos;
        }
    }

    #endregion

    #region MagicObj_ForRoleData   //有RoleData角色專用法術(武器攻擊)

    /// <summary>
    /// 建立角色專用法術,目前初步開放給玩家操作
    /// - 因為角色依附法術
    ///   所以只有法術角色才有寫回角色資料的權利
    /// - 所以不是法術角色只能被資料寫入,不能寫回資料(目前沒打算開放寫回功能)
    /// </summary>
    /// <param name="RoleGameObjID"></param>
    public int CreateMagicObj_ForRoleData(int RoleGameObjID, int DungeonID, int GroupID, float Pos_X, float Pos_Y, float Pos_Z, float CollisionSize)
    {
        // The manager object is created before the duplicate check; a game object already in the
        // map gets -1 back.
        int MagicObjID = m_MagicObjMgr.CreateMagicObj(ENUM_MagicObjType.Role, DungeonID, GroupID);
        C_MagicObj_Role RoleMagicObj        = m_MagicObjMgr.GetMagicObj(MagicObjID) as C_MagicObj_Role;
        if(RoleMagicObj == null)
        {
            Debug.LogWarning("無法取得C_MagicObj_Role[" + MagicObjID + "]");
            return _NullValue;
        }
        C_MagicObj_Role ExistRoleMagicObj = this.GetMagicObj_ForRoleData(RoleGameObjID);
        if(ExistRoleMagicObj != null)
        {
            Debug.LogWarning("CreateMagicObj_ForRoleData角色[" + RoleGameObjID + "]已建立法術元件");
            return _NullValue;
        }
        C_MagicObj_Role NewRoleMagicObj     = new C_MagicObj_Role();
        S_MagicObjCreateParam_Role param = new S_MagicObjCreateParam_Role();   //角色預設不遠攻(傷害值先設定0)
        param.iDamage = 0;
        // Collision size has a floor of MAGIC_ROLE_SIZE: 0.3 becomes 0.5, while 0.8 is kept.
        if(CollisionSize >= MagicSysDef.MAGIC_ROLE_SIZE)
        {
            param.CollisionSize = CollisionSize;
        }
        else
        {
            param.CollisionSize = MagicSysDef.MAGIC_ROLE_SIZE;
        }
        RoleMagicObj.Initial(NewRoleMagicObj, Pos_X, Pos_Z, param);
        RoleMagicObj.Initial_Role(RoleGameObjID);
        // Registering in the map is what lets GetMagicObj_ForRoleData and every per-role method
        // find this object.
        m_GameObjIDtoMagicObjID.Add(RoleGameObjID, MagicObjID);
        Event_CreateMagicObj(MagicObjID);
        return MagicObjID;
    }

    /// <summary>
    /// The role's laser is deleted together with the role, then the role object and its map entry
    /// are removed. Unknown IDs do nothing.
    /// </summary>
    public void DeleteMagicObj_ForRoleData(int RoleGameObjID)
    {
        if(m_GameObjIDtoMagicObjID.ContainsKey(RoleGameObjID))
        {
            C_MagicObj_Role pRoleMagicObj = GetMagicObj_ForRoleData(RoleGameObjID);
            if(pRoleMagicObj != null)
            {
                m_MagicObjMgr.DeleteMagicObj(pRoleMagicObj.GetLaserMagicObjID());
            }
            int RoleMagicObjID = m_GameObjIDtoMagicObjID[RoleGameObjID];
            m_MagicObjMgr.DeleteMagicObj(RoleMagicObjID);
            m_GameObjIDtoMagicObjID.Remove(RoleGameObjID);
        }
    }

    /// <summary>
    /// Returns null when the game object is unmapped, when the manager no longer holds the object,
    /// or when the object is not a role.
    /// </summary>
    public C_MagicObj_Role GetMagicObj_ForRoleData(int RoleGameObjID)
    {
        if (m_GameObjIDtoMagicObjID.ContainsKey(RoleGameObjID))
        {
            int MagicObjID = m_GameObjIDtoMagicObjID[RoleGameObjID];
            C_MagicObj pMagicObj = m_MagicObjMgr.GetMagicObj(MagicObjID);
            if (pMagicObj == null)
            {
                return null;
            }
            return pMagicObj as C_MagicObj_Role;
        }
        return null;
    }

    /// <summary>
    /// Entries can be null where the manager lacks the mapped object or it is not a role, so
    /// callers check each element.
    /// </summary>
    public List<C_MagicObj_Role> GetAllMagicObj_Role()
    {
        List<C_MagicObj_Role> Result = new List<C_MagicObj_Role>();
        foreach (int MagicObjID in m_GameObjIDtoMagicObjID.Values)
        {
            C_MagicObj pMagicObj = m_MagicObjMgr.GetMagicObj(MagicObjID);
            Result.Add(pMagicObj as C_MagicObj_Role);
        }
        return Result;
    }

    /// <summary>
    /// Counts mapped roles, not spell objects in the manager.
    /// </summary>
    public int MagicObjForRoleData_Size()
    {
        return m_GameObjIDtoMagicObjID.Count;
    }
    #endregion

    #region MagicObj_ForNPC    //每次法術角色所因應的法術物件
    /// <summary>
    /// 法術角色更新數值
    /// </summary>
    /// <param name="RoleGameObjID"></param>
    /// <param name="Pos"></param>
    /// <param name="Dir"></param>
    public void UpdateMagicObjPosAndDir_ForRoleData(int RoleGameObjID, Vector3 Pos, Vector3 Dir)
    {
        // Unmapped roles are ignored. Otherwise the new pose is stored and the handler is told, so
        // the sprite can follow.
        C_MagicObj_Role pRoleMagicObj = GetMagicObj_ForRoleData(RoleGameObjID);
        if (pRoleMagicObj == null)
        {
            return;
        }
        pRoleMagicObj.SetPosition(Pos);
        pRoleMagicObj.SetDirection(Dir);
        Event_UpdateMagicObj_Position(pRoleMagicObj.GetMagicObjID());
    }

    /// <summary>
    /// Flags each continuous spell of the role for deletion through the cast dictionary; that is
    /// its laser, if the stored ID is 0 or more. It then clears the laser ID and the cast type so a
    /// new laser can be created. Returns false only when the role is unmapped.
    /// </summary>
    public bool DeleteContinueMagic_ForRoleData(int RoleGameObjID)
    {
        C_MagicObj_Role pRoleMagicObj = GetMagicObj_ForRoleData(RoleGameObjID);
        if(pRoleMagicObj == null)
        {
            return false;
        }
        List<int> MagicObjIDs = new List<int>();
        GetContinueMagicObjID_ForRoleData(RoleGameObjID, MagicObjIDs);
        foreach(var it in MagicObjIDs)
        {
            C_MagicObj pMagicObj = GetMagicObj_ForCast(it);
            if(pMagicObj != null)
            {
                pMagicObj.SetCanDelete(true);
            }
        }
        ResetContinueMagicObjID_ForRoleData(RoleGameObjID);
        pRoleMagicObj.SetCastMagicObjType(ENUM_MagicObjType.Null);
        return true;
    }

    public void SetMagicObjEnable_ForRoleData(int RoleGameObjID, bool bValue)
    {
        C_MagicObj_Role pRoleMagicObj = GetMagicObj_ForRoleData(RoleGameObjID);
        if(pRoleMagicObj != null)
        {
            // A disabled role makes CastMagic_ByGameObjID refuse casts, and its delayed casts are
            // dropped when they come due.
            pRoleMagicObj.SetEnable(bValue);
        }
    }

    #endregion

    #region MagicObj_ForCast   //法術本體
    /// <summary>
    /// 建立施放法術專用,會在管理內多紀錄一個法術資料
    /// 表示此法術為某一角色所施放
    /// </summary>
    /// <param name="ObjType"></param>
    public int CreateMagicObj_ForCast(ENUM_MagicObjType ObjType, int DungeonID, int GroupID)
    {
        // Rejects Null, the Max marker and anything outside them, returning -1. A created object
        // is also entered in the cast dictionary, which is what GetMagicObj_ForCast and the
        // continuous-magic cleanup look up.
        if (ObjType <= ENUM_MagicObjType.Null || ObjType >= ENUM_MagicObjType.ENUM_MagicObjType_Max) 
        {
            return _NullValue;
        }
        int NewMagicObjID = m_MagicObjMgr.CreateMagicObj(ObjType, DungeonID, GroupID);
        C_MagicObj pMagicObj = m_MagicObjMgr.GetMagicObj(NewMagicObjID);
        if (pMagicObj == null)
        {
            return _NullValue;
        }
        m_CastMagicObjs.Add(NewMagicObjID, pMagicObj);
        return NewMagicObjID;
    }

    public void DeleteMagicObj_ForCast(int MagicObjID)
    {
        // Only forgets the dictionary entry; the manager object is untouched.
        if (m_CastMagicObjs.ContainsKey(MagicObjID))
        {
            m_CastMagicObjs.Remove(MagicObjID);
        }
    }

    /// <summary>
    /// Returns null for role objects and for IDs already pruned by Update, even while the manager
    /// still holds them.
    /// </summary>
    public C_MagicObj GetMagicObj_ForCast(int MagicObjID)
    {
        if (m_CastMagicObjs.ContainsKey(MagicObjID))
        {
            return m_CastMagicObjs[MagicObjID];
        }
        return null;
    }

    public int MagicObjForCast_Size()
    {
        return m_CastMagicObjs.Count;
    }
    #endregion

    #region MagicEffect (法術效果呼叫)
    /// <summary>
    /// 法術效果呼叫 - 詢問法術一系列的法術效果參數(gamedb定義法術動作相關)
    /// </summary>
    /// <param name="MagicObjID"></param>
    /// <param name="emType"></param>
    /// <param name="MagicEffect"></param>
    public void GetMagicEffect(int MagicObjID , ENUM_MagicEffectType emType, List<S_MagicSys_Effect> MagicEffect)
    {
        // Fills the caller's list with the effect parameters the spell object holds for the chosen
        // phase. Unknown object IDs leave the list untouched, and an unknown phase only logs.
        C_MagicObj pMagicObj = m_MagicObjMgr.GetMagicObj(MagicObjID);
        if(pMagicObj == null)
        {
            return;
        }
        switch (emType)
        {
            case ENUM_MagicEffectType.Cast:
                pMagicObj.GetMagicCastEffect(MagicEffect);
                break;
            case ENUM_MagicEffectType.Delete:
                pMagicObj.GetMagicDeleteEffect(MagicEffect);
                break;
            case ENUM_MagicEffectType.Hit:
                pMagicObj.GetMagicHitEffect(MagicEffect);
                break;
            case ENUM_MagicEffectType.Kill:
                pMagicObj.GetMagicKillEffect(MagicEffect);
                break;
            default:
                Debug.LogWarning("取得法術效果時指定的類型ENUM_MagicEffectType[" + emType + "]無法取得");
                break;
        }
    }
    #endregion

    #region C_MagicObj_Role Details


    /// <summary>
    /// Continuous magic is only the laser here; a stored ID below 0 means the role has none, and
    /// nothing is added.
    /// </summary>
    private void GetContinueMagicObjID_ForRoleData(int RoleGameObjID, List<int> MagicObjIDs)
    {
        C_MagicObj_Role pRoleMagicObj   = GetMagicObj_ForRoleData(RoleGameObjID);
        if (pRoleMagicObj == null)
        {
            return;
        }
        int LaserMagicObjID             = pRoleMagicObj.GetLaserMagicObjID();
        if (LaserMagicObjID >= 0)
        {
            MagicObjIDs.Add(LaserMagicObjID);
        }
    }

    private void ResetContinueMagicObjID_ForRoleData(int RoleGameObjID)
    {
        C_MagicObj_Role pRoleMagicObj = GetMagicObj_ForRoleData(RoleGameObjID);
        if (pRoleMagicObj == null)
        {
            return;
        }
        pRoleMagicObj.SetLaserMagicObjID(-1);
    }

    #endregion

    #region Event
    void Event_CreateMagicObj(int MagicObjID)
    {
        if (m_pEventHandler == null)
        {
            return;
        }
        m_pEventHandler.OnEvent_CreateMagicObj(MagicObjID);
    }
    /// <summary>
    /// Timer callback for bullet lifetimes, with the boxed spell ID in parms[0]. It flags the
    /// object in both lookups, removes it from the cast dictionary and deletes it from the manager.
    /// With no handler set it does nothing.
    /// </summary>
    void Event_DeleteMagicObj(List<object> parms)
    {
        if (m_pEventHandler == null)
        {
            return;
        }
        if(parms.Count == 0)
        {
            return;
        }
        int MagicObjID = (int)parms[0];
        C_MagicObj pMagicObj = GetMagicObj(MagicObjID);
        if (pMagicObj != null)
        {
            pMagicObj.SetCanDelete(true);
        }
        C_MagicObj pMagicObj_ForCast = GetMagicObj_ForCast(MagicObjID);
        if (pMagicObj_ForCast != null)
        {
            pMagicObj_ForCast.SetCanDelete(true);
        }
        this.DeleteMagicObj_ForCast(MagicObjID);
        m_MagicObjMgr.DeleteMagicObj(MagicObjID);
    }
    /// <summary>
    /// This overload takes an int instead of a list and only forwards a deletion notice to the
    /// handler.
    /// </summary>
    void Event_DeleteMagicObj(int MagicObjID)
    {
        if (m_pEventHandler == null)
        {
            return;
        }
        m_pEventHandler.OnEvent_DeleteMagicObj(MagicObjID);
    }

    void Event_UpdateMagicObj_Position(int MagicObjID)
    {
        if (m_pEventHandler == null)
        {
            return;
        }
        m_pEventHandler.OnEvent_UpdateMagicObj_Position(MagicObjID);
    }
    #endregion

    /// <summary>
    /// Null until SetEventHandler; every Event_ method checks it, so events are skipped before
    /// then.
    /// </summary>
    I_MagicSysEventHandler                      m_pEventHandler;                        //與外部系統連通的事件     

    /// <summary>
    /// Holds every spell object, role and cast alike; the two dictionaries below index into it.
    /// </summary>
    C_MagicObjManager                           m_MagicObjMgr           = new C_MagicObjManager(); //法術物件管理所有法術物件對應組合
    C_MagicSysRule                              m_MagicSysRule          = new C_MagicSysRule();
    Dictionary<int, int>                        m_GameObjIDtoMagicObjID = new Dictionary<int, int>(); //快速查詢角色遠距特性,Key GameObjID,Value MagicObjID
    /// <summary>
    /// Holds only spells created by CreateMagicObj_ForCast, keyed by manager ID; Update and the
    /// delete paths keep it in step with the manager.
    /// </summary>
    Dictionary<int, C_MagicObj>                 m_CastMagicObjs         = new Dictionary<int, C_MagicObj>();    //施放的法術
    /// <summary>
    /// Scratch list shared by both effect methods and cleared before each use, so it holds one
    /// effect ID at a time.
    /// </summary>
    private List<int>                           m_TempEffectIDs         = new List<int>();
}
