//----------------------------------------------------------------------
//* Class: S_Quest_Tmp
//* Desc: 任務樣版。
//* Note:
//*----------------------------------------------------------------------

using UnityEngine;
using System.Collections.Generic;

//樣版
public class S_Quest_Tmp : I_BaseDBF
{
    //基本資訊
    public int GUID;
    //任務類型
    public ENUM_QuestType emQuestType;
	
	//顯示參數=================================================
	public string Name; //名稱
	public string Name_EN; //名稱英文
    public string Note; //,Note說明
    public string Note_EN; //,Note說明英文
    public string ImageIcon;
    //顯示參數=================================================
	
	public int        BeginDungeonID;
	
	public int              EndDungeonID;
	
	public ENUM_QuestExtensionType emExtensionType;
	public int                     QuestTargetID;
	public int                     QuestCount;
	public int                     QuestHeroID;

    public ENUM_QuestDailyTargetType emDailyTargetType;
    public int                     TargetQuestCount;
    public int                     DailyTargetWeight;

    public int                     LoginDays;
    public ENUM_QuestAchievementType emAchievementType;
    public int                        AchievementCount;


    public int                     InitQuest;
    public int                     NextQuestID;

    public int RewardGiftBoxID;



    //*--------------------------------------------------------------
    //No. : 建構子
    //Desc :
    //*--------------------------------------------------------------
    public S_Quest_Tmp()
    {
    }

    /// <summary>
    /// 唯一的 GUID
    /// </summary>
    public int GetGUID()
    {
        return GUID;
    }

    //每日任務ID
    static public Dictionary<int, int> DailyQuests = new Dictionary<int, int>();

    static public void ClearStaitcData()
    {
        // Empties the login-quest table shared by all records. Without this, a reload would find
        // every LoginDays already present and only log duplicate warnings.
        DailyQuests.Clear();
    }

   // 解析 Tmp
    public void ParseJson(string JsonString, I_BaseDBF Record)
    {
        if (Record is S_Quest_Tmp == false)
        { return; }

		Name = GameDataDB.TransStringByLanguageType(Name, Name_EN);
		Note = GameDataDB.TransStringByLanguageType(Note, Note_EN);
        // Login quests are indexed in DailyQuests by their LoginDays value, which maps to this
        // quest's GUID.
        if (emQuestType == ENUM_QuestType.Login)
        {           
            // The first quest parsed for a given day keeps the slot. Later ones with the same
            // LoginDays are left out and only produce a warning.
            if (DailyQuests.ContainsKey(LoginDays) == false)
            {
                DailyQuests.Add(LoginDays, GUID);
            }
            else
            {
                Debug.LogWarning("S_Quest_Tmp:有重覆的每日登入任務存在GUID[" + GUID + "] LoginDays[" +LoginDays+ "]");
            }
        }
    }


    /// <summary>
    /// 取得成就的完成上限數值
    /// </summary>
    /// <returns></returns>
    public int GetAchievementMaxCount()
    {
		int Value = 0;
		// For every achievement type except Dungeon_ChStar, the target is AchievementCount itself.
		if( emAchievementType != ENUM_QuestAchievementType.Dungeon_ChStar )
		{
			Value=AchievementCount;
			return Value;
		}

		// For Dungeon_ChStar, AchievementCount holds a dungeon ID rather than a count. The
		// returned maximum is the best star result the role system reports for that dungeon; the
		// finish count it also fills is not used.
		int iDungeonID = AchievementCount;
		int iBestStar =0;
		int iFinishCount=0;
		Project1App.RoleSys().GetDungeonData_StarInfo( iDungeonID , ref iBestStar , ref iFinishCount );
		Value = iBestStar;
		
        return Value;
    }

    /// <summary>
    /// Shows only the Note text.
    /// </summary>
    public override string ToString()
    {
        System.Text.StringBuilder ISB = new System.Text.StringBuilder("Note:" + Note);

        return ISB.ToString();
    }
}
