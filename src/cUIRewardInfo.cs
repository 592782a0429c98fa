/*
 * Reward panel inside a reward entry. Init builds one experience slot and four item slots cloned
 * from a template into a grid, Reset hides them all, and ShowReward fills them from a gift box
 * template and shows the panel. ShowReward only overwrites the slots it uses, so Reset is needed
 * before a different box is shown.
 */
using UnityEngine;
using GameFramework;
using System.Collections.Generic;

public class cUIRewardInfo
{
	//==============================================================
	#region 變數宣告
	private GameObject m_RootGameObj;
	public NGUIGrid m_Rweard_Grid;
	public cUIRewardInfoSlot m_Reward_Exp;
	public List<cUIRewardInfoSlot> m_Reward_Items = new List<cUIRewardInfoSlot>();
	#endregion

	//==============================================================
	#region 函數宣告
	#region - 核心基礎功能函數 - 
	public void Release()
	{
		foreach(cUIRewardInfoSlot SlotRef in m_Reward_Items)
		{
			SlotRef.Release();
		}
		// Clearing the root makes any later Reset return at once.
		m_RootGameObj = null;
	}
	
	public void Reset()
	{
		if(m_RootGameObj == null)
			return;
		
		m_Reward_Exp.SetVisible(false);
		foreach(cUIRewardInfoSlot SlotRef in m_Reward_Items)
		{
			SlotRef.SetVisible(false);
		}
	}
	
	public void Init(GameObject BaseObj)
	{
		m_RootGameObj = BaseObj;
		
		//設定獎勵經驗值Slot
		GameObject ExpSlotObj = GameFramework.NGUICustomTools.GetGameObject(m_RootGameObj, "RewardExp",true);
		m_Reward_Exp = new cUIRewardInfoSlot();
		m_Reward_Exp.Init(ExpSlotObj);
		
		//設定獎勵道具Slot
		//找出Grid的控制物件
		m_Rweard_Grid = GameFramework.NGUICustomTools.GetChild<NGUIGrid>(m_RootGameObj, "RewardItemGrid");
		//取得樣版的一般獎勵物件
		GameObject tmpSlotObj = GameFramework.NGUICustomTools.GetGameObject(m_RootGameObj, "RewardItem",true);
		// Four clones are the most item rewards the panel can show. The template is destroyed
		// afterwards so that only the clones remain in the grid.
		for(int iCnt = 0; iCnt < 4; iCnt++)
		{
			//複製一個獎勵Slot物件
			GameObject tmpObj = Object.Instantiate(tmpSlotObj) as GameObject;
			//將新的Slot加入到Grid裡面，讓Grid知道該物件是由他管理
			m_Rweard_Grid.AddChild(tmpObj);
			//將新的物件初始化，如此可以進行功能的呼叫，不單只是一個遊戲中的物件而已
			cUIRewardInfoSlot tmpSlot = new cUIRewardInfoSlot();
			tmpSlot.Init(tmpObj);
			//將初始化過的Slot加入到Slot列表裡
			m_Reward_Items.Add(tmpSlot);
		}
		//將複製的樣版物件刪除
		GameObject.DestroyImmediate(tmpSlotObj);
		//重新定位Grid
		m_Rweard_Grid.Reposition();
		
		//將界面隱藏
		SetVisible(false);
	}
	#endregion

	#region - 設定/取得 更新資料相關函數 - 
	public void SetVisible(bool bValue)
	{
		m_RootGameObj.SetActive(bValue);
	}
	
	public void ShowReward(int GiftBoxID)
	{
		S_GiftBox_Tmp GiftBoxRef = GameDataDB.GiftBoxDB.GetData(GiftBoxID);
		if(GiftBoxRef == null)
		{
			Debug.LogWarning("ShowRewardInfo:無法取得獎勵包["+GiftBoxID+"]的樣版");
			return;
		}

		// An empty gift box returns without changing the panel's visibility.
		if(GiftBoxRef.Gifts.Count == 0)
			return;
		
		SetVisible(true);

		int nItemCnt = 0;
		foreach(S_GiftBoxData GiftDataRef in GiftBoxRef.Gifts)
		{
			// Every Exp gift goes to the single experience slot, so a later one replaces an
			// earlier one.
			if(GiftDataRef.emGiftType == ENUM_GiftType.Exp)
			{
				m_Reward_Exp.ShowRewardInfo(GiftDataRef);
			}
			else
			{
				// Overflow stops the whole loop, so all gifts after it are skipped, Exp included.
				// With six item gifts, the first four are shown and the fifth logs the warning.
				if(nItemCnt >= m_Reward_Items.Count)
				{
					Debug.LogWarning("GiftBox["+GiftBoxID+"]有["+GiftBoxRef.Gifts.Count+"]個獎勵,超出界面上可以顯示的獎勵數量["+m_Reward_Items.Count+"]");
					break;
				}
				m_Reward_Items[nItemCnt].ShowRewardInfo(GiftDataRef);
				++nItemCnt;
			}
		}
		m_Rweard_Grid.Reposition();
	}
	#endregion
	#endregion
}
