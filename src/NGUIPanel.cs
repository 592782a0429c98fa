/*
 * Wraps the UIPanel that Init finds, reading and writing the width and height of its clip range.
 */
using UnityEngine;

public class NGUIPanel : NGUIElement
{
	private UIPanel m_pPanel;

	public override bool Init(GameObject pGameObject)
	{
		base.Init(pGameObject);
		
		m_pPanel = pGameObject.GetComponent<UIPanel>();
		
		if( null == m_pPanel )
		{
			Debug.LogWarning("NGUIPanel.Init : 無法取得UIPanel");
			return false;
		}
		return true;
	}
	
	public void SetClippingSize(float X, float Y)
	{
		Vector4 vClipRange = m_pPanel.clipRange;
		// Only z and w, the clip size, change; x and y, the clip center, are kept.
		vClipRange.z = X;
		vClipRange.w = Y;
		m_pPanel.clipRange = vClipRange;
	}
	
	public Vector2 GetClippingSize()
	{
		Vector2 vSize;
		
		vSize.x = m_pPanel.clipRange.z;
		vSize.y = m_pPanel.clipRange.w;
		return vSize;
	}
	
}
