/*
 * Queues animation-marker events for one character and fires them either when the matching
 * animation marker calls in or, as a fallback, after about one second of game time. Records are
 * keyed by event ID in three dictionaries, one per animation type. SetAnimEvent fills the attack
 * dictionary, and both the OnAnimationEvent_* entry points and Update go through the Trigger
 * methods, which remove a record once it is handled. An attack record of type CastMagic is handed
 * to the controller of the GameObjectSprite given through SetGameObjectSprite, so that sprite must
 * be set before any event can fire.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 角色動態中的事件
/// </summary>
public class AnimEventParam
{
    /// <summary>
    /// 指定的位置
    /// </summary>
    public Vector3 Position;

    /// <summary>
    /// 目標物件辨識
    /// </summary>
    public int TargetGameObjectSpriteID;

    /// <summary>
    /// 使用角色位置來製造特效
    /// </summary>
    /// <param name="Pos"></param>
    public AnimEventParam( Vector3 Pos )
    {
        // Only Position is set; TargetGameObjectSpriteID keeps its default of 0.
        Position = Pos;
    }

    /// <summary>
    /// 攻擊目標 
    /// </summary>
    /// <param name="TargetID"></param>
    public AnimEventParam( int TargetID )
    {
        // Only the target ID is set; Position stays Vector3.zero.
        TargetGameObjectSpriteID = TargetID;
    }
}

/// <summary>
/// One queued event: RegTimer counts seconds since registration, and Update fires the record once
/// the timer reaches 1.
/// </summary>
public class AnimEventRecord
{
    /// <summary>
    /// 角色動態事件代號
    /// </summary>
    public int              EventID;

    /// <summary>
    /// [延遲處理]的計時器
    /// </summary>
    public float            RegTimer;

    /// <summary>
    /// 事件類型
    /// </summary>
    public ENUM_AnimEventType AnimEventType;

    /// <summary>
    /// 演出時的參數
    /// </summary>
    public AnimEventParam   Param;
}

public class M_AnimationEvent : MonoBehaviour
{
    //對象
    private GameObjectSprite m_GameObjectSprite;

    //當角色觸發攻擊動態時,為了增加[顯示技能特效時間]與[實際播放出該特效時間]間的延遲時間
    //這裡會紀錄所有的角色攻擊相關事件
    //採用[延遲處理事件]作法,為了增加更多特效上的變化!
    private Dictionary<int, AnimEventRecord>  m_AttackEvent = new Dictionary<int, AnimEventRecord>();

    //當角色觸發受擊動態時,會先存放至這裡,與上相同但作用不同.事件資料由動態標記中產生
    private Dictionary<int, AnimEventRecord>  m_HitEvent = new Dictionary<int, AnimEventRecord>();

    //先存至這
    private Dictionary<int, AnimEventRecord>  m_DeadEvent = new Dictionary<int, AnimEventRecord>();

    /// <summary>
    /// 設置角色觸發攻擊事件
    /// </summary>
    /// <param name="EventID"></param>
    /// <param name="AnimEventType"></param>
    /// <param name="Param"></param>
    public void SetAnimEvent(ENUM_AnimType AnimType, int EventID, ENUM_AnimEventType AnimEventType, AnimEventParam Param)
    {
        // A duplicate ID is ignored, so the first record keeps its parameters and its running
        // timer.
        if (m_AttackEvent.ContainsKey(EventID))
        {
            return;
        }

        AnimEventRecord theAnimEventRecord = new AnimEventRecord();
        theAnimEventRecord.EventID      = EventID;
        // Starting at 0 means the delayed fallback fires after one second of accumulated
        // Time.deltaTime, so slow motion stretches that wait in real time.
        theAnimEventRecord.RegTimer     = 0;
        theAnimEventRecord.AnimEventType = AnimEventType;
        theAnimEventRecord.Param         = Param;
        m_AttackEvent.Add(EventID, theAnimEventRecord);
    }

    /// <summary>
    /// 設置要回應事件的物件
    /// </summary>
    /// <param name="GameObjSprite"></param>
    public void SetGameObjectSprite(GameObjectSprite GameObjSprite)
    {
        m_GameObjectSprite = GameObjSprite;
    }

    /// <summary>
    /// [Unity3D動態標記事件]呼叫,角色攻擊標記事件
    /// </summary>
    /// <param name="EventID"></param>
    public void OnAnimationEvent_Attack(int EventID)
    {
        // Returning here leaves the record queued; once its timer passes 1 the delayed path
        // retries it every frame and fires it as soon as a sprite is set.
        if (m_GameObjectSprite == null)
        {
            Debug.LogWarning("沒有提供M_AnimationEvent要回應的GameObjectSprite,無法回應事件");
            return;
        }

        TriggerAnimEvent_Attack(EventID);
    }

    public void OnAnimationEvent_Hit(int EventID)
    {
        // Logged at warning level for every hit marker, before the sprite check.
        Debug.LogWarning("收到角色觸發[受擊動態]事件[" + EventID + "]");
        if (m_GameObjectSprite == null)
        {
            Debug.LogWarning("沒有提供M_AnimationEvent要回應的GameObjectSprite,無法回應事件");
            return;
        }

        TriggerAnimEvent_Hit(EventID);
    }

    public void OnAnimationEvent_Dead(int EventID)
    {
        if (m_GameObjectSprite == null)
        {
            Debug.LogWarning("沒有提供M_AnimationEvent要回應的GameObjectSprite,無法回應事件");
            return;
        }

        TriggerAnimEvent_Dead(EventID);
    }

    // Use this for initialization
    void Start () {
        
    }
    
    // Update is called once per frame
    void Update () {
        // One deltaTime read is shared by all three queues, so their timers advance equally in a
        // frame.
        float deltaTime = Time.deltaTime;
        Update_DelayCheck( ENUM_AnimType.ENUM_AnimType_Attack, m_AttackEvent, deltaTime );
        Update_DelayCheck( ENUM_AnimType.ENUM_AnimType_Hit,    m_HitEvent,    deltaTime );
        Update_DelayCheck( ENUM_AnimType.ENUM_AnimType_Dead,   m_DeadEvent,   deltaTime );
    }

    /// <summary>
    /// [延遲處理事件] 進度更新
    /// </summary>
    void Update_DelayCheck(ENUM_AnimType AnimType, Dictionary<int, AnimEventRecord> EventData, float deltaTime)
    {
        //foreach 僅能做資料存取或判斷，不能作 Add 或 Remove，會引發 Exception

        //準備更新[延遲處理事件]的進度,為了能夠延遲處理
        foreach (AnimEventRecord theAnimEventRecord in EventData.Values)
        {
            //更新[延遲處理事件]的計時器
            theAnimEventRecord.RegTimer += deltaTime;

            //尚未發生[延遲處理事件],直接跳出
            if (theAnimEventRecord.RegTimer < 1)
                continue;

            //是否有成功發生事件
            bool bSucess = false;

            //發現[延遲處理事件]發生了
            switch (AnimType)
            {
                //攻擊事件
                case ENUM_AnimType.ENUM_AnimType_Attack:
                {
                    // Success here means the record was still queued after a full second, so no
                    // attack marker had consumed it, which is what the warning reports.
                    bSucess = TriggerAnimEvent_Attack(theAnimEventRecord.EventID);
                    if (bSucess)
                    {
                        Debug.LogWarning("攻擊事件[" + theAnimEventRecord.EventID + "] 未被攻擊動作觸發");
                    }
                    break;
                }
            
                //受擊事件
                case ENUM_AnimType.ENUM_AnimType_Hit:
                {
                    bSucess = TriggerAnimEvent_Hit(theAnimEventRecord.EventID);
                    break;
                }
            
                //死亡事件
                case ENUM_AnimType.ENUM_AnimType_Dead:
                    {
                        bSucess = TriggerAnimEvent_Dead(theAnimEventRecord.EventID);
                        break;
                    }
            }

            // Removing from a Dictionary while enumerating it makes the next MoveNext throw
            // InvalidOperationException, so the loop stops here. At most one record per queue
            // fires per frame, and records after it in enumeration order miss this frame's timer
            // increment.
            if (bSucess)
            {
                //因為M_AnimationEvent中移除了一個AnimEventRecord,迴圈(foreach)資料會錯誤
                break;
            }
        }//end foreach (AnimEventRecord theAnimEventRecord in EventData.Values)
    }

    /// <summary>
    /// 角色觸發[攻擊動態事件]
    /// </summary>
    /// <param name="EventID"></param>
    private bool TriggerAnimEvent_Attack(int EventID)
    {
        // An ID that was never registered or has already fired returns false, so a marker that
        // arrives before SetAnimEvent does nothing.
        if (!m_AttackEvent.ContainsKey(EventID))
            return false;

        // Without a GameObjectSprite the record stays pending until one is set.
        if (m_GameObjectSprite == null)
            return false;

        //取出攻擊事件
        AnimEventRecord RE_CastMagic = m_AttackEvent[EventID];

        // Only CastMagic does work here; a record of any other type is still removed and reported
        // as handled.
        switch (RE_CastMagic.AnimEventType)
        {
            case ENUM_AnimEventType.ENUM_AnimEventType_CastMagic:
            {
                M_Controller theMovieAnim = m_GameObjectSprite.GetController();
                if (theMovieAnim == null)
                {
                    Debug.LogError("M_AnimationEvent.TriggerAnimEvent中無法取得M_Controller");
                    // Breaking out still reaches the removal below, so the event is dropped after
                    // the error rather than retried.
                    break;
                }
                theMovieAnim.AnimEventTrigger_CastMagic(RE_CastMagic.Param);
                break;
            }
        }
        // This removal turns any later marker or delayed check for the same ID into a no-op.
        m_AttackEvent.Remove(EventID);
        return true;
    }

    private bool TriggerAnimEvent_Hit(int EventID)
    {
        return false;
    }

    private bool TriggerAnimEvent_Dead(int EventID)
    {
        return false;
    }
}
