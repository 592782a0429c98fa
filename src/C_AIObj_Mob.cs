/*
 * Runs a mob's combat AI on top of C_AIObj, using timing fields compared against m_NowTime.
 * Initial_MobAI loads the mob template and fills the skill sets: a rotating queue of normal attack
 * skills, one-shot HP-threshold skills, and the counter-attack, hit-summon, begin and death
 * skills. Subclasses call the Mob* helpers from their own state machines. Every cast goes through
 * MobCastMagic, which allows one continuous (Laser) skill at a time. Update counts that skill's
 * timer down and cancels it when the timer runs out. Until Initial_MobAI has run, the skill sets
 * are empty and attacks only log warnings.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic; 
using System;

public class C_AIObj_Mob : C_AIObj
{
    protected const float m_Radius = 6.0f; 
    /// <summary>
    /// m_NowTime value when a normal attack last passed its interval gate. It is set even if the
    /// cast then fails.
    /// </summary>
    protected int m_NormalAtkOldTime; 
    /// <summary>
    /// The head of the queue is the next normal skill: its range decides whether the target is in
    /// reach, and after a cast it moves to the back, so skills cycle in template order.
    /// </summary>
    protected Queue<int> m_NormalAtkSkillID = new Queue<int>();
    /// <summary>
    /// Normal skill flagged for the return-and-attack sequence. Its EulerAngle offsets the aim
    /// point around the deploy position, and it is cleared once that attack succeeds.
    /// </summary>
    protected S_WeaponSkill_Tmp m_NormalAtkSkillIDForReturnATK;   
    /// <summary>
    /// Clamped to 50..10000 when loaded from the template, then re-rolled after every normal attack
    /// as iSkillTimer plus a random extra, without clamping.
    /// </summary>
    protected int m_NormalAtkInterval; 
    /// <summary>
    /// Lets MobCheckNormalAttack rotate the skill queue at most once per interval.
    /// </summary>
    protected int m_NormalAtkChangeOldTime; 

    /// <summary>
    /// ID and remaining time of the running continuous skill. Both must be zero before MobCastMagic
    /// accepts another one.
    /// </summary>
    protected int m_ContinueSkillID; 
    protected int m_ContinueSkillTimer; 
    /// <summary>
    /// Time left in the under-attack state. SetUnderAttack sets it to 2000, and Update counts it
    /// down to zero.
    /// </summary>
    protected int m_UnderAtkTimer; 
    /// <summary>
    /// Last time a counter-attack roll was made. It limits rolls to one per 1000 time units,
    /// whether or not the roll succeeds.
    /// </summary>
    protected int m_UnderAtkOldTime;
    /// <summary>
    /// Percent chance that a counter-attack roll casts m_UnderAtkSkillID.
    /// </summary>
    protected int m_UnderAtkRate;
    protected int m_UnderAtkSkillID;     
    /// <summary>
    /// Percent chance per registered hit to summon the two mob IDs below.
    /// </summary>
    protected int m_UnderAtkSummonRate; 
    protected int m_UnderAtkSummonMobID1; 
    protected int m_UnderAtkSummonMobID2; 
    /// <summary>
    /// Last time MobHPAttack_Common passed its 1000-unit gate.
    /// </summary>
    protected int m_HPAtkOldTimer; 
    /// <summary>
    /// HP-threshold skills in template order. An entry is removed once it is used, so each one
    /// fires at most once per mob.
    /// </summary>
    protected List<S_MobSkill_HP> m_HPAtkSkillID = new List<S_MobSkill_HP>(); 
    protected S_WeaponSkill_Tmp m_HPAtkSkillIDForReturnATK; 
    /// <summary>
    /// The begin and death skill IDs are zeroed after casting, so each fires only once.
    /// </summary>
    protected int m_BeginSkillID; 
    protected int m_DeadAttackSkillID; 
    /// <summary>
    /// m_NowTime when the mob last wandered.
    /// </summary>
    protected int m_FoolAroundTimer; 
    protected int m_MobDBFID; 
    protected S_Mob_Tmp m_pMobTmp; 
    /// <summary>
    /// A negative value turns off the pursuit leash in OutOfPursuitRange.
    /// </summary>
    protected float m_PursuitRange; 
    protected Vector3 m_AIInitPosition;
    /// <summary>
    /// Stored as floats so m_NowHP / m_InitHP gives a fractional HP percentage.
    /// </summary>
    protected float m_InitHP; 
    protected float m_NowHP; 
    /// <summary>
    /// Point the mob faces after walking back for a return attack. CheckReturnNAttack fills it.
    /// </summary>
    protected Vector3 m_ReturnNAttackPos = Vector3.zero;

    public C_AIObj_Mob():base()
    {
        m_NowTime = 0; 
        m_UnderAtkTimer = 0;
        m_NormalAtkOldTime = 0;
        m_UnderAtkOldTime = 0;
        // Default of 100. It has no effect until a counter skill ID is set, because
        // MobCounterAttack also needs m_UnderAtkSkillID > 0.
        m_UnderAtkRate = 100;
        m_UnderAtkSkillID = 0; 
        m_UnderAtkSummonRate = 0;
        m_UnderAtkSummonMobID1 = 0; 
        m_UnderAtkSummonMobID2 = 0;
        m_HPAtkOldTimer = 0; 
        m_DeadAttackSkillID = 0; 
        m_BeginSkillID = 0; 

        m_ContinueSkillID = 0;
        m_ContinueSkillTimer = 0; 
    }

    
    /// <summary>
    /// Does nothing; subclasses override it to place the mob and pick its first state.
    /// </summary>
    public override bool Initial(float InitPos_X, float InitPos_Z)
    {
        return true; 
    }

    public override void Update(int time_elapsed, List<C_AIObj> AIObjs)
    {
        base.Update(time_elapsed, AIObjs); 
      
        //check is under attack
        if (m_UnderAtkTimer > 0)
        {
            // Clamped at zero so CheckUnderAttack sees the state end cleanly.
            m_UnderAtkTimer -= time_elapsed;
            if (m_UnderAtkTimer < 0)
            {
                m_UnderAtkTimer = 0;
            }
        }

        //check continue Skill
        if (m_ContinueSkillTimer > 0)
        {
            m_ContinueSkillTimer -= time_elapsed;
            // When the continuous skill's time runs out, clearing the ID lets MobCastMagic start a
            // new one. For example, with 300 left and 500 elapsed, the timer goes to -200, is
            // reset to zero, and the magic is cancelled.
            if (m_ContinueSkillTimer <= 0)
            {
                m_ContinueSkillTimer = 0;
                m_ContinueSkillID = 0;
                C_MagicNpcSkill.NpcCancelMagic(m_GameObjID);
            }            
        }
    }

    public override bool CheckCollision(C_AIObj pTarget)
    {
        //可以穿越人物
        return true;
    }

    /// <summary>
    /// A hit from an attacker that exists but is not attackable is ignored completely. A hit from
    /// an unknown attacker ID still counts. Only the first attacker is locked; later hits do not
    /// retarget until the lock is cleared.
    /// </summary>
    public override void SetUnderAttack(int AttackterAIObjID)
    {
        C_AIObj pAttacker = m_pAISys.GetAIObj(AttackterAIObjID);
        if (pAttacker != null)
        {
            if (!pAttacker.GetAttackable())
            {
                //not attackable
                return; 
            }
        }
        m_UnderAtkTimer = 2000;
        MobHitSummon();

        //鎖定目標
        if (!m_bTargetLocked)
        {
            m_bTargetLocked = true; 
            m_TargetAIObjID = AttackterAIObjID;
        }
    }

    public override bool CheckUnderAttack()
    {
        if (m_UnderAtkTimer > 0)
        {
            return true;
        }
        return false; 
    }

    /// <summary>
    /// The state is set before the death skill fires. MobDeathAttack clears its ID, so repeated
    /// calls cast it only once.
    /// </summary>
    public override void SetAIObjDeath()
    {
        m_AIState = ENUM_AIState.ENUM_AIState_Death;
        MobDeathAttack();
    }
    //mob skill------------------------------------
    public void Initial_MobAI(int MobDBFID, int InitHP)
    {   
        m_pMobTmp = GameDataDB.MobDB.GetData(MobDBFID);
        if (m_pMobTmp == null)
        {
            Debug.LogWarning("無法取得Mob樣版[" + MobDBFID + "]");
            return;
        }
        m_MobDBFID = MobDBFID;
        m_InitHP = InitHP;
        m_NowHP = InitHP; 
        m_PursuitRange = -1.0f; 
        //next one will be routing
        m_FoolAroundTimer = m_NowTime; 
        SetViewRange(m_pMobTmp.iSearchRange, 160f);
        Initial_MobAI_Skill();
    }

    private void Initial_MobAI_Skill()
    {
        if (m_pMobTmp == null)
        {
            return;
        }
        
        m_NormalAtkInterval = m_pMobTmp.iSkillTimer; 
        // Example: an iSkillTimer of 20 becomes 50, and 15000 becomes 10000.
        if (m_NormalAtkInterval < 50)
        {
            Debug.LogWarning("Mob樣版[" + m_MobDBFID + "]中,技能攻擊時間設定過短[" + m_NormalAtkInterval +"]"); 
            m_NormalAtkInterval = 50; 
        }
        if (m_NormalAtkInterval > 10000)
        {
            Debug.LogWarning("Mob樣版[" + m_MobDBFID + "]中,技能攻擊時間設定過長[" + m_NormalAtkInterval + "]"); 
            m_NormalAtkInterval = 10000; 
        }
        foreach (int SkillID in m_pMobTmp.vSkillID)
        {
            // IDs of zero or below are template padding and are skipped.
            if (SkillID > 0)
                m_NormalAtkSkillID.Enqueue(SkillID); 
        }
        if (m_NormalAtkSkillID.Count == 0)
        {
            Debug.LogWarning("Mob樣版[" + m_MobDBFID + "]中沒有設定普通攻擊的技能"); 
        }

        //UnderAtk
        m_UnderAtkSkillID = m_pMobTmp.iSkillID_UnderAttack; 
        m_UnderAtkRate   = m_pMobTmp.iSkillID_UnderAttack_Rate;

        m_UnderAtkSummonRate = m_pMobTmp.iHitSummon_Rate;
        m_UnderAtkSummonMobID1 = m_pMobTmp.iHitSummon_MobID1;
        m_UnderAtkSummonMobID2 = m_pMobTmp.iHitSummon_MobID2;

        //HPAtk
        foreach (S_MobSkill_HP MobSkillData in m_pMobTmp.vSkill_HP)
        {
            // Entries with no threshold or no skill are dropped, so every kept entry can trigger.
            if (MobSkillData.HPRate > 0 && MobSkillData.iSkillID > 0)
            {
                m_HPAtkSkillID.Add(MobSkillData);
            }
        }

        //BeginAtk
        m_BeginSkillID = m_pMobTmp.iSkillID_Begin;

        //DeadAtk
        m_DeadAttackSkillID = m_pMobTmp.iSkillID_Dead; 
    }

    public Vector3 GetAIInitPosition() 
    {
        return m_AIInitPosition;
    }
    public void SetAIInitPosition(Vector3 Value) 
    {
        m_AIInitPosition = Value;
    }  
    /// <summary>
    /// Returns the spawn position of the linked GameObjectSprite, or Vector3.zero if that sprite is
    /// not found.
    /// </summary>
    public Vector3 GetDeployPos()
    {
        GameObjectSprite pGameObject = Project1App.instance.GameObjSystem.GetGameObjectSpriteByID(m_GameObjID);
        if (pGameObject == null)
        {
            return Vector3.zero; 
        }
        return pGameObject.GetDeployPos();
    }
    public Vector3 GetDeployEulerAngles()
    {
        GameObjectSprite pGameObject = Project1App.instance.GameObjSystem.GetGameObjectSpriteByID(m_GameObjID);
        if (pGameObject == null)
        {
            return Vector3.zero;
        }
        return pGameObject.GetDeployEulerAngles();
    }
   
    public void SetNowHP(int HP)
    {
        m_NowHP = HP; 
    }

    /// <summary>
    /// Reach uses the range of the queue head's skill plus both collision radii. For example, a
    /// range of 2 and radii of 0.5 each means a hit counts below a distance of 3. A skill with zero
    /// or unknown range never counts as in range.
    /// </summary>
    protected bool MobCheckInNormalAttackRange(C_AIObj pTarget)
    {
        if (pTarget == null || !pTarget.GetEnable())
        {
            return false; 
        }

        if (m_NormalAtkSkillID.Count == 0)
        {
            Debug.LogWarning("AIObj["+m_AIObjID+"]Mob樣版[" + m_MobDBFID + "]沒有設定可以使用的技能");
            return false; 
        }

        float movingdistance = 0.0f; 

        int nSkillDBFID = m_NormalAtkSkillID.Peek();
        if (nSkillDBFID > 0)
        {
            S_WeaponSkill_Tmp pSkillData = GameDataDB.WeaponSkillDB.GetData(nSkillDBFID);
            if (pSkillData != null)
            {
                movingdistance = pSkillData.AttackRange; 
            }
        }

        //沒有射程就不用傷害了吧XD 
        if (movingdistance == 0.0f)
        {
            return false; 
        }
        Vector3 MoverPos = m_MovingObj.GetPosition(); 
        float dis = Vector3.Distance(MoverPos, pTarget.GetPosition());
        if (dis < movingdistance + pTarget.GetCollisionRadius() + m_CollisionRadius)
        {
            return true;
        }
        return false; 
        
    }

    protected bool MobNormalAttack(C_AIObj pTarget)
    {
        if (pTarget == null || !pTarget.GetEnable())
        {
            return false; 
        }
        return MobNormalAttack_Common(pTarget.GetPosition(), false);
    }

    /// <summary>
    /// Aims 6 units from the deploy position, along the deploy yaw plus the flagged skill's extra
    /// angle, not at any target.
    /// </summary>
    protected bool MobNormalAttack_ReturnNAttack()
    {
        float ExtraEulerAngle = 0; 
        if (m_NormalAtkSkillIDForReturnATK != null)
        {
            ExtraEulerAngle = m_NormalAtkSkillIDForReturnATK.EulerAngle; 
        }

        Vector3 TargetPos = GetEulerAnglePosByInitData(ExtraEulerAngle); 

        return MobNormalAttack_Common(TargetPos, true); 
    }


    protected bool MobNormalAttack_Common(Vector3 TargetPos, bool bReturnNAttack = false)
    {
        // The cooldown gate. Only after it passes is the next interval rolled and the time
        // recorded.
        if (m_NowTime - m_NormalAtkOldTime < m_NormalAtkInterval)
        {
            return false;
        }

        //get new interval value
        if (m_pMobTmp != null)
        {
            // Random.Range with ints excludes the upper bound, so iSkillTimer 1000 and
            // iSkillRandTimer 500 give an interval of 1000 to 1499.
            m_NormalAtkInterval = m_pMobTmp.iSkillTimer + UnityEngine.Random.Range(0, m_pMobTmp.iSkillRandTimer); 
        }

        // Recorded before the skill lookup, so a skill with no template still uses up a full
        // interval.
        m_NormalAtkOldTime = m_NowTime;

        if (m_NormalAtkSkillID.Count == 0)
        {
            Debug.LogWarning("AIObj[" + m_AIObjID + "]Mob樣版[" + m_MobDBFID + "]沒有設定可以使用的技能");
            return false;
        }

        int NormalAtkSkillID = m_NormalAtkSkillID.Dequeue();

        S_WeaponSkill_Tmp pWeaponSkill = GameDataDB.WeaponSkillDB.GetData(NormalAtkSkillID);

        //do rotate
        if (pWeaponSkill == null)
        {
            Debug.LogWarning("MobNormalAttack_ReturnNAttack.沒有法術[" + NormalAtkSkillID + "]的樣版");
            return false;
        }

        Vector3 MoveVector = TargetPos - m_MovingObj.GetPosition();
        // Y is flattened so the mob only turns horizontally.
        MoveVector.y = 0; 
        m_MovingObj.SetDirection(MoveVector);

        bool bCastSkillRlt = false;
        if (NormalAtkSkillID > 0)
        {
            // Passes true: normal attacks are the only path that may start a continuous (Laser)
            // skill.
            bCastSkillRlt = MobCastMagic(m_GameObjID, GetPosition(), TargetPos, NormalAtkSkillID, true);
        }

        // Moving the used skill to the back makes the next normal attack use the following skill.
        m_NormalAtkSkillID.Enqueue(NormalAtkSkillID);

        return bCastSkillRlt;
    }
    
    //return Attack
    public Vector3 GetEulerAnglePosByInitData(float ExtraEulerAngle = 0)
    {
        //get Degrees 
        float Degrees = GetDeployEulerAngles().y + ExtraEulerAngle;
        Vector3 Target = Vector3.zero;

        Target = GetEulerAnglePos(GetDeployPos(), 6, Degrees);

        return Target; 
    }

    /// <summary>
    /// Degrees are measured from +Z toward +X. 0 gives CenterPos + (0,0,Radius), and 90 gives
    /// CenterPos + (Radius,0,0). The result's y stays 0 rather than taking CenterPos.y.
    /// </summary>
    public static Vector3 GetEulerAnglePos(Vector3 CenterPos, float Radius, float Degrees)
    {
        //get angle
        float angle = Degrees * Mathf.Deg2Rad;

        Vector3 TargetPos = Vector3.zero;
        TargetPos.x = CenterPos.x + Radius * Mathf.Sin(angle);
        TargetPos.z = CenterPos.z + Radius * Mathf.Cos(angle);

        return TargetPos;
    }

    /// <summary>
    /// Rotates the queue to the next skill without casting, but only when both the attack cooldown
    /// and its own change cooldown have elapsed.
    /// </summary>
    protected void MobCheckNormalAttack()
    {
        if (m_NowTime - m_NormalAtkOldTime < m_NormalAtkInterval)
        {
            return;
        }

        // check change time 
        if (m_NowTime - m_NormalAtkChangeOldTime < m_NormalAtkInterval)
        {
            return;
        }
        m_NormalAtkChangeOldTime = m_NowTime; 

        if (m_NormalAtkSkillID.Count == 0)
        {
            return;
        }

        int skillID = m_NormalAtkSkillID.Dequeue();
        m_NormalAtkSkillID.Enqueue(skillID);
    }

    protected void MobCounterAttack(C_AIObj pTarget)
    {
        if (m_NowTime - m_UnderAtkOldTime < 1000)
        {
            return;
        }

        if (m_UnderAtkSkillID <= 0 || m_UnderAtkRate <= 0)
        {
            return; 
        }

        if (pTarget == null || !pTarget.GetEnable())
        {
            return; 
        }

        // The time is recorded before the roll, so a failed roll still waits 1000 units before the
        // next try.
        m_UnderAtkOldTime = m_NowTime;

        // Gives a roll of about 1 to 100. A rate of 30 casts when the roll is 30 or less, roughly
        // 30% of the time.
        int RandValue = (int)(UnityEngine.Random.value * 100) + 1;
        if (RandValue > m_UnderAtkRate)
        {
            //not cast
            return;
        }

        Vector3 Tar = pTarget.GetPosition();
        Vector3 MoveVector = pTarget.GetPosition() - m_MovingObj.GetPosition();
        MoveVector.y = 0;
        m_MovingObj.SetDirection(MoveVector);

        MobCastMagic(m_GameObjID, GetPosition(), Tar, m_UnderAtkSkillID, false);
    }

    /// <summary>
    /// On a successful roll, places up to four summons on a circle of radius 5 around the mob, at
    /// 0, 90, 180 and 270 degrees. The first two use MobID1 and the last two use MobID2, and an ID
    /// of 0 skips its slots.
    /// </summary>
    protected void MobHitSummon()
    {
        if (m_UnderAtkSummonRate <= 0)
        {
            return;
        }

        int RandValue = (int)(UnityEngine.Random.value * 100) + 1;
        if (RandValue > m_UnderAtkSummonRate)
        {
            return; 
        }

        Vector3 SummonCircleCenter = GetPosition();

        //Get Summon Position 
        List<float> vCycleAngle = new List<float>(); 
        vCycleAngle.Add(0);
        vCycleAngle.Add(1.5707964f);
        vCycleAngle.Add(3.1415927f);
        vCycleAngle.Add(4.712389f);

        List<Vector3> vXY = new List<Vector3>();
        VectorTool.GetXY_InCycleWithAngle(vCycleAngle, 5f, vXY, SummonCircleCenter.y);
        for (int i = 0; i < 4; ++i)
        {
            int nMobDBFID = 0;
            if (i < 2)
            {
                nMobDBFID = m_UnderAtkSummonMobID1;
            }
            else
            {
                nMobDBFID = m_UnderAtkSummonMobID2;
            }
          
            if (nMobDBFID == 0)
            {
                continue;
            }

            int listPositionIndex = Mathf.Min(i, vXY.Count);
            Vector3 RotateVector = vXY[listPositionIndex];
            Vector3 SummonPos = RotateVector + SummonCircleCenter;
            // Forces the summons onto the mob's own height, whatever the offset vector's y is.
            SummonPos.y = SummonCircleCenter.y;

            Project1App.instance.ClientGameObjSys.SummonMobBySkill(GetGameObjID(), nMobDBFID, 1, 10, true, -1, SummonPos);
        }
    }

    /// <summary>
    /// Returns the first listed entry whose threshold is above the current HP percentage, without
    /// removing it. Example: 400 of 1000 HP is 40%, so with thresholds [50, 30] the 50 entry is
    /// chosen.
    /// </summary>
    protected S_MobSkill_HP GetMobHPAttack()
    {
        if (m_HPAtkSkillID.Count == 0)
        {
            return null; 
        }
        float MobNowHPRate = m_NowHP / m_InitHP * 100;
        foreach (S_MobSkill_HP MobHPSkillContent in m_HPAtkSkillID)
        {
            if (MobNowHPRate < MobHPSkillContent.HPRate)
            {
                return MobHPSkillContent; 
            }
        }

        return null; 
    }

    /// <summary>
    /// Aims at the locked target if it is enabled, otherwise at the mob's own position.
    /// </summary>
    protected bool MobHPAttack()
    {
        Vector3 TargetPos = Vector3.zero; 

        //check target
        C_AIObj pTarget = GetLockedTargetAIObj();
        if(pTarget != null && pTarget.GetEnable())
        {
            TargetPos = pTarget.GetPosition(); 
        }
        else
        {
            TargetPos = GetPosition(); 
        }

        return MobHPAttack_Common(TargetPos, false); 
    }

    //return MobHPAttack, if first one can ReturnNAttack
    protected bool MobHPAttack_ReturnNAttack()
    {
        float ExtraEulerAngle = 0; 

        if (m_HPAtkSkillIDForReturnATK != null)
        {
            ExtraEulerAngle = m_HPAtkSkillIDForReturnATK.EulerAngle; 
        }
      
        Vector3 TargetPos = GetEulerAnglePosByInitData(ExtraEulerAngle); 

        return MobHPAttack_Common(TargetPos, true); 
    }

    protected bool MobHPAttack_Common(Vector3 TargetPos, bool bReturnNAttack = false)
    {
        if (m_NowTime - m_HPAtkOldTimer < 1000)
        {
            return false;
        }

        // Recorded before the list check, so every call that passes the gate starts a new
        // 1000-unit wait.
        m_HPAtkOldTimer = m_NowTime;

        if (m_HPAtkSkillID.Count == 0)
        {
            return false;
        }

        float MobNowHPRate = m_NowHP / m_InitHP * 100;

        foreach (S_MobSkill_HP MobSkillData in m_HPAtkSkillID)
        {
            if (MobNowHPRate < MobSkillData.HPRate)
            {
                if (bReturnNAttack)
                {
                    Debug.Log("AIObj[" + m_AIObjID + "]HP血量比例低於[" + MobSkillData.HPRate + "],使用技能[" + MobSkillData.iSkillID + "]攻擊_ReturnNAttack");
                }

                // Skips turning when aiming at itself, which would give a zero direction.
                if (TargetPos != GetPosition())
                {
                    Vector3 MoveVector = TargetPos - m_MovingObj.GetPosition();
                    m_MovingObj.SetDirection(MoveVector);
                }

                bool bCastSkillRlt = false;

                if (MobSkillData.iSkillID > 0)
                {
                    bCastSkillRlt = MobCastMagic(m_GameObjID, GetPosition(), TargetPos, MobSkillData.iSkillID, false);
                }
                // Removed whether or not the cast succeeded, so a failed HP skill is not retried.
                // The immediate return avoids continuing a foreach over a changed list.
                m_HPAtkSkillID.Remove(MobSkillData);
                return bCastSkillRlt;
            }
        }

        return false; 
    }

    //觸發身體感應
    public void MobBeginAttack()
    {
        if (m_BeginSkillID == 0)
        {
            return; 
        }

        MobCastMagic(m_GameObjID, GetPosition(), GetPosition(), m_BeginSkillID, false);
        m_BeginSkillID = 0;
    }

    protected void MobDeathAttack()
    {
        if (m_DeadAttackSkillID == 0)
        {
            return;
        }
          
        Vector3 TargetPos = Vector3.zero; 
        // Faces the locked target if there is one; otherwise the death skill centres on the mob
        // itself.
        C_AIObj pTarget = GetLockedTargetAIObj(); 
        if (pTarget != null)
        {
            TargetPos = pTarget.GetPosition(); 

            Vector3 MoveVector = pTarget.GetPosition() - m_MovingObj.GetPosition();
            m_MovingObj.SetDirection(MoveVector);
        }
        else
        {
            TargetPos = GetPosition(); 
        }
        
        MobCastMagic(m_GameObjID, GetPosition(), TargetPos, m_DeadAttackSkillID, false);
        m_DeadAttackSkillID = 0; 
    }

    /// <summary>
    /// Checks the skill template before casting. A continuous (Laser) skill is refused unless
    /// CanCastContinueSkill is true, unless another one is running, or unless the template gives it
    /// a positive NPC cast time. On acceptance, its ID and duration are stored for Update to count
    /// down.
    /// </summary>
    protected bool MobCastMagic(int GameObjID, Vector3 AttackerPos, Vector3 TargetPos, int SkillDBFID, bool CanCastContinueSkill)
    {
        S_WeaponSkill_Tmp pSkillData = GameDataDB.WeaponSkillDB.GetData(SkillDBFID);

        if (pSkillData == null)
        {
            Debug.LogWarning("MobCastMagic.沒有法術[" + SkillDBFID + "]的樣版");
            return false;
        }

        if (!CanCastContinueSkill && pSkillData.emSkillType == ENUM_SkillType.Laser)
        {
            Debug.LogWarning("持續型法術[" + SkillDBFID + "]不能被應用在目前的攻擊方式下");
            return false; 
        }

        if (CanCastContinueSkill && pSkillData.emSkillType == ENUM_SkillType.Laser)
        {
            //check the other 
            if (m_ContinueSkillTimer > 0 || m_ContinueSkillID > 0)
            {
                Debug.LogWarning("AI[" + m_AIObjID + "]已經在施展持續型法術[" + m_ContinueSkillID + "],無法施展另一個[" + SkillDBFID + "]");
                return false;
            }

            m_ContinueSkillTimer = pSkillData.GetSkillValue_Int(ENUM_WeaponSkillID.Laser_NpcCastTime); 

            if (m_ContinueSkillTimer <= 0)
            {
                Debug.LogWarning("要求NPC施展持續型法術["+SkillDBFID+"],但樣版中沒有設定NPC持續施展時間"); 
                return false; 
            }

            m_ContinueSkillID = SkillDBFID; 
        }

        return C_MagicNpcSkill.NpcCastMagic(m_GameObjID, GetPosition(), TargetPos, pSkillData);
    }
   
    /// <summary>
    /// Walks to a random spot within 3 units of the initial position, not the current one.
    /// </summary>
    protected void FoolAround()
    {
        int iRange = 3;  
        Vector3 RandPos = Vector3.zero;
        RandPosInRange(iRange, ref RandPos);
        PathSearch(RandPos);
    }

    /// <summary>
    /// Each axis gets an integer offset from the initial position. With Range 3, (int)(value*6)+1
    /// is 1..6, so x and z land between init-2 and init+3. Y keeps the initial value.
    /// </summary>
    protected void RandPosInRange(int Range, ref Vector3 RandPos)
    {
        Vector3 LeftTop = new Vector3();
        LeftTop.x = m_AIInitPosition.x - Range;
        LeftTop.z = m_AIInitPosition.z - Range;

        int RandomValue_X = (int)(UnityEngine.Random.value * (Range * 2)) + 1;
        int RandomValue_Z = (int)(UnityEngine.Random.value * (Range * 2)) + 1;
 
        RandPos = m_AIInitPosition;
        RandPos.x = LeftTop.x + RandomValue_X;
        RandPos.z = LeftTop.z + RandomValue_Z;
    }

    /// <summary>
    /// When the mob strays beyond the leash, the target ID is cleared so the subclass looks for a
    /// target again.
    /// </summary>
    protected bool OutOfPursuitRange()
    {
        if (m_PursuitRange < 0)
        {
            return false;
        }

        Vector3 EnemyPosition = m_MovingObj.GetPosition(); 
        float dis = Vector3.Distance(EnemyPosition, m_AIInitPosition);
        if (dis > m_PursuitRange)
        {
            //over pursuit range     
            m_TargetAIObjID = -1; //for trigger find attack target
            return true; 
        }
        return false; 
    }

    protected void FindFleeWay(Vector3 AwayTargetPos)
    {
       
    }

    protected bool FindOtherWayByAngle(Vector3 MoveVector, Vector3 Center, float Angle)
    {
        
        return false; 
    }

   
}
