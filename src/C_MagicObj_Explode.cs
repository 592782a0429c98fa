/*
 * Implements an expanding ring explosion centered on the target point. A second moving object,
 * m_RingMovingControl, starts at the origin and moves at RingSpeed; its distance from the origin,
 * cached in m_NowDistance by Update, is the ring's inner radius, and the object is marked for
 * deletion once that exceeds MaxDistance. CheckCollision accepts anything whose distance from the
 * center lies strictly between that radius and radius plus RingSize. DoMagicRule damages targets
 * in that band, each new ID once, and DoClearEmenyBullet deletes non-Shell enemy bullets in it.
 */
using UnityEngine;
using System.Collections.Generic;

public class C_MagicObj_Explode : C_MagicObj
{
    protected double m_NowDistance;
    protected S_MagicObjCreateParam_Explode m_CreateParam;
    protected C_MovingObj m_RingMovingControl = new C_MovingObj();

    public C_MagicObj_Explode()
    {
        m_emType = ENUM_MagicObjType.Explode;
    }

    public override bool Initial(C_MagicObj pCaster, float Target_X, float Target_Z, S_MagicObjCreateParam pCreateParam)
    {
        if (pCaster == null || pCreateParam == null)
            return false;
        if (pCreateParam.emType != ENUM_MagicObjType.Explode)
            return false;

        S_MagicObjCreateParam_Explode pReadCreateParam = pCreateParam as S_MagicObjCreateParam_Explode;
        m_CreatorMagicObjID = pCaster.GetMagicObjID();
        // An iDamage of -999999 selects built-in defaults (ring speed 10, ring size 1, maximum
        // distance 25) with a warning; other values keep the caller's object.
        if (pReadCreateParam.iDamage != -999999)
            m_CreateParam = pReadCreateParam;
        else
        {
            Debug.LogWarning("C_MagicObj_Explode初始時沒有指定正確的參數,使用預設的法術參數");
            m_CreateParam = new S_MagicObjCreateParam_Explode();
            m_CreateParam.RingSpeed = 10f;
            m_CreateParam.RingSize = 1f;
            m_CreateParam.MaxDistance = 25f;
        }
        // Each zero value is replaced on its own after a warning: MaxDistance 0 becomes 5,
        // RingSize 0 becomes 1, RingSpeed 0 becomes 3. Negative values pass through unchanged.
        if (m_CreateParam.MaxDistance == 0.0f)
        {
            Debug.LogWarning("C_MagicObj_Explode初始時指定的範圍大小為0");
            m_CreateParam.MaxDistance = 5.0f;
        }
        if (m_CreateParam.RingSize == 0.0f)
        {
            Debug.LogWarning("C_MagicObj_Explode初始時指定的RingSize大小為0");
            m_CreateParam.RingSize = 1.0f;
        }
        if (m_CreateParam.RingSpeed == 0.0f)
        {
            Debug.LogWarning("C_MagicObj_Explode初始時指定的速度為0");
            m_CreateParam.RingSpeed = 3.0f;
        }
        SetCreateParam(m_CreateParam);
        // The explosion center is the target point; only the caster's ID is used, not its
        // position.
        Vector3 vStartPoint = new Vector3(Target_X, 0.0f, Target_Z);
        Vector3 vTargetPoint = new Vector3(1.0f, 0.0f, 1.0f);
        Vector3 vDirection = vTargetPoint - vStartPoint;

        // Later code reads only this controller's distance from the origin, so the ring radius
        // starts at zero and grows as it moves at RingSpeed.
        m_RingMovingControl.SetPosition(Vector3.zero);
        m_RingMovingControl.SetDirection(vDirection);
        m_RingMovingControl.SetSpeed(m_CreateParam.RingSpeed);

        // The explosion itself stays at the center with speed 0.
        m_MovingObj.SetDirection(vDirection);
        m_MovingObj.SetPosition(vStartPoint);
        m_MovingObj.SetSpeed(0.0f);
        return true;
    }

    public override void Update(int time_elapsed)
    {
        m_RingMovingControl.Update(time_elapsed, false);
        // Cached here, so CheckCollision in DoMagicRule and DoClearEmenyBullet uses the radius
        // from the latest Update.
        m_NowDistance = m_RingMovingControl.GetPosition().magnitude;

        //MagicObj發生變化
        if (C_MagicObj.m_pEventHandler != null)
            C_MagicObj.m_pEventHandler.OnEvent_UpdateMagicObj_Explode(m_MagicObjID);

        // 超過範圍強迫刪除
        if (m_NowDistance > m_CreateParam.MaxDistance)
        {
            SetCanDelete(true);
            return;
        }
    }

    public override void AfterUpdate() { }

    public override void DoMagicRule(List<C_MagicObj> pMagicObjs)
    {
        //找尋可以被攻擊到的Target。
        Filter_CanAttackMagicObj(pMagicObjs);
        List<S_MagicSys_AttackInfo> AttackInfo = new System.Collections.Generic.List<S_MagicSys_AttackInfo>();
        foreach (C_MagicObj Target in m_CanAttakMagicObj)
        {

            // The band test comes first, then IDs already reported by InAttackTarget are skipped;
            // each new hit is passed to SetAttackTarge before its attack info is built.
            if (!CheckCollision(Target))
                continue;

            if (InAttackTarget(Target.GetMagicObjID()))
                continue;

            SetAttackTarge(Target.GetMagicObjID());

            S_MagicSys_AttackInfo info = new S_MagicSys_AttackInfo();
            info.Target_MagicObjID = Target.GetMagicObjID();
            info.DamageInfo = GetMagicDamage(m_CreateParam);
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
        //找尋子彈。
        Filter_EmenyBullet(pMagicObjs);

        foreach (C_MagicObj Bullet in m_EmenyBulletMagicObj)
        {
            // Shell-type bullets are left alone even inside the ring.
            if (Bullet.GetMagicObjType() == ENUM_MagicObjType.Shell)
                continue;
                
            if (!CheckCollision(Bullet))
                continue;

            Bullet.SetCanDelete(true);
        }
    }

    public override bool CheckCollision(C_MagicObj pTarget)
    {
        if (pTarget == null)
            return false;

        double fDistance = Vector3.Distance(m_MovingObj.GetPosition(), pTarget.GetPosition());
        // Both bounds are strict: with m_NowDistance 4 and RingSize 1, a target 4.5 away is hit,
        // while ones exactly 4 or 5 away are not.
        if ((fDistance > m_NowDistance) && (fDistance < (m_NowDistance + m_CreateParam.RingSize)))
            return true;

        return false;
    }

    public void GetGraphic(S_MagicObjGraphic_Explode Graphic)
    {
        base.GetGraphic(Graphic);
        Graphic.AttackZoneSpeed = m_RingMovingControl.GetSpeed();
        Graphic.RingSize = m_CreateParam.RingSize;

    }

    /// <summary>
    /// Computed from the controller directly rather than from the cached m_NowDistance.
    /// </summary>
    public float GetRingDist()
    {
        return m_RingMovingControl.GetPosition().magnitude;
    }

}
