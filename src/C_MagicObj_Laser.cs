/*
 * Implements a laser-type magic object that stays attached to its caster and strikes in a fan,
 * line or chain shape. Initial checks and patches the create parameters, builds the matching
 * collision shape, and places the moving object at the caster's ground position facing the target.
 * Update banks elapsed time and re-syncs position and direction with the caster on each tick.
 * DoMagicRule spends that time one AttackInterval at a time, filtering attackable objects and
 * reporting hits through the event handler. Chain lasers also send a pre-attack preview on every
 * rule pass. GetGraphic copies the shape dimensions out for rendering.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;

internal class C_MagicObj_Laser : C_MagicObj
{
    /// <summary>
    /// Collision shape built in Initial: a fan for Fan, and a line for both Line and Chain. It
    /// stays null until a shape is built, and DoMagicRule checks for that.
    /// </summary>
    protected C_MagicShape m_MagicShape;
    /// <summary>
    /// Elapsed time banked by Update and drawn down by AttackInterval in DoMagicRule; any remainder
    /// carries into the next interval.
    /// </summary>
    protected int m_NowUpdateTime;
    /// <summary>
    /// Holds the same object the caller passed in, so the defaults Initial writes into it also
    /// change the caller's parameter instance.
    /// </summary>
    protected S_MagicObjCreateParam_Laser m_LaserCreateParam;

    public C_MagicObj_Laser()
    {
        m_emType = ENUM_MagicObjType.Laser;
        m_NowUpdateTime = 0;
    }

    /// <summary>
    /// Returns false when the caster or parameters are missing, the type tag is not Laser, damage
    /// equals -999999, no shape is given, or the chosen shape's parameter block is null. Other bad
    /// values are replaced with defaults and logged rather than rejected.
    /// </summary>
    public override bool Initial(C_MagicObj pCaster , float Target_X, float Target_Z, S_MagicObjCreateParam pCreateParam)
    {
        if( pCaster == null || pCreateParam == null ) return false;
        if( pCreateParam.emType != ENUM_MagicObjType.Laser ) return false;
        S_MagicObjCreateParam_Laser pLaserCreateParam = pCreateParam as S_MagicObjCreateParam_Laser;

        m_CreatorMagicObjID = pCaster.GetMagicObjID();
        Vector3 AttackerPos = pCaster.GetPosition();

        // A damage of -999999 aborts initialization with a warning instead of creating a laser.
        if( pLaserCreateParam.iDamage == -999999 )
        {
            Debug.LogWarning("C_MagicObj_Laser初始沒有提供傷害資訊,無法初始");
            return false;
        }

        if( pLaserCreateParam.Shape == ENUM_LaserShape.Null )
        {
            Debug.LogWarning("C_MagicObj_Laser初始沒有指MagicShape");
            return false;
        }
        
        // A count of zero becomes one, so each attack can reach at least one object. Negative
        // counts pass through here and are widened to 200 later in DoMagicRule_FanAndLine.
        if( pLaserCreateParam.MaxAttackCount == 0 )
        {
            Debug.LogWarning("C_MagicObj_Laser初始時指定的攻擊數量為0");
            pLaserCreateParam.MaxAttackCount = 1;
        }
        // A non-positive length falls back to 3; for example, a FarDistance of -1 becomes 3.
        if( pLaserCreateParam.FarDistance <= 0 )
        {
            Debug.LogWarning("C_MagicObj_Laser初始時指定的長度為0");
            pLaserCreateParam.FarDistance = 3;
        }

        m_LaserCreateParam = pLaserCreateParam;
        // The parameters go to the base class only after the damage, shape, count and length
        // checks above.
        SetCreateParam(m_LaserCreateParam);

        if( m_LaserCreateParam.MaxAttackCount == 0 ) m_LaserCreateParam.MaxAttackCount = 1;

        // Both points are flattened to y = 0 so the direction lies in the XZ plane. For example,
        // caster (2,5,1) and target X 6, Z 3 give the direction (4,0,2), which is not normalized
        // here.
        Vector3 Pos = new Vector3(AttackerPos.x, 0.0f, AttackerPos.z);
        Vector3 TargetPos = new Vector3(Target_X, 0.0f, Target_Z);
        Vector3 Direction = TargetPos - Pos;

        // A shape value with no case below leaves m_MagicShape null, so DoMagicRule logs and
        // returns on each call.
        switch( m_LaserCreateParam.Shape )
        {
            case ENUM_LaserShape.Fan:
                {
                    if( m_LaserCreateParam.FanParam == null )
                    {
                        Debug.LogWarning("C_MagicObj_Laser初始時沒有設定Fan變數");
                        return false;
                    }
                    // The warning prints the original values before they are patched: a zero
                    // ViewAngle becomes 45 and a zero FarDistance becomes 1.
                    if( m_LaserCreateParam.FanParam.ViewAngle == 0 || m_LaserCreateParam.FarDistance == 0 )
                    {
                        Debug.LogWarning("C_MagicObj_Laser初始Fan參數錯誤 ViewAngle[" + m_LaserCreateParam.FanParam.ViewAngle + "] FarDistance[" + m_LaserCreateParam.FarDistance + "] ");
                        if (m_LaserCreateParam.FarDistance == 0)
                        {
                            m_LaserCreateParam.FarDistance = 1.0f;
                        }
                        if (m_LaserCreateParam.FanParam.ViewAngle == 0)
                        {
                            m_LaserCreateParam.FanParam.ViewAngle = 45;
                        }
                    }
                    C_MagicShape_Fan pMagicShape_Fan = new C_MagicShape_Fan();
                    pMagicShape_Fan.Initial(m_LaserCreateParam.FanParam.ViewAngle, m_LaserCreateParam.FarDistance,0);
                    m_MagicShape = pMagicShape_Fan;
                    
                    break;
                }
            case ENUM_LaserShape.Line:
                {
                    if( m_LaserCreateParam.LineParam == null )
                    {
                        Debug.LogWarning("C_MagicObj_Laser初始時沒有設定Line變數");
                        return false;
                    }
                    if( m_LaserCreateParam.LineParam.Width <= 0 )
                    {
                        Debug.LogWarning("C_MagicObj_Laser初始Line參數錯誤 LineParam.Width[" + m_LaserCreateParam.LineParam.Width + "]");
                        m_LaserCreateParam.LineParam.Width = 1;
                    }
                    C_MagicShape_Line pMagicShape_Line = new C_MagicShape_Line();
                    pMagicShape_Line.Initial(m_LaserCreateParam.LineParam.Width);
                    m_MagicShape = pMagicShape_Line;

                    break;
                }
            // Chain uses a line collision shape of ChainParam.Width. NodeDistance is used only
            // later, when DoMagicRule_Chain orders the linked targets.
            case ENUM_LaserShape.Chain:
                {
                    if( m_LaserCreateParam.ChainParam == null )
                    {
                        Debug.LogWarning("C_MagicObj_Laser初始時沒有設定Chain變數");
                        return false;
                    }
                    if( m_LaserCreateParam.ChainParam.Width <= 0 )
                    {
                        Debug.LogWarning("C_MagicObj_Laser初始Chain參數錯誤 ChainParam.Width[" + m_LaserCreateParam.ChainParam.Width + "]");
                        m_LaserCreateParam.ChainParam.Width = 1;
                    }
                    if( m_LaserCreateParam.ChainParam.NodeDistance <= 0 )
                    {
                        Debug.LogWarning("C_MagicObj_Laser初始Chain參數錯誤 ChainParam.NodeDistance[" + m_LaserCreateParam.ChainParam.NodeDistance + "]");
                        m_LaserCreateParam.ChainParam.NodeDistance = 1;
                    }
                    C_MagicShape_Line pMagicShape_Line = new C_MagicShape_Line();
                    pMagicShape_Line.Initial(m_LaserCreateParam.ChainParam.Width);
                    m_MagicShape = pMagicShape_Line;

                    break;
                }
        }

        // Speed 0 means the laser does not move on its own; Update moves it by re-syncing with the
        // caster.
        m_MovingObj.SetDirection(Direction);
        m_MovingObj.SetPosition(Pos);
        m_MovingObj.SetSpeed(0);

        return true;
    }

    /// <summary>
    /// Position and direction are re-synced from the caster on every tick so the beam follows the
    /// caster's movement and facing. The handler is told about the new position on each update.
    /// </summary>
    public override void Update(int time_elapsed)
    {
        m_NowUpdateTime += time_elapsed;
        SynPositionWithCaster();
        SynDirectionWithCaster();

        if (m_pEventHandler != null) m_pEventHandler.OnEvent_UpdateMagicObj_Position(m_MagicObjID);
    }

    public override void AfterUpdate()
    {
    }

    /// <summary>
    /// For Chain lasers, the preview pass runs on every call, before the interval gate. A preview
    /// event can therefore go out each tick, while damage lands only once enough time has been
    /// banked.
    /// </summary>
    public override void DoMagicRule(List<C_MagicObj> pMagicObjs)
    {
        if (m_MagicShape == null)
        {
            Debug.Log("C_MagicObj_Laser沒有初始Shape");
            return;
        }

        if( m_LaserCreateParam.Shape == ENUM_LaserShape.Chain)
        {
            Filter_CanAttackMagicObj(pMagicObjs);
            DoMagicRule_Chain(pMagicObjs, true);
        }

        // Only one interval is spent per call. With AttackInterval 100 and 250 banked, one attack
        // fires and 150 remains for later calls.
        if (m_NowUpdateTime < m_LaserCreateParam.AttackInterval) return;

        m_NowUpdateTime -= m_LaserCreateParam.AttackInterval;

        Filter_CanAttackMagicObj(pMagicObjs);
        switch (m_LaserCreateParam.Shape)
        {
            case ENUM_LaserShape.Fan:
            case ENUM_LaserShape.Line:
                DoMagicRule_FanAndLine(pMagicObjs);
                break;
            case ENUM_LaserShape.Chain:
                DoMagicRule_Chain(pMagicObjs,false);
                break;
        }
    }

    /// <summary>
    /// Collects everything the shape overlaps, sorts it by distance from the laser origin, and
    /// attacks the nearest objects up to MaxAttackCount. The attack event and the cast-success cost
    /// event are sent even when no target was found.
    /// </summary>
    private void DoMagicRule_FanAndLine(List<C_MagicObj> pMagicObjs)
    {
        List<C_MagicObj> pAllTarget = new List<C_MagicObj>();
        m_MagicShape.CheckCollision(m_MovingObj.GetPosition(), m_MovingObj.GetDirection(), m_CanAttakMagicObj,pAllTarget);

        List<C_MagicObj> pTarget = new List<C_MagicObj>();
        C_MagicSysTools.SortMagicObjByDistance(pAllTarget, pTarget, m_MovingObj.GetPosition());

        // The widening to 200 is written into the stored parameters, so it persists for later
        // attacks.
        if (m_LaserCreateParam.MaxAttackCount < 0) m_LaserCreateParam.MaxAttackCount = 200;

        int iIndex = 0;
        List<S_MagicSys_AttackInfo> pAttackInfos = new List<S_MagicSys_AttackInfo>();
        foreach (C_MagicObj tar in pTarget)
        {
            S_MagicSys_AttackInfo pAttackInfo = new S_MagicSys_AttackInfo();
            pAttackInfo.Target_MagicObjID = tar.GetMagicObjID();
            pAttackInfo.DamageInfo = GetMagicDamage(m_LaserCreateParam);
            pAttackInfo.DirectDmg = false;
            pAttackInfo.LinkIndex = -1; // 連鎖屬性用
            pAttackInfos.Add(pAttackInfo);
            m_bHitTarget = true;

            iIndex++;
            // For example, MaxAttackCount 2 with three sorted targets records the two nearest,
            // then breaks.
            if (iIndex >= m_LaserCreateParam.MaxAttackCount) break;
        }

        if (m_pEventHandler != null)
        {
            m_pEventHandler.OnEvent_AttackInfo(m_MagicObjID, pAttackInfos);
            m_pEventHandler.OnEvent_ContinueMagic_CastSuccess(m_MagicObjID, m_pCreateParam.pWeaponSkillTmp.Cost);
        }
    }

    /// <summary>
    /// With bPreAttackCheck true, the same chain is built without damage and sent through
    /// OnEvent_PreAttackInfo. With false, damage is added, a hit is marked, and the attack and cost
    /// events are sent. A miss event goes out when nothing overlaps the shape, or when the sorted
    /// or linked lists come back empty.
    /// </summary>
    private void DoMagicRule_Chain(List<C_MagicObj> pMagicObjs, bool bPreAttackCheck)
    {
        Filter_CanAttackMagicObj(pMagicObjs);

        List<C_MagicObj> pAllTarget = new List<C_MagicObj>();
        m_MagicShape.CheckCollision(m_MovingObj.GetPosition(), m_MovingObj.GetDirection(), m_CanAttakMagicObj, pAllTarget);
        if (pAllTarget.Count == 0)
        {
            if (m_pEventHandler != null)
            {
                m_pEventHandler.OnEvent_AttackMiss(m_MagicObjID);
            }
            return;
        }

        //依照MagicObj的距離排序
        List<S_MagicObj_Distance> pSortMagicObjs = new List<S_MagicObj_Distance>();
        C_MagicSysTools.SortMagicObjByDistance(pAllTarget, pSortMagicObjs, m_MovingObj.GetPosition()); ;
        if (pSortMagicObjs.Count == 0)
        {
            if (m_pEventHandler != null)
            {
                m_pEventHandler.OnEvent_AttackMiss(m_MagicObjID);
            }
            return;
        }

        // The object nearest the laser origin starts the chain.
        C_MagicObj pFirstMagicObj = pSortMagicObjs[0].pMagicObj;
        if (pFirstMagicObj == null)
        {
            if (m_pEventHandler != null)
            {
                m_pEventHandler.OnEvent_AttackMiss(m_MagicObjID);
            }
            return;
        }

        List<C_MagicObj> pTarget = new List<C_MagicObj>();
        pTarget.Add(pFirstMagicObj);

        // The chain candidates are the first target plus every attackable object, not just those
        // inside the shape. This lets links reach objects outside the beam.
        int iCount = m_CanAttakMagicObj.Count;
        int iFirstMagicObjID = pFirstMagicObj.GetMagicObjID();
        for (int i = 0; i < iCount; i++)
        {
            if (m_CanAttakMagicObj[i].GetMagicObjID() == iFirstMagicObjID) continue;

            pTarget.Add(m_CanAttakMagicObj[i]);
        }

        //依照每個物件一開始的距離距離排序
        List<C_MagicObj> pSortTarget = new List<C_MagicObj>();
        // Candidates are put into link order, with ChainParam.NodeDistance passed as the distance
        // setting.
        C_MagicSysTools.SortMagicObjForLinkAttack2(pTarget, pSortTarget, m_LaserCreateParam.ChainParam.NodeDistance);

        List<S_MagicSys_AttackInfo> pAttackInfos = new List<S_MagicSys_AttackInfo>();
        int iIndex = 0;
        foreach (C_MagicObj tar in pSortTarget)
        {
            S_MagicSys_AttackInfo pAttackInfo = new S_MagicSys_AttackInfo();
            pAttackInfo.Target_MagicObjID = tar.GetMagicObjID();
            if( bPreAttackCheck == false )
            {
                pAttackInfo.DamageInfo = GetMagicDamage(m_LaserCreateParam);
                pAttackInfo.DirectDmg = false;
                m_bHitTarget = true;
            }
            // LinkIndex 0 is the first object, 1 the next link, and so on, capped by
            // MaxAttackCount.
            pAttackInfo.LinkIndex = iIndex; // 指的是第幾個連鎖攻擊
            pAttackInfos.Add(pAttackInfo);

            iIndex++;
            if (iIndex >= m_LaserCreateParam.MaxAttackCount) break;
        }

        if (m_pEventHandler != null)
        {
            if (iIndex > 0)
            {
                if( bPreAttackCheck)
                {
                    m_pEventHandler.OnEvent_PreAttackInfo(m_MagicObjID, pAttackInfos);
                }
                else
                {
                    m_pEventHandler.OnEvent_AttackInfo(m_MagicObjID, pAttackInfos);
                    m_pEventHandler.OnEvent_ContinueMagic_CastSuccess(m_MagicObjID, m_pCreateParam.pWeaponSkillTmp.Cost);
                }
            }
            else
            {
                m_pEventHandler.OnEvent_AttackMiss(m_MagicObjID);
            }
        }
    }

    public override void DoClearEmenyBullet(List<C_MagicObj> pMagicObjs)
    {
    }

    /// <summary>
    /// Always returns true, because laser targeting goes through m_MagicShape.CheckCollision
    /// instead.
    /// </summary>
    public override bool CheckCollision(C_MagicObj pTarget)   
    {
        return true;
    }
    /// <summary>
    /// Copies the shape type and its dimensions into the graphic. If the shape object is not of the
    /// expected class, only a warning is logged and the dimension fields are left unset.
    /// </summary>
    public void GetGraphic(S_MagicObjGraphic_Laser Graphic)
    {
        base.GetGraphic(Graphic);
        Graphic.LaserShape = m_LaserCreateParam.Shape;
        switch( m_LaserCreateParam.Shape )
        {
            case ENUM_LaserShape.Fan:
                {
                    C_MagicShape_Fan pMagicShape_Fan = m_MagicShape as C_MagicShape_Fan;
                    if (pMagicShape_Fan == null)
                    {
                        Debug.LogWarning("C_MagicObj_Laser.GetGraphic無法取得MagicShape_Fan元件");
                        break;
                    }
                    Graphic.ViewAngle = pMagicShape_Fan.GetViewAngle();
                    Graphic.FarDistance = pMagicShape_Fan.GetFarDistance();
                }
                break;
            case ENUM_LaserShape.Line:
                {
                    C_MagicShape_Line pMagicShape_Line = m_MagicShape as C_MagicShape_Line;
                    if (pMagicShape_Line == null)
                    {
                        Debug.LogWarning("C_MagicObj_Laser.GetGraphic無法取得MagicShape_Line元件");
                        break;
                    }
                    Graphic.LineWidth = pMagicShape_Line.GetWidth();
                }
                break;
            case ENUM_LaserShape.Chain:
                {
                    C_MagicShape_Line pMagicShape_Line = m_MagicShape as C_MagicShape_Line;
                    if (pMagicShape_Line == null)
                    {
                        Debug.LogWarning("C_MagicObj_Laser.GetGraphic無法取得MagicShape_Chain元件");
                        break;
                    }
                    Graphic.ChainWidth = pMagicShape_Line.GetWidth();
                }
                break;
        }
    }
}
