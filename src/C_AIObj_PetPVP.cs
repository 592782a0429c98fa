/*
 * Sets up a PVP pet from either the player's own pet data or the opponent's, chosen by group. It
 * overrides the normal attack so the pet stops on every tick it spends in the attack state, and
 * returns to target search after firing a tracking skill.
 */
using UnityEngine;

/// <summary>
/// PVP目標寵物物件
/// </summary>
public class C_AIObj_PetPVP : C_AIObj_PVPTarget 
{
	/// <summary>
	/// 目標寵物的資訊
	/// </summary>
	private S_PetData m_pPetData;

	/// <summary>
	/// 初始
	/// </summary>
	public void Initial_PetPVPAI(int PetPos)
	{
        // 設定視野
        SetViewRange(100, 160);

        // 如果要加入的物件是自己這邊的Pet（自己的隊伍在已集合陣型，Group ID = 0）
        if (m_GroupID == 0) {
            // Group 0 reads the pet at that position from the role system. Any other group reads
            // it from the PVP target data.
            m_pPetData = Project1App.RoleSys().GetPetDataByPos(PetPos);

        }
        else {  // 其他情況都是對方的Pet
		// 取得目標寵物的資訊
		m_pPetData = Project1App.instance.DungeonSystem.GetPVPTargetPet_ByPetPos(PetPos);
        }

		if (m_pPetData == null)
		{
			Debug.LogWarning("Initial_PVPTargetPetAI:無法取得PVP目標的PetPos[" + PetPos + "]上的資訊");
			return ;
		}
		m_NormalAtkSkillTmp = m_pPetData.GetWeaponSkill(true);
		if (m_NormalAtkSkillTmp == null)
		{
			Debug.LogWarning("Initial_PVPTargetPetAI:取得PVP目標的PetPos[" + PetPos + "]上的Pet的一般技能錯誤");
			return ;	
		}
	
		// 攻擊間隔
		m_NormalAtkInterval = (int)(m_NormalAtkSkillTmp.GetSkillCoolDown() * 1000);

		// 一般攻擊距離
		m_NormalAtkRange = m_NormalAtkSkillTmp.AttackRange;
		
		// 最後一般攻擊的時刻
		m_NormalAtkOldTime = 0;
	}

	/// <summary>
	/// 一般攻擊
	/// </summary>
	protected override void NormalAttack(C_AIObj pTarget)
	{
		if (pTarget == null || !pTarget.GetEnable())
		{
			return;
		}

		// 停止一般移動 
		StopMove();

		// 尚未冷卻
		if (m_NowTime - m_NormalAtkOldTime < m_NormalAtkInterval)
		{
			return;
		}

		m_NormalAtkOldTime = m_NowTime;

		// 目標與角色方向
		Vector3 targetPos = pTarget.GetPosition();
		Vector3 dirVec = pTarget.GetPosition() - m_MovingObj.GetPosition();
		dirVec.y = 0;
		m_MovingObj.SetDirection(dirVec);

		if (m_pEventHandler != null)
        {
            m_pEventHandler.OnEvent_UpdateAIObj_Position(m_AIObjID, false, true); 
		}
		
		C_MagicNpcSkill.NpcCastMagic(m_GameObjID, GetPosition(), targetPos, m_NormalAtkSkillTmp);

		//  一般技能如果有追蹤 不能移動
		int bullet = m_NormalAtkSkillTmp.GetSkillValue_Int(ENUM_WeaponSkillID.Bullet_TrackBullet);			//追蹤
		// A tracking value above 0 sends the state back to Follow. The next Update then searches
		// for the nearest target again before attacking.
		if (bullet > 0 )
		{
			m_AIState = ENUM_AIState.ENUM_AIState_Follow ;
		}	
	}
	

}
