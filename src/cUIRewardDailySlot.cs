/*
 * Drives the daily login-reward button. Every 10 seconds Update checks the daily-quest refresh
 * data and shakes the button when a reward is pending. ShowDailyRewardForFirstLogin opens the
 * login quest view automatically at most once, and CheckCanGetReward sets the new-icon from the
 * login quests' state.
 */
using UnityEngine;
using GameFramework;

public class cUIRewardDailySlot : cUIRewardBaseSlot
{
	//==============================================================
	#region 變數宣告
	private float m_LastDailyRewardCheckTime;
	private bool m_bDailyRewardFirstShow;//記錄Daily Reward是否已經進行過首頁顯示過了
	C_GameUpdateTimer m_DailyRewardCheckTimer = new C_GameUpdateTimer(10.0f);
	#endregion

	//==============================================================
	#region 函數宣告
	public void SetDailyRewardFirstShow(bool value){    m_bDailyRewardFirstShow = value;}
	public bool GetDailyRewardFirstShow(){    return m_bDailyRewardFirstShow;}
	
	/// <summary>
	/// The flag is set before the reward check, so even when nothing is claimable no later call
	/// opens the view. The check is passed false, so the button does not shake here.
	/// </summary>
	public bool ShowDailyRewardForFirstLogin()
	{
		//如果DailyReward已經自動打開顯示過了,則不再顯示
		if(m_bDailyRewardFirstShow == true)
			return false;
		
		//標記為已經自動打開過了
		m_bDailyRewardFirstShow = true;
		//如果什麼獎勵都沒有,則不顯示每日登錄獎勵
		if(CheckDailyQuest(false) == false)
			return false;
		
		//每日登錄獎勵有東西可以領取,所以打開UI
		UI_QuestPackage.Instance.SetShowQuest(ENUM_QuestType.Login, ENUM_Function.Map);
		return true;
	}
	
	public void CheckCanGetReward()
	{
		bool bCanComplete = false;
		bool bCanReward = false;
		UI_QuestPackage.Instance.CheckQuestState(ENUM_QuestType.Login, ref bCanComplete, ref bCanReward);
		// Only bCanComplete is used; bCanReward is filled but not read.
		if(m_NewIcon != null)
			m_NewIcon.SetVisible(bCanComplete);
	}
	
	public override void Init(GameObject RootObj, int StrID, NGUIGrid pGrid)
	{
		base.Init(RootObj, StrID, pGrid);
		m_Btn.OnClickCallBack = OnDailyReward_Click;
	}
	
	public override void Update()
	{
		if(m_DailyRewardCheckTimer.UpdateTimer(UnityEngine.Time.deltaTime) == true)
		{
			CheckDailyQuest(true);
		}
	}
	
	/// <summary>
	/// The refresh count is the key into S_Quest_Tmp.DailyQuests, and a reward counts as pending
	/// when the table's ID for that key differs from the recorded event ID. For example, count 3
	/// mapping to ID 12 while the role records 11 returns true. A count missing from the table
	/// returns false.
	/// </summary>
	private bool CheckDailyQuest(bool bSharkUI)
	{
		int nDailyQuestCount = Project1App.RoleSys().GetGameRefreshEventCount(ENUM_GameRefreshEvent.DailyQuest);
		int nDailyQuestID = Project1App.RoleSys().GetGameRefreshEventID(ENUM_GameRefreshEvent.DailyQuest);
		
		if(S_Quest_Tmp.DailyQuests.ContainsKey(nDailyQuestCount) == false)
		{
			return false;
		}
		
		if(S_Quest_Tmp.DailyQuests[nDailyQuestCount] != nDailyQuestID)
		{
			if(bSharkUI == true)
				ShakeButton();
			
			if(m_Grid != null)
				m_Grid.Reposition();
			return true;
		}
		
		return false;
	}
	#endregion
	
	#region ==========UI事件==========
	private void OnDailyReward_Click(NGUIElement Element, object UserData)
	{
		UI_QuestPackage.Instance.SetShowQuest(ENUM_QuestType.Login, ENUM_Function.Map);
	}
	#endregion
}
