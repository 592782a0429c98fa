using UnityEngine;

/// <summary>
/// Pinch zoom of the dungeon map: while registered, an EasyTouch pinch scales the map's
/// ScaleController between MIN_SCALE and MAX_SCALE and keeps the scroll view inside the map.
/// </summary>
public class cUIDungeonMapEasyTouch
{
    private const float MIN_SCALE = 0.75f;
    private const float MAX_SCALE = 1.5f;
    // Scale change per pixel of pinch
    private const float PINCH_SPEED = 0.002f;

    private GameObject m_ScaleController = null;
    private NGUIScrollView m_ScrollView = null;
    private bool m_bRegister = false;

    public void Init(GameObject ScaleController, NGUIScrollView ScrollView)
    {
        m_ScaleController = ScaleController;
        m_ScrollView = ScrollView;
    }

    public void RegisterTouchCB()
    {
        if (m_bRegister)
            return;

        EasyTouch.On_Pinch += On_Pinch;
        m_bRegister = true;
    }

    public void UnRegiserTouchCB()
    {
        if (!m_bRegister)
            return;

        EasyTouch.On_Pinch -= On_Pinch;
        m_bRegister = false;
    }

    private void On_Pinch(Gesture gesture)
    {
        if (m_ScaleController == null)
            return;

        float fScale = m_ScaleController.transform.localScale.x + gesture.deltaPinch * PINCH_SPEED;
        fScale = Mathf.Clamp(fScale, MIN_SCALE, MAX_SCALE);
        m_ScaleController.transform.localScale = new Vector3(fScale, fScale, 1.0f);

        if (m_ScrollView != null)
            m_ScrollView.RestrictWithinBounds(true);
    }
}
