/*
 * Holds one quest entry, with its slot, quest ID, progress count, finish flag and deadline, and
 * resolves its template and quest type from GameDataDB.QuestDB.
 */
using System;

public class S_QuestPack:I_GameData
{
    public int QuestPos;
    public int QuestID;
    public int Count;
    public bool bFinish;
    public DateTime DeadlineTime;
    #region 功能函式

    #region IsEmpty 查詢當前資料是Null or 0

    /// <summary>
    /// 查詢當前資料是Null or 0
    /// </summary>
    public override bool IsEmpty()
    {
        // Only a quest ID of exactly 0 counts as empty; negative IDs do not.
        if (this.QuestID == 0)
        {
            return true;
        }

        return false;
    }

    #endregion

    #region GetID

    /// <summary>
    /// 取得任務編號
    /// </summary>
    public override int GetID()
    {
        return this.QuestID;
    }

    #endregion

    #region GetQuestTmp

    /// <summary>
    /// 取得任務樣版資料
    /// </summary>
    public S_Quest_Tmp GetQuestTmp()
    {
        return GameDataDB.QuestDB.GetData(this.QuestID);
    }

    #endregion

    #region GetQuestType

    /// <summary>
    /// 取得任務類型
    /// </summary>
    public ENUM_QuestType GetQuestType()
    {
        S_Quest_Tmp QuestTmp = GetQuestTmp();
        if (QuestTmp == null)
        {
            // A missing template maps to the Null type.
            return ENUM_QuestType.Null;
        }

        return QuestTmp.emQuestType;
    }

    #endregion
    #endregion

}
