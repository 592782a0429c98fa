//----------------------------------------------------------------------
//* Class: S_DungeonCompaign_Tmp
//* Desc: 副本活動設定樣版。
//* Note:
//*----------------------------------------------------------------------

using UnityEngine;
using System;


//樣版
public class S_DungeonCompaign_Tmp : I_BaseDBF
{
    //基本資訊
    public int GUID;
    public string Name;
    public string Name_EN;
    public string Desc;
    public string Desc_EN;
    public int GroupID;
    public string GroupDesc;
    public string GroupDesc_EN;

    public ENUM_DungeonCompaignLevel emLevel; //階層關卡單位
    public ENUM_DungeonCompaignType emType; //類型
    public int emWeekDay; //周X
    public string BeginDate; //開始日期
    public string EndData; //結束日期
    public int BeginTime; //開始時間
    public int EndTime; //結束時間
    public int DungeonDBFID;
    
    public S_DungeonCompaign_Tmp()
    {
    }
   

    /// <summary>
    /// 唯一的 GUID
    /// </summary>
    public int GetGUID()
    {
        return GUID;
    }
   
    /// <summary>
    /// 解析 Tmp
    /// </summary>
    /// <param name="JsonString"></param>
    public void ParseJson(string JsonString, I_BaseDBF Record)
    {
        // Only records of this type are checked and localised.
        if (Record is S_DungeonCompaign_Tmp == false)
        { return; }

        //檢查
        if (emType == ENUM_DungeonCompaignType.Day)
        {
            if (BeginDate == null || BeginDate.Length == 0)
            {
                Debug.LogWarning(string.Format("S_DungeonCompaign_Tmp樣版[{0}],BeginData日期設定錯誤[{1}]", GUID, BeginDate));
            }
            
            if (EndData == null || EndData.Length == 0)
            {
                Debug.LogWarning(string.Format("S_DungeonCompaign_Tmp樣版[{0}],EndData日期設定錯誤[{1}]", GUID, EndData));
            }

            // -1 marks an unset time, so a pair like 900 and -1 triggers the first warning.
            if (BeginTime != -1 && EndTime == -1)
            {
                Debug.LogWarning(string.Format("S_DungeonCompaign_Tmp樣版[{0}],有設定BeginTime但沒有設定EndTime", GUID));
            }
            else if (BeginTime == -1 && EndTime != -1)
            {
                Debug.LogWarning(string.Format("S_DungeonCompaign_Tmp樣版[{0}],有設定EndTime但沒有設定BeginTime", GUID));
            }
        }


        // Localised text replaces Name, Desc and GroupDesc. In both descriptions, "[L]" is turned
        // into a line break.
        Name = GameDataDB.TransStringByLanguageType(Name, Name_EN);
        Desc = GameDataDB.TransStringByLanguageType(Desc, Desc_EN);
        if (Desc != null) Desc = Desc.Replace("[L]", "\n");

        GroupDesc = GameDataDB.TransStringByLanguageType(GroupDesc, GroupDesc_EN);
        if (GroupDesc != null) GroupDesc = GroupDesc.Replace("[L]", "\n");
    }

    /// <summary>
    /// 取得副本DBFID
    /// </summary>
    public static int GetDungeonDBFID(int CompaingDBFID)
    {
        // Looks up the campaign by its table ID and returns -1 when it is absent.
        S_DungeonCompaign_Tmp iTmp = GameDataDB.DungeonCompaignDB.GetData(CompaingDBFID);
        if(iTmp == null)
        { return -1; }

		return iTmp.DungeonDBFID;
    }

    /// <summary>
    /// 取得副本Tmp
    /// </summary>
    /// <param name="CompaingDBFID"></param>
    /// <returns></returns>
    public static S_Dungeon_Tmp GetDungeonTmp(int CompaingDBFID)
    {
		// Chains the campaign lookup into the dungeon table. An unknown campaign ID reaches
		// DungeonDB.GetData as -1.
		return GameDataDB.DungeonDB.GetData( GetDungeonDBFID(CompaingDBFID));
    }
}
