using UnityEngine;

/// <summary>
/// 棋盤對戰模式: 保存伺服器送來的棋盤資訊, 收到 DungeonChessInfoDone 後資料才算完整
/// </summary>
public class DungeonChessSystem
{
	S_DungeonChessInfo m_DungeonInfo = null;
	bool m_bInfoReady = false;

	public void Initialize()
	{
		m_DungeonInfo = null;
		m_bInfoReady = false;
	}

	/// <summary>
	/// 新的棋盤資訊, 等待 DungeonChessInfoFinish
	/// </summary>
	public void SetDungeonInfo(S_DungeonChessInfo Info)
	{
		m_DungeonInfo = Info;
		m_bInfoReady = false;
	}

	public void DungeonChessInfoFinish()
	{
		if (m_DungeonInfo == null)
		{
			Debug.LogWarning("DungeonChessInfoFinish:沒有收到棋盤資訊");
			return;
		}
		m_bInfoReady = true;
	}

	/// <summary>
	/// 資料完整時傳回棋盤資訊, 否則為 null
	/// </summary>
	public S_DungeonChessInfo GetDungeonInfo()
	{
		return m_bInfoReady ? m_DungeonInfo : null;
	}
}
