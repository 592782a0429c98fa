/// <summary>
/// 轉輪點獎勵
/// </summary>
public class S_DTTreasure_Tmp : I_BaseDBF
{
	public int GUID;
	public string Name;
	public int Percent;
	public int GiftBoxID;
	public string Name_EN;
	public S_DTTreasure_Tmp()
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
		if (!(Record is S_DTTreasure_Tmp))
		{
			return;
		}
		// Name is overwritten with what TransStringByLanguageType returns for the Name and Name_EN
		// pair. Records of another type leave at the early return above and keep their raw text.
		this.Name = GameDataDB.TransStringByLanguageType(Name, this.Name_EN);
	}
	#endregion
}
