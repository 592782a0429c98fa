/*
 * Wraps the UIScrollView that Init finds, forwards move and reset calls to it, and relays its
 * drag-finished, dragging and press-down events to public callbacks. The finished and press
 * callbacks receive the element's user data, while the dragging callback receives the drag delta
 * instead.
 */
using UnityEngine;

public class NGUIScrollView : NGUIElement
{
	private UIScrollView m_pScrollView;
	
	public NGUIEventCallBack OnDragFinishedCallBack;
	public NGUIEventCallBack OnDragingCallBack;
	public NGUIEventCallBack OnPressDownCallBack;
	// Added to GetPosition() when estimating which slot is in view; nothing sets it, so it is 0.
	public Vector2 Offset;
	
	public override bool Init(GameObject pGameObject)
	{
        base.Init(pGameObject);
		
		m_pScrollView = pGameObject.GetComponent<UIScrollView>();
		
		if( null == m_pScrollView )
		{
			Debug.LogWarning("NGUIScrollView.Init : 無法取得NGUIScrollView");
			return false;
		}
		
		// Subscriptions happen only after the component is found, so a failed Init leaves the
		// scroll view's events untouched.
		m_pScrollView.onDragFinished += OnDragFinished;
		m_pScrollView.onDraging += OnDraging;
		m_pScrollView.onPressDown += OnPressDown;
        return true;
	}

	private void OnDragFinished()
	{
		if( null != OnDragFinishedCallBack )
		{
			OnDragFinishedCallBack( this, m_UserData );
		}
	}
	
	private void OnDraging( Vector2 DragDelta )
	{
		if( null != OnDragingCallBack )
		{
			OnDragingCallBack( this, DragDelta );
		}
	}

	private void OnPressDown()
	{
		if( null != OnPressDownCallBack )
		{
			OnPressDownCallBack( this, m_UserData );
		}
	}
	
	public UIScrollView GetOrgDraggablePanel()
	{
		return m_pScrollView;
	}
	
	public UIScrollView.Movement GetDragDir()
	{
		return m_pScrollView.movement;
	}
	
	public void MoveRelative(Vector3 relative)
	{
		m_pScrollView.MoveRelative(relative);
	}
	
	public void MoveAbsolute(Vector3 absolute)
	{
		m_pScrollView.MoveAbsolute(absolute);
	}
	
	public void ResetPosition()
	{
		//bool所指為position是否回到正確的範圍內時,還要將enbaled改回來
		bool wEnable = m_pScrollView.enabled;
		// ResetPosition runs with the component enabled, then the earlier state is put back, so a
		// scroll view turned off by SetDraggable stays off.
		m_pScrollView.enabled = true;
		m_pScrollView.ResetPosition();
		m_pScrollView.enabled = wEnable;
	}
	
	public void RestrictWithinBounds(bool bValue)
	{
		m_pScrollView.RestrictWithinBounds(bValue);
	}
	
	public void SetScale(Vector3 Scale)
	{
		Debug.LogWarning("SetScale:改用設定m_pDraggablePanel.movement的方式");
	}
	
	public Vector3 GetCurrentMomentum()
	{
		return m_pScrollView.currentMomentum;
	}
	
	public void SetDraggable( bool bValue )
	{
		// Disabling the component is how dragging is turned off.
		m_pScrollView.enabled = bValue;
	}
}
