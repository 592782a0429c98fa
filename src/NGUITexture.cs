/*
 * Wraps the UITexture that Init finds, swapping its main texture and calling its MakePixelPerfect.
 */
using UnityEngine;


public class NGUITexture : NGUIElement
{
	private UITexture m_pTexture;
	
	public override bool Init(GameObject pGameObject)
	{
		base.Init(pGameObject);
		
		m_pTexture = pGameObject.GetComponent<UITexture>();
		if(null == m_pTexture)
		{
			Debug.LogWarning("NGUITexture.Init : 無法取得UITexture");
			return false;
		}
		
		return true;
	}	
	
	public void SetTexture( Texture theTexture )
	{
		m_pTexture.mainTexture = theTexture;
	}
	
	public  Texture GetTexture()
	{
		return m_pTexture.mainTexture;
	}

	public void MakePixelPerfect()
	{
		m_pTexture.MakePixelPerfect();
	}
}
