/*
 * Wraps the UISprite that Init finds, setting its atlas, sprite name, fill and color, and
 * reporting its size from the widget instead of the transform scale.
 */
using UnityEngine;
using System;

public class NGUISprite : NGUIElement
{
	private UISprite m_pSprite;
	
	public override bool Init(GameObject pGameObject)
	{
		base.Init(pGameObject);
		
		m_pSprite = pGameObject.GetComponent<UISprite>();
		if(null == m_pSprite)
		{
			Debug.LogWarning("NGUISprite.Init : 無法取得UISprite");
			return false;
		}
		
		return true;
	}	

	public UISprite GetUISprite()
	{
		return m_pSprite;
	}
	
	public void SetImage( UIAtlas Atlas, string SpriteName )
	{
		m_pSprite.atlas = Atlas;
		m_pSprite.spriteName = SpriteName;
	}

	public void SetSpriteName(string SpriteName)
	{
		m_pSprite.spriteName = SpriteName;
	}

	public bool SetImageByOtherSprite(NGUISprite pRefSprite)
	{	
		if(null == pRefSprite)	
		{
			return false;
		}
		
		UIAtlas refAtlas = pRefSprite.GetAtlas();
		string refSprite = pRefSprite.GetSpriteName();
		
		// The copy is refused when the other sprite has no atlas or an empty name, and this sprite
		// is left unchanged.
		if(null == refAtlas || refSprite == null ||  refSprite.Length == 0 )
		{
			return false;
		}
		
		SetImage(refAtlas, refSprite);
		return true;
	}
	
	public UIAtlas GetAtlas()
	{
		return m_pSprite.atlas;
	}
	
	public string GetSpriteName()
	{
		return m_pSprite.spriteName;
	}

	/// <summary>
	/// This hides object.GetType for calls made through an NGUISprite reference; calls through a
	/// base or object reference still return the runtime Type.
	/// </summary>
	public UIBasicSprite.Type GetType()
	{
		return m_pSprite.type;
	}
	
	public override float GetWidth()
	{
		return m_pSprite.localSize.x;
	}
	
	public override float GetHeight()
	{	
		return m_pSprite.localSize.y;
	}
	
	public void MakePixelPerfect()
	{
		m_pSprite.MakePixelPerfect();
	}
	
	public void SetFillAmount(float fValue)
	{
		m_pSprite.fillAmount = fValue;
	}
	
	public void SetColor(Color theColor)
	{
		m_pSprite.color = theColor;
	}
}
