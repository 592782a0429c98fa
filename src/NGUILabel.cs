/*
 * Wraps the UILabel that Init finds on the element's object, passing text, alpha, color and effect
 * settings through to it.
 */
using UnityEngine;

public class NGUILabel : NGUIElement
{
	private UILabel m_pLabel;
	
	public override bool Init(GameObject pGameObject)
	{
		base.Init(pGameObject);
		
		m_pLabel = pGameObject.GetComponent<UILabel>();
		if(null == m_pLabel)
		{
			Debug.LogWarning("NGUILabel.Init : 無法取得UILabel");
			return false;
		}
		
		return true;
	}
	
	public UILabel GetUILabel()
	{
		return m_pLabel;
	}
	
	public string Text
	{
		get
		{
			return m_pLabel.text;
		}
		set
		{
			// Null and empty input both clear the label, and a new string is assigned only when
			// different, so repeated equal sets leave the label untouched.
			if( string.IsNullOrEmpty(value) )
			{
				if( !string.IsNullOrEmpty(m_pLabel.text) )
				{
					m_pLabel.text = string.Empty;
				}
			}
			else
			{
				if( m_pLabel.text != value )
				{
					m_pLabel.text = value;
				}
			}
		}
	}
	
	public void SetAlpha(float a)
	{
		m_pLabel.alpha = a;
	}
	
	public void SetColor(Color color)
    {
        m_pLabel.color = color;
    }

    public void SetEffectStyle(UILabel.Effect effectStyle, float effectDistanceX = 1.0f, float effectDistanceY = 1.0f)
    {
        m_pLabel.effectStyle = effectStyle;
        Vector2 distance = new Vector2(effectDistanceX, effectDistanceY);
        m_pLabel.effectDistance = distance;
    }
}
