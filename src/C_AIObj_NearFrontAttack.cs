/*
 * Drives a melee mob through a state machine on every Update. The normal loop is Stay, Pursuit,
 * Attack, and TargetDied when the target is lost. A return-and-attack path runs when
 * CheckReturnNAttack finds the next HP or normal skill flagged ReturnNAttack. The mob then waits
 * out the cooldown, walks back to its deploy spot at speed 10, turns, and keeps firing the flagged
 * skill until a cast succeeds, then returns to Stay. After the switch, it counter-attacks while it
 * is under attack.
 */
using UnityEngine;
using System.Collections.Generic;

public class C_AIObj_NearFrontAttack : C_AIObj_Mob
{
    public C_AIObj_NearFrontAttack() : base()
    {
        m_emType = ENUM_AIObjType.NearFrontAttack; 
    }

    public override bool Initial(float InitPos_X, float InitPos_Z)
    {
        // Starts idle at the given spot with y 0 and speed 0, then queues a first wander.
        m_AIState = ENUM_AIState.ENUM_AIState_Stay;
        SetAIInitPosition(new Vector3(InitPos_X, 0, InitPos_Z));
        m_MovingObj.SetPosition(m_AIInitPosition);
        m_MovingObj.SetSpeed(0.0f);

        //---mob特有---
        FoolAround();
        return true;
    }

