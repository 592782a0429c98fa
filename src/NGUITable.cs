/*
 * Wraps the UITable that Init finds; Reposition always sets a downward direction, then the column
 * count and padding, before laying the children out.
 */
using UnityEngine;

public class NGUITable : NGUIElement
{
	private UITable m_pTable;
	
	public override bool Init(GameObject pGameObject)
	{
		base.Init(pGameObject);
		
		m_pTable = pGameObject.GetComponent<UITable>();
		if(null == m_pTable)
		{
			Debug.LogWarning("NGUITable.Init : 無法取得UITable");
			return false;
		}
		
		return true;
	}
	
	public void Reposition( int Columns, float PaddingX, float PaddingY )
	{
		m_pTable.direction = UITable.Direction.Down;
		m_pTable.columns = Columns;
		m_pTable.padding = new Vector2(PaddingX, PaddingY);
		m_pTable.Reposition();
	}
}
