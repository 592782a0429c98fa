using System;

/// <summary>
/// 隨機取名間格
/// </summary>
public class S_RandRoleName_Tmp : I_BaseDBF
{
	public int GUID;
	public string FirstName;
	public string SecondName;
	public string FirstName_EN;
	public string SecondName_EN;

	public S_RandRoleName_Tmp()
	{ }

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
		if (!(Record is S_RandRoleName_Tmp))
		{
			return;
		}

		this.FirstName = GameDataDB.TransStringByLanguageType(this.FirstName, this.FirstName_EN);
		this.SecondName = GameDataDB.TransStringByLanguageType(this.SecondName, this.SecondName_EN);
	}
	#endregion

	#region 常用函式
	/// <summary>
	/// 取得一個隨機姓名
	/// </summary>
	/// <returns></returns>
	public static string GetRaneRoleName()
	{
		GameDataDB.RandRoleNameDB.ResetByOrder();
		int Count = GameDataDB.RandRoleNameDB.GetDataSize();
		string FirstName = "Null";

		// GUIDs run from 1 to Count, so the excluded upper bound is Count + 1. This assumes GUIDs
		// are numbered from 1 in a row. A GUID with no record falls back to "Null".
		int RandGUID = UnityEngine.Random.Range(1, Count + 1);
		S_RandRoleName_Tmp pTmp = GameDataDB.RandRoleNameDB.GetData(RandGUID);
		if (pTmp != null)
		{
			FirstName = pTmp.FirstName;
		}

		string SecondName = "Null";
		// The second name is drawn on its own, so both halves can come from different rows.
		RandGUID = UnityEngine.Random.Range(1, Count + 1);
		pTmp = GameDataDB.RandRoleNameDB.GetData(RandGUID);
		if (pTmp != null)
		{
			SecondName = pTmp.SecondName;
		}

		return FirstName + SecondName;
	}
	#endregion
}
