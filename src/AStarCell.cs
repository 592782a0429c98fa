/// <summary>
/// AStar 用的二維格子資料 (CreateCell 之後才能存取)
/// </summary>
public class AStarCell<T>
{
	T[,] m_Cells = new T[0, 0];

	/// <summary>
	/// 建立 Size1 x Size2 的格子, 每格設為 InitValue
	/// </summary>
	public void CreateCell(int Size1, int Size2, T InitValue)
	{
		m_Cells = new T[Size1, Size2];
		for (int i = 0; i < Size1; ++i)
		{
			for (int j = 0; j < Size2; ++j)
			{
				m_Cells[i, j] = InitValue;
			}
		}
	}

	public void SetCell(int Index1, int Index2, T Value)
	{
		m_Cells[Index1, Index2] = Value;
	}

	public T GetCell_Value(int Index1, int Index2)
	{
		return m_Cells[Index1, Index2];
	}
}
