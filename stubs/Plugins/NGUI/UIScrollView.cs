// Stand-in for NGUI's UIScrollView: moves its panel over the content along one axis; a touch dragged on it (UICamera.Drag) moves it and raises the drag events.
using System;
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical }

	public Movement movement = Movement.Horizontal;
	public float momentumAmount = 35f;
	public Vector3 currentMomentum = Vector3.zero;
	public UIScrollBar verticalScrollBar;
	public Action onDragFinished;
	public Action<Vector2> onDraging;
	public Action onPressDown;

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	bool m_Dragged;

	// A disabled scroll view takes no drag.
	void OnPress(bool pressed)
	{
		if (!enabled) return;
		if (pressed) { m_Dragged = false; if (onPressDown != null) onPressDown(); }
		else if (m_Dragged) { m_Dragged = false; if (onDragFinished != null) onDragFinished(); }
	}

	// The content follows the touch along the view's axis.
	void OnDrag(Vector2 delta)
	{
		if (!enabled) return;
		m_Dragged = true;
		MoveRelative(movement == Movement.Horizontal ? new Vector3(delta.x, 0f, 0f) : new Vector3(0f, delta.y, 0f));
		if (onDraging != null) onDraging(delta);
	}

	// A prefab's text form links no fields: a UIScrollBar under the scroll view is its vertical scroll bar.
	void Awake() { if (verticalScrollBar == null) verticalScrollBar = GetComponentInChildren<UIScrollBar>(); }

	// Content and clip rectangles in this object's space; false when the panel does not clip or there is no content.
	bool GetRects(out Vector2 bMin, out Vector2 bMax, out Vector2 cMin, out Vector2 cMax)
	{
		Vector4 cr = panel != null ? panel.clipRange : Vector4.zero;
		cMin = new Vector2(cr.x - cr.z * 0.5f, cr.y - cr.w * 0.5f);
		cMax = new Vector2(cr.x + cr.z * 0.5f, cr.y + cr.w * 0.5f);
		if (!NGUITools.WidgetBounds(transform, transform, out bMin, out bMax)) return false;
		return cr.z > 0f && cr.w > 0f;
	}

	public bool shouldMoveHorizontally
	{
		get { Vector2 bMin, bMax, cMin, cMax; return GetRects(out bMin, out bMax, out cMin, out cMax) && bMax.x - bMin.x > cMax.x - cMin.x; }
	}

	public bool shouldMoveVertically
	{
		get { Vector2 bMin, bMax, cMin, cMax; return GetRects(out bMin, out bMax, out cMin, out cMax) && bMax.y - bMin.y > cMax.y - cMin.y; }
	}

	public bool shouldMove { get { return movement == Movement.Horizontal ? shouldMoveHorizontally : shouldMoveVertically; } }

	// Moves the content; the clip rectangle stays where it is on screen.
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		UIPanel p = panel;
		if (p == null) return;
		Vector4 cr = p.clipRange;
		cr.x -= relative.x;
		cr.y -= relative.y;
		p.clipRange = cr;
	}

	public void MoveAbsolute(Vector3 absolute)
	{
		MoveRelative(transform.InverseTransformPoint(absolute) - transform.InverseTransformPoint(Vector3.zero));
	}

	// Puts the start of the content (left or top) at the start of the view.
	public void ResetPosition()
	{
		Vector2 bMin, bMax, cMin, cMax;
		if (!GetRects(out bMin, out bMax, out cMin, out cMax)) return;
		if (movement == Movement.Horizontal) MoveRelative(new Vector3(cMin.x - bMin.x, 0f, 0f));
		else MoveRelative(new Vector3(0f, cMax.y - bMax.y, 0f));
	}

	// Brings the view back inside the content, at once (there is no spring here).
	public void RestrictWithinBounds(bool instant)
	{
		Vector2 bMin, bMax, cMin, cMax;
		if (!GetRects(out bMin, out bMax, out cMin, out cMax)) return;
		if (!shouldMove) { ResetPosition(); return; }
		Vector3 d = Vector3.zero;
		if (movement == Movement.Horizontal)
		{
			if (cMin.x < bMin.x) d.x = cMin.x - bMin.x;
			else if (cMax.x > bMax.x) d.x = cMax.x - bMax.x;
		}
		else
		{
			if (cMax.y > bMax.y) d.y = cMax.y - bMax.y;
			else if (cMin.y < bMin.y) d.y = cMin.y - bMin.y;
		}
		MoveRelative(d);
	}

	// Places the view by the vertical scroll bar: 0 shows the top of the content, 1 the bottom.
	public void UpdatePosition()
	{
		Vector2 bMin, bMax, cMin, cMax;
		if (verticalScrollBar == null || !shouldMoveVertically) return;
		GetRects(out bMin, out bMax, out cMin, out cMax);
		float top = bMax.y - verticalScrollBar.value * ((bMax.y - bMin.y) - (cMax.y - cMin.y));
		MoveRelative(new Vector3(0f, cMax.y - top, 0f));
	}
}
