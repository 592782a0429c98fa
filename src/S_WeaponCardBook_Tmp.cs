/*
 * Holds one magic-stone book row. While rows load, it fills two static lookups: card ID to book
 * flag ID (the row GUID), and group ID to an S_WeaponCardBookGroup holding the group's card IDs,
 * reward box and quality. The quality comes from GameDataDB.WeaponCardDB, so that table must be
 * loaded before this one parses. ClearStaitcData empties both lookups before a reload. The queries
 * read only these lookups, and GetWeaponCardFlagValue asks RoleSys whether the player holds the
 * card.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 魔法石圖鑑資料
/// </summary>
public class S_WeaponCardBook_Tmp : I_BaseDBF
{
	public int GUID;
	public int WeaponCardGUID;
	public string Name;
	public int GroudID;
	public int RewardID;

    public S_WeaponCardBook_Tmp()
	{}

	#region 加速用靜態變數
	// 魔法石編號 對應圖鑑旗標編號
	private static Dictionary<int, int> CardIDtoFlagID = new Dictionary<int, int>();
	// 魔法石圖鑑群組表
	private static Dictionary<int, S_WeaponCardBookGroup> GroupInfo = new Dictionary<int, S_WeaponCardBookGroup>();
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
		CardIDtoFlagID.Clear();
		GroupInfo.Clear();
	}

	/// <summary>
	/// 解析Json資料
	/// </summary>
	/// <param name="JsonString"></param>
	/// <param name="Record"></param>
	public void ParseJson(string JsonString, I_BaseDBF Record)
	{
		if (!(Record is S_WeaponCardBook_Tmp))
		{
			return;
		}

		// A card listed twice keeps the first row's flag, and later rows only log a warning.
		if (CardIDtoFlagID.ContainsKey(WeaponCardGUID))
		{
			UnityEngine.Debug.LogWarning("魔法石[" + WeaponCardGUID + "]已經指定過FlagID[" + CardIDtoFlagID[WeaponCardGUID] + "]");
		}
		else
		{
			CardIDtoFlagID.Add(WeaponCardGUID, GUID);
		}

		if (!GroupInfo.ContainsKey(GroudID))
		{
            // The group's quality is taken only from the card of the row that creates the group,
            // and later rows do not change it. A missing card template logs a warning and leaves
            // emQuality as the new group object set it.
            S_WeaponCardBookGroup pInfo = new S_WeaponCardBookGroup();
			pInfo.GroupID = this.GroudID;
			pInfo.GiftBoxID = 0;

            // 取得魔法石的格子品質
            S_WeaponCard_Tmp pWeaponCardTmp = GameDataDB.WeaponCardDB.GetData(WeaponCardGUID);
            if (pWeaponCardTmp == null)
            {
                UnityEngine.Debug.LogWarning("設定魔法石圖鑑時,無法取得魔法石[" + WeaponCardGUID + "]的樣版");
            }
            else
            {
                pInfo.emQuality = pWeaponCardTmp.emQuality;
            }

			GroupInfo.Add(GroudID, pInfo);
		}

		// Card IDs collect in row order. A RewardID above 0 sets the group's box; the last such
		// row wins, with a warning when one was already set.
		GroupInfo[GroudID].TargetIDs.Add(this.WeaponCardGUID);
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
	/// 根據魔法石編號取得對應旗標編號,如果圖鑑沒有記錄此魔法石返回-1
	/// </summary>
	private static int GetFlagID_ByWeaponCardID(int WeaponCardID)
	{
		GameDataDB.WeaponCardBookDB.ResetByOrder();
		if (CardIDtoFlagID.ContainsKey(WeaponCardID))
		{
			return CardIDtoFlagID[WeaponCardID];
		}

		return -1;
	}

    /// <summary>
    /// 取得群組資訊
    /// </summary>
    /// <param name="GroupID"></param>
    /// <returns></returns>
    public static S_WeaponCardBookGroup GetGroupInfo(int GroupID)
    {
        GameDataDB.WeaponCardBookDB.ResetByOrder();
        if (GroupInfo.ContainsKey(GroupID))
        {
            return GroupInfo[GroupID];
        }

        return null;
    }

    /// <summary>
    /// 取得群組資訊 - 以格子品質區分
    /// </summary>
    public static void GetGroupInfo_ByQuality(ENUM_Quality emQuality, List<S_WeaponCardBookGroup> GroupInfos)
    {
        GameDataDB.WeaponCardBookDB.ResetByOrder();

        // Matching groups are appended to the caller's list without clearing it, in the
        // Dictionary's enumeration order.
        var Enum = GroupInfo.Values.GetEnumerator();
        while (Enum.MoveNext())
        {
            if (Enum.Current.emQuality == emQuality)
            {
                GroupInfos.Add(Enum.Current);
            }
        }
    }

    /// <summary>
    /// 魔法石是否已取得
    /// </summary>
    /// <param name="WeaponCardID"></param>
    /// <returns></returns>
    public static bool GetWeaponCardFlagValue(int WeaponCardID)
    {
        int FlagID = GetFlagID_ByWeaponCardID(WeaponCardID);
        // -1 means no book row lists this card. That case returns false without asking RoleSys.
        if (FlagID == -1)
        {
            UnityEngine.Debug.LogWarning("ShowIcon:無法取得魔法石[" + WeaponCardID + "]對應的旗標");
            return false;
        }

        return Project1App.RoleSys().GetWeaponCardBookFlagValue(FlagID);
    }
	#endregion
}
