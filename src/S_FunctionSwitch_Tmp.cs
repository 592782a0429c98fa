/*
 * Holds one function-switch row. While rows load, the static MaxAutoCheckID keeps the largest
 * number that follows "AutoCheck_" in any Name; every instance shares it, and it is only ever
 * raised.
 */
using System;

/// <summary>
/// 功能開關
/// </summary>
public class S_FunctionSwitch_Tmp : I_BaseDBF
{
	public const string AUTO_CHECK = "AutoCheck_";

	public int GUID;
	public string Name;
	public string FuncName;
	public string FuncName_EN;
	public string IconName;
	public int DungeonDBFID;
	public int FirstOpenUserGuide;
	public int CheckDungeonID;

	public S_FunctionSwitch_Tmp()
	{ }

	public static int MaxAutoCheckID = 0;

	#region I_BaseDBF
	public int GetGUID()
	{
		return this.GUID;
	}

	/// <summary>
	/// 解析Json資料
	/// </summary>
	/// <param name="JsonString"></param>
	/// <param name="Record"></param>
	public void ParseJson(string JsonString, I_BaseDBF Record)
	{
		this.FuncName = GameDataDB.TransStringByLanguageType(this.FuncName, this.FuncName_EN);

		int index = this.Name.IndexOf(AUTO_CHECK);
		if (index >= 0)
		{
			// AUTO_CHECK has 10 characters, so "X_AutoCheck_12" yields "12". A failed TryParse
			// leaves iID at 0, which never raises the maximum.
			string strID = this.Name.Substring(index + 10);
			int iID = 0;
			int.TryParse(strID, out iID);
			if (iID > MaxAutoCheckID)
			{
				MaxAutoCheckID = iID;
			}
		}
	}
	#endregion
}
