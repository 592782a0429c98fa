/*
 * Records one quest slot's state as plain public fields, which the constructor seeds with the
 * table ID and defaults (position -1, counters zero, flags false). The quest pack is found by
 * QuestPos through the role system, and the quest template by QuestDBFID through the quest table.
 */
using System;
using UnityEngine;

/// <summary>
/// 可開接的任務
/// </summary>
public class S_QuestSlotInfo : I_GameData
{
    public int                  QuestPos;           // 位置
    public int                  QuestDBFID;         // 任務TableID
    public int                  Counter;            // 累積次數
    /// <summary>
    /// Both times start at DateTime.MinValue until something fills them.
    /// </summary>
    public DateTime             StartTime = new DateTime();     // 任務開始時間
    public DateTime             DeadlineTime = new DateTime();    // 活動結束時間
    public bool bFinish;                                        // 是否達成(達成要可以回收任務)
    public bool bCanGetReweard;                                 //是否能領取獎勵
    public bool bNewQuest;                                     // 任務是否是新發佈的
    public bool bItewMallCard_Week;
    public bool bItewMallCard_Month;
    public int DailyQuestCount;                                // 日常任務組數(避免隨機到找不到的部分又產生一個亂數)
    public S_QuestPack childQuestPack;

    public S_QuestSlotInfo(int iQuestDBFID)
    {
        QuestPos = -1;
        QuestDBFID = iQuestDBFID;
        Counter = 0;
        bFinish = false;
        bCanGetReweard = false;
        bNewQuest = false;
        bItewMallCard_Week = false;
        bItewMallCard_Month = false;
        DailyQuestCount = 0;
    }

    /// <summary>
    /// 取得此任務上指定的任務包
    /// </summary>
    public S_QuestPack GetQuestPack()
    {
        S_QuestPack questPack = Project1App.RoleSys().GetQuestPackage_ByPos(QuestPos);
        // A missing pack is logged with its position and returned as null, so callers must check
        // for null.
        if (questPack == null)
        {
            Debug.LogWarning("無法取得任務包[" + QuestPos + "]上的資訊");
            return null;
        }

        return questPack;
    }

    /// <summary>
    /// 依照 QuestDBFID 取得該任務資訊。
    /// </summary>
    public S_Quest_Tmp GetQuestTmp()
    {
        return GameDataDB.QuestDB.GetData(QuestDBFID);
    }
}
