/*
 * Holds one pet-book row. While rows load, it fills two static lookups: pet ID to book flag ID
 * (the row GUID), and group ID to an S_BookGroup that collects the group's pet IDs and reward box.
 * The lookups persist across loads until ClearStaitcData empties them, so that call belongs before
 * a reload. The static queries read only these lookups, and GetPetFlagValue passes the flag ID to
 * RoleSys to learn whether the player owns the pet.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 寵物圖鑑資料
/// </summary>
public class S_PetBook_Tmp : I_BaseDBF
{
	public int GUID;
	public int PetGUID;
	public string Name;
	public int GroudID;
	public int RewardID;

	public S_PetBook_Tmp()
	{ }

	#region 加速用靜態變數
	// 寵物編號 對應寵物圖鑑編號
	private static Dictionary<int, int> PetIDtoFlagID = new Dictionary<int, int>();
	// 寵物圖鑑群組表
	private static Dictionary<int, S_BookGroup> GroupInfo = new Dictionary<int, S_BookGroup>();
	#endregion

	#region I_BaseDBF
	public int GetGUID()
	{
		return GUID;
	}

	/// <summary>
	/// 清除靜態變數
	/// </summary>
	public static void ClearStaitcData()
	{
		PetIDtoFlagID.Clear();
		GroupInfo.Clear();
	}

	/// <summary>
	/// 解析Json資料
	/// </summary>
	/// <param name="JsonString"></param>
	/// <param name="Record"></param>
	public void ParseJson(string JsonString, I_BaseDBF Record)
	{
		if (!(Record is S_PetBook_Tmp))
		{
			return;
		}

		// A pet listed twice keeps the flag of the first row parsed, and later rows only log a
		// warning.
		if (PetIDtoFlagID.ContainsKey(PetGUID))
		{
			UnityEngine.Debug.LogWarning("寵物編號[" + PetGUID + "]已經指定過FlagID[" + PetIDtoFlagID[PetGUID] + "]");
		}
		else
		{
			PetIDtoFlagID.Add(PetGUID, GUID);
		}

		if (!GroupInfo.ContainsKey(GroudID))
		{
			S_BookGroup pInfo = new S_BookGroup();
			pInfo.GroupID = this.GroudID;
			pInfo.GiftBoxID = 0;
			GroupInfo.Add(GroudID, pInfo);
		}

		// Every row adds its pet to its group, so TargetIDs follows row order. A row with RewardID
		// above 0 sets the group's box; if several do, the last one parsed wins, with a warning.
		GroupInfo[GroudID].TargetIDs.Add(this.PetGUID);
		if (this.RewardID > 0)
		{
			if (GroupInfo[GroudID].GiftBoxID != 0)
			{
				UnityEngine.Debug.LogWarning("群組[" + GroudID + "]的獎勵已經指定過GiftBox[" + GroupInfo[GroudID].GiftBoxID + "]");
			}

			GroupInfo[GroudID].GiftBoxID = RewardID;
		}
	}
	#endregion

	#region 常用函式
	/// <summary>
	/// 取得所有群組資訊
	/// </summary>
	/// <returns></returns>
	public static void GetAllGroupInfo(List<S_BookGroup> GroupInfos)
	{
		GameDataDB.PetBookDB.ResetByOrder();

		// The groups are appended to the caller's list, which is not cleared first. Their order is
		// the Dictionary's enumeration order.
		var Enum = GroupInfo.Values.GetEnumerator();
        while (Enum.MoveNext())
		{
            GroupInfos.Add(Enum.Current);
		}
	}

	/// <summary>
	/// 根據寵物編號取得對應旗標編號,如果寵物圖鑑沒有記錄此寵物返回-1
	/// </summary>
	/// <param name="PetID"></param>
	/// <returns></returns>
	private static int GetFlagID_ByPetD(int PetID)
	{
		GameDataDB.PetBookDB.ResetByOrder();
		if (PetIDtoFlagID.ContainsKey(PetID))
		{
			return PetIDtoFlagID[PetID];
		}

		return -1;
	}

	/// <summary>
	/// 取得群組資訊
	/// </summary>
	/// <param name="GroupID"></param>
	/// <returns></returns>
	private static S_BookGroup GetGroupInfo(int GroupID)
	{
		GameDataDB.PetBookDB.ResetByOrder();
		if (GroupInfo.ContainsKey(GroupID))
		{
			return GroupInfo[GroupID];
		}

		return null;
	}

	/// <summary>
	/// 寵物是否已取得
	/// </summary>
	/// <param name="PetID"></param>
	/// <returns></returns>
	public static bool GetPetFlagValue(int PetID)
	{
		GameDataDB.PetBookDB.ResetByOrder();
		int FlagID = GetFlagID_ByPetD(PetID);
		// -1 means the pet has no book row. That case answers false without asking RoleSys.
		if (FlagID == -1)
		{
			UnityEngine.Debug.LogWarning("ShowIcon:無法取得寵物[" + PetID + "]對應的旗標");
			return false;
		}

		return Project1App.RoleSys().GetPetFlagValue(FlagID);
	}
	#endregion
}
