/*
 * Shows a countdown to a deadline measured against the app's server time, writing the text to a
 * label, a text mapping entry, or both. SetColdDown or SetDeadlineTime starts it and draws it
 * once; Update redraws only when m_UpdateTimer.UpdateTimer returns true. The text is days, hours,
 * minutes and seconds joined by colons, or a short form, with an optional prefix looked up by
 * string ID.
 */
using UnityEngine;
using System;

public class cUIColdDownTimerLab
{
	C_TextMapping	m_TextMapping = null;
	int m_MappingID	= -1;
	int m_PreStrID	= -1;
	//
	NGUILabel	m_pShowLab		= null;
	DateTime	m_Deadline		= new DateTime();
	bool		m_bShortTime	= false;
	bool		m_bShowFull		= true;
	
	bool m_bOnColdDown = false;
	C_GameUpdateTimer m_UpdateTimer = new C_GameUpdateTimer( 1.0f );
	
    //--------------------------------------------------------------------------------------

	public void Init( NGUILabel pLab )
	{
		m_pShowLab = pLab;
	}
	//---
	public void SetPreStrID( int StrID )
	{
		m_PreStrID = StrID;
	}
	//---
	public void Init( C_TextMapping pTextMapping, int MappingID )
	{
		m_TextMapping	= pTextMapping;
		m_MappingID		= MappingID;
	}
	//---
	public void Reset()
	{
		m_TextMapping = null;
		m_pShowLab = null;
		StopTimer();
	}
	//---
	public void StopTimer()
	{
		m_bOnColdDown = false;
	}
	public bool OnColdDown(){ return m_bOnColdDown; }
	
	//---
	public void SetColdDown( int ColdDownTime, bool bShowFull, bool bShortTime = false  )
	{
		DateTime tTime;
		tTime = GetDateTime_ByAddSecond( ColdDownTime );
		SetDeadlineTime(tTime, bShowFull, bShortTime );
	}
	//---
	public static DateTime GetDateTime_ByAddSecond( int Seconds )
	{
		// TimeSpan normalizes seconds past 59; a negative count gives a deadline in the past.
		TimeSpan tTimeSpan = new TimeSpan(0, 0, Seconds );
		DateTime tDateTime = Project1App.instance.GetServerTimeNow();
		return ( tDateTime + tTimeSpan );
	}
	public void SetDeadlineTime( DateTime tTime, bool bShowFull, bool bShortTime = false )
	{
		m_bShowFull		= bShowFull;
		m_bShortTime	= bShortTime;
		m_Deadline		= tTime;
		m_bOnColdDown	= true;
		ShowTimeStr();
	}
	//---
	public int GetColdDownTime()
	{
		DateTime tNow;
		tNow = Project1App.instance.GetServerTimeNow();
		// Truncates toward zero and turns negative once the deadline has passed.
		return ((int)((m_Deadline - tNow).TotalSeconds));
	}

	//--------------------------------------------------------------------------------------
	public bool Update()
	{
		if( !m_UpdateTimer.UpdateTimer(Time.deltaTime) )
			return false;

		if( m_pShowLab != null || m_TextMapping != null )
		{
			ShowTimeStr();
		}

		return true;
	}
	//---
	public string GetTimeStr()
	{
		DateTime	tNow;
		tNow = Project1App.instance.GetServerTimeNow();
		TimeSpan	DiffTime;
		DiffTime = m_Deadline - tNow;
		// A passed deadline displays as zero rather than as a negative time.
		if( DiffTime.TotalSeconds <= 0 )
			DiffTime = new TimeSpan(0,0,0);

		string		TimeStr;
		
		TimeStr = string.Empty;
		// Example with bShowFull false and 1 h 5 min 3 s left: days are skipped because TotalDays
		// is below 1, giving 01:05:03; with bShowFull true the result is 0:01:05:03.
		AddTimeString( ref TimeStr, "{0}",   DiffTime.Days,    DiffTime.TotalDays,    true );
		AddTimeString( ref TimeStr, "{0:00}", DiffTime.Hours,   DiffTime.TotalHours,   true );
		AddTimeString( ref TimeStr, "{0:00}", DiffTime.Minutes, DiffTime.TotalMinutes, true );
		AddTimeString( ref TimeStr, "{0:00}", DiffTime.Seconds, DiffTime.TotalSeconds, false );
		
		if( m_PreStrID > 0 )
		{
			TimeStr = GameDataDB.StrID( m_PreStrID ) + TimeStr;
		}
		
		return (TimeStr);
	}
	//---
	public string GetShortTimeStr()
	{
		DateTime	tNow;
		tNow = Project1App.instance.GetServerTimeNow();
		TimeSpan	DiffTime;
		DiffTime = m_Deadline - tNow;
		if( DiffTime.TotalSeconds <= 0 )
			DiffTime = new TimeSpan(0,0,0);

		string		TimeStr;
		
		TimeStr = string.Empty;
		// Short form: whole days followed by the text with ID 740, otherwise hours:minutes,
		// otherwise a fixed 00:01 when under a minute remains.
		if( DiffTime.Days > 0 )
		{
			TimeStr += string.Format( "{0}{1}", DiffTime.Days, GameDataDB.StrID(740) );
		}
		else if( DiffTime.TotalSeconds >= 60 )
		{
			AddTimeString( ref TimeStr, "{0:00}", DiffTime.Hours,   DiffTime.TotalHours,   true );
			AddTimeString( ref TimeStr, "{0:00}", DiffTime.Minutes, DiffTime.TotalMinutes, false );
		}
		else
		{
			TimeStr += "00:01";
		}
		
		if( m_PreStrID > 0 )
		{
			TimeStr = GameDataDB.StrID( m_PreStrID ) + TimeStr;
		}

		return (TimeStr);
	}

    //--------------------------------------------------------------------------------------
	void ShowTimeStr()
	{
		string TimeStr = string.Empty;
		
		if( m_bShortTime )
		{
			TimeStr = GetShortTimeStr();
		}
		else
		{
			TimeStr = GetTimeStr();
		}

		if( m_pShowLab != null )
		{
			m_pShowLab.Text = TimeStr;
		}

		// The mapping is written only when it has entries.
		if( m_TextMapping != null && m_TextMapping.GetCount() > 0 )
		{
			m_TextMapping.ShowText( m_MappingID, TimeStr, true );
		}
	}
	
	/// <summary>
	/// Without full display, a part is left out while its total is under one unit; a colon is added
	/// only once some text exists and bAddFinish is set.
	/// </summary>
	void AddTimeString( ref string ShowStr, string FormatStr, int NowCount, double CheckCount, bool bAddFinish)
	{
		
		string TimeStr = string.Format( FormatStr, NowCount );
		if( m_bShowFull )
		{
			ShowStr += TimeStr;
		}
		else
		{
			if( CheckCount >= 1 )
			{
				ShowStr += TimeStr;
			}
		}

		if( ShowStr.Length > 0 && bAddFinish )
		{
			ShowStr += ":";
		}
	}
}
