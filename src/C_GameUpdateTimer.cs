/*
 * Accumulates frame deltas and reports when a set interval has elapsed; Stop disables it until
 * InitTimer re-enables it.
 */
using UnityEngine;


public class C_GameUpdateTimer
{
	float		m_MaxTime;
	float		m_NowTime;
	bool		m_bEnable = true;
	
	public C_GameUpdateTimer() {}

	public C_GameUpdateTimer( float MaxTime )
	{
		InitTimer(MaxTime);
	}

	public void InitTimer( float MaxTime )
	{
		m_MaxTime = MaxTime;
		m_NowTime = 0;		
		m_bEnable = true;
	}
	
	public bool UpdateTimer(float DeltaTime)
	{
		if (!m_bEnable)
			return false;
		
		m_NowTime += DeltaTime;
		if (m_NowTime < m_MaxTime)
			return false;
		
		// Keeps the overshoot (max 1.0, now 1.2 leaves 0.2) so intervals don't drift; one call
		// reports at most one tick.
		m_NowTime -= m_MaxTime;
		return true;
	}
	
	public void Reset()
	{
		m_NowTime = 0;
	}

	public float GetNowTimer()
	{
		return m_NowTime;
	}

	public void Stop()
	{
		m_bEnable = false;
	}
	
}
