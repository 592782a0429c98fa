/*
 * Base class for game data records. Each virtual method logs a warning that a subclass did not
 * override it, then returns a default: false, true (empty) or -1.
 */
using UnityEngine;

public class I_GameData
{
    public I_GameData()
	{
	}
	
	public virtual void ClearUIData()      { UnityEngine.Debug.LogWarning("I_GameData的子類別沒有實作ClearUIData"); }
	public virtual bool CheckNewData()     { UnityEngine.Debug.LogWarning("I_GameData的子類別沒有實作CheckNewData"); return false; }
	public virtual bool IsEmpty()		   { UnityEngine.Debug.LogWarning("I_GameData的子類別沒有實作IsEmpty"); return true; }
    public virtual int  GetID()            { UnityEngine.Debug.LogWarning("I_GameData的子類別沒有實作GetID"); return -1; }

}
