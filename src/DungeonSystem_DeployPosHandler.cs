/*
 * Loads a named group of deploy positions from the dungeon system, then hands them out in rotation
 * or by index; with no positions loaded, both getters return Vector3.zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class DungeonSystem_DeployPosHandler
{
    int							m_MaxSize = 0;
    int							m_NowPos = 0;
    List<Vector3>				m_Pos = new List<Vector3>();		

	public DungeonSystem_DeployPosHandler()
	{
	}
	public void CreateDeployPos(string PosName, int MaxCount,string DebugFunction, int PosGroupID, bool bRand = true)
	{
		// The dungeon system fills m_Pos; the count it leaves there, not MaxCount, bounds every
		// later lookup, and a mismatch only logs a warning.
		Project1App.instance.DungeonSystem.GetDeployPosByName(PosName, this.m_Pos, MaxCount,PosGroupID, bRand);
		m_MaxSize = m_Pos.Count;
		if (m_MaxSize != MaxCount)
		{
			Debug.LogWarning(DebugFunction + ":取得的佈怪點數點錯誤,應該要有[" + MaxCount + "]個,但取得[" + m_MaxSize + "]個");		
		}	
	}
	public Vector3 GetDeployPos()
	{
        if (m_MaxSize == 0)
        {
            return Vector3.zero;
        }
		// Wraps the cursor, so with three positions successive calls return indices 0, 1, 2, 0, 1
		// and so on.
		if (m_NowPos >= m_MaxSize)
		{
			m_NowPos = 0;
		}
		return m_Pos[m_NowPos++];
	}
	public Vector3 GetDeployPosByIndex(int Index)
	{
        if (m_MaxSize == 0)
        {
            return Vector3.zero;
        }
		// An out-of-range index falls back to the first position rather than throwing.
		if (Index < 0 || Index >= m_MaxSize)
		{
			return m_Pos[0];
		}	
		return m_Pos[Index];
	}
}
