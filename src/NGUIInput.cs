/*
 * Wraps the UIInput that Init finds on the element's object, exposing its text, focus and
 * character limit.
 */
using UnityEngine;

public class NGUIInput : NGUIElement
{
	private UIInput m_pInput;
	
	public override bool Init(GameObject pGameObject)
	{
		base.Init(pGameObject);
		
		m_pInput = pGameObject.GetComponent<UIInput>();
		if(null == m_pInput)
		{
			Debug.LogWarning("NGUIInput.Init : 無法取得UIInput");
			return false;
		}
		
		return true;
	}
	
	public string Text
	{
		get
		{
			return m_pInput.text;
		}
		set
		{
			// Null and empty both become string.Empty, and text is assigned only when it differs,
			// so setting an unchanged value writes nothing to the UIInput.
			if( string.IsNullOrEmpty(value) )
			{
				if( !string.IsNullOrEmpty(m_pInput.text) )
				{
					m_pInput.text = string.Empty;
				}
			}
			else
			{
				if( m_pInput.text != value )
				{
					m_pInput.text = value;
				}
			}
		}
	}
	
	public void SetFocus( bool bValue )
	{
		m_pInput.selected = bValue;
	}
	
	public bool IsFocus()
	{
		return m_pInput.selected;
	}

	public void SetCharacterLimit(int limitCount)
	{
		m_pInput.characterLimit = limitCount;
	}
	
	public UIInput GetUIInput()
	{
		return m_pInput;
	}
}
