/*
 * One reward line in the panel. Init finds the icon sprite and count label, and ShowRewardInfo
 * picks the sprite by gift type, writes the count and shows the line.
 */
using UnityEngine;

public class cUIRewardInfoSlot :cUISlotBase
{ 
	
	//==============================================================
	#region 變數宣告
	private NGUISprite m_IconSprite;
	private NGUILabel m_CountLab;
	#endregion

	//==============================================================
	#region 函數宣告
	#region - 核心基礎功能函數 - 
	public void Init(GameObject GameObjectParent)
	{
		m_RootGameObj = GameObjectParent;

		m_IconSprite = GameFramework.NGUICustomTools.GetChild<NGUISprite>(GameObjectParent, "RewardIconSprite");
		m_CountLab = GameFramework.NGUICustomTools.GetChild<NGUILabel>(GameObjectParent, "CountLab");
	}
	#endregion

	#region - 設定/取得 更新資料相關函數 - 
	public void ShowRewardInfo(S_GiftBoxData pGiftData)
	{
		string strIcon = string.Empty;
		switch(pGiftData.emGiftType)
		{
		case ENUM_GiftType.Item:
			strIcon = "quest_reward_item";
			break;
		case ENUM_GiftType.WeaponCard:
			strIcon = "quest_reward_stone";
			break;
		case ENUM_GiftType.Money1:
			strIcon = "quest_reward_itemmallmoney";
			break;
		case ENUM_GiftType.Money2:
			strIcon = "quest_reward_money";
			break;
		case ENUM_GiftType.AP:
			strIcon = "quest_reward_ap";
			break;
		case ENUM_GiftType.Exp:
			strIcon = "quest_reward_exp";
			break;
		// Fame has no sprite, so the line is left untouched and stays hidden after a Reset.
		case ENUM_GiftType.Fame:
		{
			Debug.LogWarning("沒有針對獎勵類型["+pGiftData.emGiftType+"]設定顯示方式");
			return;
		}
		case ENUM_GiftType.Pet:
			strIcon = "quest_reward_pet";
			break;
		}
		// A gift type without a case keeps the empty sprite name but still gets a count and
		// becomes visible.
		m_IconSprite.SetSpriteName(strIcon);
		
		// A count of 5 is displayed as x5.
		m_CountLab.Text = string.Format("x{0}", pGiftData.Count);
		SetVisible(true);
	}
	#endregion
	#endregion
}
