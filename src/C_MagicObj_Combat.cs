/*
 * Implements a fan-shaped combat spell that stays on its caster, waits a delay, then damages what
 * the fan covers. Initial takes the caster's ground position and the normalized direction toward
 * the target point, fills in or repairs the parameters, and sets up the fan and a stationary
 * moving object. Update advances m_NowTime, syncs with the caster and flags deletion at MaxTime.
 * DoMagicRule deals the damage on later calls: it waits for DelayTime and stops for good after the
 * first call that reports any target.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 直接作用法術
/// </summary>
public class C_MagicObj_Combat : C_MagicObj
{
    //-------------------- Public functions --------------------//
    //==========================================================//
    public C_MagicObj_Combat()
    {
        m_emType = ENUM_MagicObjType.Combat;
        m_NowTime = 0;
        m_bHitTarget = false;
    }

    public override bool Initial(C_MagicObj pCaster, float Target_X, float Target_Z, S_MagicObjCreateParam pCreateParam)
    {
        if (pCaster == null || pCreateParam == null)
            return false;
        if (pCreateParam.emType != ENUM_MagicObjType.Combat)
            return false;

        S_MagicObjCreateParam_Combat pReadCreateParam = pCreateParam as S_MagicObjCreateParam_Combat;
        m_CreatorMagicObjID = pCaster.GetMagicObjID();

        Vector3 vCasterPos = pCaster.GetPosition();


        // An iDamage of -999999 makes Initial discard the passed parameters and build defaults;
        // any other value keeps the caller's object. With the defaults the fan is 45 wide and 15
        // long, damage is checked from m_NowTime 500 and the object is deleted at 1000.
        if (pReadCreateParam.iDamage != -999999)
            m_CombatCreateParam = pReadCreateParam;
        else
        {
            m_CombatCreateParam = new S_MagicObjCreateParam_Combat();        
            m_CombatCreateParam.ViewAngle   = 45.0f;
            m_CombatCreateParam.Length      = 15.0f;
            m_CombatCreateParam.MaxTime     = 1000;
            m_CombatCreateParam.DelayTime   = 500;
        }
        SetCreateParam(m_CombatCreateParam);


        // Zero sizes are repaired, not rejected: Length 0 becomes 1 and ViewAngle 0 becomes 45,
        // after a warning with the original values.
        if(m_CombatCreateParam.ViewAngle == 0.0f || m_CombatCreateParam.Length == 0.0f)
        {
            Debug.LogWarning("C_MagicObj_Combat初始Fan參數錯誤 ViewAngle[" + m_CombatCreateParam.ViewAngle + "] Length[" + m_CombatCreateParam.Length + "] ");
            if (m_CombatCreateParam.Length == 0.0f)
                m_CombatCreateParam.Length = 1.0f;
            if (m_CombatCreateParam.ViewAngle == 0.0f)
                m_CombatCreateParam.ViewAngle = 45.0f;
        }
        // A non-positive lifetime becomes 1000, so Update gets a finite deletion time.
        if(m_CombatCreateParam.MaxTime <= 0)
        {
            Debug.LogWarning("C_MagicObj_Combat 沒有設定生存時間[" + m_CombatCreateParam.MaxTime + "]");
            m_CombatCreateParam.MaxTime = 1000;
        }

        float fRotate = 0;
        float fViewLength = m_CombatCreateParam.Length;


        // Both points are flattened to y = 0 so the direction lies in the ground plane; if the
        // target equals the caster position the difference is zero and Normalize leaves it zero.
        Vector3 vStartPoint = new Vector3(vCasterPos.x, 0.0f, vCasterPos.z);
        Vector3 vTargetPoint = new Vector3(Target_X, 0.0f, Target_Z);
        Vector3 vDirection = vTargetPoint - vStartPoint;
      
        vDirection.Normalize();
        // The fan gets rotation 0, so its facing comes from the moving object's direction passed
        // to CheckCollision.
        m_MagicShape_Fan.Initial(m_CombatCreateParam.ViewAngle, fViewLength, fRotate);


        m_MovingObj.SetDirection(vDirection);
        m_MovingObj.SetPosition(vStartPoint);
        m_MovingObj.SetSpeed(0.0f);
        return true;
    }



    public override void Update(int time_elapsed)
    {
        
        // 更新遊戲時間
        m_NowTime += time_elapsed;

        SynPositionWithCaster();

        //MagicObj發生變化
        if (C_MagicObj.m_pEventHandler != null)
            C_MagicObj.m_pEventHandler.OnEvent_UpdateMagicObj_Position(m_MagicObjID);

        // 時間到強迫刪除
        if(m_CombatCreateParam.MaxTime != -1 && m_NowTime >= m_CombatCreateParam.MaxTime)
        {
            SetCanDelete(true);
            return;
        }
    }

    public override void AfterUpdate()
    {
    }

    public override void DoMagicRule(List<C_MagicObj> pMagicObjs)
    {
        if (m_bHitTarget)
            return;

        // Damage is held back until DelayTime has passed; with the defaults, calls before
        // m_NowTime reaches 500 return here.
        if (m_NowTime < m_CombatCreateParam.DelayTime)
            return;


        //找尋可以被攻擊到的Target。
        Filter_CanAttackMagicObj(pMagicObjs);

        List<C_MagicObj> TargetList = new List<C_MagicObj>();
        //檢查可被攻擊到的Objject
        m_MagicShape_Fan.CheckCollision(m_MovingObj.GetPosition(), m_MovingObj.GetDirection(), m_CanAttakMagicObj, TargetList);

        List<S_MagicSys_AttackInfo> AttackInfo = new System.Collections.Generic.List<S_MagicSys_AttackInfo>();

        // IDs already known to InAttackTarget are skipped; every other fan hit gets one attack
        // info, and any hit sets m_bHitTarget, which makes the early return above end all later
        // damage.
        foreach (C_MagicObj Target in TargetList)
        {
            if (InAttackTarget(Target.GetMagicObjID()))
                continue;

            S_MagicSys_AttackInfo info = new S_MagicSys_AttackInfo();
            info.Reset();
            info.Target_MagicObjID = Target.GetMagicObjID();
            info.DamageInfo = GetMagicDamage(m_CombatCreateParam);
            info.DirectDmg = false;
            AttackInfo.Add(info);
            m_bHitTarget = true;
        }

        //攻擊傷害資訊改變
        if (C_MagicObj.m_pEventHandler != null)
            C_MagicObj.m_pEventHandler.OnEvent_AttackInfo(m_MagicObjID, AttackInfo);
    }

    public override void DoClearEmenyBullet(List<C_MagicObj> pMagicObjs)
    {
    }
    /// <summary>
    /// Always reports a hit; this class finds targets through the fan shape in DoMagicRule.
    /// </summary>
    public override bool CheckCollision(C_MagicObj pTarget)
    {
        return true;
    }
    /// <summary>
    /// Fills the base drawing fields, then the fan's stored view angle and the parameter's length.
    /// </summary>
    public void GetGraphic(S_MagicObjGraphic_Combat Graphic)
    {
        base.GetGraphic(Graphic);
        Graphic.ViewAngle = m_MagicShape_Fan.GetViewAngle();
        Graphic.Length = m_CombatCreateParam.Length;
    }
    //==========================================================//
    protected int m_NowTime;
    protected S_MagicObjCreateParam_Combat m_CombatCreateParam;
    protected bool m_bHitTarget;
    protected C_MagicShape_Fan m_MagicShape_Fan = new C_MagicShape_Fan();
    //==========================================================//
}
