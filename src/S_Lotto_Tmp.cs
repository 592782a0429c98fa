/*
 * Holds one lottery row. ParseJson turns the BeginDate and EndData strings into the tBeginDate and
 * tEndData DateTime fields and reads the prize IDs into LottoInfo.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 抽獎
/// </summary>
public class S_Lotto_Tmp : I_BaseDBF
{
	public int GUID;
	public ENUM_LottoContentType ContentType;
	public ENUM_LottoCostType CostType;
	public string BeginDate;
	public string EndData;
	public DateTime tBeginDate;
	public DateTime tEndData;

	// 獎項資訊
	public List<int> LottoInfo = new List<int>();

	public S_Lotto_Tmp()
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
		if (!(Record is S_Lotto_Tmp))
		{
			return;
		}

		// A null or empty date becomes the Unix epoch in UTC. Any other text goes through
		// DateTime.Parse, which throws on text it cannot read.
		if (this.BeginDate == null || this.BeginDate == string.Empty)
		{
			this.tBeginDate = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		}
		else
		{
			this.tBeginDate = DateTime.Parse(this.BeginDate);
		}

		if (this.EndData == null || this.EndData == string.Empty)
		{
			this.tEndData = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		}
		else
		{
			this.tEndData = DateTime.Parse(this.EndData);
		}

		JsonData2 pJson = new JsonData2(JsonString);
		// Keys ID_0 through ID_49 are read in order. Each call appends 50 entries, so LottoInfo[i]
		// matches ID_i when the list started empty.
		for (int i = 0; i < 50; ++i)
		{
			int ID = ParseTools.ParseInt(pJson, string.Format("ID_{0}", i));
			LottoInfo.Add(ID);
		}
	}
	#endregion
}
