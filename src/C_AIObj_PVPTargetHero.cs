/*
 * Loads a PVP hero's normal weapon skill by hero ID and derives from it the attack interval and
 * range that C_AIObj_PVPTarget reads.
 */
using UnityEngine;

/// <summary>
/// PVP目標物件
/// </summary>
public class C_AIObj_PVPTargetHero : C_AIObj_PVPTarget 
{
	/// <summary>
	/// PVP目標的英雄角色資料
	/// </summary>
	private S_HeroData m_pHeroData;
	
	/// <summary>
	/// 初始
	/// </summary>
	public void Initial_HeroAI(int HeroID)
	{
        // 設定視野
        SetViewRange(100, 160);

		// 取得PVP目標的英雄角色資料
		m_pHeroData = Project1App.instance.DungeonSystem.GetPVPTargetHero_ByHeroID(HeroID);
		if (m_pHeroData == null)
		{
			Debug.LogWarning("Initial_HeroAI:無法取得PVP目標的英雄角色[" + HeroID + "]");
			return ;
		}
		// On success, cooldown seconds become milliseconds (1.5 gives 1500) and the last attack
		// time resets to 0. The first attack therefore waits until m_NowTime reaches the interval.
		m_NormalAtkSkillTmp = m_pHeroData.GetWeaponSkillTmp(false, true);
		if (m_NormalAtkSkillTmp == null)
		{
			Debug.LogWarning("Initial_HeroAI:取得PVP目標英雄角色[" + HeroID + "]的一般技能錯誤");
			return ;	
		}

		// 攻擊間隔
		m_NormalAtkInterval = (int)(m_NormalAtkSkillTmp.GetSkillCoolDown() * 1000);

		// 一般攻擊距離
		m_NormalAtkRange = m_NormalAtkSkillTmp.AttackRange;
		
		// 最後一般攻擊的時刻
		m_NormalAtkOldTime = 0;
	}
}
