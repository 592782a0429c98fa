/*
 * Manages a pool of NGUI slot objects cloned from a hidden template under a grid, and leaves it to
 * subclasses to bind data to each slot. InitSlotContainerBase must run first: it finds the grid,
 * the optional scroll view and the template, then prebuilds slots. ShowData grows the pool as
 * needed, fills slots in order while counting the filled ones in m_NowShowCount, hides the rest
 * and repositions the grid. The focus methods move the scroll view to a slot and record a panel
 * reference position. The drag-finished callback compares the panel against that position and,
 * when m_bFindNearSlot is set, springs to the nearest visible slot in the drag direction.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Base for one list entry wrapping a root GameObject; Init here only logs a warning, so
/// m_RootGameObj stays null unless a subclass assigns it.
/// </summary>
public class cUISlotBase
{
	protected GameObject	m_RootGameObj		= null;
	/// <summary>
	/// Holds the state requested through SetVisible, even while the root object is null;
	/// SetOutOfViewSlotVisible leaves it unchanged.
	/// </summary>
	protected bool			m_bActive			= true;
	/// <summary>
	/// Index of this slot in the container's list; -1 until SetSlotPos assigns one.
	/// </summary>
	protected int			m_SlotPos			= -1;
	//--------------------------------------------------------------------------------------

	public cUISlotBase()
	{
		m_bActive = true;
	}
	
	public GameObject GetRootGameObject()
	{
		return m_RootGameObj;
	}
	
	public virtual void SetVisible( bool bValue )
	{
		// The flag below is recorded even without a root object, so IsVisible reflects the request
		// either way.
		if( m_RootGameObj != null )
		{
			m_RootGameObj.SetActive( bValue );
		}
		m_bActive = bValue;
	}
	//---
	public bool IsVisible()
	{
		return (m_bActive);
	}
	
	public int GetSlotPos()
	{
		return (m_SlotPos);
	}

	public void SetSlotPos( int SlotPos )
	{
		m_SlotPos = SlotPos;
	}
	
	//--------------------------------------------------------------------------------------
	public Vector3 GetPosition()
	{
		// GetPosition returns world space while GetLocalPosition and SetPosition use local space;
		// all three need a root object.
		return m_RootGameObj.transform.position;
	}

	//---
	public Vector3 GetLocalPosition()
	{
		return m_RootGameObj.transform.localPosition;
	}
	
	//---
	public void SetPosition( Vector3 Pos )
	{
		m_RootGameObj.transform.localPosition = Pos;
	}
	
	//--------------------------------------------------------------------------------------
	public virtual void Init( GameObject pRootObj, int SlotPos )
	{
		Debug.LogWarning( "cUISlotBase的子類別沒有實作Init" );
	}
	//---
	public virtual void Release()
	{
		// Clearing the field after Destroy makes a second call do nothing.
		if( m_RootGameObj==null )
			return;
		GameObject.Destroy( m_RootGameObj );
		m_RootGameObj = null;
		return;
	}
	//---
	public virtual void SetGameData( I_GameData pGameData )
	{
		Debug.LogWarning( "cUISlotBase的子類別沒有實作SetGameData" );
	}
	//---
	public virtual I_GameData GetGameData()
	{
		return null;
	}
	//--------------------------------------------------------------------------------------
	public virtual void OnSelected( bool bValue )
	{
		Debug.LogWarning( "cUISlotBase的子類別沒有實作OnSelected" );
	}
	//---------
	public virtual bool OnSelected()
	{
		Debug.LogWarning( "cUISlotBase的子類別沒有實作OnSelected" );
		return false;
	}
	public virtual void SetOutOfViewSlotVisible( bool bValue )
	{	//直接呼叫這裡
		// Only the object is hidden, so IsVisible still tells a slot with data from an unused one.
		if( m_RootGameObj != null )
			m_RootGameObj.SetActive( bValue );
	}
}


//--------------------------------------------------------------------------------------
public class CreateSlotContainerParam
{
	/// <summary>
	/// Names of the optional scroll panel, the grid and the template slot looked up under the base
	/// GUI, plus how many slots to build up front.
	/// </summary>
	public string DraggPanelName	= null;
	public string GridName			= null;
	public string SlotName			= null;
	public int DefaultSlotSize		= 0;
}
public class cUISlotContainerBase
{
	/// <summary>
	/// Template slot, kept inactive; clones are made by switching it active around Instantiate so
	/// each copy starts active.
	/// </summary>
	protected GameObject				m_SlotOrg		= null;
	protected List< cUISlotBase >		m_Slots			= new List< cUISlotBase >();
	protected NGUIGrid					m_Grid			= null;
	protected NGUIScrollView			m_ScrollView	= null;
	protected UIScrollView.Movement			m_ScrollView_Dir	= UIScrollView.Movement.Horizontal;
	protected Vector3					m_DraggPanelPos = Vector3.zero;
	/// <summary>
	/// Number of leading slots currently filled with data; GetSlot and FocusOnSlot treat indices at
	/// or past this as unused.
	/// </summary>
	private int							m_NowShowCount	= 0;
	protected cUISlotBase				m_NowSelectSlot = null;
	/// <summary>
	/// Pool growth when ShowData runs with bFullSlot false: a first build adds m_FirstInitCount
	/// plus items per line times m_DynamicUpdateNeedCount, and later builds add at most
	/// m_DynamicAddCount.
	/// </summary>
	protected int						m_FirstInitCount		= 10;
	protected int						m_DynamicAddCount		= 10;
	protected int						m_DynamicUpdateNeedCount	= 2;
	protected int						m_GridCellWidth			= 0;
	protected int						m_GridCellHeight		= 0;
	protected bool						m_bFindNearSlot			= false;
	//--------------------------------------------------------------------------------------
	public cUISlotContainerBase()
	{
	}

	protected void InitSlotContainerBase( GameObject BaseGUI, CreateSlotContainerParam CreateParam )
	{
		if( !string.IsNullOrEmpty( CreateParam.DraggPanelName ) )
		{
			// The scroll view is optional; without it the focus methods skip panel moves and drag
			// snapping never runs.
			m_ScrollView = GameFramework.NGUICustomTools.GetChild< NGUIScrollView >( BaseGUI, CreateParam.DraggPanelName );
			m_ScrollView_Dir = m_ScrollView.GetDragDir();
			m_ScrollView.OnDragFinishedCallBack = OnDraggPanel_DragFinished;
		}
		m_Grid		= GameFramework.NGUICustomTools.GetChild< NGUIGrid >( BaseGUI, CreateParam.GridName );
		
		// Cell sizes are truncated to ints and used to turn slot indices into scroll offsets and
		// back.
		m_GridCellWidth = (int)m_Grid.GetCellWidth();
		m_GridCellHeight = (int)m_Grid.GetCellHeight();
		
		m_SlotOrg	= m_Grid.Find( CreateParam.SlotName );
		if( m_SlotOrg == null )
		{
			Debug.LogError( "找不到Slot元件[" + CreateParam.SlotName + "]" );
		}
		// The template is hidden so it never appears as an entry itself.
		m_SlotOrg.SetActive(false);
		CreateNewSlot( CreateParam.DefaultSlotSize );
	}
	//---
	void CreateNewSlot( int Count )
	{
		m_SlotOrg.SetActive(true);
		// New slots continue numbering from the current count, so existing slot positions stay
		// stable.
		int Index = m_Slots.Count;
		for( int i = 0; i < Count; i++ )
		{
			GameObject		tRootObj			= GameObject.Instantiate( m_SlotOrg ) as GameObject;
			
			tRootObj.SetActive( true );
			m_Grid.AddChild(tRootObj);
			cUISlotBase		pCreateSlot	= CreateSlot( tRootObj, Index+i );
			m_Slots.Add( pCreateSlot );
		}
		m_SlotOrg.SetActive(false);
		m_Grid.Reposition();
	}
	//---
	protected void Release()
	{
		// Destroys each slot's object and empties the list; the template and m_NowShowCount are
		// left as they are.
		foreach( cUISlotBase pSlot in m_Slots )
		{
			pSlot.Release();
		}
		m_Slots.Clear();
	}
	//--------------------------------------------------------------------------------------
	
	public Vector2 GetDraggPanelLocalPos()
	{
		return ( m_ScrollView.GetPosition() );
	}
	//---
	public void SetDraggable( bool bValue )
	{
		if( m_ScrollView == null )
			return;
		m_ScrollView.SetDraggable( bValue );
	}
	public void ResetSlot()
	{
		// Only hides slots; m_NowShowCount is left for the caller, which ShowData resets itself.
		foreach( cUISlotBase pSlot in m_Slots )
		{
			pSlot.SetVisible(false);
		}
	}
	public void SetAllSlotVisible( bool bValue )
	{
		foreach( cUISlotBase pSlot in m_Slots )
		{
			pSlot.SetVisible( bValue );
		}
		m_NowShowCount = bValue ? m_Slots.Count : 0;
	}
	protected void ShowData( List< object > pGameDatas, bool bFullSlot = true, bool bResetSlot = true )
	{
		if( pGameDatas == null )
			return;
		if( bResetSlot )
			ResetSlot();
		int DataSize	= pGameDatas.Count;
		int SlotSize	= m_Slots.Count;
		int AddCount	= DataSize-SlotSize;
		
		// Example with 4 items per line, m_DynamicUpdateNeedCount 2, m_FirstInitCount 10 and
		// bFullSlot false: an empty pool gets 18 slots even for 3 items; a pool of 18 given 40
		// items grows by m_DynamicAddCount 10, and given 23 items grows by 5. With bFullSlot true
		// the pool grows to fit every item.
		int DynamicAddCount = m_Grid.GetMaxPerLine() * m_DynamicUpdateNeedCount;
		int FirstInitCount = m_FirstInitCount + DynamicAddCount;
		if( AddCount > 0 )
		{
			int CreateCount = 0;
			if( bFullSlot )
			{
				CreateCount = AddCount;
			}
			else
			{
				CreateCount = FirstInitCount;
				if( SlotSize == 0 )
				{	//第一次做
					CreateCount = FirstInitCount;
				}
				else if( AddCount > m_DynamicAddCount )
				{
					CreateCount = m_DynamicAddCount;
				}
				else
				{
					CreateCount = AddCount;
				}
			}
			
			CreateNewSlot( CreateCount );
			SlotSize = m_Slots.Count;
		}
		// With bResetSlot false, filling resumes at m_NowShowCount, so already filled slots keep
		// their data and only later entries are bound.
		if( bResetSlot )
			m_NowShowCount = 0;
		for( int i = m_NowShowCount; i < pGameDatas.Count; i ++ )
		{
			// Entries beyond the pool size are not shown in this call.
			if( i >= SlotSize )
				break;
			m_Slots[i].SetVisible( true );
			SetSlotData( m_Slots[i], pGameDatas[i] );
			m_NowShowCount ++;
		}
		
		// Slots past the shown count are hidden and set to local zero before the grid is
		// repositioned.
		for( int i = m_NowShowCount; i < SlotSize; i++ )
		{
			m_Slots[i].SetVisible(false);
			
			m_Slots[i].SetPosition( Vector3.zero );
		}
		//
		m_Grid.Reposition();
		
		// Subclass hook that runs after layout.
		ShowDataComplete();
	}
	
	/// <summary>
	/// Estimates the slot at the view edge from the grid position plus the scroll offset divided by
	/// the cell size, then widens by SlotViewSize lines each way. Example: horizontal, cell 100,
	/// grid x 0, panel plus offset x -950 gives slot 9; with 2 per line and SlotViewSize 5, slots 0
	/// through 19 count as in view.
	/// </summary>
	public void SetOutOfViewSlotVisible( bool bValue, int SlotViewSize = 5 )
	{
		int ViewStartSlot	= 0;
		int ViewEndSlot		= m_Slots.Count;
		if( m_ScrollView != null )
		{	//---目前使用的這個方法計算會稍有一些誤差
			int SelectSlotPos = 0;
			
			Vector3 GridPos = GetGridPosition();
			Vector3 ScrollViewPos = (m_ScrollView.GetPosition() + m_ScrollView.Offset);
			if( m_ScrollView.GetDragDir() == UIScrollView.Movement.Horizontal )
			{
				SelectSlotPos = Mathf.Abs((int)(GridPos.x + ScrollViewPos.x)/m_GridCellWidth);
			}
			else if( m_ScrollView.GetDragDir() == UIScrollView.Movement.Vertical )
			{
				SelectSlotPos = Mathf.Abs((int)(GridPos.y + ScrollViewPos.y)/m_GridCellHeight);
			}
			
			
			SlotViewSize	*= m_Grid.GetMaxPerLine();
			ViewStartSlot = SelectSlotPos - SlotViewSize;
			if( ViewStartSlot <= 0 )
				ViewStartSlot = 0;
			ViewEndSlot = (SelectSlotPos + SlotViewSize);
			if( ViewEndSlot >= m_Slots.Count )
				ViewEndSlot = m_Slots.Count;
		}
		
		// Slots outside the window get the opposite of bValue, while those inside get bValue only
		// if flagged visible, so unused slots stay hidden.
		for( int i = 0; i < m_Slots.Count; i++ )
		{
			if( i < ViewStartSlot || i > ViewEndSlot )
			{
				m_Slots[i].SetOutOfViewSlotVisible( !bValue );
			}
			else
			{
				if( m_Slots[i].IsVisible() )
				{
					m_Slots[i].SetOutOfViewSlotVisible( bValue );
				}
			}
		}
	}
	
	
	//--------------------------------------------------------------------------------------
	public virtual void FocusOnSlot( int SlotPos, bool bSyncDraggPanel = true )
	{
		if( SlotPos < 0 )
			SlotPos = 0;
		// A position at or past the shown count is pulled back to the last shown slot.
		if( SlotPos >= GetShowCount() )
			SlotPos = Mathf.Max( GetShowCount()-1, 0 );

		// The selection is kept for SelectDefaultSlot, the drag callback and FindNearSlot.
		m_NowSelectSlot = m_Slots[SlotPos];

		if( bSyncDraggPanel && m_ScrollView != null )
		{
			if( m_ScrollView.GetDragDir() == UIScrollView.Movement.Horizontal )
			{
				// Resets and then cancels the panel's current x offset, so the next move is
				// measured from zero.
				m_ScrollView.ResetPosition();
				float OfsPosX = m_ScrollView.transform.localPosition.x;
				m_ScrollView.MoveRelative( new Vector3(-(OfsPosX), 0,0 ) );

				// When the grid wraps, the index becomes a column count: with 3 per line, slot 7
				// is column 2, so the panel moves left by two cell widths.
				int PosCount = SlotPos;
				if( m_Grid.GetMaxPerLine() != 0 )
				{
					switch( m_Grid.GetArrangement() )
					{
					case UIGrid.Arrangement.Horizontal:
						PosCount /= m_Grid.GetMaxPerLine();
						break;
					case UIGrid.Arrangement.Vertical:
						PosCount /= m_Grid.GetMaxPerLine();
						break;
					}
				}
				float SlotWidth = m_GridCellWidth * PosCount;
				m_ScrollView.MoveRelative( new Vector3( -SlotWidth, 0, 0 ) );
			}
			else if( m_ScrollView.GetDragDir() == UIScrollView.Movement.Vertical )
			{
				m_ScrollView.ResetPosition();
				float OfsPosY = m_ScrollView.transform.localPosition.y;
				m_ScrollView.MoveRelative( new Vector3(0,OfsPosY,0 ) );

				// For vertical scrolling, a horizontal arrangement takes the row by division and a
				// vertical arrangement takes the remainder: with 3 per line, slot 7 gives 2 or 1.
				int PosCount = SlotPos;
				if( m_Grid.GetMaxPerLine() != 0 )
				{
					switch( m_Grid.GetArrangement() )
					{
					case UIGrid.Arrangement.Horizontal:
						PosCount /= m_Grid.GetMaxPerLine();
						break;
					case UIGrid.Arrangement.Vertical:
						PosCount %= m_Grid.GetMaxPerLine();
						break;
					}
				}
				float SlotHeight = m_GridCellHeight * PosCount;
				m_ScrollView.MoveRelative( new Vector3( 0, SlotHeight, 0 ) );
			}
		}
		
		// Records the selected slot's local position as the reference the drag callback compares
		// against, with x negated and y as is.
		if( m_ScrollView != null )
		{
			if( m_ScrollView.GetDragDir() == UIScrollView.Movement.Horizontal )
			{
				m_DraggPanelPos.x = -m_NowSelectSlot.GetLocalPosition().x;
			}
			else if( m_ScrollView.GetDragDir() == UIScrollView.Movement.Vertical )
			{
				m_DraggPanelPos.y = m_NowSelectSlot.GetLocalPosition().y;
			}
		}
	}

	/// <summary>
	/// Vertical-only variant that ignores items per line and moves by SlotPos whole cell heights.
	/// </summary>
	public virtual void FocusOnSlot_Verical( int SlotPos, bool bSyncDraggPanel = true)
	{
		if( SlotPos < 0 )
			SlotPos = 0;
		if( SlotPos >= GetShowCount() )
			SlotPos = Mathf.Max( GetShowCount()-1, 0 );
		
		m_NowSelectSlot = m_Slots[SlotPos];

		if( bSyncDraggPanel && m_ScrollView != null )
		{
			m_ScrollView.ResetPosition();
			float OfsPosY = m_ScrollView.transform.localPosition.y;
			m_ScrollView.MoveRelative( new Vector3(0,OfsPosY,0 ) );

			float SlotHeight = m_GridCellHeight * SlotPos;
			m_ScrollView.MoveRelative( new Vector3( 0, SlotHeight, 0 ) );
		}
		
		if( m_ScrollView != null )
		{
			m_DraggPanelPos.y = m_NowSelectSlot.GetLocalPosition().y;
		}
	}
	//---
	public void FocusOnSlot_ByVerical( int SlotSize, int SlotPos, int PageSize )
	{
		// Passes page size, cell height, slot count and position to the framework helper, and does
		// nothing without a scroll view.
		if( m_ScrollView == null )
			return;
		GameFramework.NGUICustomTools.SetDraggablePlane_OnHeight( m_ScrollView, PageSize, m_GridCellHeight, SlotSize, SlotPos );
	}
	
	
	/// <summary>
	/// Refocuses the previous selection, or slot 0 when there is none. An index past the pool falls
	/// back to 0 with a warning, or to -1 on an empty pool. If the chosen slot is hidden, slot 0
	/// becomes -1 and an index at or past the shown count is pulled back to the last shown slot; a
	/// negative result means no focus is made.
	/// </summary>
	protected void SelectDefaultSlot()
	{
		int DefSlot = 0;
		if(m_NowSelectSlot!=null)
		{
			DefSlot = m_NowSelectSlot.GetSlotPos();
		}

		if( DefSlot >= m_Slots.Count )
		{
			if( m_Slots.Count == 0 )
			{
				DefSlot = -1;
			}
			else
			{
				Debug.LogWarning( "UIRoleItemBody.SelectDefaultSlot:取得的NowSelectPos["+DefSlot+"]大於Slot數["+m_Slots.Count+"]" );
				DefSlot = 0;
			}
		}
		if( DefSlot >= 0 && m_Slots[DefSlot].IsVisible() == false )
		{
			if( DefSlot == 0 )
				DefSlot = -1;//---有一個因為按奇怪的按鈕會讓DefSlot變成0
			
			if( DefSlot >= GetShowCount() )
				DefSlot = GetShowCount()-1;
		}

		if( DefSlot >= 0 )
			FocusOnSlot( DefSlot, true );
	}
	//-----
	private void OnDraggPanel_DragFinished( NGUIElement Element, System.Object UserData )
	{
		if( m_ScrollView == null )
			return;
		
		Vector3 PanelPos = m_ScrollView.transform.localPosition;

		float PosOfs = 0;
		if( m_ScrollView.GetDragDir() == UIScrollView.Movement.Horizontal )
		{
			PosOfs = PanelPos.x - m_DraggPanelPos.x;
		}
		else if( m_ScrollView.GetDragDir() == UIScrollView.Movement.Vertical )
		{
			PosOfs = PanelPos.y - m_DraggPanelPos.y;
		}
		// Stored before the early return, so the next drag is measured from here even with no
		// selection.
		m_DraggPanelPos = PanelPos;
		
		if( m_NowSelectSlot == null || PosOfs == 0 )
			return;


		int NowSelectSlot = 0;
		NowSelectSlot = m_NowSelectSlot.GetSlotPos();

		if( m_bFindNearSlot )
		{
			if( PosOfs < 0 )
			{
				FindNearSlot( 0, NowSelectSlot );
			}
			if( PosOfs > 0 )
			{
				FindNearSlot( 1, NowSelectSlot );
			}
		}
	}

	private void FindNearSlot( int Mode, int NowSelectSlot )
	{
		// Converts the clip centre to world space, subtracts the current momentum scaled by
		// momentumAmount times 0.1, then zeroes the momentum.
		UIScrollView pDragPanel = m_ScrollView.GetOrgDraggablePanel();
        Vector4 cr = pDragPanel.panel.clipRange;
		Transform pTran = pDragPanel.panel.cachedTransform;
		Vector3 CurPos = pTran.localPosition;
        CurPos.x += cr.x;
        CurPos.y += cr.y;
        CurPos = pTran.parent.TransformPoint(CurPos);

        Vector3 constraint = pDragPanel.currentMomentum * (pDragPanel.momentumAmount * 0.1f );
		CurPos = CurPos - constraint;
        pDragPanel.currentMomentum = Vector3.zero;
		
		
		// Picks the visible slot with the smallest squared distance on the chosen side of the
		// selection; if none exists, the current selection is kept.
		float		MinDistance = float.MaxValue;
		cUISlotBase	pMinDistanceSlot = null;
		
		int SlotSize = m_Slots.Count;
		if( Mode == 0 )
		{
			for( int i = NowSelectSlot+1; i < SlotSize; i ++ )
			{
				if( !m_Slots[i].IsVisible() )
					continue;
				float NowDistance = (m_Slots[i].GetPosition()-CurPos).sqrMagnitude;
				if( NowDistance < MinDistance )
				{
					MinDistance = NowDistance;
					pMinDistanceSlot = m_Slots[i];
				}
			}
		}
		else
		{
			for( int i = NowSelectSlot-1; i >= 0; i -- )
			{
				if( !m_Slots[i].IsVisible() )
					continue;
				float NowDistance = (m_Slots[i].GetPosition()-CurPos).sqrMagnitude;
				if( NowDistance < MinDistance )
				{
					MinDistance = NowDistance;
					pMinDistanceSlot = m_Slots[i];
				}
			}
		}
		
		
		if( pMinDistanceSlot == null )
		{
			pMinDistanceSlot = m_NowSelectSlot;
		}
		
		SpringSlotToCenter(pMinDistanceSlot.GetSlotPos());
	}

	public void SpringSlotToCenter(int SlotPos)
	{
		cUISlotBase pSlot = GetSlot( SlotPos );
		if( pSlot == null )
		{
			Debug.LogWarning( "SpringSlotToCenter:無取得SlotPos["+SlotPos+"]" );
			return;
		}
		
		// The panel springs only for grids with no per-line limit, while focus is updated in every
		// case without moving the panel.
		if( m_Grid.GetMaxPerLine() == 0 )
			GameFramework.NGUICustomTools.SpringDraggablePlaneToPosition( m_ScrollView, pSlot.GetPosition() );
		
		FocusOnSlot(SlotPos,false);
	}

	//--------------------------------------------------------------------------------------
	public Vector3 GetGridPosition()
	{
		return m_Grid.transform.localPosition;
	}
	public void SetGridPosition( Vector3 Pos )
	{
		m_Grid.transform.localPosition = Pos;
	}
	public int GetShowCount()
	{
		return m_NowShowCount;
	}
	//--
	public cUISlotBase GetSlot( int SlotPos )
	{
		// Only filled slots are returned; any index at or past the shown count gives null.
		if( SlotPos < 0 || SlotPos >= m_NowShowCount )
			return null;
		
		
		return m_Slots[SlotPos];
	}
	//---
	public List<cUISlotBase> GetSlots()
	{
		// Returns the live list, so changes made by a caller affect the container.
		return m_Slots;
	}
	//----------------------------------------------
	public GameObject CloneSlotGameObject()
	{
		// Uses the same activation switch as CreateNewSlot; the clone is added to neither the grid
		// nor the pool.
		m_SlotOrg.SetActive( true );
		GameObject		CloneRootObj= GameObject.Instantiate( m_SlotOrg ) as GameObject;
		m_SlotOrg.SetActive( false );
		return CloneRootObj;
	}
	//--------------------------------------------------------------------------------------
	protected virtual cUISlotBase CreateSlot( GameObject NewSlotGameObject, int SlotPos )
	{
		// Subclass hooks: CreateSlot builds the slot for a clone, SetSlotData binds one entry, and
		// ShowDataComplete follows layout. The base versions only warn, and a null returned by
		// CreateSlot is still added to the pool.
		Debug.LogWarning( "cUISlotContainerBase的子類別沒有實作CreateSlot函式" );
		return null;
	}
	
	protected virtual void SetSlotData( cUISlotBase pSlot, System.Object pData )
	{
		Debug.LogWarning( "cUISlotContainerBase的子類別沒有實作SetSlotData函式" );
	}
	
	protected virtual void ShowDataComplete()
	{
		Debug.LogWarning( "cUISlotContainerBase的子類別沒有實作ShowDataComplete函式" );
	}
}
