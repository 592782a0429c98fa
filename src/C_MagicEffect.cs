/*
 * Turns magic-system events (spell object created, deleted, hit, kill) into game-side results.
 * Each OnEvent_* handler looks up magic objects through the static C_MagicSys reference and calls
 * CastMagicEffect, which fetches the configured effects and sends each one to a chained cast, a
 * buff or a knockback. A hit first goes through CalAttack_Dmg: raw damage is scaled by defense
 * reduction, a critical roll and a dodge roll, passed through buff responses, and written back as
 * new HP or MP, then the target's death is checked and handled. SetMagicSys and SetGameObjMgr must
 * run before any event, since every lookup uses those statics. MagicDebugInfo gathers per-category
 * combat statistics for the magic debug UI.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Keeps one record per ENUM_MagicDebug category plus the newest attack damage. Depending on the
/// category, a record holds either a running average or only the latest value.
/// </summary>
public class MagicDebugInfo
{
    public float m_LastAttackDmg = 0.0f;
    /// <summary>
    /// Keyed by category. AddDebugRecord logs a warning and drops values for any key that is
    /// missing here.
    /// </summary>
    public Dictionary<ENUM_MagicDebug, MagicDebugRecord> m_DebugRecord = new Dictionary<ENUM_MagicDebug, MagicDebugRecord>();

    //-------------------------------------------------------------------
    public MagicDebugInfo()
    {
        // Seeds every category up front, so the direct lookups in GetDebugInfo have entries from
        // the start.
        ResetDebugRecord();
    }
    //-------------------------------------------------------------------
    public void Clear() 
    {
        // Leaves the dictionary empty. ResetDebugRecord is the call that restores the categories
        // GetDebugInfo reads.
        m_LastAttackDmg = 0.0f;
        m_DebugRecord.Clear();
    }

    //-------------------------------------------------------------------
    public void ResetDebugRecord()
    {
        m_LastAttackDmg = 0.0f;
        m_DebugRecord.Clear();
        // Each record gets its display label. The eleven categories added here are the same eleven
        // that AddDebugRecord's switch handles.
        m_DebugRecord.Add(ENUM_MagicDebug.AttackDmg, new MagicDebugRecord("平均傷害"));
        m_DebugRecord.Add(ENUM_MagicDebug.HitRate, new MagicDebugRecord("平均命中率"));
        m_DebugRecord.Add(ENUM_MagicDebug.CritsRate, new MagicDebugRecord("平均爆擊率"));
        m_DebugRecord.Add(ENUM_MagicDebug.DmgDecRate, new MagicDebugRecord("平均減傷率"));
        m_DebugRecord.Add(ENUM_MagicDebug.DodgeRate, new MagicDebugRecord("平均閃避率"));
        m_DebugRecord.Add(ENUM_MagicDebug.UnCritsRate, new MagicDebugRecord("平均防爆率"));
        m_DebugRecord.Add(ENUM_MagicDebug.AtkDmg_SkillDmg, new MagicDebugRecord("角色傷害力"));
        m_DebugRecord.Add(ENUM_MagicDebug.BullTypeRate, new MagicDebugRecord("子彈類形影響"));
        m_DebugRecord.Add(ENUM_MagicDebug.BullCountRate, new MagicDebugRecord("子彈數量影響"));
        m_DebugRecord.Add(ENUM_MagicDebug.LaserCountRate, new MagicDebugRecord("範圍法術數量影響"));
        m_DebugRecord.Add(ENUM_MagicDebug.Final_Dmg, new MagicDebugRecord("最終傷害力"));
    }
    //-------------------------------------------------------------------
    public void AddDebugRecord(ENUM_MagicDebug emType, float fValue)
    {
        // Values are recorded only while the debug UI is visible. Values arriving while it is
        // hidden are discarded, not queued.
        if (UI_MagicDebug.Instance.IsVisible() == false)
        {
            return;
        }

        //因為AttackDmg,HitRate,...等是對於被攻擊者使用,所以在計算字串時必需反過來看
        if (emType == ENUM_MagicDebug.AttackDmg)
        {
            // The last damage is stored before the key check, so it updates even if the AttackDmg
            // record is absent.
            m_LastAttackDmg = fValue;
        }

        if (!m_DebugRecord.ContainsKey(emType))
        {
            Debug.LogWarning("AddDebugRecord:UI_MagidDebug沒有辦法記錄[" + emType + "]的資訊[" + fValue + "]");
            return;
        }
        MagicDebugRecord DR = m_DebugRecord[emType];

        switch (emType)
        {
            case ENUM_MagicDebug.AttackDmg:
            case ENUM_MagicDebug.HitRate:
            case ENUM_MagicDebug.CritsRate:
            case ENUM_MagicDebug.DmgDecRate:
            case ENUM_MagicDebug.DodgeRate:
            case ENUM_MagicDebug.UnCritsRate:
                // Running average, e.g. AttackDmg values 10 then 30 give Count 2, SumValue 40,
                // AverageValue 20.
                DR.Count++;
                DR.SumValue += fValue;
                DR.AverageValue = DR.SumValue / DR.Count;
                break;

            case ENUM_MagicDebug.AtkDmg_SkillDmg:
            case ENUM_MagicDebug.BullTypeRate:
            case ENUM_MagicDebug.BullCountRate:
            case ENUM_MagicDebug.LaserCountRate:
            case ENUM_MagicDebug.Final_Dmg:
                // These categories keep only the newest value. It is stored in AverageValue so
                // GetDebugInfo prints every record the same way.
                DR.AverageValue = fValue;
                break;
        }
    }
    //-------------------------------------------------------------------
    public void GetDebugInfo(List<string> InfoStrs)
    {
        // Appends to the caller's list without clearing it. The order is last damage, total
        // damage, then one line per record.
        InfoStrs.Add("最後一次傷害:" + m_LastAttackDmg);

        // Uses the indexer, so the AttackDmg entry must exist when this is called.
        MagicDebugRecord AttackDmg_DR = m_DebugRecord[ENUM_MagicDebug.AttackDmg];
        InfoStrs.Add("累計傷害:" + AttackDmg_DR.SumValue);

        foreach (MagicDebugRecord DR in m_DebugRecord.Values)
        {
            InfoStrs.Add(DR.ShowStr + ":" + DR.AverageValue);
        }
    }
}

/// <summary>
/// Holds only static state. Every handler shares the same magic system, object manager and cast
/// parameter.
/// </summary>
public class C_MagicEffect
{
    static C_MagicSys m_MagicSys = null;
    static C_GameObjMgr GameObjMgr = null;

    static bool m_UnitTestMode = false;
    /// <summary>
    /// One parameter object is reused for every chained cast. DoMagicEffect_CastMagic overwrites
    /// all the fields it uses before each CastMagic_ByWeaponSkillTmp call.
    /// </summary>
    static CastMagicParam m_pMagicParam = new CastMagicParam();

    //---------------------------------------------
    public static void SetMagicSys(C_MagicSys MagicSys)
    {
        m_MagicSys = MagicSys;

        // The unit-test flag is only ever switched on here, and this code never turns it back off.
        Project1App_DebugSetting DebugSetting = Project1App.instance.GetDebugSetting();
        if (DebugSetting != null && DebugSetting.MagicUnitTest == true)
        {
            m_UnitTestMode = true;
        }
    }

    //---------------------------------------------
    public static void SetGameObjMgr(C_GameObjMgr theGameObjMgr)
    {
        GameObjMgr = theGameObjMgr;
    }

    //---------------------------------------------
    public static void OnEvent_CreateMagicObj(int MagicObjID)
    {
        C_MagicObj pMagicObj = GetMagicObj(MagicObjID);
        if (pMagicObj == null)
        {
            return;
        }

        // Cast effects get no target here. CastMagicEffect aims them at the object's creator role.
        CastMagicEffect(ENUM_MagicEffectType.Cast, pMagicObj, null);
    }
	//---------------------------------------------
	public static void OnEvent_DeleteMagicObj(int MagicObjID)
    {
        C_MagicObj pMagicObj = GetMagicObj(MagicObjID);
        if (pMagicObj == null)
        {
            return;
        }

        CastMagicEffect(ENUM_MagicEffectType.Delete, pMagicObj, null);
    }
    //---------------------------------------------
    public static void OnEvent_AttackInfo(int Attacker_MagicObjID, S_MagicSys_AttackInfo AttackInfo)
    {
        C_MagicObj pAttacker = GetMagicObj(Attacker_MagicObjID);
        C_MagicObj_Role pTarget = GetMagicObj_Role(AttackInfo.Target_MagicObjID);

        if (pAttacker == null || pTarget == null)
        {
            return;
        }

        // Stays -1 unless the attacking object's creator resolves to a Role-type magic object. In
        // that case the AI under-attack notice below is skipped.
        int AttackepGameObjID = -1;
        {
            C_MagicObj pAttackCreator = GetMagicObj(pAttacker.GetCreatorMagicObjID());
            if (pAttackCreator != null)
            {
                if( pAttackCreator.GetMagicObjType() == ENUM_MagicObjType.Role ) 
                {
                    C_MagicObj_Role pAttackRole = pAttackCreator as C_MagicObj_Role;
                    AttackepGameObjID = pAttackRole.GetGameObjID();
                }
            }
        }

        //[暫時] 伺服器先只做傷血
        CalAttack_Dmg(pAttacker, pTarget, AttackInfo.DamageInfo, AttackInfo.DirectDmg);

        //發動法術效果
        CastMagicEffect(ENUM_MagicEffectType.Hit, pAttacker, pTarget);

        //是否死亡
        C_GameObjData pTargetRole = GameObjMgr.GetRoleExByGameObjID(pTarget.GetGameObjID());
        if (pTargetRole != null)
        {
            if (AttackepGameObjID != -1)
            {
                // Tells the AI which game object attacked, and only when a role-created attacker
                // is known.
                Project1App.instance.ClientMagicSys.SetAIObjUnderAttack(pTargetRole.GetGameObjID(), AttackepGameObjID);
            }

            if (pTargetRole.IsDead() == true)
            {
                // Death handling runs only when the target role data exists and reports dead after
                // this hit.
                RoleDeadProcess(pTargetRole, pTarget, pAttacker);
            }
        }
    }
    //-----------------------------------------------------
    static void RoleDeadProcess(C_GameObjData pTargetRole, C_MagicObj_Role pTarget, C_MagicObj pAttacker)
    {
        if (pTargetRole == null || pAttacker == null || pTarget == null)
        {
            return;
        }

        //發動法術效果
        CastMagicEffect(ENUM_MagicEffectType.Kill, pAttacker, pTarget);

        //鏡頭震動
        C_EffectCreator.BeginShakeCamera();

        Project1App.instance.ClientMagicSys.SetAIObjDeath(pTarget.GetGameObjID());
        // KillTarget comes last, after every other reaction to the death has run.
        Project1App.instance.MagicObjSystem.KillTarget(pAttacker.GetMagicObjID(), pTarget.GetMagicObjID());
    }
    //---------------------------------------------
    static C_MagicObj GetMagicObj(int MagicObjID)
    {
        // Throws if SetMagicSys has not been called, because m_MagicSys starts as null.
        return m_MagicSys.GetMagicObj(MagicObjID);
    }
    static C_MagicObj_Role GetMagicObj_Role(int MagicObjID)
    {
        C_MagicObj pMagicObj = GetMagicObj(MagicObjID);
        if (pMagicObj == null)
        {
            return null;
        }

        // The `as` cast yields null for magic objects that are not roles, so callers treat
        // non-role objects the same as missing ones.
        return pMagicObj as C_MagicObj_Role;
    }
    //---------------------------------------------
    static C_GameObjData GetRoleDataEx_ByMagicObjID(int MagicObjID)
    {
        C_MagicObj_Role pMagicObj_Role = GetMagicObj_Role(MagicObjID);
        if (pMagicObj_Role == null)
        {
            return null;
        }

        // Converts a role magic object to its game-side role data by way of its game object ID. It
        // returns null if either step fails.
        return GameObjMgr.GetRoleExByGameObjID(pMagicObj_Role.GetGameObjID());
    }

    //---------------------------------------------
    #region 法術效果

    static void CastMagicEffect(ENUM_MagicEffectType emType, C_MagicObj pAttacker, C_MagicObj_Role pTarget)
    {
        // Checks the required participants for each event type first. Cast and Delete need only
        // the attacker; Hit and Kill also need the target. Unknown types are logged and dropped.
        switch (emType)
        {
            case ENUM_MagicEffectType.Cast:
            case ENUM_MagicEffectType.Delete:
                if (pAttacker == null)
                {
                    return;
                }
                break;

            case ENUM_MagicEffectType.Hit:
            case ENUM_MagicEffectType.Kill:
                if (pAttacker == null || pTarget == null)
                {
                    return;
                }
                break;
            default:
                Debug.LogWarning("執行法術效果時指定的類型ENUM_MagicEffectType[" + emType + "]無法執行1");
                return;
        }

        List<S_MagicSys_Effect> MagicEffect = new List<S_MagicSys_Effect>();
        // Fills the list with the effects configured for this magic object and event type.
        m_MagicSys.GetMagicEffect(pAttacker.GetMagicObjID(), emType, MagicEffect);

        int MagicEffectCount = MagicEffect.Count;
        if (MagicEffectCount == 0)
        {
            return;
        }

        for (int i = 0; i < MagicEffectCount; i++)
        {
            switch (emType)
            {
                case ENUM_MagicEffectType.Cast:
                case ENUM_MagicEffectType.Delete:
                    // Cast and Delete effects land on the creator role. If the creator is not a
                    // role, the method returns, so the remaining effects in the list are skipped
                    // too.
                    C_MagicObj_Role pAttackerRole = GetMagicObj_Role(pAttacker.GetCreatorMagicObjID());
                    if (pAttackerRole == null)
                    {
                        return;
                    }
                    DoMagicEffect(pAttacker, pAttackerRole, MagicEffect[i]);
                    break;

                case ENUM_MagicEffectType.Hit:
                case ENUM_MagicEffectType.Kill:
                    DoMagicEffect(pAttacker, pTarget, MagicEffect[i]);
                    break;

                default:
                    Debug.LogWarning("執行法術效果時指定的類型ENUM_MagicEffectType[" + emType + "]無法執行2");
                    return;
            }
        }
    }

    //---------------------------------------------
    static void CalAttack_Dmg(C_MagicObj pAttacker, C_MagicObj_Role pTarget, S_MagicSys_DmgInfo DamageInfo, bool DirectDmg)
    {
        if (pAttacker == null || pTarget == null || DamageInfo == null)
        {
            return;
        }

        // Starts from the raw integer damage as a float, so the scaling steps below keep their
        // fractions until the buff check truncates the result.
        float fFinalDmg = DamageInfo.iDamage;

        C_GameObjData pTargetRole = GetRoleDataEx_ByMagicObjID(pTarget.GetMagicObjID());
        if (pTargetRole == null)
        {
            Debug.LogWarning("CalAttack_Dmg:無法取得被攻擊者 pTargetRole[" + pTarget.GetCreatorMagicObjID() + "]");
            return;
        }

        // 無敵狀態不會被打到
        if (pTargetRole.GetBuffState().Invincible || pTargetRole.IsHitInvincible())
        {
            // An invincible target takes nothing: no rolls, no debug record, no HP/MP sync and no
            // visuals. OnEvent_AttackInfo still casts the Hit effects afterwards.
            return;
        }

        S_MagicObj_CreatorAttr Attacker = new S_MagicObj_CreatorAttr();
        // The local named Attacker is filled with the target's game object ID, level and final
        // attributes. pTargetAttr below holds the attacking object's creator attributes. Each
        // helper receives them in (creator, target) order, matching its own parameter names.
        Attacker.GameObjID = pTargetRole.GetGameObjID();
        Attacker.Lv = pTargetRole.GetLevel();
        Attacker.sRoleAttrFinial = pTargetRole.GetRoleAttr().sFinial;

        S_MagicObj_CreatorAttr pTargetAttr = pAttacker.GetCreatorAttr();
        if (pTargetAttr.Lv <= 0)
        {
            // A missing creator level is only logged, and the calculation still proceeds with
            // whatever attributes came back.
            Debug.LogWarning("法術[" + pAttacker.GetMagicObjID() + "][" + pAttacker.GetMagicObjType() + "]無法取得角色屬性,無法做正確的攻擊計算");
        }

        // 防禦率
        fFinalDmg = CalAttack_DmgDec(pTargetAttr, Attacker, fFinalDmg);

        // 爆機率
        bool bCrits = false;
        // Order of scaling: defense reduction, then crit ×1.5, then dodge ×0.5. For example, 100
        // raw damage with 0.2 reduction gives 80, a crit makes it 120, and a dodge halves that to
        // 60.
        fFinalDmg = CalAttack_Crits(pTargetAttr, Attacker, fFinalDmg, ref bCrits);

        // 閃避率
        bool bDodge = false;
        fFinalDmg = CalAttack_HitDodge(pTargetAttr, Attacker, fFinalDmg, ref bDodge);

        //-------Debug---------
        C_MagicDebugMgr.Instance.AddDebufInfo(pTargetAttr.GameObjID, ENUM_MagicDebug.AttackDmg, fFinalDmg);
        //---------------------

        int iTargetDmg = 0;
        int iAttackerDmg = 0;
        int iBuffValue3 = 0;
        int iTargetMPDmg = 0;
        int iRecoverValue = 0;
        int iBuffValue6 = 0;
        // The float damage is truncated to int. The buff check returns the damage the target
        // actually takes, damage reflected to the attacker, and a recovery amount, among other
        // outputs.
        C_BuffSys.CheckBuffRespone_forMagicDmg(pTargetRole, (int)fFinalDmg, ref iTargetDmg, ref iAttackerDmg, ref iBuffValue3, ref iTargetMPDmg, ref iRecoverValue, ref iBuffValue6);

        // May be null. GetShowColor then falls back to red, and the reflection branch below logs
        // the null instead of using it.
        C_GameObjData pAttackerRole = GetRoleDataEx_ByMagicObjID(pAttacker.GetCreatorMagicObjID());

        int iNewValue = 0;
        switch (DamageInfo.emDmgType)
        {
            case ENUM_DmgType.HP:
                // New HP = current HP minus buffed damage plus recovery, e.g. 500 − 60 + 10 = 450.
                // The floating number color depends on whether the attacker is a pet.
                iNewValue = pTargetRole.GetHP() - iTargetDmg + iRecoverValue;
                RoleSyncSys.RoleHP(pTargetRole.GetGameObjID(), iNewValue, GetShowColor(pAttackerRole));
                break;

            case ENUM_DmgType.MP:
                // MP uses the same formula but is synced without a display color.
                iNewValue = pTargetRole.GetMP() - iTargetDmg + iRecoverValue;
                RoleSyncSys.RoleMP(pTargetRole.GetGameObjID(), iNewValue);
                break;

            default:
                Debug.LogWarning("CalAttack_Dmg:沒有針對[" + DamageInfo.emDmgType + "]實作");
                break;
        }

        // 反彈給攻擊者的傷害
        if (iAttackerDmg > 0)
        {
            if (pAttackerRole != null)
            {
                // Reflected damage is taken from the attacker's HP, with the color chosen by
                // whether the target is a pet.
                iNewValue = pAttackerRole.GetHP() - iAttackerDmg;
                RoleSyncSys.RoleHP(pAttackerRole.GetGameObjID(), iNewValue, GetShowColor(pTargetRole));
            }
            else
            {
                Debug.LogWarning("CalAttack_Dmg:無法取得攻擊者 pAttackerRole[" + pAttacker.GetCreatorMagicObjID() + "]");
            }
        }

        // 玩家被擊中後進入短暫無敵
        if (pTargetRole.IsPlayer() && iTargetDmg > 0)
        {
            // Only players get the short hit invincibility, and only when damage actually landed
            // after buffs. The next hit then returns early at the invincibility check above.
            pTargetRole.SetHitInvincible();
            GameObjectSprite pHitSprite = Project1App.instance.GameObjSystem.GetGameObjectSpriteByID(pTargetRole.GetGameObjID());
            if (pHitSprite == null)
            {
                Debug.LogWarning("擊中特效顯示:無法取得 GameObjectSprite[" + pTargetRole.GetGameObjID() + "]");
            }
            else
            {
                pHitSprite.PlayerHitInvinclbieEffect();
            }
        }

        if (bCrits)
        {
            // The crit and dodge visuals are looked up by the target magic object's game object ID
            // and play independently, so one hit can show both.
            GameObjectSprite pCritsSprite = Project1App.instance.GameObjSystem.GetGameObjectSpriteByID(pTarget.GetGameObjID());
            if (pCritsSprite == null)
            {
                Debug.LogWarning("爆擊特效顯示:無法取得 GameObjectSprite[" + pTarget.GetGameObjID() + "]");
            }
            else
            {
                pCritsSprite.PlayMagicEffect2D(ENUM_MagicEffect2D.Critical);
            }
        }

        if (bDodge)
        {
            GameObjectSprite pDodgeSprite = Project1App.instance.GameObjSystem.GetGameObjectSpriteByID(pTarget.GetGameObjID());
            if (pDodgeSprite == null)
            {
                Debug.LogWarning("閃避特效顯示:無法取得 GameObjectSprite[" + pTarget.GetGameObjID() + "]");
            }
            else
            {
                pDodgeSprite.PlayMagicEffect2D(ENUM_MagicEffect2D.Dodge);
            }
        }
    }

    //---------------------------------------------
    // 計算結果的傷害值
    static float CalAttack_DmgDec(S_MagicObj_CreatorAttr pAttackerAttr, S_MagicObj_CreatorAttr pTargetAttr, float DamageValue)
    {
        // The reduction rate is looked up from the attacker's level, the target's level and the
        // target's final defense. The damage is then multiplied by (1 − rate), e.g. rate 0.25
        // leaves 75%.
        float fDmgDec = C_RoleValueCal.GetFightValue(ENUM_RoleAttr.DamageDecRate, pAttackerAttr.Lv, pTargetAttr.Lv, pTargetAttr.sRoleAttrFinial.fDefine);
        //-------Debug---------
        C_MagicDebugMgr.Instance.AddDebufInfo(pTargetAttr.GameObjID, ENUM_MagicDebug.DmgDecRate, fDmgDec);
        //---------------------
        return DamageValue * (1f - fDmgDec);
    }
    //---------------------------------------------
    static float CalAttack_Crits(S_MagicObj_CreatorAttr pAttackerAttr, S_MagicObj_CreatorAttr pTargetAttr, float DamageValue, ref bool bCrits)
    {
        //爆擊率 =（攻擊者暴擊率 - 防守者暴擊率）
        float fExplosive = C_RoleValueCal.GetFightValue(ENUM_RoleAttr.CritsRate, pTargetAttr.Lv, pAttackerAttr.Lv, pAttackerAttr.sRoleAttrFinial.fExplosive);
        // The crit side uses levels in (target, attacker) order with the attacker's explosive
        // stat. The resistance side uses (attacker, target) order with the target's stamina.
        float fStamina = C_RoleValueCal.GetFightValue(ENUM_RoleAttr.UnCritsRate, pAttackerAttr.Lv, pTargetAttr.Lv, pTargetAttr.sRoleAttrFinial.fStamina);
        //-------Debug---------
        C_MagicDebugMgr.Instance.AddDebufInfo(pAttackerAttr.GameObjID, ENUM_MagicDebug.CritsRate, fExplosive);
        C_MagicDebugMgr.Instance.AddDebufInfo(pTargetAttr.GameObjID, ENUM_MagicDebug.UnCritsRate, fStamina);
        //---------------------

        float fCritRate = fExplosive - fStamina;
        if (fCritRate > 0f)
        {
            //擁有爆擊機率,進行機率判斷
            int iRand = UnityEngine.Random.Range(0, 100);
            // The roll is an integer from 0 to 99 compared with the rate as a percentage, e.g. net
            // rate 0.2 gives threshold 20, so a roll of 20 or less crits.
            if (iRand <= fCritRate * 100f)
            {
                bCrits = true;
                return DamageValue * 1.5f;
            }
        }
        return DamageValue;
    }
    //---------------------------------------------
    static float CalAttack_HitDodge(S_MagicObj_CreatorAttr pAttackerAttr, S_MagicObj_CreatorAttr pTargetAttr, float DamageValue, ref bool bDoget)
    {
        //閃避率 =(防守者閃避率 - 攻擊者命中率 )
        float fFocus = C_RoleValueCal.GetFightValue(ENUM_RoleAttr.HitRate, pTargetAttr.Lv, pAttackerAttr.Lv, pAttackerAttr.sRoleAttrFinial.fFocus);
        // Hit and dodge mirror the crit lookup: the attacker's focus is read with (target,
        // attacker) levels, the target's agility with (attacker, target) levels.
        float fAgility = C_RoleValueCal.GetFightValue(ENUM_RoleAttr.DodgeRate, pAttackerAttr.Lv, pTargetAttr.Lv, pTargetAttr.sRoleAttrFinial.fAgility);
        //-------Debug---------
        C_MagicDebugMgr.Instance.AddDebufInfo(pAttackerAttr.GameObjID, ENUM_MagicDebug.HitRate, fFocus);
        C_MagicDebugMgr.Instance.AddDebufInfo(pTargetAttr.GameObjID, ENUM_MagicDebug.DodgeRate, fAgility);
        //---------------------
        float fDogeRate = fAgility - fFocus;
        if (fDogeRate > 0f)
        {
            int iRand = UnityEngine.Random.Range(0, 100);
            if (iRand <= fDogeRate * 100f)
            {
                bDoget = true;
                // A successful dodge halves the damage instead of cancelling it, and sets the flag
                // that triggers the dodge visual.
                return DamageValue * 0.5f;
            }
        }
        return DamageValue;
    }
    //---------------------------------------------
    static Color GetShowColor(C_GameObjData pRole)
    {
        // Pets get yellow numbers. Any other role, or no role data at all, gets red.
        if (pRole != null)
        {
            if (pRole.IsPet() == true)
            {
                return Color.yellow;
            }
        }
        return Color.red;
    }
    //---------------------------------------------
    static void DoMagicEffect(C_MagicObj pAttacker, C_MagicObj_Role pTarget, S_MagicSys_Effect MagicEffect)
    {
        // Both objects are needed. Each missing one is logged separately before the effect is
        // dropped.
        if (pAttacker == null || pTarget == null)
        {
            if (pAttacker == null)
            {
                Debug.Log("pAttacker是空的");
            }
            if (pTarget == null)
            {
                Debug.Log("pTarget是空的");
            }
            return;
        }

        //------------
        C_GameObjData pAttackerRole = null;
        C_GameObjData pTargetRole = null;
        //------------

        switch (MagicEffect.emMagicSysEffect)
        {
            // Only CastMagic and HitBack are handled. Any other effect type passes through the
            // switch without doing anything.
            case ENUM_MagicSysEffect.CastMagic:
                DoMagicEffect_CastMagic(pAttacker, pTarget, MagicEffect.MagicIDs);
                break;

            case ENUM_MagicSysEffect.HitBack:
                // Targets flagged as unable to be knocked back ignore this effect entirely.
                if (pTarget.GetCanHitBack() == false)
                {
                    //如果法術對象不會被擊退,則這個效果不會被執行
                    return;
                }

                pTargetRole = GetRoleDataEx_ByMagicObjID(pTarget.GetMagicObjID());
                if (pTargetRole != null)
                {
                    // The direction passed is attacker position minus target position, i.e. a
                    // vector pointing from the target toward the attacker, unnormalized. The
                    // distance comes from the effect's dValue.
                    DoMagicEffect_HitBack(pTargetRole, MagicEffect.dValue, pAttacker.GetPosition() - pTarget.GetPosition());
                }
                break;
        }
    }

    //---------------------------------------------
    static void DoMagicEffect_CastMagic(C_MagicObj pAttacker, C_MagicObj_Role pTargetRole, List<S_Effect_CastMagic> WeaponSkillIDs)
    {
        if( pAttacker == null || pTargetRole == null || WeaponSkillIDs == null || WeaponSkillIDs.Count == 0 ) {
            return;
        }

        // Chained spells are cast on behalf of the creator of the attacking object, not the
        // attacking object itself.
        C_MagicObj_Role pCasterRole = GetMagicObj_Role(pAttacker.GetCreatorMagicObjID());
        if (pCasterRole == null) {
            Debug.LogWarning("DoMagicEffect_CastMagic:無法取得攻擊者的法術資料 ");
            return;
        }

        // The creator's role data supplies the attack value given to every chained cast.
        C_GameObjData pAttackRole = GetRoleDataEx_ByMagicObjID(pAttacker.GetCreatorMagicObjID());
        if (pAttackRole == null) {
            Debug.LogWarning("DoMagicEffect_CastMagic:無法取得攻擊者的角色資料 ");
            return;
        }
        int AttackerLv = pAttackRole.GetLevel();
        if(AttackerLv <= 0) {
            Debug.LogWarning("DoMagicEffect_CastMagic:AttackRole[" + pAttacker.GetCreatorMagicObjID() + "]的等級不正確[" + pAttackRole.GetLevel() + "]");
            AttackerLv = 1;
        }
        foreach(S_Effect_CastMagic pEffect_CastMagic in WeaponSkillIDs ) {
            // Entries with a non-positive MagicID are skipped, so zeroed slots in the list are
            // harmless.
            if( pEffect_CastMagic.MagicID <= 0 ) {
                continue;
            }
            // The skill template is resolved at the entry's CastLv through the level mapping.
            S_WeaponSkill_Tmp pWeaponSkillTmp = S_WeaponSkill_Tmp.GetDataWithLvMapping(pEffect_CastMagic.MagicID, pEffect_CastMagic.CastLv, true);
            if (pWeaponSkillTmp == null) {
                Debug.LogWarning("DoMagicEffect_CastMagic無法取得串接法術[" + pEffect_CastMagic + "]的樣版");
                continue;
            }
            // Laser skills cannot be chained. They are logged and skipped, and the rest of the
            // list continues.
            if (pWeaponSkillTmp.emSkillType == ENUM_SkillType.Laser ) {
                Debug.LogWarning("無法串接連續型法術[" + pEffect_CastMagic + "]");
                continue;
            }
            //如果是buff的類型,則執行自身buff的效果
            if (pWeaponSkillTmp.emSkillType == ENUM_SkillType.Buff) {
                int iBuffID = pWeaponSkillTmp.GetSkillValue_Int(ENUM_WeaponSkillID.Buff_BuffID);

                S_Buff_Tmp pBuffData = GameDataDB.BuffDB.GetData(iBuffID);
                if (pBuffData == null) {
                    Debug.LogWarning("DoMagicEffect_CastMagic:取不到要串接BuffID[" + iBuffID + "]的樣版");
                    continue;
                }

                // 如果法術要跟隨角色，則必須傳入法術物件ID
                int follow_magicObjID = -1;
                // A buff whose template asks to follow a magic object is tied to the attacking
                // object's ID. Otherwise -1 means no follow.
                if (pBuffData.FollowMagicObj != 0)
                {
                    follow_magicObjID = pAttacker.GetMagicObjID();
                }

                DoMagicEffect_CastBuff(pAttacker, pTargetRole, pWeaponSkillTmp, follow_magicObjID);
                // Buff skills go through DoMagicEffect_CastBuff instead of the magic system and
                // need no positions.
                continue;
            }

            Vector3 AttackerPos = Vector3.zero;
            Vector3 TargetPos = Vector3.zero;
            // LinkCastPos decides where a chained spell starts (AttackerPos) and where it aims
            // (TargetPos). For bullets, TargetPos is one facing-direction step from the start
            // point.
            switch (pWeaponSkillTmp.LinkCastPos) {
                case ENUM_TargetType.Self:
                    AttackerPos = pCasterRole.GetPosition();
                    if (pWeaponSkillTmp.emSkillType == ENUM_SkillType.Bullet) {
                        Vector3 Dir = pCasterRole.GetDirection();
                        if (pWeaponSkillTmp.BullLinkCastAngle != 0f) {
                            // Rotates the facing about the Y axis by the configured angle, e.g. 90
                            // turns a forward facing (0,0,1) into (1,0,0).
                            Quaternion qu = Quaternion.Euler(0f, pWeaponSkillTmp.BullLinkCastAngle, 0f);
                            Dir = qu * Dir;
                        }
                        TargetPos = AttackerPos + Dir;
                    }
                    else {
                        // Non-bullet skills cast on Self use the caster's position for both start
                        // and aim.
                        TargetPos = pCasterRole.GetPosition();
                    }
                    break;

                case ENUM_TargetType.MagicHitTarget:
                    // When the hit target is the caster itself, the chained spell starts from the
                    // attacking magic object and follows that object's own direction.
                    if( pCasterRole.GetMagicObjID() == pTargetRole.GetMagicObjID() ) {
                        if (pWeaponSkillTmp.emSkillType == ENUM_SkillType.Bullet) {
                            AttackerPos = pAttacker.GetPosition();
                            Vector3 Dir = pAttacker.GetDirection();
                            if (pWeaponSkillTmp.BullLinkCastAngle != 0f) {
                                Quaternion qu = Quaternion.Euler(0f, pWeaponSkillTmp.BullLinkCastAngle, 0f);
                                Dir = qu * Dir;
                            }
                            TargetPos = AttackerPos + Dir;
                        }
                        else {
                            AttackerPos = pAttacker.GetPosition();
                            TargetPos = AttackerPos + pAttacker.GetDirection();
                        }
                    }
                    else {
                        // When the hit target is someone else, a bullet starts at the target but
                        // flies along the caster's facing. A non-bullet skill is centred on the
                        // target.
                        if (pWeaponSkillTmp.emSkillType == ENUM_SkillType.Bullet) {
                            AttackerPos = pTargetRole.GetPosition();
                            Vector3 Dir = pCasterRole.GetDirection();
                            if (pWeaponSkillTmp.BullLinkCastAngle != 0f) {
                                Quaternion qu = Quaternion.Euler(0f, pWeaponSkillTmp.BullLinkCastAngle, 0f);
                                Dir = qu * Dir;
                            }
                            TargetPos = AttackerPos + Dir;
                        }
                        else {
                            AttackerPos = pTargetRole.GetPosition();
                            TargetPos = pTargetRole.GetPosition();
                        }
                    }
                    break;

                default:
                    Debug.LogWarning("DoMagicEffect_CastMagic:串接法術時,指定了無法處理的狀況 pWeaponSkillTmp.LinkCastPos[" + pWeaponSkillTmp.LinkCastPos + "]");
                    // An unsupported LinkCastPos returns from the method, so any remaining entries
                    // in the list are not cast either.
                    return;
            }

            //設定忽略攻擊對象ID
            int IgnoreMagicObjID = -1;
            // With IgnoreTarget set to 1, the chained spell skips the object that was just hit.
            if (pWeaponSkillTmp.IgnoreTarget == 1) {
                IgnoreMagicObjID = pTargetRole.GetMagicObjID();
            }

            // 取得最終攻擊數值
            float fAddDmg = pAttackRole.GetRoleAttr().sFinial.fAttack;

            // Marks the cast as a chained cast rather than a first cast. Every field is reassigned
            // here because the parameter object is shared across calls.
            m_pMagicParam.bFirst = false;
            m_pMagicParam.GameObjID = pCasterRole.GetGameObjID();
            m_pMagicParam.pWeaponSkillTmp = pWeaponSkillTmp;
            m_pMagicParam.AddDmg = fAddDmg;
            m_pMagicParam.AttackerPos = AttackerPos;
            m_pMagicParam.TargetPos = TargetPos;
            m_pMagicParam.IgnoreMagicObjID = IgnoreMagicObjID;

            // A failed chained cast is only logged. The loop goes on to the next entry.
            if (m_MagicSys.CastMagic_ByWeaponSkillTmp(m_pMagicParam) == false) {
                Debug.LogWarning("施展串接法術[" + pEffect_CastMagic + "]失敗");
            }
        }
    }

    //---------------------------------------------
    static void DoMagicEffect_CastBuff(C_MagicObj pAttacker, C_MagicObj pTarget, S_WeaponSkill_Tmp pWeaponSkillTmp, int FollowMagicObjID)
    {
        if (pAttacker == null || pTarget == null || pWeaponSkillTmp == null)
        {
            return;
        }

        // The buff is cast by the creator of the attacking object, so both the creator and the
        // target need role data.
        C_GameObjData pCasterRole = GetRoleDataEx_ByMagicObjID(pAttacker.GetCreatorMagicObjID());
        C_GameObjData pTargetRole = GetRoleDataEx_ByMagicObjID(pTarget.GetMagicObjID());

        if (pCasterRole == null || pTargetRole == null)
        {
            return;
        }

        int CastGameObjID = pCasterRole.GetGameObjID();
        int TargetGameObjID = pTargetRole.GetGameObjID();

        int BuffID = pWeaponSkillTmp.GetSkillValue_Int(ENUM_WeaponSkillID.Buff_BuffID);

        // Self buffs the caster. MagicHitTarget buffs the hit target. Any other LinkCastPos casts
        // nothing. The template's MappingLv sets the buff level.
        switch (pWeaponSkillTmp.LinkCastPos)
        {
            case ENUM_TargetType.Self:
                C_BuffSys.CastBuff(CastGameObjID, CastGameObjID, BuffID, FollowMagicObjID,pWeaponSkillTmp.MappingLv);
                break;

            case ENUM_TargetType.MagicHitTarget:
                C_BuffSys.CastBuff(CastGameObjID, TargetGameObjID, BuffID, FollowMagicObjID,pWeaponSkillTmp.MappingLv);
                break;
        }
    }

    //---------------------------------------------
    static void DoMagicEffect_HitBack(C_GameObjData pTargetRole, float HitBackDistance, Vector3 HitBackDir)
    {
        // A zero or negative distance means no knockback, so no request is sent.
        if (pTargetRole == null || HitBackDistance <= 0f)
        {
            return;
        }
        Project1App.instance.GameObjSystem.HitBackTo(pTargetRole.GetGameObjID(), HitBackDistance, HitBackDir);
    }


    #endregion

}