    public override void Update(int time_elapsed, List<C_AIObj> AIObjs)
    {
        base.Update(time_elapsed, AIObjs);
        C_AIObj pTargetAIObj = null;
        // A negative target ID means no target, so the states below see null.
        if (m_TargetAIObjID >= 0)
        {
            pTargetAIObj = GetTargetAIObj(m_TargetAIObjID);
        }

        Move(time_elapsed);

        bool bCanCastMagic = true; 
        // With no event handler, casting is always allowed.
        if (m_pEventHandler != null)
        {
            bCanCastMagic = m_pEventHandler.OnEvent_CheckRoleCanCastMagic(m_GameObjID);
        }

        switch (m_AIState)
        {
            case ENUM_AIState.ENUM_AIState_Stay:
                {
                    // Checked first, so a flagged HP or normal skill sends the mob into the return
                    // sequence even with no target.
                    if (CheckReturnNAttack())
                    {                      
                        break; 
                    }
                    if (pTargetAIObj != null)
                    {
                        m_AIState = ENUM_AIState.ENUM_AIState_Pursuit;
                        break;
                    }

                    if (FindAttackTarget(AIObjs))
                    {
                        m_AIState = ENUM_AIState.ENUM_AIState_Pursuit;
                        break;
                    }

                    //no target find target 
                    if (m_NowTime - m_FoolAroundTimer > 10000)
                    {
                        m_FoolAroundTimer = m_NowTime;
                        FoolAround();
                        break;
                    }
                    break;
                }            
            case ENUM_AIState.ENUM_AIState_Pursuit:
                {
                    //USER脫離
                    if (pTargetAIObj == null)
                    {
                        m_AIState = ENUM_AIState.ENUM_AIState_TargetDied;
                        break;
                    }
                    else
                    {
                        // Attack starts once the queue head skill's range plus both radii covers
                        // the distance; otherwise the mob keeps pathing toward the target.
                        if (MobCheckInNormalAttackRange(pTargetAIObj))
                        {
                            m_AIState = ENUM_AIState.ENUM_AIState_Attack;
                        }
                        else
                        {
                            PathSearch(pTargetAIObj.GetPosition());
                        }
                    }
                    break;
                }                
            case ENUM_AIState.ENUM_AIState_WaitReturn:
                {
                    // A pending HP return skill takes priority over a normal one. Each waits for
                    // its own cooldown before the mob starts walking back at speed 10.
                    if (m_HPAtkSkillIDForReturnATK != null)
                    {
                        //go to ReturnPos
                        if (m_NowTime - m_HPAtkOldTimer < 1000)
                        {
                            break; 
                        }

                        SetAIMoveSpeed(10f);
                        PathSearch(GetDeployPos());
                        m_AIState = ENUM_AIState.ENUM_AIState_Return;

                    }
                    else if (m_NormalAtkSkillIDForReturnATK != null)
                    {
                        if (m_NowTime - m_NormalAtkOldTime < m_NormalAtkInterval)
                        {
                            break; 
                        }

                        //go to ReturnPos
                        SetAIMoveSpeed(10f);
                        PathSearch(GetDeployPos());
                        m_AIState = ENUM_AIState.ENUM_AIState_Return;
                    }
                    break;
                }
            case ENUM_AIState.ENUM_AIState_Return:
                {
                    bool bIsReturnTargetPos = false;
                    if (m_pEventHandler != null)
                    {
                        // Without an event handler, arrival is never reported and the mob stays in
                        // Return.
                        bIsReturnTargetPos = m_pEventHandler.OnEvent_IsNavAgent_ReachTargetPos(m_GameObjID);
                    }

                    if (bIsReturnTargetPos)
                    {
                        m_AIState = ENUM_AIState.ENUM_AIState_ReturnNTurn;
                    }

                    break;
                }
            case ENUM_AIState.ENUM_AIState_ReturnNTurn:
                {
                    // Stops on arrival and turns toward the saved return point, then sets the yaw
                    // to the deploy yaw. The attack is fired in the next Update.
                    StopMove();
                    //get the direction form user root position

                    //get Target Pos direction
                    Vector3 MoveVector = m_ReturnNAttackPos - GetPosition();
                    MoveVector.y = 0;
                    SetDirection(MoveVector);

                    //rotate
                    SetEulerAngleY(GetDeployEulerAngles().y);
                    m_AIState = ENUM_AIState.ENUM_AIState_ReturnNAttack;
                    break;
                }
            case ENUM_AIState.ENUM_AIState_ReturnNAttack:
                {
                    //return Attack
                    //attack
                    if (bCanCastMagic)
                    {
                        // Retried every Update until the time-gated attack reports success; only
                        // then does the mob go back to Stay.
                        if (m_HPAtkSkillIDForReturnATK != null)
                        {
                            if (MobHPAttack_ReturnNAttack())
                            {
                                m_HPAtkSkillIDForReturnATK = null;
                                //attack finish
                                m_AIState = ENUM_AIState.ENUM_AIState_Stay;
                            }
                        }
                        else if (m_NormalAtkSkillIDForReturnATK != null)
                        {
                            if (MobNormalAttack_ReturnNAttack())
                            {
                                m_NormalAtkSkillIDForReturnATK = null;
                                //attack finish
                                m_AIState = ENUM_AIState.ENUM_AIState_Stay;
                            }
                        }

                        //back to normal move speed
                        SetAIMoveSpeed(GetAIInitMoveSpeed());
                    }
                    break;
                }
            case ENUM_AIState.ENUM_AIState_Attack:
                {
                    //尋找攻擊中的MobTarget
                    if (pTargetAIObj == null)
                    {
                        m_AIState = ENUM_AIState.ENUM_AIState_TargetDied;
                        break;
                    }
                    else
                    {
                        //check target can attack
                        S_AIRoleInfo role_info;
                        role_info = new S_AIRoleInfo();

                        if (m_pEventHandler != null)
                        {
                            m_pEventHandler.OnEvent_GetRoleData(pTargetAIObj.GetGameObjID(), ref role_info);
                        }

                        // A target whose reported HP is 0 or less is treated as gone and triggers
                        // a new search.
                        if (role_info.iHP <= 0)
                        {
                            //used die, reattack
                            m_AIState = ENUM_AIState.ENUM_AIState_TargetDied;
                            break; 
                        }

                        if (!MobCheckInNormalAttackRange(pTargetAIObj))
                        {
                            //over attack range 
                            m_AIState = ENUM_AIState.ENUM_AIState_Pursuit;
                            break;
                        }
                    }

                    //Attack
                    if (bCanCastMagic)
                    {
                        StopMove();

                        // HP-threshold skills are tried before normal attacks. After either cast,
                        // CheckReturnNAttack may move the mob into WaitReturn.
                        if (MobHPAttack())
                        {
                            //mob action start
                            CheckReturnNAttack();
                        }
                        else if (MobNormalAttack(pTargetAIObj))
                        {
                            //mob action start
                            CheckReturnNAttack();
                        }
                    }
                    
                    break;
                }
            case ENUM_AIState.ENUM_AIState_TargetDied:
                {
                    // Clearing the lock lets the next SetUnderAttack lock a new attacker.
                    m_bTargetLocked = false;
                    m_TargetAIObjID = -1;
                    //目標死亡搜尋新目標
                    if (FindAttackTarget(AIObjs))
                    {
                        m_AIState = ENUM_AIState.ENUM_AIState_Pursuit;
                        break;
                    }
                    else
                    {
                        m_AIState = ENUM_AIState.ENUM_AIState_Stay;
                    }
                    break;
                }            
            case ENUM_AIState.ENUM_AIState_Death:
                {
                    break;
                }
            default:
                break;
        }

        // Runs after the state machine. MobCounterAttack does nothing when the target is null.
        if (bCanCastMagic)
        {
            if (CheckUnderAttack())
            {
                //反擊
                MobCounterAttack(pTargetAIObj);
            }
        }
    }

