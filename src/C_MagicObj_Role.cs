/*
 * Wraps a role as a magic object with a position, a collision radius and a linked game object ID,
 * so that spells can collide with it. Initial places it at the target point and enforces a minimum
 * collision radius of 0.5. AfterUpdate compares this tick's accumulated effect force with the last
 * reported value, notifies the handler on change, then clears the accumulator. Forces pushed
 * through PushEffectForce therefore count only if they arrive before AfterUpdate runs.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;

public class C_MagicObj_Role : C_MagicObj
{
    /// <summary>
    /// The last effect force reported to the handler, kept so a notification is sent only when the
    /// force changes.
    /// </summary>
    protected Vector3 m_NowEffectForce = Vector3.zero;
    protected int m_GameObjID;
    protected ENUM_MagicObjType m_NowCastMagicObjType; // 目前施法的魔法物件類型
    /// <summary>
    /// Stays -1 until SetLaserMagicObjID is called.
    /// </summary>
    protected int m_LaserMagicObjID;
    protected S_MagicObjCreateParam_Role m_RoleCreateParam;

    public C_MagicObj_Role()
    {
        m_emType = ENUM_MagicObjType.Role;
        m_GameObjID = -1;
        m_LaserMagicObjID = -1;
    }

    /// <summary>
    /// The caster is only null-checked: the creator ID stays -1 and the position comes from
    /// Target_X and Target_Z. A damage of -999999 swaps in default-constructed parameters in place
    /// of the supplied ones.
    /// </summary>
    public override bool Initial(C_MagicObj pCaster, float Target_X, float Target_Z, S_MagicObjCreateParam pCreateParam)
    {
        if (pCaster == null || pCreateParam == null) return false;
        if (pCreateParam.emType != ENUM_MagicObjType.Role) return false;
        S_MagicObjCreateParam_Role pRoleCreateParam = pCreateParam as S_MagicObjCreateParam_Role;

        m_CreatorMagicObjID = -1;
        if (pRoleCreateParam.iDamage != -999999)
        {
            m_RoleCreateParam = pRoleCreateParam;
        }
        else
        {
            m_RoleCreateParam = new S_MagicObjCreateParam_Role();
        }
        SetCreateParam(m_RoleCreateParam);

        m_MovingObj.SetPosition(new Vector3(Target_X, 0, Target_Z));

        // For example, a CollisionSize of 0.2 gives a radius of 0.5, while 0.8 is used as is.
        if (m_RoleCreateParam.CollisionSize < 0.5f ) 
        {
            //把碰撞範圍限制在0.5以上
            SetCollisionRadius(0.5);
        }
        else
        {
            SetCollisionRadius(m_RoleCreateParam.CollisionSize);
        }

        return true;
    }

    public override void Update(int time_elapsed)
    {
    }

    /// <summary>
    /// The accumulator is cleared whether or not a change was reported, so each tick sums its
    /// forces from zero.
    /// </summary>
    public override void AfterUpdate()
    {
        Vector3 EffcetForce = Vector3.zero;
        m_MovingObj.GetEffectForce(ref EffcetForce);
        if (m_NowEffectForce != EffcetForce && m_pEventHandler != null)
        {
            m_pEventHandler.OnEvent_UpdateMagicObj_EffectForce(m_MagicObjID);
            m_NowEffectForce = EffcetForce;
        }
        m_MovingObj.ClearEffectForce();
    }

    public override void DoMagicRule(List<C_MagicObj> pMagicObjs)
    {
        Filter_CanAttackMagicObj(pMagicObjs);

        List<S_MagicSys_AttackInfo> pAttackInfos = new List<S_MagicSys_AttackInfo>();
        foreach (C_MagicObj tar in m_CanAttakMagicObj)
        {
            if (CheckCollision(tar) == false) continue;
        }

        if (m_pEventHandler != null) m_pEventHandler.OnEvent_AttackInfo(m_MagicObjID, pAttackInfos);
    }

    public override void DoClearEmenyBullet(List<C_MagicObj> pMagicObjs)
    {
    }

    /// <summary>
    /// A hit is when the distance between centres is below the sum of both radii. For example,
    /// radii 0.5 and 1.0 with centres 1.2 apart collide, while centres 1.5 apart do not.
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

    public void Initial_Role(int GameObjID)
    {
        m_GameObjID = GameObjID;
    }

    public void GetGraphic(S_MagicObjGraphic_Role Graphic)
    {
        base.GetGraphic(Graphic);
        Graphic.GameObjID = m_GameObjID;
    }

    public void PushEffectForce(Vector3 EffectForce)
    {
        m_MovingObj.PushEffectForce(EffectForce);
    }

    public void GetEffectForce(ref Vector3 EffectForce)
    {
        m_MovingObj.GetEffectForce(ref EffectForce);
    }

    public void SetCastMagicObjType(ENUM_MagicObjType emType) { m_NowCastMagicObjType = emType; }
    public ENUM_MagicObjType GetCastMagicObjType() { return m_NowCastMagicObjType; }
    public int GetGameObjID() { return m_GameObjID; }
    public void SetLaserMagicObjID(int Value) { m_LaserMagicObjID = Value; }
    public int GetLaserMagicObjID() { return m_LaserMagicObjID; }
    public override void GetMagicCastEffect(List<S_MagicSys_Effect> MagicEffect) { }
    public override void GetMagicDeleteEffect(List<S_MagicSys_Effect> MagicEffect) { }
    public override void GetMagicHitEffect(List<S_MagicSys_Effect> MagicEffect) { }
    public override void GetMagicKillEffect(List<S_MagicSys_Effect> MagicEffect) { }
}
