/*
 * Holds one forbidden-name row. The static ReplaceStr walks every row of GameDataDB.NameRuleDB and
 * masks each matching word in a name.
 */
using System;
using System.Text;

/// <summary>
/// 名稱審查
/// </summary>
public class S_NameRule_Tmp : I_BaseDBF
{
	public int GUID;
	public string Name;

	public S_NameRule_Tmp()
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
		if (!(Record is S_NameRule_Tmp))
		{
			return;
		}
	}
	#endregion

	#region 常用函式
	public override string ToString()
	{
		StringBuilder sb = new StringBuilder("GUID:" + this.GUID);
		sb.Append("\n Name:" + this.Name);
		return sb.ToString();
	}

	/// <summary>
	/// Same walk as the message filter, but the mask is the full-width '＊', one per character. With
	/// the word "bc", the name "abcd" becomes "a＊＊d". Returns true once any row has matched, and
	/// later rows see the masked text.
	/// </summary>
	public static bool ReplaceStr(ref string nameStr)
	{
		bool bDirty = false;

		GameDataDB.NameRuleDB.ResetByOrder();
		int Size = GameDataDB.NameRuleDB.GetDataSize();

		for (int i = 0; i < Size; ++i)
		{
			S_NameRule_Tmp pTmp = GameDataDB.NameRuleDB.GetDataByOrder();
			if (pTmp == null)
			{
				continue;
			}

			// A word longer than the name cannot be inside it, so Contains is skipped.
			if (nameStr.Length < pTmp.Name.Length)
			{
				continue;
			}

			if (!nameStr.Contains(pTmp.Name))
			{
				continue;
			}

			string replaceStr = string.Empty;
			for (int i2 = 0; i2 < pTmp.Name.Length; ++i2)
			{
				replaceStr += "＊";
			}

			nameStr = nameStr.Replace(pTmp.Name, replaceStr);

			bDirty = true;
		}

		return bDirty;
	}
	#endregion
}
