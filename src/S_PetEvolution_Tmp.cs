/// <summary>
/// 寵物進化
/// </summary>
public class S_PetEvolution_Tmp : I_BaseDBF
{
	public int GUID;
	public string Name;
	public string Name_EN;
	public int ItemMallCost;
	public int ItemMallRate;
	public int NormalCost;
	public int NormalRate;
	public float AttrRate;

	public S_PetEvolution_Tmp()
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
		if (!(Record is S_PetEvolution_Tmp))
		{
			return;
		}

		// Name is replaced by the result of TransStringByLanguageType for the Name and Name_EN
		// pair. Rows of another type return above and keep their raw Name.
		this.Name = GameDataDB.TransStringByLanguageType(this.Name, this.Name_EN);
	}
	#endregion
}