    /// <summary>
    /// Checks the pending HP skill first, then the head of the normal queue. If an HP skill is
    /// found but is not flagged, it returns false without checking the normal queue. If it is
    /// flagged, the skill and its aim point are saved and the state becomes WaitReturn.
    /// </summary>
    public bool CheckReturnNAttack()
    {
        //要檢查是否有會returnATTACK的技能

        //Get a data; 
        S_MobSkill_HP MobHPSkillContent = GetMobHPAttack(); 
        if (MobHPSkillContent != null)
        {
            S_WeaponSkill_Tmp pSkillData = GameDataDB.WeaponSkillDB.GetData(MobHPSkillContent.iSkillID);
            if (pSkillData != null)
            {               
                if (pSkillData.ReturnNAttack == 1)
                {
                    m_HPAtkSkillIDForReturnATK = pSkillData;
                    m_ReturnNAttackPos = GetEulerAnglePosByInitData(pSkillData.EulerAngle);
                    m_AIState = ENUM_AIState.ENUM_AIState_WaitReturn;

                    Debug.Log("AIObj[" + m_AIObjID + "]預計要對目標使用的技能[" + m_HPAtkSkillIDForReturnATK.GetGUID() + "]");
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        int MobNormalAtkSkillID = m_NormalAtkSkillID.Count > 0 ? m_NormalAtkSkillID.Peek() : 0; 
        if (MobNormalAtkSkillID > 0)
        {
            S_WeaponSkill_Tmp pSkillData = GameDataDB.WeaponSkillDB.GetData(MobNormalAtkSkillID);
            if (pSkillData != null)
            {
                if (pSkillData.ReturnNAttack == 1)
                {
                    m_NormalAtkSkillIDForReturnATK = pSkillData;
                    m_ReturnNAttackPos = GetEulerAnglePosByInitData(pSkillData.EulerAngle);
                    m_AIState = ENUM_AIState.ENUM_AIState_WaitReturn;

                    return true;
                }
            }
        }
        return false; 
    }

    /// <summary>
    /// Jumps straight to the firing state, skipping the wait, walk and turn steps.
    /// </summary>
    public void CB_ReturnNAttack(List<object> parms)
    {
        m_AIState = ENUM_AIState.ENUM_AIState_ReturnNAttack;
    }

    /// <summary>
    /// Reports overlap when the distance is under the sum of both radii, for example 0.9 with radii
    /// of 0.5 each. A null target never collides.
    /// </summary>
    public override bool CheckCollision(C_AIObj pTarget)
    {
        if (pTarget == null)
        {
            return false; 
        }

        Vector3 ObjPos = m_MovingObj.GetPosition();
        float dis = Vector3.Distance(ObjPos, pTarget.GetPosition());

        if (dis < m_CollisionRadius + pTarget.GetCollisionRadius())
        {
            return true;
        }

        return false; 
    }
}
