/*
 * Wraps the NavMeshAgent on the sprite's main object. It sends the character toward targets, stops
 * it, and reports remaining distance and arrival. It also computes paths for knockback and for
 * reachability checks. Init must run after the main object exists, since it fetches or adds the
 * agent there. A move request equal to the last recorded target is skipped, and StopNavAgentMove
 * resets that record so the next request goes through. Path queries share one reused NavMeshPath.
 */
using UnityEngine;

//角色移動元件(NavMesh相關功能)
public class GameObjectSprite_NavAgent : I_GameObjectSprite_FunctionBase
{
    //---本機變數--------------------------
    protected bool              m_bEnable = false;
    protected NavMeshAgent      m_NavMeshAgent = null;
    /// <summary>
    /// Path buffer created on first use and cleared before each calculation.
    /// </summary>
    protected NavMeshPath       m_NavPath = null;
    //最後尋路的目標點
    protected Vector3           m_LastTargetPos = new Vector3(-10000 , -10000 , -10000);
    //---------------------------------------

    public GameObjectSprite_NavAgent()
    {
        
    }
    
    public override void Init(GameObjectSprite pSprite)
    {
        base.Init(pSprite);
        
        //檢查並加入功能元件
        GameObject GameObj = pSprite.GetGameObject();
        // An agent already on the prefab is reused; one is added only when absent.
        m_NavMeshAgent = GameObj.GetComponent<NavMeshAgent>();
        if (m_NavMeshAgent == null)
        {
            m_NavMeshAgent = GameObj.AddComponent<NavMeshAgent>();
        }
        if (m_NavMeshAgent == null)
        {
            Debug.LogWarning("GameObjID[" + pSprite.GetGameObjID() + "]加入NavMeshAgent失敗");
        }
    }

    public bool GetEnable()
    {
        if (m_NavMeshAgent == null)
        {
            return false;
        }
        return m_NavMeshAgent.enabled;
    }

    public void SetEnable(bool bValue)
    {
        if (m_NavMeshAgent == null)
        {
            return;
        }
        m_NavMeshAgent.enabled = bValue;
    }
    
    //移動到目的地
    public bool StartPathcSearch_ByNavAgent(Vector3 TargetPos)
    {   
        //如果目標位置是一樣的就不用重新尋找
        if(m_LastTargetPos.x != 0.0f && m_LastTargetPos.y != 0.0f
        && m_LastTargetPos == TargetPos)
        {
            // A repeat is skipped only when the recorded target has both x and y nonzero and
            // equals TargetPos; repeating (0,0,5), for example, is always re-sent.
            return false;
        }

        if (m_NavMeshAgent == null)
        {
            Debug.LogWarning("StartPathcSearch_ByNavAgent: GameObjID[" + m_pSprite.GetGameObjID() + "]沒有NavMeshAgent元件,所以無法執行");
            return false;
        }

        if (m_NavMeshAgent.enabled == false)
        {
            return false;
        }

        //目前被打退中不能移動
        if (m_pSprite.OnHitBack())
        {
            return false;
        }

        //目前無法移動中
        if (m_pSprite.CannotMove())
        {
            return false;
        }
        
        if(m_pSprite.IsPlayAnim(ENUM_Anim.Arrival))
        { return false;}

        // The destination is set and recorded only after every refusal check passes, so a refused
        // request does not block a later identical one.
        m_NavMeshAgent.SetDestination(TargetPos);
        //紀錄目標點
        m_LastTargetPos = TargetPos;
        return true;
    }
    
    //強制停下來
    public void StopNavAgentMove()
    {
        if (m_NavMeshAgent == null)
        {
            Debug.LogWarning("StopNavAgentMove: GameObjID[" + m_pSprite.GetGameObjID() + "]沒有NavMeshAgent元件,所以無法執行");
            return ;
        }

        if (m_NavMeshAgent.enabled == false)
        {
            return ;
        }

        // Stops by making the current position the destination, then resets the record so the next
        // move request is never treated as a repeat.
        m_NavMeshAgent.SetDestination(m_pSprite.GetGameObject().transform.position);
        m_LastTargetPos = new Vector3(-10000 , -10000 , -10000);
    }

    //回傳NavAgent的距離
    public float GetNavAgent_RemainingDistance()
    {
        // No null check here: the agent must exist.
        return m_NavMeshAgent.remainingDistance;
    }

    //回傳是否已經到達目的地
    public bool IsNavAgent_ReachTargetPos()
    {   
        // Arrival means the remaining path length is within the agent's stopping distance.
        if (m_NavMeshAgent.remainingDistance <= m_NavMeshAgent.stoppingDistance)
        {
            return true;
        }
        return false;
    }

