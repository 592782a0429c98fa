/*
 * Billboard data: an entry with a time window, title and image address that counts as empty when
 * its title has zero length, plus a billboard_record array wrapper.
 */
using UnityEngine;
using System;
using GameFramework;


public class S_BillBoardInfo : I_GameData
{
	public DateTime BeginTime;
	public DateTime EndTime;
	public string Title = string.Empty;
	public string ImageURL = string.Empty;
	
	public override bool IsEmpty()
	{
		return ( Title.Length == 0 );
	}
}

public class billboard_data
{
	public billboard_record[]	data;
}
