/*
 * Holds one pet level row. While rows load, the static m_PetLevelUpDB groups the rows into per-pet
 * tables, each keyed by the GUID of its level-1 row and sorted by level. GetPetLevelupTmp and
 * GetPetLevelupExp find a single level through the pet template's iPetLvID, and GetPetLv_ByExp
 * maps experience to a level through the grouped table.
 */
using System.Collections.Generic;

/// <summary>
/// 寵物升級參照資料
/// </summary>
public class S_PetLevelUp_Tmp : I_BaseDBF
{
	public int GUID;
	public int iLevel;
	public int iPetID;
	public int iMaxExp;
	public int iAttack;
	public int iAttack_RandValue;
	public int iFocus;
	public int iFocus_RandValue;
	public int iExplosive;
	public int iExplosive_RandValue;
	public int iMaxHP;
	public int iDefine;
	public int iAgility;
	public int iStamina;
	public float fMoveSpeed;

	public S_PetLevelUp_Tmp()
	{}

	#region 加速用靜態變數
	public static Dictionary<int, SortedList<int, S_PetLevelUp_Tmp>> m_PetLevelUpDB = new Dictionary<int, SortedList<int, S_PetLevelUp_Tmp>>();
	#endregion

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
		if (!(Record is S_PetLevelUp_Tmp))
		{
			return;
		}

		// The GUIDs of one pet's levels must run consecutively from level 1. For example, GUID
		// 1005 at iLevel 5 gives the base 1001, the same base as 1001 at level 1.
		int iBeginGUID = this.GUID - this.iLevel + 1;
		if (!m_PetLevelUpDB.ContainsKey(iBeginGUID))
		{
			m_PetLevelUpDB.Add(iBeginGUID, new SortedList<int, S_PetLevelUp_Tmp>());
		}

		// SortedList.Add throws ArgumentException when two rows of one block share a level.
		m_PetLevelUpDB[iBeginGUID].Add(this.iLevel - 1, this);
	}
	#endregion

	#region 常用函式
	public static void ClearStaitcData()
	{
		m_PetLevelUpDB.Clear();
	}

	public static S_PetLevelUp_Tmp GetPetLevelupTmp(int PetID, int Level)
	{
		S_Pet_Tmp pPetTmp = GameDataDB.PetDB.GetData(PetID);
		if (pPetTmp == null)
		{
			UnityEngine.Debug.LogWarning("GetPetLevelupTmp:無法取得寵物[" + PetID + "]的樣版");
			return null;
		}

		// The same consecutive-GUID rule: iPetLvID 1001 at Level 5 looks up row 1005. Level 0 or
		// below reaches rows before the block.
		int PetLevelUpID = pPetTmp.iPetLvID + (Level - 1);
		S_PetLevelUp_Tmp pPetLvTmp = GameDataDB.PetLevelUpDB.GetData(PetLevelUpID);
		if (pPetLvTmp == null)
		{
			UnityEngine.Debug.LogWarning("GetPetLevelupTmp:無法取得寵物[" + PetID + "]在等級[" + Level + "]時所要使用的寵物升級參照資訊[" + PetLevelUpID + "]的樣版");
			return null;
		}

		return pPetLvTmp;
	}

	public static int GetPetLevelupExp(int PetID, int Level)
	{
		S_PetLevelUp_Tmp pPetLvTmp = GetPetLevelupTmp(PetID, Level);
		if (pPetLvTmp == null)
		{
			return 0;
		}

		return pPetLvTmp.iMaxExp;
	}

	public static int GetPetLv_ByExp(int PetLvID, int Exp)
	{
		// PetLvID must be a level-1 base GUID, such as a pet's iPetLvID. An unknown base returns
		// 0.
		GameDataDB.PetLevelUpDB.ResetByOrder();
		if (!m_PetLevelUpDB.ContainsKey(PetLvID))
		{
			return 0;
		}

		SortedList<int, S_PetLevelUp_Tmp> Records = m_PetLevelUpDB[PetLvID];
		// Goes through levels in ascending order and returns the level before the first one whose
		// iMaxExp is at least Exp. If Exp is above every threshold, the result is the highest level.
		foreach (KeyValuePair<int, S_PetLevelUp_Tmp> Rec in Records)
		{
			// With levels 1 to 3 capped at 100, 250 and 500, Exp 50 returns 0, Exp 180 returns 1,
			// and Exp 600 returns 3.
			if (Exp <= Rec.Value.iMaxExp)
			{
				return Rec.Value.iLevel - 1;
			}
		}

		return Records.Values[Records.Count - 1].iLevel;
	}
	#endregion
}
