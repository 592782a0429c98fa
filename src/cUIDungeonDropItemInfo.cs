/*
 * Shows three loot counters during battle: money, items and stones. Init finds the DropInfo panel
 * and makes one cUIDropInfoSlot per SlotType, stored in a dictionary keyed by that type. Callers
 * push totals through Update_DropItemInfo and read them back through the getters. Each slot
 * remembers its count and plays a scale tween when it gets a new nonzero value.
 */
using UnityEngine;
using System.Collections.Generic;

/** <summery>
  * 戰鬥中的槊寶資訊欄
  * </summery>
  */
public class cUIDungeonDropItemInfo
{
	private enum SlotType
	{
		DropMoney,
		DropItem,
		DropStone,
	}
	
	public void Init(GameObject RootGameObj)
	{
		GameObject NowObj = RootGameObj;
		//==============================================
       
		//取得UI物件
		//==============================================
		GameObject DropInfo = GameFramework.NGUICustomTools.GetGameObject(NowObj,"DropInfo");
		m_BaseGUI = DropInfo;

		CreateSlot(SlotType.DropMoney,"1DropMoney");
		CreateSlot(SlotType.DropItem, "2DropItem");
		CreateSlot(SlotType.DropStone,"3DropStone");
	}
	
	public void Release()
	{
		m_InfoSlots.Clear();
		m_BaseGUI = null;
	}
	
	private void CreateSlot(SlotType emType, string SlotName)
	{
		GameObject NowSlotGameObj = GameFramework.NGUICustomTools.GetGameObject(m_BaseGUI,SlotName);
		cUIDropInfoSlot NowSlot = new cUIDropInfoSlot();
		NowSlot.Init(NowSlotGameObj);
		// Dictionary.Add throws on a duplicate key, so Init must not run twice unless Release has
		// cleared the dictionary in between.
		m_InfoSlots.Add(emType,NowSlot);
	}
	
	public void Reset()
	{
		Update_DropItemInfo(0, 0, 0);
	}
	
	//需外部更新
	public void Update_DropItemInfo(int ItemCount, int StoneCount, int MoneyCount)
	{
		// Before Init or after Release there is no panel, and the update is ignored.
		if(m_BaseGUI == null)
			return;
		
		m_InfoSlots[SlotType.DropMoney].SetCount(MoneyCount);
		m_InfoSlots[SlotType.DropItem].SetCount(ItemCount);
		m_InfoSlots[SlotType.DropStone].SetCount(StoneCount);
	}

	public int GetItemCount()
	{
		return m_InfoSlots[SlotType.DropItem].GetCount();
	}

	public int GetStoneCount()
	{
		return m_InfoSlots[SlotType.DropStone].GetCount();
	}

	public int GetMoneyCount()
	{
		return m_InfoSlots[SlotType.DropMoney].GetCount();
	}
	
	private GameObject m_BaseGUI;
	private Dictionary<SlotType,cUIDropInfoSlot> m_InfoSlots = new Dictionary<SlotType, cUIDropInfoSlot>();
}



/// <summary>
/// One counter: a CountLabel for the number and a ScaleEffect child that pops when the count
/// changes.
/// </summary>
public class cUIDropInfoSlot : cUISlotBase
{
	public void Init(GameObject pGameObject)
	{
		m_Lab = GameFramework.NGUICustomTools.GetChild<NGUILabel>(pGameObject,"CountLabel");
		m_TweenObj = GameFramework.NGUICustomTools.GetGameObject(pGameObject,"ScaleEffect");
	}
	
	public void SetCount(int Count)
	{
		// The pop plays only for a nonzero value that differs from the stored one. For example, 3
		// to 5 plays it, while 5 to 5 or any change to 0 does not, so Reset clears the counters
		// without effects.
		if(Count != 0 && Count != m_Count)
		{    
			GameFramework.NGUICustomTools.PlayTween<TweenScale>(m_TweenObj);
		}
		    
		m_Count = Count;       
		m_Lab.Text = Count.ToString();	
	}
	
	public int GetCount()
	{
		return m_Count;
	}
	private GameObject m_TweenObj;
	private NGUILabel m_Lab;
	private int m_Count;
}
