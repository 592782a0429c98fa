/*
 * Base class for AI-driven objects. Each instance keeps its IDs, map and faction, visibility and
 * attack flags, and a movement object; the event handler and AI system are static and shared by
 * all instances. Targeting runs in steps: CheckInViewRange narrows a list to enabled objects in
 * the view range, FindAttackTarget stores one chosen object's AI ID, and GetLockedTargetAIObj
 * resolves that ID through the AI system. Movement goes through the event handler's nav agent:
 * PathSearch starts a path, and Move copies the agent's position and direction back. SetAISys must
 * be called before any target lookup, because those lookups use m_pAISys without a null check.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class C_AIObj
{
    public C_AIObj()
    {   
        // The base constructor runs before the subclass constructor body, so a subclass that sets
        // m_emType or IDs in its constructor overrides these defaults.
        Reset();
    }

    //---------------------
    // Interface
    //---------------------    
    public static void SetEventHandler(I_AISysEventHandler Handler)
    {        
        // The handler is static, so it is shared by every instance; while it is null, PathSearch,
        // Move and StopMove do nothing, and speed and position changes send no events.
        m_pEventHandler = Handler;
    }

    public static void SetAISys(C_AISys pAISys)
    {
        m_pAISys = pAISys;
    }

    public virtual bool Initial(float InitPos_X, float InitPos_Z)
    {
        // The base version only logs a warning and returns false, so a subclass that does not
        // override it reports failed initialization.
        Debug.LogWarning("有C_AIObj的子類別未實作 Initial");
        return false;
    }      

    public virtual void Update(int time_elapsed, List<C_AIObj> AIObjs)
    {
        // An override that calls this base version keeps m_NowTime advancing; one that does not
        // leaves it at its last value.
        m_NowTime += time_elapsed;
    }    

    public virtual bool CheckCollision( C_AIObj pTarget )
    {
        Debug.LogWarning("有C_AIObj的子類別未實作 Initial");
        return false;
    }

    public virtual void SetUnderAttack(int AttackterAIObjID)
    {
        Debug.LogWarning("有子類別未實作C_AIObj.SetUnderAttack");
    }

    public virtual bool CheckUnderAttack()
    {
        Debug.LogWarning("有子類別未實作C_AIObj.CheckUnderAttack");
        return false;
    }

    public virtual void SetAIObjDeath()
    {
        Debug.LogWarning("有子類別未實作C_AIObj.SetAIObjDeath");
    }

    public void InitialRole(int GameObjID, int HP)
    {
        m_GameObjID = GameObjID;
        m_InitHp = HP;

        // The same game-object ID is given to the movement object, so both sides use one key.
        m_MovingObj.SetID(GameObjID);
    }

    public void SetAIObjID(int ID)
    {
        m_AIObjID = ID;
    }

    public int GetAIObjID()
    {
        return m_AIObjID;
    }

    public int GetGameObjID()
    {
        return m_GameObjID;
    }

    public void Reset()
    {
        m_InitHp = 0;
        // -1 marks an unassigned ID; for m_TargetAIObjID any negative value makes
        // GetLockedTargetAIObj return null.
        m_AIObjID = -1;
        m_GameObjID = -1;
        m_DungeonID = -1;
        m_GroupID = -1;
        m_bAppear = true;
        m_emType = ENUM_AIObjType.Null;
        m_bEnable = true;
        m_bAttackable = true;
        m_bTargetLocked = false;
        m_TargetAIObjID = -1;
    }

    /// <summary>
    /// The distance is full 3D and must be strictly below the radius: with radius 1.5, a point
    /// exactly 1.5 away returns false.
    /// </summary>
    public bool ClickCheckCollision(Vector3 Target)
    {
        Vector3 Pos = m_MovingObj.GetPosition();        
        float Distance = Vector3.Distance(Pos, Target);        

        if (Distance < m_CollisionRadius)
        {
            return true;
        }

        return false;
    }

    public void SetAIObjEffectForce(Vector3 EffectForce)
    {
        // Clearing first makes this call replace any pending forces instead of adding to them.
        m_MovingObj.ClearEffectForce();
        m_MovingObj.PushEffectForce(EffectForce);
    }    
    
    //---------------------
    // Property
    //---------------------
    public ENUM_AIObjType GetAIType()
    {
        return m_emType;
    }

    public int GetInitHP()
    {
        return m_InitHp;
    }

    public int GetDungeonID()
    {
        return m_DungeonID;
    }

    public void SetDungeonID(int Value)
    {
        m_DungeonID = Value;
    }

    public int GetGroupID()
    {
        return m_GroupID;
    }

    public void SetGroupID(int Value)
    {
        m_GroupID = Value;
    }

    public bool GetEnable()
    {
        return m_bEnable;
    }
    public void SetEnable(bool value)
    {
        m_bEnable = value;
    }

    public bool GetAttackable()
    {
        return m_bAttackable;
    }
    public void SetAttackable(bool value)
    {
        m_bAttackable = value;
    }

    public bool IsAppeared()
    {
        return m_bAppear;
    }
    
    public void SetAppearance(bool Value)
    {
        m_bAppear = Value;
    }

    public void SetPosition(Vector3 Value)
    {
        m_MovingObj.SetPosition(Value);
    }    

    public Vector3 GetPosition()
    {
        return m_MovingObj.GetPosition();
    }

    public void SetDirection(Vector3 Value)
    {
        m_MovingObj.SetDirection(Value);
    }

    public Vector3 GetDirection()
    {
        return m_MovingObj.GetDirection();
    }

    /// <summary>
    /// 取得這個物件的Y軸歐拉角
    /// </summary>
    /// <returns></returns>
    public Vector3 GetEulerAngles()
    {
        // Returns the whole Euler-angle vector of the sprite's transform, or Vector3.zero when no
        // sprite is registered for m_GameObjID.
        GameObjectSprite pGameObjSprite = Project1App.instance.GameObjSystem.GetGameObjectSpriteByID(m_GameObjID);
        if (pGameObjSprite == null)
        {
            return Vector3.zero;
        }

        return pGameObjSprite.GetGameObject().transform.eulerAngles;
    }

    /// <summary>
    /// 設定這個物件的角度
    /// </summary>
    /// <param name="eulerAngle"></param>
    public void SetEulerAngleY(float eulerAngle)
    {
        GameObjectSprite pGameObjSprite = Project1App.instance.GameObjSystem.GetGameObjectSpriteByID(m_GameObjID);
        if (pGameObjSprite == null)
        {
            return;
        }

        // transform.eulerAngles returns a Vector3 copy, so Y is changed on the copy and the whole
        // vector is assigned back; editing the copy alone would not rotate the object.
        Vector3 tmpEulerAngle = pGameObjSprite.GetGameObject().transform.eulerAngles;
        tmpEulerAngle.y = eulerAngle;
        pGameObjSprite.GetGameObject().transform.eulerAngles = tmpEulerAngle;
    }

    public void SetAIInitMoveSpeed(float Value)
    {
        m_MovingObj.SetInitSpeed(Value);
    }

    public float GetAIInitMoveSpeed()
    {
        return m_MovingObj.GetInitSpeed();
    }

    public void SetAIMoveSpeed(float Value)
    {
        // Current and maximum speed are set to the same value, so after this call the object
        // cannot go faster than the speed just set.
        m_MovingObj.SetSpeed(Value);
        m_MovingObj.SetMaxSpeed(Value);

        if(m_pEventHandler != null)
        {
            m_pEventHandler.OnEvent_SetMoveSpeed(m_GameObjID, Value);
        }
    }

    public float GetSpeed()
    {
        return m_MovingObj.GetSpeed();        
    }

    public Vector3 GetVelocity()
    {
        return m_MovingObj.GetVelocity();
    }

    public float GetCollisionRadius()
    {
        return m_CollisionRadius;
    }

    public void SetCollisionRadius(float Value)
    {
        m_CollisionRadius = Value;
    }    

    //---------------------
    // System
    //---------------------
    protected void SetViewRange(float ViewDist, float ViewAngle)
    {
        // View angle is passed first and distance second, the reverse of this method's own
        // parameter order.
        m_AIViewRange.Initial(ViewAngle, ViewDist);
    }

    protected void Filter_CanAttackAIObj(List<C_AIObj> pAIObjs)
    {
        // The list is rebuilt on every call and keeps the input order; objects that fail
        // CheckCanAttack are left out.
        m_CanAttackAIObj.Clear();

        //遍歷ai物件
        foreach (C_AIObj pAIObj in pAIObjs)
        {
            //　如果不能攻擊
            if (CheckCanAttack(pAIObj) == false)
            {                
                continue;
            }

            //　把能攻的加進列表
            m_CanAttackAIObj.Add(pAIObj);
        }
    }


    /// <summary>
    /// All six checks must pass: not null, enabled, attackable, same dungeon, different group, and
    /// visible. Unset IDs count as equal: two objects that both still have group -1 never attack
    /// each other, and two with dungeon -1 share a map.
    /// </summary>
    protected bool CheckCanAttack(C_AIObj pTarget)
    {
        if (pTarget == null)
        {
            return false;
        }

        //　目標是否存在
        if (pTarget.m_bEnable == false)
        {
            return false;
        }

        //　目標可否被攻擊
        if (pTarget.m_bAttackable == false)
        {
            return false;
        }

        //　目標是否和我在同一個地圖
        if (m_DungeonID != pTarget.m_DungeonID)
        {
            return false;
        }

        //　目標是否為同一陣營
        if (m_GroupID == pTarget.m_GroupID)
        {
            return false;
        }

        //　目標是否是隱形的
        if (pTarget.m_bAppear == false)
        {
            return false;
        }

        return true;
    }

    protected void CheckInViewRange(List<C_AIObj> pAIObjs)
    {
        List<C_AIObj> InViewAIObjs = new List<C_AIObj>();
        // The view range writes its hits into a fresh list; disabled objects among them are then
        // dropped before m_AIObjInView is refilled.
        m_AIViewRange.CheckInViewRange(m_MovingObj.GetPosition(), m_MovingObj.GetDirection(), pAIObjs, InViewAIObjs);

        m_AIObjInView.Clear();

        foreach (C_AIObj pAIObj in InViewAIObjs)
        {            
            if (pAIObj.GetEnable() == false)
            {                
                continue;
            }

            Vector3 CasterPos = m_MovingObj.GetPosition();
            Vector3 TargetPos = pAIObj.GetPosition();
            float Dist = Vector3.Distance(CasterPos, TargetPos);

            m_AIObjInView.Add(pAIObj);
        }

    }

    //---------------------
    // Target
    //---------------------
    public C_AIObj GetLockedTargetAIObj()
    {
        // The object is returned as the AI system gives it, with no enable or map check;
        // GetTargetAIObj adds those checks.
        if (m_TargetAIObjID < 0)
        {
            return null;
        }

        return m_pAISys.GetAIObj(m_TargetAIObjID);
    }

    /// <summary>
    /// Returns null when the ID is unknown, the object is disabled, or it is on another dungeon;
    /// attackability, group and visibility are not checked here.
    /// </summary>
    protected C_AIObj GetTargetAIObj(int AIObjID)
    {
        C_AIObj pAIObj = m_pAISys.GetAIObj(AIObjID);
        if (pAIObj == null)
        {
            return null;
        }

        //　目標是否存在
        if (pAIObj.GetEnable() == false)
        {
            return null;
        }

        //　目標是否和我在同一個地圖
        if (m_DungeonID != pAIObj.GetDungeonID())
        {
            return null;
        }

        return pAIObj;
    }

    protected bool FindAttackTarget(List<C_AIObj> pAIObjs)
    {
        // m_AIObjInView is refreshed first, so the choice always uses the current view.
        CheckInViewRange(pAIObjs);

        C_AIObj NormalTarget = null;
        C_AIObj EnmusTarget = null;

        for (int i = 0; i < m_AIObjInView.Count; ++i)
        {
            C_AIObj pAIObj = m_AIObjInView[i];

            //----------------------------
            // 選一個和自己不同陣營     ; 需為非隱形
            //----------------------------
            if (CheckCanAttack(pAIObj))
            {
                // The first in-view object that passes CheckCanAttack wins at once and stops the
                // loop, so list order decides between several valid targets.
                NormalTarget = pAIObj;
                break;
            }

            //----------------------------
            // 選一個護衛者為敵對的怪物 ; 可為隱形
            //----------------------------            
            if (pAIObj.GetAIObjID() == m_AIObjID)
            {
                // Skipping itself keeps this object from taking over the target it has already
                // locked.
                continue;
            }

            //　是否有敵對
            if(EnmusTarget != null)
            {
                // Only the first mob in view whose locked target resolves is used as the fallback;
                // later mobs are skipped.
                continue;
            }

            C_AIObj_Mob pAIObj2 = pAIObj as C_AIObj_Mob;
            if(pAIObj2 == null)
            {                
                continue;
            }

            C_AIObj pTargetAIObj2 = pAIObj2.GetLockedTargetAIObj();
            if(pTargetAIObj2 != null)
            {
                // The fallback target does not go through CheckCanAttack, so it can be invisible
                // or even in this object's own group.
                EnmusTarget = pTargetAIObj2;
            }
        }

        // The old target is cleared before choosing, so a search that finds nothing leaves no
        // stale lock.
        m_TargetAIObjID = -1;
        if (NormalTarget != null)
        {
            m_TargetAIObjID = NormalTarget.GetAIObjID();
        }
        else if (EnmusTarget != null)
        {
            m_TargetAIObjID = EnmusTarget.GetAIObjID();
        }

        // An object that was chosen but still has AI ID -1 also makes this return false.
        if (m_TargetAIObjID == -1)
        {
            return false;
        }
        else
        {            
            return true;
        }
    }   
    
    //---------------------
    // Movement
    //---------------------
    protected void PathSearch(Vector3 Target)
    {
        //　看是否是上次已經移動去那
        if (m_LastTargetPos.x != 0 &&
            m_LastTargetPos.y != 0 &&
            m_LastTargetPos == Target)
        {            
            // A repeated target is skipped only when the stored X and Y are both non-zero: if the
            // last target was (5,0,3) and the same point is asked for again, Y is 0, so the
            // request is sent again.
            return;
        }
        
        //　物件是否可移動
        if (m_pEventHandler != null && m_pEventHandler.OnEvent_CheckRoleCanMove(m_GameObjID) == false)
        {            
            // The handler can refuse movement; the stored target is then left unchanged.
            return;
        }
        
        if (m_pEventHandler != null)
        {
            bool Result = m_pEventHandler.OnEvent_StartPathSearchByNavAgent(m_GameObjID, Target);
            if (Result)
            {
                // The target is remembered only after a successful request, so a failed request is
                // tried again on the next call.
                m_LastTargetPos = Target;
            }
        }
    }

    protected void Move(int time_elapsed)
    {
        if(m_pEventHandler == null)
        {
            return;
        }

        Vector3 Pos = Vector3.zero;        
        Vector3 Dir = Vector3.zero;
        // The nav agent writes its current position and direction into Pos and Dir through the ref
        // parameters.
        m_pEventHandler.OnEvent_GetNavAgentPosAndDir(m_GameObjID, ref Pos, ref Dir);

        //　如果位置有更新
        if (m_PrePosition != Pos || m_PreDirection != Dir)
        {
            // The last pose is stored so the update event fires only on change; the -1000 start
            // values make the first call sync unless the agent is exactly at that point.
            m_PrePosition = Pos;            
            m_PreDirection = Dir;
            m_MovingObj.SetPosition(Pos);
            m_MovingObj.SetDirection(Dir);

            if (m_pEventHandler != null)
            {
                m_pEventHandler.OnEvent_UpdateAIObj_Position(m_AIObjID, false, false);
            }
        }
    }
            
    protected void FaceTarget(C_AIObj pTarget)
    {
        // A null or disabled target leaves direction and rotation unchanged and sends no event.
        if(pTarget == null || pTarget.GetEnable() == false)
        {
            return;
        }

        Vector3 TargetPos = pTarget.GetPosition();
        Vector3 Dir = pTarget.GetPosition() - m_MovingObj.GetPosition();

        //　把Ｙ的量刪掉
        Dir.y = 0;

        // Dropping Y keeps the facing horizontal: self (0,2,0) and target (3,5,4) give a direction
        // of (3,0,4).
        m_MovingObj.SetDirection(Dir);

        if (m_pEventHandler != null)
        {
            m_pEventHandler.OnEvent_UpdateAIObj_Position(m_AIObjID, false, true);
        }

        // 使用NavAgent 必須要強制修正回東西八南北
        //因為 平時和戰鬥時的兩個2d物件，正反面剛好相反，所以使用ray來計算角度時，有可能算出的反面剛好相反
        //因為使用者2d物件，embed在3d裡面，ray 來自物件方量時，無法得知物件此時是正面或是反面，所以無法算出剛好的角度，
        //這裡算出來的角度剛好是反面的角度，使用Nagent強制轉向，導致此bug。
        float Angle = Mit2DUtility.GetAngleBetweenPoints(GetPosition(), TargetPos);        
        SetEulerAngleY(180 - Angle);
    }

    protected void StopMove()
    {
        if(m_pEventHandler == null)
        {
            return;
        }

        // Stopping is keyed by game-object ID, not AI ID.
        m_pEventHandler.OnEvent_StopNavAgentMove(m_GameObjID);
        
    }    

    static protected I_AISysEventHandler m_pEventHandler = null;    
    static protected C_AISys m_pAISys = null;

    //------------------------
    // Property
    //------------------------
    protected ENUM_AIObjType m_emType;

    protected int m_InitHp;

    /// <summary>
    /// Each instance creates its own movement object when the field is initialized, so position,
    /// direction and speed calls never see null.
    /// </summary>
    protected C_MovingObj m_MovingObj = new C_MovingObj();
    protected C_MovingDirector m_MovingDirector = new C_MovingDirector();
        

    /// <summary>
    /// The AI ID is the key for AI-system lookups and targeting; the game-object ID is the key for
    /// sprites and most handler calls.
    /// </summary>
    protected int m_AIObjID;
    protected int m_GameObjID;
    protected int m_DungeonID;
    protected int m_GroupID;
    protected bool m_bAppear;
    protected bool m_bEnable;
    protected bool m_bAttackable;
    protected ENUM_AIState m_AIState;
    protected float m_CollisionRadius;
    protected int m_NowTime;
       
    //------------------------
    // Target
    //------------------------        
    protected int m_TargetAIObjID;
    protected bool m_bTargetLocked;
    
    //------------------------
    // View
    //------------------------
    protected C_AIViewRange m_AIViewRange = new C_AIViewRange();
    /// <summary>
    /// m_AIObjInView is refilled by CheckInViewRange, and m_CanAttackAIObj by
    /// Filter_CanAttackAIObj.
    /// </summary>
    protected List<C_AIObj> m_AIObjInView = new List<C_AIObj>();
    protected List<C_AIObj> m_CanAttackAIObj = new List<C_AIObj>();

    //------------------------
    // Movement
    //------------------------
    protected Vector3 m_LastTargetPos = new Vector3(-1000f, -1000f, -1000f);

    protected Vector3 m_PrePosition = new Vector3(-1000f, -1000f, -1000f);
    protected Vector3 m_PreDirection = new Vector3(-1000f, -1000f, -1000f);
}
