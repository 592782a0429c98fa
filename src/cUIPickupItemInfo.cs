/*
 * Shows the name of a picked-up item in a label. Each call puts the label back at its first
 * position and full alpha, slides it up 150 units over 0.3 s, then a callback chains an alpha
 * tween from 1 to 0. A second pickup clears the running effect and starts the sequence again.
 */
using UnityEngine;
using GameFramework;

public class cUIPickupItemInfo
{
	private GameObject m_BaseGUI = null;
	private NGUILabel	m_Lab = null;		//顯示字串

	
	//Move In
	private Vector3		m_OrgPos = Vector3.zero;
	private const float	MOVE_DIST = 150f;
	private const float	MOVE_TIME = 0.3f;		//移動時間
	private const float	STOP_TIME = 3f;			//暫停時間
	private NGUISlideEffect	m_Effect1 = new NGUISlideEffect();
	
	#region Init
	/// <summary>
	/// Constructor
	/// </summary>
	public cUIPickupItemInfo()
	{
	}
	
	/// <summary>
	/// Init
	/// </summary>
	public void Init(GameObject RootGameObj)
	{
		m_BaseGUI = RootGameObj;

		m_Lab = NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "PickupItemLabel");
		m_Lab.Text = string.Empty;
		// Saved once so every pickup starts from the same place, whatever tween ran before.
		m_OrgPos = m_Lab.transform.localPosition;
	}
	#endregion
	
	//顯示撿取到的東西
	public void ShowPickupItemInfo(int ItemDBFID)
	{
		// An unknown item ID logs a warning and leaves the label unchanged.
		S_Item_Tmp pS_Item_Tmp = GameDataDB.ItemDB.GetData(ItemDBFID);
		if(pS_Item_Tmp == null)
		{
			Debug.LogWarning("無法取得道具樣版["+ItemDBFID+"]");
			return;
		}

		//設置顯示字串
		m_Lab.Text = pS_Item_Tmp.Name;
		m_Lab.transform.localPosition = m_OrgPos;
		m_Lab.SetAlpha(1f);

		//自動上升字串效果
		m_Effect1.Clear();
		// ID 0 with the label's name moves it downward-to-upward by MOVE_DIST over MOVE_TIME, and
		// CB_MoveInFinish is called at the end.
		m_Effect1.AddMoveOut(0, m_BaseGUI, "PickupItemLabel", 
                            ENUM_MoveType.DtoU, 
                            MOVE_DIST, MOVE_TIME, 0f, 
                            false, UITweener.Method.EaseIn, 
                            string.Empty, 
                            CB_MoveInFinish);

		m_Effect1.RunSlideEffectAll(true);
	}

	#region Slide Effect CallBack
	//////////////////////////////////////////////////////////////슬라이드 효과 콜벡////////////////////////////////////////////////////////
	/// <summary>
	/// Move In End
	/// </summary>
	private void CB_MoveInFinish(int ID)
	{
		m_Effect1.Clear();
		// Fades the same label from alpha 1 to 0, passing MOVE_TIME and STOP_TIME as its timing.
		// No callback is given, so the text stays set at alpha 0.
		m_Effect1.AddAlpha(0, m_BaseGUI, "PickupItemLabel", 1f, 0f, MOVE_TIME, STOP_TIME, false, UITweener.Method.EaseInOut, 
						string.Empty, null);
		m_Effect1.RunSlideEffectAll(true);
	}
	
	/// <summary>
	/// 移動結束回叫
	/// </summary>
	private void CB_MoveOutFinish(int ID)
	{
		m_Lab.Text = string.Empty;
	}
	#endregion

}