    //回傳NavAgent的方向
    public Vector3 GetNavAgent_Direction()
    {
        if (m_NavMeshAgent == null)
        {
            Debug.LogWarning("GetNavAgent_Direction: GameObjID[" + m_pSprite.GetGameObjID() + "]沒有NavMeshAgent元件,所以無法取得");
            return Vector3.zero;
        }
        return m_NavMeshAgent.transform.forward;
    }

    //--UT用--
    public void SetNavAgentParam(float MoveSpeed)
    {
        if (m_NavMeshAgent == null)
        {
            Debug.LogWarning("SetNavAgentParam: GameObjID[" + m_pSprite.GetGameObjID() + "]沒有NavMeshAgent元件,所以無法設定 ");
            return ;
        }
        m_NavMeshAgent.speed = MoveSpeed;
    }

    //被打中時使用
    public bool GetPathByNavAgent_ForHitBack(Vector3 StartPos , Vector3 Dir , float Distance , ref Vector3 DestPos)
    {
        // Looks for a reachable point behind StartPos, opposite Dir, starting at Distance and
        // shrinking. The first complete path wins, with its last corner written to DestPos. For
        // 3.5, the loop gets 2 one-unit steps and 35-20 = 15 tenth steps, so up to 18 points are
        // tried.
        if (m_NavMeshAgent == null)
        {
            Debug.LogWarning("GetPathc_ByNavAgent: GameObjID[" + m_pSprite.GetGameObjID() + "]沒有NavMeshAgent元件,所以無法設定 ");
            return false;
        }

        if (m_NavMeshAgent.enabled == false)
        {
            return false;
        }

        if (m_NavPath == null)
        {
            m_NavPath = new NavMeshPath();
        }
        m_NavPath.ClearCorners();

        
        //終點到起點的距離
        float fHeightDirc = Distance;
        //尋找時要遞減的值
        float fReduce  = 0.1f; 
        int iReduceCount = Mathf.FloorToInt(fHeightDirc)-1;
        iReduceCount = Mathf.Max(0, iReduceCount);
        int iReduceCount_Sub = Mathf.FloorToInt(fHeightDirc*10) - iReduceCount*10;
        iReduceCount_Sub = Mathf.Max(0, iReduceCount_Sub);
        // The shrink step is 1 while the distance is at least 2, else 0.1. Each pass after the first
        // subtracts step from the running value. For example, 3.5 gives 3.5, then 2.5, then 1.5, then 1.4.
        for (int i = 0 ; i < iReduceCount_Sub+iReduceCount+1 ; i++)
        {
            if (fHeightDirc >= 2)
            {
                fReduce = 1.0f;   
            }
            else
            {
                fReduce = 0.1f;
            }
            if (i > 0)
            {
                fHeightDirc -= fReduce;
            }
            if(fHeightDirc <= 0)
            {
                return false;    
            }

            Dir.Normalize();
            // The candidate lies backwards along Dir at the start point's height.
            Vector3 pPos    = StartPos + Dir * -fHeightDirc;
            pPos.y          = StartPos.y;

            m_NavPath.ClearCorners();
            bool bRet = m_NavMeshAgent.CalculatePath(pPos, m_NavPath);
            if(true == bRet)
            {
                if (m_NavPath.status == NavMeshPathStatus.PathComplete)
                {
                    // The end of the found path, its last corner, becomes the knockback
                    // destination.
                    DestPos = m_NavPath.corners[m_NavPath.corners.Length - 1];
                    return true;
                }
            }   
        }

        return false;
    }

    //檢查該點是否有辦法到達
    public bool CheckPosCanArrival_ByNavAgent(Vector3 CheckPos)
    {
        if (m_NavMeshAgent == null)
        {
            Debug.LogWarning("CheckPosCanArrival_ByNavAgent: GameObjID[" + m_pSprite.GetGameObjID() + "]沒有NavMeshAgent元件,所以無法設定 ");
            return false;
        }

        // Enables the agent for the calculation and restores its earlier state afterwards, so
        // reachability can be checked while movement is off.
        bool bEnableState = m_NavMeshAgent.enabled;
        m_NavMeshAgent.enabled = true;

        if(m_NavPath == null)
        {
            m_NavPath = new NavMeshPath();
        }
        m_NavPath.ClearCorners();
        m_NavMeshAgent.CalculatePath(CheckPos , m_NavPath);
        
        //檢查是否能走
        bool bRet = false;
        // Only a complete path counts as reachable; partial or invalid paths return false.
        if (m_NavPath.status == NavMeshPathStatus.PathComplete)
        {
            bRet = true;
        }
        m_NavMeshAgent.enabled = bEnableState;

        return bRet;
    }
}
