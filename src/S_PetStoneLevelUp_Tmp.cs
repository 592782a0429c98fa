/// <summary>
/// 寵物技能升級參照資料
/// </summary>
public class S_PetStoneLevelUp_Tmp : I_BaseDBF
{
	public int GUID;
	public int iLevel;
	public int iPetID;
	public int iMaxExp;

	public S_PetStoneLevelUp_Tmp()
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
	}
	#endregion

	#region 常用函式
	/// <summary>
	/// Finds a pet's skill-stone level row by adding Level - 1 to the template's iPetStoneLvID.
	/// This relies on GUIDs that run consecutively, so iPetStoneLvID 3001 at Level 4 reads row
	/// 3004.
	/// </summary>
	public static S_PetStoneLevelUp_Tmp GetPetStoneLevelupTmp(int PetID, int Level)
	{
		S_Pet_Tmp pPetTmp = GameDataDB.PetDB.GetData(PetID);
		if (pPetTmp == null)
		{
			UnityEngine.Debug.LogWarning("GetPetStoneLevelupTmp:無法取得寵物[" + PetID + "]的樣版");
			return null;
		}

		int PetStoneLevelupID = pPetTmp.iPetStoneLvID + (Level - 1);
		S_PetStoneLevelUp_Tmp pPetStoneTmp = GameDataDB.PetStoneLevelUpDB.GetData(PetStoneLevelupID);
		if (pPetStoneTmp == null)
		{
			UnityEngine.Debug.LogWarning("GetPetStoneLevelupTmp:無法取得寵物[" + PetID + "]在等級[" + Level + "]時所要使用的寵物技能升級參照資訊[" + PetStoneLevelupID + "]的樣版");
			return null;
		}

		return pPetStoneTmp;
	}

	/// <summary>
	/// Returns that row's iMaxExp. Returns 0 when either the pet template or the level row is
	/// missing, so 0 also stands for lookup failure.
	/// </summary>
	public static int GetPetStoneLevelExp(int PetID, int Level)
	{
		S_PetStoneLevelUp_Tmp pTmp = GetPetStoneLevelupTmp(PetID, Level);
		if (pTmp == null)
		{
			return 0;
		}

		return pTmp.iMaxExp;
	}
	#endregion
}
