/*
 * Shows the goal panel for Active-type dungeons: an icon for a kill goal or a pickup goal, the
 * target count and the current count. Init finds the panel, sets up the two number-sprite lists
 * and the icon, then hides the panel. CheckShowUI hides the panel and looks up the current
 * dungeon's template. It shows the panel again only for an Active dungeon with a positive limit,
 * drawing the target and a progress of zero. UpdateCompaignInfo then redraws only the progress
 * number.
 */
using UnityEngine;
using System.Collections.Generic;

/** <summery>
  * 戰鬥中的 活動關卡目標資訊欄
  * </summery>
  */
public class cUICompaignInfo
{
	public void Init(GameObject RootGameObj)
	{
		GameObject NowObj = RootGameObj;
		//======================================================
		
		NowObj = GameFramework.NGUICustomTools.GetGameObject(RootGameObj,"CompaignInfo");		
		m_BaseGUI = NowObj;
		
		NowObj = GameFramework.NGUICustomTools.GetGameObject(m_BaseGUI,"NumberGrid2");		
		UITools.InitNumberSprite(NowObj,"Number",string.Empty,m_NumberSprites_MaxCount,2);
		
		NowObj = GameFramework.NGUICustomTools.GetGameObject(m_BaseGUI,"NumberGrid1");		
		UITools.InitNumberSprite(NowObj,"Number",string.Empty,m_NumberSprites_NowCount,2);
		
		m_Icon = GameFramework.NGUICustomTools.GetChild<NGUISprite>(m_BaseGUI,"CompaignIcon");
		
		SetVisible(false);
	}
	
	public void Release()
	{
		m_NumberSprites_MaxCount.Clear();
		m_NumberSprites_NowCount.Clear();
		
		m_BaseGUI = null;
	}
	
	public void CheckShowUI()
	{
		//======================================================
		//取得關卡資訊
		//======================================================
		SetVisible(false);
		int DungeonID = Project1App.instance.DungeonSystem.GetDungeonDBFID();
		S_Dungeon_Tmp DungeonTmp = GameDataDB.DungeonDB.GetData(DungeonID);
		
		if(DungeonTmp == null)
		{
			Debug.LogWarning("cUICompaignInfo.CheckShowUI:無法取得關卡["+ DungeonID +"]的樣版");
			return;
		}
		
		if(DungeonTmp.emDungeonType != ENUM_DungeonType.Active)
			return;
		
		SetCompaignInfo(DungeonTmp.Limit_KillMobCount,DungeonTmp.Limit_PickItemCount);
		
	}
	
	void SetCompaignInfo(int MaxKillMob, int MaxPickupItem)
	{
		// When neither limit is set, the panel stays hidden by the SetVisible(false) that
		// CheckShowUI already called.
		if(MaxKillMob <= 0 && MaxPickupItem <= 0)
			return;
		
		SetVisible(true);
		
		//一個活動關卡只能接其中一個任務
		if(MaxKillMob > 0 && MaxPickupItem > 0)
		{
			Debug.LogWarning("活動關卡都同時設定殺怪");
		}
		
		// If both limits are set, the pickup branch runs last and wins. For example, kill 30 and
		// pickup 5 gives the item icon and a target of 5.
		int Count = -1;
		if(MaxKillMob > 0)
		{
			m_Icon.SetSpriteName("fight_compaign_mob");
			Count = MaxKillMob;
		}
		
		if(MaxPickupItem > 0)
		{
			m_Icon.SetSpriteName("fight_compaign_item");
			Count = MaxPickupItem;
		}
		
		m_Icon.MakePixelPerfect();
		
		UITools.ShowNumberSprite(Count,m_NumberSprites_MaxCount, UINumberType.No5, UINumberSide.Left);
		UITools.ShowNumberSprite(0,m_NumberSprites_NowCount, UINumberType.No5, UINumberSide.Right);
	}
	
	public void UpdateCompaignInfo(int NowKillMob,int NowPickupItem)
	{
		// The larger of the two counters is shown, whichever goal the icon shows.
		UITools.ShowNumberSprite(Mathf.Max(NowKillMob,NowPickupItem),m_NumberSprites_NowCount, UINumberType.No5, UINumberSide.Right);
	}
	
	public void SetVisible(bool bValue)
	{
		m_bActive = bValue;		
		if(m_BaseGUI != null)
		{
			m_BaseGUI.SetActive(m_bActive);
		}
	}
	
	private GameObject m_BaseGUI;
	private NGUISprite m_Icon;
	
	private bool m_bActive = true;
	
	private List<NGUISprite> m_NumberSprites_MaxCount = new List<NGUISprite>();
	private List<NGUISprite> m_NumberSprites_NowCount = new List<NGUISprite>();
	
	private int m_CompaignID = -1;

}
