/*
 * Keeps a list of game data records indexed by position. `SyncData` pads the list with new empty
 * `T` entries when it writes past the end. Lookups and empty-slot counts use the `I_GameData`
 * methods, and `m_MaxDataSize` only affects `GetData_EmptyCount`.
 */
using UnityEngine;
using System.Collections.Generic;

public class TRoleDataContainer<T> where T: I_GameData, new()
{
	private int						m_MaxDataSize;
	private List< T >	m_Data = new List< T >();

	public TRoleDataContainer( int MaxDataSize )
	{
		m_MaxDataSize = MaxDataSize;
	}

	public int Count
	{
		get
		{
			return m_Data.Count;
		}
	}
	
	/// <summary>
	/// Example: with 3 entries, Pos 5 gives an offset of 2, so 3 new entries are added (indices 3
	/// to 5) and then index 5 is written. A negative Pos is ignored, and Pos is not checked against
	/// `m_MaxDataSize`.
	/// </summary>
	public void SyncData( int Pos, T NewData, bool bShowMsg = false )
	{
		if( Pos < 0 )
			return;
		
		//是很算是否超出索引，若超出則補T
		int OffsetData = Pos - m_Data.Count;
		if( OffsetData >= 0 )
		{
			for( int Loop = 0; Loop <= OffsetData; ++Loop )
				m_Data.Add( new T() );
		}
		if( Pos >= m_Data.Count )
		{
			Debug.LogWarning( "TRoleDataContainer<" + typeof(T).Name + ">.SyncData:沒有足夠的空間同步位置[" + Pos + "]上的資訊" );
			return;
		}

		m_Data[ Pos ] = NewData;
		if( bShowMsg )
			Debug.Log( "同步" + typeof(T).Name + " Pos[" + Pos + "]" );
	}

    public List<T> GetDatas()
    {
        return m_Data;
    }

    public T GetData_ByPos(int Pos)
    {
        if (Pos < 0 || Pos >= m_Data.Count)
            return null;

        return m_Data[Pos];
    }

	/// <summary>
	/// Returns the first record whose `GetID` matches, or null if none does.
	/// </summary>
	public T GetData_ByDBFID( int ID )
	{
		foreach( T Data in m_Data )
		{
			if( Data.GetID() == ID )
				return Data;
		}
		return null;
	}

	public int GetData_NotEmptyCount()
	{
		int MaxCount = 0;
		foreach( T Data in m_Data )
		{
			if( !Data.IsEmpty() )
				++MaxCount;
		}
		
		return MaxCount;
	}
	
	public int GetData_EmptyPos()
	{
		int IDX = m_Data.Count;
		for( int Loop = 0; Loop < IDX; ++Loop )
		{
			if( m_Data[ Loop ].IsEmpty() )
				return Loop;
		}
		return -1;
	}

	/// <summary>
	/// Positions not yet created count as empty. Example: 4 entries with 1 empty and a maximum of
	/// 10 gives 1 + 6 = 7. A positive `LimitSize` replaces the maximum.
	/// </summary>
	public int GetData_EmptyCount( int LimitSize = 0 )
	{
		int MaxPet = 0;
		foreach( T Data in m_Data )
		{
			if( Data.IsEmpty() )
				++MaxPet;
		}
		if( m_MaxDataSize == 0 )
			Debug.LogWarning( "角色容器" + typeof(T).Name + ".GetData_EmptyCount:需要設定資料上限");
		
		int MaxDataSize = m_MaxDataSize;
		if( LimitSize > 0 )
			MaxDataSize = LimitSize;
		if( m_Data.Count < MaxDataSize )
			MaxPet += (MaxDataSize - m_Data.Count);
		
		return MaxPet;
	}
}
