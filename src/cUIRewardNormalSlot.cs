/*
 * Normal quest-reward button. Every 10 seconds Update shakes it when an active quest can be
 * completed. CheckCanGetReward sets the new-icon from UI_RewardMain.CheckNewQuest, and a click
 * opens the reward function on the function bar.
 */
using UnityEngine;
using GameFramework;

public class cUIRewardNormalSlot : cUIRewardBaseSlot
{
	//==============================================================
	#region 變數宣告
	C_GameUpdateTimer m_RewardCheckTimer = new C_GameUpdateTimer(10.0f);
	#endregion

	//==============================================================
	#region 函數宣告
	public override void Init(GameObject RootObj, int StrID, NGUIGrid pGrid)
	{
		base.Init(RootObj, StrID, pGrid);
		m_Btn.OnClickCallBack = OnRewardBtn_Click;
	}

	public override void Update()
	{
		if(m_RewardCheckTimer.UpdateTimer(UnityEngine.Time.deltaTime) == true)
		{
			CheckNormalReward(true);
		}
	}

	public void CheckCanGetReward()
	{
		// The null check covers calls made before Init has found the icon.
		if(m_NewIcon != null)
			m_NewIcon.SetVisible(UI_RewardMain.Instance.CheckNewQuest());
	}
	
	public void CheckNormalReward(bool bSharkUI)
	{
		bool bCanComplete = false;
		bool bCanReward = false;
		// Only bCanComplete decides the result; with bSharkUI false, the call changes nothing
		// visible.
		UI_QuestPackage.Instance.CheckQuestState(ENUM_QuestType.Active, ref bCanComplete, ref bCanReward);
		if(bCanComplete == false)
			return;
		
		if(bSharkUI == true)
			ShakeButton();
	}
	#endregion

	#region ==========UI事件==========
	private void OnRewardBtn_Click(NGUIElement Element, object UserData)
	{
		//強制FunctionBar進入指定功能
		UI_FunctionBar.Instance.OpenFunctionBarUI(UI_RewardMain.Instance.GetFunction(), true);						
	}
	#endregion
}
