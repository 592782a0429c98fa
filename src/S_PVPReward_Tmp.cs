/// <summary>
/// PVP獎勵
/// </summary>
public class S_PVPReward_Tmp : I_BaseDBF
{
	public int GUID;
	public string Name;
	public int GiftBoxID;
	public string Desc;
	public string Desc_EN;

	public S_PVPReward_Tmp()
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
		if (!(Record is S_PVPReward_Tmp))
		{
			return;
		}
		// Desc is overwritten with the result of TransStringByLanguageType for the Desc and
		// Desc_EN pair. Records of another type return above with their raw text.
		this.Desc = GameDataDB.TransStringByLanguageType(Desc, this.Desc_EN);
	}
	#endregion
}
