/*
 * Holds one line of opening-story text with its timing fields. ParseJson localizes Story, then
 * turns each "[L]" marker into a newline, and skips the replace when the localized text is null.
 */
using System;

/// <summary>
/// 開場劇情字串
/// </summary>
public class S_OpeningString_Tmp : I_BaseDBF
{
	public int GUID;
	public float BeginTime;
	public float ShowTime;
	public int Position;
	public string Story;
	public string Story_EN;

	public S_OpeningString_Tmp()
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
		if (!(Record is S_OpeningString_Tmp))
		{
			return;
		}

		this.Story = GameDataDB.TransStringByLanguageType(Story, this.Story_EN);
		if (this.Story!= null)
		{
			this.Story = this.Story.Replace("[L]", "\n");
		}
	}
	#endregion
}
