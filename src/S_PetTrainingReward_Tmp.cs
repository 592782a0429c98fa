/// <summary>
/// 兼式訓練獎勵
/// </summary>
public class S_PetTrainingReward_Tmp : I_BaseDBF
{
	public int GUID;
	public string Name;
	public string Name_EN;
	public int AddValue;
	public int MaxValue;
	public int DoubleRate;
	public int GiftBox1;
	public int GiftBox2;
	public int GiftBox3;

	public S_PetTrainingReward_Tmp()
	{}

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
		if (!(Record is S_PetTrainingReward_Tmp))
		{
			return;
		}

		// Name is overwritten by TransStringByLanguageType from the Name and Name_EN pair. Rows of
		// another type return above and stay untranslated.
		this.Name = GameDataDB.TransStringByLanguageType(this.Name, this.Name_EN);
	}
	#endregion
}
