/*
 * Holds one banned-word row. The static ReplaceStr walks every row of GameDataDB.MsgRuleDB and
 * masks each word it finds in a message with ASCII asterisks.
 */
using System;
using System.Text;

/// <summary>
/// 名稱審查
/// </summary>
public class S_MsgRule_Tmp : I_BaseDBF
{
	public int GUID;
	public string Name;

	public S_MsgRule_Tmp()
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
		if (!(Record is S_MsgRule_Tmp))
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
	/// Rows apply in table order to the text as already masked. Every occurrence of a word becomes
	/// as many '*' as the word has characters, so "abcde" with the word "bcd" becomes "a***e".
	/// Returns true if at least one row matched.
	/// </summary>
	public static bool ReplaceStr(ref string msgStr)
	{
		bool bDirty = false;

		GameDataDB.MsgRuleDB.ResetByOrder();
		int Size = GameDataDB.MsgRuleDB.GetDataSize();

		for (int i = 0; i < Size; ++i)
		{
			S_MsgRule_Tmp pTmp = GameDataDB.MsgRuleDB.GetDataByOrder();
			if (pTmp == null)
			{
				continue;
			}

			// A word longer than the message cannot occur in it, so the Contains search is
			// skipped.
			if (msgStr.Length < pTmp.Name.Length)
			{
				continue;
			}

			if (!msgStr.Contains(pTmp.Name))
			{
				continue;
			}

			string replaceStr = string.Empty;
			for (int i2 = 0; i2 < pTmp.Name.Length; ++i2)
			{
				replaceStr += "*";
			}

			msgStr = msgStr.Replace(pTmp.Name, replaceStr);

			bDirty = true;
		}

		return bDirty;
	}
	#endregion
}
