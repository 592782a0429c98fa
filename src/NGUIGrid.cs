/*
 * Wraps the UIGrid that Init finds on the element's object; Init must succeed before any other
 * method is used, and the cell setters do not call Reposition themselves.
 */
using UnityEngine;

public class NGUIGrid : NGUIElement
{
	private UIGrid m_pGrid;
	
	public override bool Init(GameObject pGameObject)
	{
		base.Init(pGameObject);
		
		m_pGrid = pGameObject.GetComponent<UIGrid>();
		if(null == m_pGrid)
		{
			Debug.LogWarning("NGUIGrid.Init : 無法取得UIGrid");
			return false;
		}
		
		return true;
	}
	
	public void Reposition()
	{
		m_pGrid.Reposition();
	}
	
	public void Reposition( int MaxPerLine, float CellWidth, float CellHeight )
	{
		// Cell settings are applied before the layout call so that it places children with the new
		// values.
		m_pGrid.maxPerLine	= MaxPerLine;
		m_pGrid.cellWidth	= CellWidth;
		m_pGrid.cellHeight	= CellHeight;
		m_pGrid.Reposition();
	}
	
	public UIGrid.Arrangement GetArrangement()
	{
		return m_pGrid.arrangement;
	}
	
	public int GetMaxPerLine()
	{
		return m_pGrid.maxPerLine;
	}
	
	public float GetCellWidth()
	{
		return m_pGrid.cellWidth;
	}

	public void SetCellWidth(float Width)
	{
		m_pGrid.cellWidth = Width;
	}
	
	public float GetCellHeight()
	{
		return m_pGrid.cellHeight;
	}

	public void SetCellHeight(float Height)
	{
		m_pGrid.cellHeight = Height;
	}
}
