/*
 * Keeps the latest cooldown per position; setting a position again replaces its value.
 */
using System.Collections.Generic;

/// <summary>
/// 伺服器同步下來的冷卻時間, 以位置(Pos)存放
/// </summary>
public class CoolDownSystem
{
	Dictionary<int, int> m_CoolDowns = new Dictionary<int, int>();

	public void Initialize()
	{
		m_CoolDowns.Clear();
	}

	public void SetCoolDown(int Pos, int CoolDown)
	{
		m_CoolDowns[Pos] = CoolDown;
	}
}
