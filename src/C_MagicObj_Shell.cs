/*
 * Implements a shell: an area object that follows its caster for a limited time. Every
 * AttackInterval it damages, buffs or triggers a spell, depending on emShellType. Initial uses the
 * supplied parameters or a default damage shell, places the shell at the target point, and looks
 * up the creator as a C_MagicObj_Role through the shared magic system. Update banks time, deletes
 * the shell once the creator is gone or MaxTime is reached, and otherwise follows the caster;
 * DoMagicRule spends the banked time. Spell casts from every shell reuse one static
 * CastMagicParam.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;

public class C_MagicObj_Shell : C_MagicObj
{
    /// <summary>
    /// Time banked toward the next attack, reduced by one AttackInterval per rule pass.
    /// </summary>
    private int m_NowUpdateTime;
    /// <summary>
    /// Total lifetime so far, compared against MaxTime.
    /// </summary>
    private int m_NowTime;
    private int m_OwnerMagicObjID;
    private S_MagicObjCreateParam_Shell m_ShellCreateParam;

    //caster的指標
    private C_MagicObj_Role m_pCasterRole;

    public C_MagicObj_Shell()
    {
        m_emType = ENUM_MagicObjType.Shell;
        m_NowTime = 0;
        m_NowUpdateTime = 0;
    }
    /// <summary>
    /// One instance is shared by every shell. DoMagicRule_CastMagic overwrites its fields before
    /// each cast.
    /// </summary>
    static CastMagicParam m_pMagicParam = new CastMagicParam();

    public override bool Initial(C_MagicObj pCaster, float Target_X, float Target_Z, S_MagicObjCreateParam pCreateParam)
    {
        if (pCaster == null || pCreateParam == null) return false;
        if (pCreateParam.emType != ENUM_MagicObjType.Shell) return false;
        S_MagicObjCreateParam_Shell pMagicObjCreateParam_Shell = pCreateParam as S_MagicObjCreateParam_Shell;

        // Writes this shell's ID back into the caller's parameter object, which is the same
        // instance as pCreateParam.
        pMagicObjCreateParam_Shell.ReturnMagicObjID = GetMagicObjID();
        m_CreatorMagicObjID = pCaster.GetMagicObjID();

        // Without supplied damage, a built-in damaging shell is used. It still goes through the
        // Damage branch below, so its iDamage becomes its ShellValue of 50.
        if (pMagicObjCreateParam_Shell.iDamage != -999999)
        {
            m_ShellCreateParam = pMagicObjCreateParam_Shell;
        }
        else
        {
            //要怎麼都沒有傳入參數就會變成使用預設參數
            m_ShellCreateParam = new S_MagicObjCreateParam_Shell();
            m_ShellCreateParam.CollisionRadius = 3.0f;
            m_ShellCreateParam.MaxTime = 5000;
            m_ShellCreateParam.AttackInterval = 100;
            m_ShellCreateParam.emShellType = ENUM_MagicShellType.Damage;
            m_ShellCreateParam.ShellValue = 50;
        }
        SetCreateParam(m_ShellCreateParam);

        // For damage shells, ShellValue is the damage amount. For Buff it is read as a buff ID,
        // and for CastMagic as a skill ID.
        if(m_ShellCreateParam.emShellType == ENUM_MagicShellType.Damage)
        {
            m_ShellCreateParam.iDamage = m_ShellCreateParam.ShellValue;
        }

        Vector3 AttackerPos = new Vector3(Target_X, 0, Target_Z);
        m_MovingObj.CreateObj(AttackerPos, Vector3.forward, 0);

        SetCollisionRadius(m_ShellCreateParam.CollisionRadius);

        //確認CastMagicObj
        C_MagicObj pCasterMagicObj = C_MagicObj.m_pMagicSys.GetMagicObj(m_CreatorMagicObjID);
        // Buff and CastMagic shells need the caster as a role. If the lookup fails, Initial still
        // returns true, but those modes only log and skip.
        if( pCasterMagicObj != null && pCasterMagicObj.GetMagicObjType() == ENUM_MagicObjType.Role)
        {
            m_pCasterRole = pCasterMagicObj as C_MagicObj_Role;
        }

        if( m_pCasterRole == null)
        {
            Debug.LogWarning("C_MagicObj_Shell:Initial 無法取得施法者MagicObjID[" + m_CreatorMagicObjID +"]的C_MagicObj_Role元件");
        }

        return true;
    }

    /// <summary>
    /// The missing-creator check runs before the position sync, so a shell whose caster is gone is
    /// flagged and does nothing more this tick.
    /// </summary>
    public override void Update(int time_elapsed)
    {
        m_NowTime += time_elapsed;
        m_NowUpdateTime += time_elapsed;

        C_MagicObj_Role pRole = C_MagicObj.m_pMagicSys.GetMagicObj(m_CreatorMagicObjID) as C_MagicObj_Role;
        if (pRole == null)
        {
            SetCanDelete(true);
            return;
        }

        SynPositionWithCaster();

        if (m_pEventHandler != null) m_pEventHandler.OnEvent_UpdateMagicObj_Position(m_MagicObjID);

        // A negative MaxTime means no time limit. For example, MaxTime 5000 with ticks of 1000
        // flags deletion on the fifth update.
        if (m_ShellCreateParam.MaxTime >= 0 && m_NowTime >= m_ShellCreateParam.MaxTime)
        {
            SetCanDelete(true);
        }
    }

    public override void AfterUpdate()
    {
    }

    /// <summary>
    /// Fires at most once per call; for example, an interval of 100 with 250 banked fires now and
    /// leaves 150 for later calls.
    /// </summary>
    public override void DoMagicRule(List<C_MagicObj> pMagicObjs)
    {
        if (m_NowUpdateTime < m_ShellCreateParam.AttackInterval) return;
        m_NowUpdateTime -= m_ShellCreateParam.AttackInterval;

        switch( m_ShellCreateParam.emShellType )
        {
            case ENUM_MagicShellType.Damage:
                DoMagicRule_Dimage(pMagicObjs);
                break;
            case ENUM_MagicShellType.Buff:
                DoMagicRule_CastBuffToTarget(pMagicObjs);
                break;
            case ENUM_MagicShellType.CastMagic:
                DoMagicRule_CastMagic(pMagicObjs);
                break;
        }
    }
    public override void DoClearEmenyBullet(List<C_MagicObj> pMagicObjs)
    {        
    }

    /// <summary>
    /// 對目標做傷害
    /// </summary>
    private void DoMagicRule_Dimage(List<C_MagicObj> pMagicObjs)
    {
        // Every attackable object whose circle overlaps the shell gets its own damage entry, and
        // the event is sent even when the list is empty.
        Filter_CanAttackMagicObj(pMagicObjs);

        List<S_MagicSys_AttackInfo> pAttackInfos = new List<S_MagicSys_AttackInfo>();
        foreach (C_MagicObj tar in m_CanAttakMagicObj)
        {
            if (!CheckCollision(tar)) continue;

            S_MagicSys_AttackInfo pAttackInfo = new S_MagicSys_AttackInfo();
            pAttackInfo.Reset();
            pAttackInfo.Target_MagicObjID = tar.GetMagicObjID();
            pAttackInfo.DamageInfo = GetMagicDamage(m_ShellCreateParam);
            pAttackInfo.DirectDmg = false;
            pAttackInfos.Add(pAttackInfo);
        }

        if (m_pEventHandler != null) m_pEventHandler.OnEvent_AttackInfo(m_MagicObjID, pAttackInfos);
    }

    /// <summary>
    /// 對目標群塊造成Buff
    /// </summary>
    private void DoMagicRule_CastBuffToTarget(List<C_MagicObj> pMagicObjs)
    {
        if( m_pCasterRole == null)
        {
            Debug.LogWarning("C_MagicObj_Shell:DoMagicRule_CastBuffToTarget 沒有順利取得Caster");
            return;
        }

        // ShellValue is read as a buff ID here, and a missing buff template deletes the shell.
        S_Buff_Tmp pBuffTmp = GameDataDB.BuffDB.GetData(m_ShellCreateParam.ShellValue);
        if( pBuffTmp == null)
        {
            Debug.LogWarning("DoMagicRule_CastBuffToTarget,無法取得S_Buff_Tmp[" + m_ShellCreateParam.ShellValue + "]");
            SetCanDelete(true);
            return;
        }

        //檢查對象
        List<C_MagicObj> pTargetMagicObjs = null;
        // The buff's TargetType chooses enemies or allies. Any other type leaves the list null,
        // which deletes the shell.
        switch(pBuffTmp.TargetType)
        {
            case ENUM_TargetType.Enemy:
                Filter_CanAttackMagicObj(pMagicObjs);
                pTargetMagicObjs = m_CanAttakMagicObj;
                break;
            case ENUM_TargetType.Friend:
                Filter_CanAssistMagicObj(pMagicObjs);
                pTargetMagicObjs = m_CanAssistMagicObj;
                break;
        }
        
        if( pTargetMagicObjs == null)
        {
            Debug.LogWarning("DoMagicRule_CastBuffToTarget,無法分判的目標類別");
            SetCanDelete(true);
            return;
        }

        foreach( C_MagicObj target in pTargetMagicObjs)
        {
            // The creator is skipped, and so are targets that are not roles, because buffs are
            // cast between game object IDs.
            if (m_CreatorMagicObjID == target.GetMagicObjID()) continue;
            if (CheckCollision(target) == false) continue;

            C_MagicObj_Role pRole = target as C_MagicObj_Role;
            if( pRole == null) continue;

            C_BuffSys.CastBuff(m_pCasterRole.GetGameObjID(), pRole.GetGameObjID(), m_ShellCreateParam.ShellValue, -1, m_ShellCreateParam.MappingLv );
           
        }
    }

    /// <summary>
    /// 謝法術
    /// </summary>
    private void DoMagicRule_CastMagic(List<C_MagicObj> pMagicObjs)
    {
        if (m_pCasterRole == null)
        {
            Debug.LogWarning("C_MagicObj_Shell:DoMagicRule_CastMagic 沒有順利取得Caster");
            return;
        }

        int iMagicID = m_ShellCreateParam.ShellValue;
        S_WeaponSkill_Tmp pWeaponSkill_Tmp = null;
        // A MappingLv of 0 or less loads the skill template directly, while a positive level maps
        // it through GetDataWithLvMapping.
        if (m_ShellCreateParam.MappingLv <= 0)
        {
            pWeaponSkill_Tmp = GameDataDB.WeaponSkillDB.GetData(iMagicID);
        }
        else
        {
            pWeaponSkill_Tmp = S_WeaponSkill_Tmp.GetDataWithLvMapping(iMagicID, m_ShellCreateParam.MappingLv,false);
        }

        if( pWeaponSkill_Tmp == null)
        {
            Debug.LogWarning("DoMagicRule_CastMagic:無法取得法術[" + iMagicID + "]的樣版");
            return;
        }

        // The spell is cast as a first cast from the caster's game object, aimed from the caster's
        // position toward that position plus the caster's direction vector.
        m_pMagicParam.bFirst = true;
        m_pMagicParam.GameObjID = m_pCasterRole.GetGameObjID();
        m_pMagicParam.pWeaponSkillTmp = pWeaponSkill_Tmp;
        m_pMagicParam.AddDmg = m_pCreateParam.AddDmg;
        m_pMagicParam.AttackerPos = m_pCasterRole.GetPosition();
        m_pMagicParam.TargetPos = m_pCasterRole.GetPosition() + m_pCasterRole.GetDirection();
        m_pMagicParam.IgnoreMagicObjID = -1;
        C_MagicObj.m_pMagicSys.CastMagic_ByWeaponSkillTmp(m_pMagicParam);
    }

    /// <summary>
    /// Uses the same overlap rule as roles: the distance between centres must be below the sum of
    /// both radii.
    /// </summary>
    public override bool CheckCollision(C_MagicObj pTarget)
    {
        if (pTarget == null) return false;

        double dist = Vector3.Distance(m_MovingObj.GetPosition(), pTarget.GetPosition());
        if (dist < (m_CollisionRadius + pTarget.GetCollisionRadius()))
        {
            return true;
        }
        return false;
    }

    public void GetGraphic(S_MagicObjGraphic_Shell Graphic)
    {
        base.GetGraphic(Graphic);
        Graphic.BuffDBFID = m_ShellCreateParam.BuffDBFID;
        Graphic.MaxTime = m_ShellCreateParam.MaxTime;
    }

    public override void GetMagicCastEffect(List<S_MagicSys_Effect> MagicEffect) { }
    public override void GetMagicDeleteEffect(List<S_MagicSys_Effect> MagicEffect) { }
    public override void GetMagicHitEffect(List<S_MagicSys_Effect> MagicEffect) { }
    public override void GetMagicKillEffect(List<S_MagicSys_Effect> MagicEffect) { }
}
