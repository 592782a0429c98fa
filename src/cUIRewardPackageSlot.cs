/*
 * One entry in the reward list. Init finds the buttons, icon and time label, registers the name
 * and description labels, builds a nested cUIRewardInfo and hides the entry. SetGameData passes an
 * S_RewardData to SetRewardInfo, which clears the old content and then fills the name, date,
 * description, icon and gifts in that order. The claim button hands the slot position and reward
 * to UI_RewardList.ReceiveReward.
 */
using UnityEngine;
using GameFramework;
using System;

public class cUIRewardPackageSlot :cUISlotBase
{
	/// <summary>
	/// Keys for m_TextMapping; Init registers Name and Desc, but not RewardState.
	/// </summary>
	enum StrID : int
	{
		Name = 0,
		Desc,
		RewardState,
	}

	//==============================================================
	#region 變數宣告
	private S_RewardData m_RewardData;

	public NGUIButton Button;
	public NGUIButton GetRewardBtn;
	public NGUIButton ItemMallMoneyCostBtn;
	private NGUISprite m_IconSprite;
	private NGUILabel m_TimeLab;
	private cUIRewardInfo m_UIRewardInfo;
	private C_TextMapping m_TextMapping = new C_TextMapping();
	#endregion

	//==============================================================
	#region 函數宣告
	#region - 核心基礎功能函數 - 
	public override void Init (GameObject GameObjectParent, int SlotPos)
	{
		m_SlotPos = SlotPos;
		m_RootGameObj = GameObjectParent;
		Button = GameFramework.NGUICustomTools.GetChild<NGUIButton>(GameObjectParent);
		GetRewardBtn = GameFramework.NGUICustomTools.SetButton(GameObjectParent, "GetRewardBtn", OnGetRewardBtn_Click, null, 554, "sound001");
		m_IconSprite = GameFramework.NGUICustomTools.GetChild<NGUISprite>(GameObjectParent, "IconSprite");
		m_TimeLab = GameFramework.NGUICustomTools.GetChild<NGUILabel>(GameObjectParent, "TimeLab");
		
		m_TextMapping.Release();
		// The name and description labels are looked up under the main button's object.
		m_TextMapping.Register_Label(Button.GetGameObject(), (int)StrID.Name, "NameLab");
		m_TextMapping.Register_Label(Button.GetGameObject(), (int)StrID.Desc, "DescLab");
		
		InitUIRewardInfo();

		SetVisible(false);
	}

	/// <summary>
	/// The nested panel exists only after Init, so Release requires Init to have run.
	/// </summary>
	public override void Release()
	{
		m_UIRewardInfo.Release();
		base.Release ();
	}

	private void InitUIRewardInfo()
	{
		GameObject RewardInfoObj = GameFramework.NGUICustomTools.GetGameObject(m_RootGameObj, "RewardInfo",true);
		m_UIRewardInfo = new cUIRewardInfo();
		m_UIRewardInfo.Init(RewardInfoObj);
	}

	public S_RewardData GetRewardData()
	{
		return m_RewardData;
	}
	#endregion

	#region - 設定/取得 更新資料相關函數 - 
	public override void SetGameData(I_GameData pGameData)
	{
		// Anything that is not an S_RewardData becomes null here and is rejected with a warning.
		SetRewardInfo(pGameData as S_RewardData);
	}
	
	public override I_GameData GetGameData()
	{
		return m_RewardData;
	}

	private void SetRewardInfo(S_RewardData pRewardData)
	{
		if(pRewardData == null)
		{
			Debug.LogWarning("SetRewardInfo:要設定的獎勵資訊是空的");
			return;	
		}
		
		//如果設定的是一個空的獎勵資訊,則顯示空的資訊
		if(pRewardData.IsEmpty())
		{
			// An empty reward only hides the entry; m_RewardData keeps the previous reward.
			SetVisible(false);
			return;
		}
		
		m_RewardData = pRewardData;
		
		// Text, icon and gift lines are cleared first because ShowReward returns early for a
		// missing or empty gift box, which would otherwise leave the previous content shown.
		m_TextMapping.ClearAllText();
		
		m_IconSprite.SetSpriteName(string.Empty);
		m_UIRewardInfo.Reset();
		
		ShowName();
		ShowTime();
		ShowDesc();
		ShowIcon();
		m_UIRewardInfo.ShowReward(m_RewardData.GiftBoxID);
	}
	
	private void ShowName()
	{
		string nameStr = m_RewardData.GetRewardName();
		// PVP rank rewards use the gift box's name when its template exists, and otherwise the
		// reward's own name.
		if(m_RewardData.emRewardType == ENUM_RewardType.PVPRank || m_RewardData.emRewardType == ENUM_RewardType.PetPVPRank)
		{
			S_GiftBox_Tmp GiftBoxRef = m_RewardData.GetGiftBoxTmp();
			if(GiftBoxRef != null)
				nameStr = GiftBoxRef.Name;
		}
		m_TextMapping.ShowText((int)StrID.Name, nameStr, true);
	}
	
	private void ShowTime()
	{
		DateTime tmpDateTime = m_RewardData.AddDate;
		// Month and day are not zero-padded, so single-digit values print as one digit.
		m_TimeLab.Text = string.Format("{0}-{1}-{2}",tmpDateTime.Year,tmpDateTime.Month,tmpDateTime.Day);
	}
	
	private void ShowDesc()
	{
		string DescStr = string.Empty;
		S_GiftBox_Tmp GiftBoxRef = m_RewardData.GetGiftBoxTmp();
		if(GiftBoxRef == null)
		{
			// A missing template shows a placeholder that names the gift box ID.
			DescStr = string.Format("沒有[{0}]樣版", m_RewardData.GiftBoxID);
		}
		else
		{
			DescStr = GiftBoxRef.Desc;
		}
		m_TextMapping.ShowText((int)StrID.Desc, DescStr, true);
	}
	
	private void ShowIcon()
	{
		string strIcon = string.Empty;
		switch(m_RewardData.emRewardType)
		{
		case ENUM_RewardType.Game:
			strIcon = "quest_reward_icon_game";
			break;
		case ENUM_RewardType.Serial:
			strIcon = "quest_reward_icon_serial";
			break;
		// Compensate, PVPRank and PetPVPRank share one sprite; any other type logs a warning and
		// leaves the sprite name empty.
		case ENUM_RewardType.Compensate:
			strIcon = "quest_reward_icon_compensate";
			break;
		case ENUM_RewardType.PVPRank:
			strIcon = "quest_reward_icon_compensate";
			break;
		case ENUM_RewardType.PetPVPRank:
			strIcon = "quest_reward_icon_compensate";
			break;
		default:
			Debug.LogWarning("沒有針對["+m_RewardData.emRewardType+"]設計Icon顯示方式");
			break;
		}
		m_IconSprite.SetSpriteName(strIcon);
		m_IconSprite.MakePixelPerfect();
	}
	
	public Vector3 GetPosition()
	{
		return m_RootGameObj.transform.position;
	}
	#endregion
	#region - UI消息相關函數 - 
	void OnGetRewardBtn_Click(NGUIElement Element, object UserData)
	{
		// m_RewardData stays null until the first non-empty SetRewardInfo.
		if(m_RewardData == null)
		{
			Debug.LogWarning("Slot上沒有設定獎勵資訊");
			return;
		}
		UI_RewardList.Instance.ReceiveReward(m_SlotPos, m_RewardData);
	}
	#endregion
	#endregion
}
