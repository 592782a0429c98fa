/*
 * Wraps the UITextList that Init finds, passing added lines and clear requests straight to it.
 */
using UnityEngine;

public class NGUITextList : NGUIElement
{
	private UITextList m_pTextList;
	
	public override bool Init(GameObject pGameObject)
	{
		base.Init(pGameObject);
		
		m_pTextList = pGameObject.GetComponent<UITextList>();
		if(null == m_pTextList)
		{
			Debug.LogWarning("NGUITextList.Init : UITextList");
			return false;
		}
		
		return true;
	}
	
	public void Add( string text )
	{
		m_pTextList.Add(text);
	}
	
	public void Clear()
	{
		m_pTextList.Clear();
	}
}
