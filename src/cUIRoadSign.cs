/*
 * Shows a direction arrow panel rotated to a given angle. The panel slides back and forth across
 * its resting spot along the arrow's axis and is faded out by a delayed call five seconds later.
 * Visibility switches the whole root object.
 */
using UnityEngine;
using GameFramework;

/// <summary>
/// 在畫面上顯示箭頭
/// </summary>
public class cUIRoadSign
{
	private const float	m_FadeOutTime = 5f;    //淡出時間
	/// <summary>
	/// How far the bouncing panel moves away from its resting spot, in local units.
	/// </summary>
	private const float m_Radius = 25f; 
	private const float m_TweenPositionDuration = 0.45f; //動態箭頭移動時間

	private GameObject m_BaseGUI = null;
	private NGUIPanel m_UIPanel = null;
	private GameObject m_UIPanelGameObject = null;
	private NGUISprite m_RoadSignIcon = null;
	private Vector3 m_UIPanelOriPos = Vector3.zero;
	private bool m_bActive = true;

	public cUIRoadSign()
	{
	}

	public void Init(GameObject RootGameObj)
	{
		m_BaseGUI = RootGameObj;
		m_UIPanel = NGUICustomTools.GetChild<NGUIPanel>(m_BaseGUI, "RoadSign");
		m_UIPanelGameObject = m_UIPanel.GetGameObject ();
		// Resting position; every bounce is measured from here.
		m_UIPanelOriPos = m_UIPanelGameObject.transform.localPosition;
		m_RoadSignIcon = NGUICustomTools.GetChild<NGUISprite>(m_UIPanelGameObject, "IconSprite");

		// Starts fully transparent and hidden until SetRoadSignIconDegrees is called.
		NGUIFade.SetAlpha(m_UIPanel.GetGameObject(), 0f);
		SetVisible(false);
	}
	
	public void Release()
	{
		m_BaseGUI = null;
	}

	public GameObject GetUIPanelGameObject()
	{
		return m_UIPanel.GetGameObject ();
	}
	
	/// <summary>
	/// 設置角度
	/// </summary>
	public void SetRoadSignIconDegrees(int Degrees)
	{
		//有再Invoke先取消
		if( Project1App.instance.IsInvoking("InvokeRoadSignAlphaOut") ) {
			// Cancelling first keeps a single pending fade, so repeated calls push the fade back
			// to five seconds after the latest call.
			Project1App.instance.CancelInvoke("InvokeRoadSignAlphaOut");
		}

		//設置為可視
		SetVisible(true);
		
		//旋轉箭頭方向
		m_UIPanelGameObject.transform.localRotation = Quaternion.Euler(0f, 0f, Degrees);
		
		//保持原來的角度 不用撥放接合的顯示方式來讓人靠近
		NGUIFade.SetAlpha(m_UIPanelGameObject, 1f);
		
		//5秒 FadeOut
		Project1App.instance.Invoke("InvokeRoadSignAlphaOut", m_FadeOutTime);
		
		//Y軸上下移動
		Vector3 EndValue = GetEulerAnglePos(m_UIPanelOriPos, m_Radius, Degrees);
		// StartValue is EndValue mirrored through the resting spot. At 0 degrees with the spot at
		// (0,0), the panel runs from (0,25) to (0,-25).
		Vector3 RecoverValue = EndValue - m_UIPanelOriPos;
		Vector3 StartValue = m_UIPanelOriPos - RecoverValue;
			
		
		m_UIPanelGameObject.transform.localPosition = StartValue;
		TweenPosition Tween = TweenPosition.Begin(m_UIPanelGameObject, m_TweenPositionDuration, EndValue);
		// Looping restarts from StartValue each cycle; ignoreTimeScale keeps it moving while the
		// game's time scale is 0.
		Tween.style = UITweener.Style.Loop;
		Tween.method = UITweener.Method.EaseOut;
		Tween.ignoreTimeScale = true;
	}

	/// <summary>
	/// 設置可視
	/// </summary>
	public void SetVisible(bool bValue)
	{
		m_bActive = bValue;	
		
		//設置訊見
		if(m_BaseGUI != null){
			// Switches the whole root object, not just the arrow panel.
			m_BaseGUI.SetActive(m_bActive);
		}
	}
	
	/// <summary>
	/// 取得面對該角度的位置
	/// </summary>
	public static Vector3 GetEulerAnglePos(Vector3 CenterPos, float Radius, float Degrees)
	{
		float Angle = Degrees * Mathf.Deg2Rad;  //角度 轉換為 弳度
		
		Vector3 Pos = Vector3.zero;
		// At 0 degrees the point lies Radius below the center; at 90 degrees it lies Radius to the
		// right. Z is left at 0.
		Pos.x = CenterPos.x + Radius * Mathf.Sin(Angle);
		Pos.y = CenterPos.y - Radius * Mathf.Cos(Angle);
		return Pos;
	}
}
