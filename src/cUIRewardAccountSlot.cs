/*
 * Shows the account-reward button in the reward grid and handles claiming. CheckAccountReward asks
 * JsonSlot_Reward for a check, and CheckAccountRewardResult stores the count and shows or hides
 * the button and new-icon. The click handler checks that count, the free reward space and a
 * cooldown, then shows the wait box and requests every reward. GetAccountRewardResult hides that
 * box and reports the outcome.
 */
using UnityEngine;
using GameFramework;

public class cUIRewardAccountSlot : cUIRewardBaseSlot
{
	//==============================================================
	#region 變數宣告
	private int m_AccountRewardCount;
	private float m_LastAccountRewardUpdateTime;
	private float m_LastGetAccountRewardTime;
	#endregion
	
	//==============================================================
	#region 函數宣告
	public override void Init(GameObject RootObj, int StrID, NGUIGrid pGrid)
	{
		base.Init(RootObj, StrID, pGrid);
		// m_Btn exists only after base.Init, so the click handler is attached after that call.
		m_Btn.OnClickCallBack = OnGetAccountReward_Click;
	}
	
	public override void Update()
	{
		
	}
	
	public void CheckAccountReward()
	{
		float tmpTime = UnityEngine.Time.realtimeSinceStartup;
		m_LastAccountRewardUpdateTime = tmpTime;
		JsonSlot_Reward.CheckAccountReward();
	}
	
	public void CheckAccountRewardResult(int RewardCount)
	{
		UnityEngine.Debug.Log("帳號獎勵數:"+RewardCount);
		// Any non-zero count, even a negative one, shows the button and icon; the grid is
		// repositioned because its visible children may have changed.
		m_Btn.SetVisible(RewardCount != 0);
		m_NewIcon.SetVisible(RewardCount != 0);
		m_AccountRewardCount = RewardCount;
		m_Grid.Reposition();
	}
	
	public void GetAccountRewardResult(ENUM_GetAccountRewardResult Result)
	{
		UI_WaitRespone.Instance.Hide();
		string ResultStr = string.Empty;
		if(Result == ENUM_GetAccountRewardResult.Success)
		{
			ResultStr = GameDataDB.StrID(2802);
		}
		else
		{
			ResultStr = string.Format(GameDataDB.StrID(2803), (int)Result);
			// Each failure appends a string chosen from the result value: a result of 3 reads
			// string 2805 (3 - 2 + 2804).
			ResultStr += GameDataDB.StrID((int)Result - 2 + 2804);
		}
		
		UI_OkCancelBox.Instance.SetNotifyBox(ResultStr, 50, null, null);
	}
	#endregion
	
	#region ==========UI事件==========
	private void OnGetAccountReward_Click(NGUIElement Element, object UserData)
	{
		if(m_AccountRewardCount == 0)
		{
			UnityEngine.Debug.LogWarning("目前沒有任何帳號獎勵資料");
			return;
		}
		
		if(Project1App.RoleSys().GetRewardEmptyCount() < m_AccountRewardCount)
		{
			UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(2801), 50, null, null);
			return;
		}
		
		float tmpTime = UnityEngine.Time.realtimeSinceStartup;
		// Zero means no request has been made yet, so the first click always passes; a later click
		// within 300 seconds of the last request is refused. The time is stored before the request
		// is sent.
		if(m_LastGetAccountRewardTime != 0.0f && (tmpTime - m_LastGetAccountRewardTime) < 300.0f)
		{
			UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(667), 50, null, null);
			return;
		}
		
		m_LastGetAccountRewardTime = tmpTime;
		UI_WaitRespone.Instance.Show();
		JsonSlot_Reward.ReceiveAccountReward(-1);//-1表示全部領取
	}
	#endregion
}
