/*
 * Drives a PVP opponent through follow, pursuit and attack states. While following, it picks the
 * nearest attackable object in view and paths towards it. It switches to attacking once within
 * normal attack reach and casts its normal skill whenever the cooldown has passed. Subclasses
 * supply the skill template, interval and range that NormalAttack and CheckInNormalAttackRange
 * read.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// PVP目標物件
/// </summary>
public class C_AIObj_PVPTarget : C_AIObj 
{
	/// <summary>
	/// 最後一般攻擊的時刻
	/// </summary>
	protected int m_NormalAtkOldTime;

	/// <summary>
	/// 一般攻擊間隔時間
	/// </summary>
	protected int m_NormalAtkInterval;

	/// <summary>
	/// 一般攻擊的距離
	/// </summary>
	protected float m_NormalAtkRange;

	/// <summary>
	/// 一般攻擊技能的樣本
	/// </summary>
	protected S_WeaponSkill_Tmp m_NormalAtkSkillTmp;

	/// <summary>
	/// 初始
	/// </summary>
	public override bool Initial(float InitPos_X, float InitPos_Z)
	{
		m_AIState = ENUM_AIState.ENUM_AIState_Follow;
		m_MovingObj.SetPosition(new Vector3(InitPos_X, 0, InitPos_Z));
		m_MovingObj.SetSpeed(3);

		return true;
	}

	/// <summary>
	/// 更新
	/// </summary>
	public override void Update(int time_elapsed, List<C_AIObj> AIObjs)
	{
		base.Update(time_elapsed, AIObjs);

		C_AIObj pTargetAIObj = null;
		// The target is resolved before the state switch, so every state works from the same
		// lookup. A negative ID means there is no target.
		if (m_TargetAIObjID >= 0)
		{
			pTargetAIObj = GetTargetAIObj(m_TargetAIObjID);
		}

		Move(time_elapsed);

		// The death state has no case, so after SetAIObjDeath only base.Update and Move run.
		switch (m_AIState)
		{
			case ENUM_AIState.ENUM_AIState_Follow:
				if (FindAttackTarget(AIObjs))
				{
					m_AIState = ENUM_AIState.ENUM_AIState_Pursuit;

					pTargetAIObj = GetTargetAIObj(m_TargetAIObjID);
					if (pTargetAIObj != null)
						PathSearch(pTargetAIObj.GetPosition());
				}
				break;

			case ENUM_AIState.ENUM_AIState_Pursuit:
			{
				if (pTargetAIObj == null) {
					m_AIState = ENUM_AIState.ENUM_AIState_Follow;
				}
				else {
					// While the target is out of reach, pursuit re-paths every tick, so the path
					// keeps up with a moving target.
					if (CheckInNormalAttackRange(pTargetAIObj)) {
						m_AIState = ENUM_AIState.ENUM_AIState_Attack;
					} else {
						PathSearch(pTargetAIObj.GetPosition());
					}
				}
			}
			break;

			case ENUM_AIState.ENUM_AIState_Attack:
			{
				if (pTargetAIObj == null)
				{
					m_AIState = ENUM_AIState.ENUM_AIState_Follow;
				}
				else if (!CheckInNormalAttackRange(pTargetAIObj))
				{
					m_AIState = ENUM_AIState.ENUM_AIState_Pursuit;
					PathSearch(pTargetAIObj.GetPosition());
				}
				else
				{
					// NormalAttack does nothing while on cooldown, but facing the target is still
					// applied every tick.
					NormalAttack(pTargetAIObj);
					FaceTarget(pTargetAIObj);
				}
			}
			break;
		}
	}
	
	/// <summary>
	/// 檢查碰撞
	/// </summary>
	public override bool CheckCollision(C_AIObj pTarget)
	{
		return false;
	}

	/// <summary>
	/// 公開
	/// </summary>
	public override void SetUnderAttack(int AttackterAIObjID)
	{
	}

	/// <summary>
	/// 被殺死
	/// </summary>
	public override void SetAIObjDeath()
	{
		m_AIState = ENUM_AIState.ENUM_AIState_Death;
	}

	/// <summary>
	/// 尋找攻擊的目標
	/// </summary>
	protected bool FindAttackTarget(List<C_AIObj> pAIObjs)
	{
		CheckInViewRange(pAIObjs);

		C_AIObj pAttackTarger = null;
		Vector3 myPos = m_MovingObj.GetPosition();
		float NearDist = float.MaxValue;
		// The nearest candidate wins. Because the comparison is strict, equal distances keep the
		// first one seen.
		foreach (C_AIObj pAIObj in m_AIObjInView)
		{
			if (!CheckCanAttack(pAIObj))
			{
				continue;
			}

			// 檢查距離最近的
			Vector3 targetPos = pAIObj.GetPosition();
			float dist = Vector3.Distance(myPos, targetPos);
			if (NearDist > dist)
			{
				NearDist = dist;
				pAttackTarger = pAIObj;
			}	
		}

		// The target is reset before the result is applied, so a search with no candidate clears
		// any earlier target.
		m_TargetAIObjID = -1;
		if (pAttackTarger != null)
		{
			m_TargetAIObjID = pAttackTarger.GetAIObjID();
		}

		if (m_TargetAIObjID == -1)
		{
			return false;
		}

		return true;
	}
	
	/// <summary>
	/// 檢查是否在一般攻擊距離中
	/// </summary>
	protected bool CheckInNormalAttackRange(C_AIObj pTarget)
	{
		if (pTarget == null || !pTarget.GetEnable())
		{
			return false;
		}

		Vector3 mypos = m_MovingObj.GetPosition();
		float dist = Vector3.Distance(mypos, pTarget.GetPosition());
		// Reach is the skill range plus both collision radii. For example, range 2 with radii 0.1
		// and 0.1 needs a distance under 2.2.
		if (dist < m_NormalAtkRange + pTarget.GetCollisionRadius() + m_CollisionRadius)
		{
			return true;
		}
		// Leaving reach cancels this object's NPC magic. A null or disabled target returns above
		// without cancelling.
		C_MagicNpcSkill.NpcCancelMagic(m_GameObjID);
		return false;
	}

	/// <summary>
	/// 一般攻擊
	/// </summary>
	protected virtual void NormalAttack(C_AIObj pTarget)
	{
		if (pTarget == null || !pTarget.GetEnable())
		{
			return;
		}

		// 尚未冷卻
		if (m_NowTime - m_NormalAtkOldTime < m_NormalAtkInterval)
		{
			return;
		}
		// This point is reached only after the cooldown check. With interval 1500 and the last
		// attack at 1000, a tick at time 2400 returns above because 1400 < 1500. A tick at 2500
		// stops movement and casts.
		StopMove();

		m_NormalAtkOldTime = m_NowTime;

		Vector3 targetPos = pTarget.GetPosition();
		Vector3 dirVec = pTarget.GetPosition() - m_MovingObj.GetPosition();
		// The height difference is dropped so the facing stays horizontal.
		dirVec.y = 0;
		m_MovingObj.SetDirection(dirVec);

		if (m_pEventHandler != null) {
            m_pEventHandler.OnEvent_UpdateAIObj_Position(m_AIObjID, false, true);
		}
		
		C_MagicNpcSkill.NpcCastMagic(m_GameObjID, GetPosition(), targetPos, m_NormalAtkSkillTmp);
	}
}
