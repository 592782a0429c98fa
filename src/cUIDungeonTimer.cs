/*
 * Shows a three-digit countdown in whole seconds. SetTimerToCountDown stores the length, capped at
 * 999, along with the start time. Update, called each frame while the timer is visible, redraws
 * the remaining seconds only when the number of elapsed whole seconds changes. Hiding the timer
 * also zeroes the countdown length, so CheckShowUI keeps it hidden until a new countdown is set.
 */
using UnityEngine;
using System.Collections.Generic;

/** <summery>
  * 戰鬥中的計時資訊
  * </summery>
  */
public class cUIDungeonTimer
{
	private float m_StartTime;
	private int m_CountTime;
	private int m_TimeToCountDown;
	
	private bool m_bActive = true;
	private GameObject m_BaseGUI;
	private List<NGUISprite> m_NumberSprites = new List<NGUISprite>();
	
	
	public void Init(GameObject RootGameObj)
	{
		GameObject NowObj = RootGameObj;
		NowObj = GameFramework.NGUICustomTools.GetGameObject(RootGameObj,"Timer");		
		m_BaseGUI = NowObj;
		
		//===========================
		//取得數字Sprite
		//==========================		
		
		//初始化數字
		UITools.InitNumberSprite(m_BaseGUI,"Number",string.Empty,m_NumberSprites,3);
		
		// A countdown set before Init is drawn as soon as the digits exist.
		if(m_TimeToCountDown > 0)
		{
			ShowTimer(m_TimeToCountDown);
		}
		else		
			SetVisible(false);
	}
	
	
	public void Release()
	{
		m_NumberSprites.Clear();
		m_BaseGUI = null;
	}
	
	public void CheckShowUI()
	{
		SetVisible(m_TimeToCountDown > 0);
	}
	
	public void SetTimerToCountDown(int tTime,bool bRefreshTime = true)
	{
		// SetVisible(false) zeroes m_TimeToCountDown, so the new length must be assigned after
		// this call and not before.
		SetVisible(false);
		if(tTime > 999)
		{
			Debug.LogWarning("最多只能倒數999秒");
			tTime = 999;
		}
		
		m_TimeToCountDown = tTime;
		m_StartTime = Time.realtimeSinceStartup;
		m_CountTime = 0;
		
		SetVisible(true);
		if(bRefreshTime)
			ShowTimer(m_TimeToCountDown);
	}
	
	public void Update()
	{
		if(m_bActive == false)
			return;			
		
		float NowTime = Time.realtimeSinceStartup;
		
		// The cast truncates, so 2.7 s elapsed counts as 2 and a 30 s countdown shows 28.
		int DiffSec = (int)(NowTime - m_StartTime );
		
		if(DiffSec <= 0)
			return;
		
		if(DiffSec == m_CountTime)// 秒數相同不需更新
			return;
		
		m_CountTime = DiffSec;
		
		ShowTimer(m_TimeToCountDown - m_CountTime);
	}
	
	private void ShowTimer(int Number)
	{
		if(m_BaseGUI == null)
			return;
		
		// Remaining time is clamped, so once the countdown passes zero Update keeps running but
		// shows 0.
		Number = Mathf.Max(Number,0);
		UITools.ShowNumberSprite(Number,m_NumberSprites, UINumberType.No5, UINumberSide.Right);
		
	}
	
	public void SetVisible(bool bValue)
	{
		m_bActive = bValue;
		
		if(m_BaseGUI != null)
		{
			m_BaseGUI.SetActive(m_bActive);
		}
		
		if(bValue == false)
			m_TimeToCountDown = 0;
	}
}
