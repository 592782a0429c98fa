/*
 * Implements a ground-area spell that deals damage at repeated intervals inside a box or circle.
 * Initial fills in defaults when iDamage is the -999999 sentinel, picks a start position and
 * builds m_pMagicShape; a Fan, an unknown shape or a missing shape makes it return false. Update
 * accumulates two timers, m_NowTime for the lifetime and m_NowUpdateTime for the attack interval,
 * and can keep the area on another magic object. DoMagicRule spends one interval per call and one
 * AttackCount per call that hits something, so damage can stop while the area stays until Update
 * deletes it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 地面法術
/// </summary>
public class C_MagicObj_Ground : C_MagicObj
{
    //-------------------- Public functions --------------------//
    //==========================================================//
    public C_MagicObj_Ground()
    {
        m_emType = ENUM_MagicObjType.Ground;
        m_NowUpdateTime = 0;
        m_pMagicShape = null;
    }

    public override bool Initial(C_MagicObj pCaster, float Target_X, float Target_Z, S_MagicObjCreateParam pCreateParam)
    {
        if (pCaster == null || pCreateParam == null)
            return false;
        if (pCreateParam.emType != ENUM_MagicObjType.Ground)
            return false;

        S_MagicObjCreateParam_Ground pReadCreateParam = pCreateParam as S_MagicObjCreateParam_Ground;
        m_CreatorMagicObjID = pCaster.GetMagicObjID();

        // Defaults: a circle of radius 10 at the target point, following nothing, lasting 3000,
        // attacking up to 5 times every 500; the box lengths are set too, but only the Box case
        // reads them.
        if (pReadCreateParam.iDamage != -999999)
            m_GroundCreateParam = pReadCreateParam;
        else
        {
            Debug.LogWarning("C_MagicObj_Ground初始時沒有指定正確的參數pReadCreateParam.iDamage[" + pReadCreateParam.iDamage + "],使用預設的法術參數");
            m_GroundCreateParam = new S_MagicObjCreateParam_Ground();
            m_GroundCreateParam.FollowMagicObj = -1;
            m_GroundCreateParam.emMagicShapeType = ENUM_MagicShape.Circle;
            m_GroundCreateParam.FromPos_x = Target_X;
            m_GroundCreateParam.FromPos_z = Target_Z;
            m_GroundCreateParam.Length_x = 5.0f;
            m_GroundCreateParam.Length_z = 10.0f;
            m_GroundCreateParam.Radius = 10.0f;
            m_GroundCreateParam.MaxTime = 3000;
            m_GroundCreateParam.AttackCount = 5;
            m_GroundCreateParam.AttackInterval = 500;
        }
        SetCreateParam(m_GroundCreateParam);

        //設定碰撞格大小
        SetCollisionRadius(m_GroundCreateParam.Radius);

        // 設定法術本身的位置
        Vector3 vStartPoint = Vector3.zero;

        // Start position order: bPartical uses the target point; otherwise Start_X and Start_Z
        // both 0 mean the caster's position; any other pair is used as a point at y = 0. A start
        // of (0, 0) therefore resolves to the caster.
        if (m_GroundCreateParam.bPartical)           //炸彈型
             vStartPoint = new Vector3(Target_X, 0.0f, Target_Z);
        else if (m_GroundCreateParam.Start_X == 0.0f &&  m_GroundCreateParam.Start_Z == 0.0f)
            vStartPoint = pCaster.GetPosition();
        else
            vStartPoint = new Vector3(m_GroundCreateParam.Start_X, 0.0f, m_GroundCreateParam.Start_Z);

        // The area faces Vector3.forward with speed 0; its position changes come from following in
        // Update.
        m_MovingObj.CreateObj(vStartPoint,                  //StartPosition
                              Vector3.forward,              //start Direction
                              0.0f);                        //start speed


        // Fan is rejected here, after the moving object was already created, so Initial returns
        // false with m_pMagicShape still null.
        if (m_GroundCreateParam.emMagicShapeType == ENUM_MagicShape.Fan)
        {
            Debug.LogWarning("C_MagicObj_Ground初始時,沒有指定區域型狀");
            return false;
        }
        // A non-positive interval becomes 1000, so the subtraction in DoMagicRule always lowers
        // the timer.
        if (m_GroundCreateParam.AttackInterval <= 0)
        {
            Debug.LogWarning("C_MagicObj_Ground初始時,沒有指定攻擊的頻率");
            m_GroundCreateParam.AttackInterval = 1000;
        }

        switch (m_GroundCreateParam.emMagicShapeType)
        {
            case ENUM_MagicShape.Box:
                {
                    // Each non-positive side becomes 1 on its own; a valid side keeps its value.
                    if (m_GroundCreateParam.Length_x <= 0 || m_GroundCreateParam.Length_z <= 0)
                    {
                        Debug.LogWarning("C_MagicObj_Ground初始時,指定的Box範圍有錯 Length_x[" + m_GroundCreateParam.Length_x + "] Length_z[" + m_GroundCreateParam.Length_z + "]");
                        if (m_GroundCreateParam.Length_x <= 0)
                            m_GroundCreateParam.Length_x = 1.0f;
                        if (m_GroundCreateParam.Length_z <= 0)
                            m_GroundCreateParam.Length_z = 1.0f;
                    }
                    C_MagicShape_Box pMagicShape_Box = new C_MagicShape_Box();
                    pMagicShape_Box.Initial(m_GroundCreateParam.Length_x, m_GroundCreateParam.Length_z);
                    m_pMagicShape = pMagicShape_Box;
                    break;
                }
            case ENUM_MagicShape.Circle:
                {
                    // A non-positive radius becomes 1 before the circle shape is built.
                    if (m_GroundCreateParam.Radius <= 0)
                    {
                        Debug.LogWarning("C_MagicObj_Ground初始時,指定的Circle大小錯 Radius[" + m_GroundCreateParam.Radius + "]");
                        m_GroundCreateParam.Radius = 1.0f;
                    }
                    C_MagicShape_Circle pMagicShape_Circle = new C_MagicShape_Circle();
                    pMagicShape_Circle.Initial(m_GroundCreateParam.Radius);
                    m_pMagicShape = pMagicShape_Circle;                   
                    break;
                }
            default:
                {
                    // Other shape values only log; m_pMagicShape stays null and the check below
                    // makes Initial fail.
                    Debug.LogWarning("C_MagicObj_Ground沒有支援[" + m_GroundCreateParam.emMagicShapeType + "]此種區域模式");
                }
                break;
        }

        if (m_pMagicShape == null)
            return false;
        
        return true;
    }

    public override void Update(int time_elapsed)
    {
        m_NowUpdateTime += time_elapsed;
        m_NowTime += time_elapsed;

        // Deletion reasons are collected first so the timer event and SetCanDelete happen once at
        // the end. A MaxTime of -1 disables the timeout.
        bool bDelete = false;
        // 時間到強迫刪除
        if (m_GroundCreateParam.MaxTime != -1 && m_NowTime >= m_GroundCreateParam.MaxTime)
            bDelete = true;

        // 是否有跟隨的法術
        if(m_GroundCreateParam.FollowMagicObj >= 0)
        {
            // 跟隨失敗強迫刪除
            if (!SynPositionWithMagicObjID(m_GroundCreateParam.FollowMagicObj))
                bDelete = true;
            // 成功跟隨則發布事件
            if (C_MagicObj.m_pEventHandler != null)
            {
                // A follow failure marks the area for deletion and suppresses the position event
                // for that frame.
                if (!bDelete)
                    C_MagicObj.m_pEventHandler.OnEvent_UpdateMagicObj_Position(m_MagicObjID);
            }
        }

        // 不需刪除則返回
        if (!bDelete)        
            return;        
        
        // The timer event fires for both timeout and follow failure, just before the object is
        // flagged for deletion.
        if(C_MagicObj.m_pEventHandler != null)
            C_MagicObj.m_pEventHandler.OnEvent_UpdateMagicObj_Timer(m_MagicObjID);

        SetCanDelete(true);
    }

    public override void AfterUpdate()
    {
    }

    public override void DoMagicRule(List<C_MagicObj> pMagicObjs)
    {
        // Once AttackCount reaches 0 no more damage is dealt, though the area lives until MaxTime
        // or a follow failure.
        if(m_GroundCreateParam.AttackCount <= 0)
            return;
        
        // One interval is consumed per call and the rest carries over: with interval 500 and
        // frames of 300, the total 600 triggers and leaves 100; a single 1200 frame leaves 700, so
        // the next call attacks again.
        if (m_NowUpdateTime < m_GroundCreateParam.AttackInterval)
            return;

        if (m_pMagicShape == null)
            return;

        // 減去扣血時間
        m_NowUpdateTime -= m_GroundCreateParam.AttackInterval;

        //找尋可以被攻擊到的Target。
        Filter_CanAttackMagicObj(pMagicObjs);

        List<C_MagicObj> TargetList = new List<C_MagicObj>();
        //檢查可被攻擊到的Objject
        m_pMagicShape.CheckCollision(m_MovingObj.GetPosition(), m_MovingObj.GetDirection(), m_CanAttakMagicObj, TargetList);

        List<S_MagicSys_AttackInfo> AttackInfo = new System.Collections.Generic.List<S_MagicSys_AttackInfo>();

        // There is no InAttackTarget check here, so a target inside the shape is hit again on
        // every interval.
        foreach (C_MagicObj Target in TargetList)
        {
            S_MagicSys_AttackInfo info = new S_MagicSys_AttackInfo();
            info.Reset();
            info.Target_MagicObjID = Target.GetMagicObjID();
            info.DamageInfo = GetMagicDamage(m_GroundCreateParam);
            info.DirectDmg = false;
            AttackInfo.Add(info);
            m_bHitTarget = true;
        }

        // AttackCount drops only on calls that hit at least one target; empty intervals do not use
        // up attacks, yet the event below still fires with the empty list.
        if (AttackInfo.Count > 0)
            m_GroundCreateParam.AttackCount--;
        
        //攻擊傷害資訊改變
        if (C_MagicObj.m_pEventHandler != null)
            C_MagicObj.m_pEventHandler.OnEvent_AttackInfo(m_MagicObjID, AttackInfo);
    }

    public override void DoClearEmenyBullet(List<C_MagicObj> pMagicObjs)
    {
    }
    /// <summary>
    /// Always false; targets are found through m_pMagicShape in DoMagicRule.
    /// </summary>
    public override bool CheckCollision(C_MagicObj pTarget)
    {
        return false;
    }

    /// <summary>
    /// Copies the creation parameters and the sizes stored in the shape; Fan leaves the shape
    /// fields untouched, and Circle writes its radius to both Radius and CollisionRadius.
    /// </summary>
    public void GetGraphic(S_MagicObjGraphic_Ground Graphic)
    {
        base.GetGraphic(Graphic);
        Graphic.FollowMagicObj = m_GroundCreateParam.FollowMagicObj;
        Graphic.MaxTime = m_GroundCreateParam.MaxTime;
        Graphic.emMagicShape = m_GroundCreateParam.emMagicShapeType;
        Graphic.FromPosition.x = m_GroundCreateParam.FromPos_x;
        Graphic.FromPosition.y = 0.0f;
        Graphic.FromPosition.z = m_GroundCreateParam.FromPos_z;
        switch (m_GroundCreateParam.emMagicShapeType)
        {
            case ENUM_MagicShape.Fan:
                break;
            case ENUM_MagicShape.Box:
                {
                    C_MagicShape_Box Shape = m_pMagicShape as C_MagicShape_Box;
                    if(Shape != null)
                    {
                        Graphic.Length_x = Shape.GetLengthX();
                        Graphic.Length_z = Shape.GetLengthZ();
                    }
                    break;
                }
            case ENUM_MagicShape.Circle:
                {
                    C_MagicShape_Circle Shape = m_pMagicShape as C_MagicShape_Circle;
                    if (Shape != null)
                    {
                        Graphic.Radius = Shape.GetRaduis();
                        Graphic.CollisionRadius = Shape.GetRaduis();
                    }
                    break;
                }
        }
    }


    //==========================================================//
    private C_MagicShape m_pMagicShape;
    /// <summary>
    /// Time since the last attack tick, lowered by AttackInterval on each tick.
    /// </summary>
    private int m_NowUpdateTime;
    /// <summary>
    /// Total lifetime, compared against MaxTime in Update.
    /// </summary>
    private int m_NowTime;
    private S_MagicObjCreateParam_Ground m_GroundCreateParam;
    //==========================================================//
}
