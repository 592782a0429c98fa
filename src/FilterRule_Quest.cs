/*
 * Builds the list of quest slot entries shown by a quest screen or a quest bar. It reads the
 * role's dungeon records, quest packages and refresh-event counters, and turns each match into an
 * S_QuestSlotInfo. DoFilter picks one of two paths by bQuestBar; each path clears and refills a
 * static buffer shared by every instance. DoFilter then appends that buffer to the caller's list
 * and runs the sort rule if one is set. CheckQuestState reuses the UI path to derive indicator
 * flags, so any call on any instance overwrites the buffer contents.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Linq;

public class FilterRule_Quest : I_GameDataFilterRule
{
    /// <summary>
    /// Selects the quest bar path (daily targets) instead of the UI path driven by emQuestType.
    /// </summary>
    public bool bQuestBar;
    /// <summary>
    /// Category used by the UI path and by CheckQuestState; the quest bar path ignores it and
    /// always filters DailyTarget.
    /// </summary>
    public ENUM_QuestType emQuestType;

    /// <summary>
    /// Static, so every instance shares it; each filter pass clears it before adding entries.
    /// </summary>
    static List<S_QuestSlotInfo> m_FilterQuest = new List<S_QuestSlotInfo>();
    /// <summary>
    /// Appends to pGameDatas without clearing it, so existing entries are kept and are included in
    /// the sort.
    /// </summary>
    public override void DoFilter(List<I_GameData> pGameDatas)
    {
        if (!bQuestBar)
        {
            FilterForQuestUI();
        }
        else
        {
            FilterForQuestBar();
        }

        foreach (S_QuestSlotInfo tempSlot in m_FilterQuest)
        {
            pGameDatas.Add(tempSlot);
        }

        if (SortRule != null)
            SortRule.DoSort(pGameDatas, null);
    }
    /// <summary>
    /// 在一般的Quest UI 中需要做的過濾方式
    /// </summary>
    void FilterForQuestUI()
    {
        // Without this clear, entries from an earlier pass, possibly by another instance, would be
        // returned again.
        m_FilterQuest.Clear();

        switch (emQuestType)
        {
            case ENUM_QuestType.Main:
                {
                    // Full-star entries are added before the main entries, so they come first in
                    // the list before any sort.
                    FilterFullStarQuest();
                    FilterMainQuest(false);
                }
                break;

            case ENUM_QuestType.Extension:
            case ENUM_QuestType.Achievement:
            case ENUM_QuestType.Active:
                {
                    // Passes the field as the type; Active additionally appends month and week
                    // card entries after its quests.
                    FilterQuest(emQuestType);

                    if (emQuestType == ENUM_QuestType.Active)
                        FilterForItemMallCard();
                }
                break;

            case ENUM_QuestType.Login:
                {
                    FilterDailyLoginQuest();
                }
                break;

            default:
                // For unhandled types the buffer stays empty, so DoFilter adds nothing.
                Debug.LogWarning("沒有針對過條件[" + emQuestType + "]設定過濾方式");
                break;
        }
    }
    /// <summary>
    /// 在檢查區的任務需要做的過濾方式
    /// </summary>
    void FilterForQuestBar()
    {
        m_FilterQuest.Clear();

        FilterQuest(ENUM_QuestType.DailyTarget);

        // Orders by quest id ascending; the loop below then moves rewardable entries to the front
        // while keeping them in ascending order.
        m_FilterQuest.Sort((S_QuestSlotInfo left, S_QuestSlotInfo right) =>
        {
            return left.QuestDBFID.CompareTo(right.QuestDBFID);
        });

        List<S_QuestSlotInfo> tempFilterQuest = new List<S_QuestSlotInfo>();
        foreach (S_QuestSlotInfo info in m_FilterQuest)
        {
            if (info.bCanGetReweard)
            {
                tempFilterQuest.Add(info);
            }
        }
        // Reversing is needed because each item is inserted at index 0. Example: ids 3,5,8 with 5
        // and 8 rewardable: reversed [8,5]; after moving 8 the list is [8,3,5], after moving 5 it
        // is [5,8,3].
        tempFilterQuest.Reverse();

        foreach (S_QuestSlotInfo tempinfo in tempFilterQuest)
        {
            m_FilterQuest.Remove(tempinfo);
            m_FilterQuest.Insert(0, tempinfo);
        }
    }
    // 檢查目前任務資訊，（這麼做比較單純初期做法是為了不寫一個session來記錄此類的狀態）
    public void CheckQuestState(ref bool bCanFinish, ref bool bNewQuest)
    {
        FilterForQuestUI();

        foreach (S_QuestSlotInfo info in m_FilterQuest)
        {
            if (info.bNewQuest)
            {
                bNewQuest = true;
            }

            switch (emQuestType)
            {
                case ENUM_QuestType.Main:
                    {
                        // The current checkpoint entry has both flags false, so only finished main
                        // dungeons with an unclaimed reward count.
                        if (info.bFinish && info.bCanGetReweard)
                            bCanFinish = true;
                    }
                    break;
                case ENUM_QuestType.Extension:
                    {
                        if (info.bFinish)
                        {
                            // Extension entries count as soon as they are finished, whatever
                            // bCanGetReweard holds.
                            bCanFinish = true;
                        }
                    }
                    break;
                case ENUM_QuestType.Achievement:
                case ENUM_QuestType.Active:
                    {
                        // Card entries from FilterForItemMallCard in the CanReceive state meet
                        // this condition, because their bFinish stays at its default.
                        if (info.bCanGetReweard && !info.bFinish)
                            bCanFinish = true;
                    }
                    break;
                case ENUM_QuestType.Login:
                    {
                        if (info.bCanGetReweard && !info.bFinish)
                            bCanFinish = true;
                    }
                    break;

                default:
                    Debug.LogWarning("CheckQuestState:沒有支援類型[" + emQuestType + "]的確認方式");
                    break;
            }
        }
    }

    /// <summary>
    /// When bShowLast is false, adds one finished entry per main dungeon record whose template has
    /// a quest. In every case it then appends the next checkpoint's quest as an unfinished entry.
    /// </summary>
    private void FilterMainQuest(bool bShowLast)
    {
        List<S_DungeonData> tempDungeons = Project1App.RoleSys().GetDungeonDatas();
        if (tempDungeons == null)
        {
            Debug.LogWarning("UIQuestPackage.GetMainQuest:取得的副本資料是null的");
            return;
        }

        if (!bShowLast)
        {
            foreach (S_DungeonData data in tempDungeons)
            {
                S_Dungeon_Tmp tmpDungeon = GameDataDB.DungeonDB.GetData(data.DungeonDBFID);
                if (tmpDungeon == null)
                    continue;
                if (tmpDungeon.emDungeonType != ENUM_DungeonType.Main)
                    continue;

                // 沒任務的不顯示於主線
                if (tmpDungeon.QuestID <= 0)
                    continue;

                S_QuestSlotInfo tempSlotInfo = new S_QuestSlotInfo(tmpDungeon.QuestID);
                tempSlotInfo.bFinish = true;
                // 沒有領獎記錄表示可以領
                tempSlotInfo.bCanGetReweard = data.RewardID == 0;
                m_FilterQuest.Add(tempSlotInfo);
            }
        }

        // 發送大關卡任務
        int CheckPointDBFID = 0;
        // 沒通關任何普通關，走這裡
        if (Project1App.RoleSys().GetMaxPassedNormalDungeonDBFID() <= 0)
        {
			// When no normal dungeon has been passed, the fixed id 101 is used as the checkpoint.
			CheckPointDBFID = 101;
        }
        else
        {
            S_Dungeon_Tmp tempCheckPointDB = GameDataDB.DungeonDB.GetData(Project1App.RoleSys().GetMaxPassedNormalDungeonDBFID());
            if (tempCheckPointDB == null)
            {
                Debug.LogWarning("UIQuestPackage.GetMainQuest:無法取得副本[" + Project1App.RoleSys().GetMaxPassedNormalDungeonDBFID() + "]的樣版");
            }
            else
            {
                // If the template is missing, CheckPointDBFID stays 0.
                CheckPointDBFID = tempCheckPointDB.iNextDungeonDBFID;
            }
        }

        // The checkpoint entry is added only if its template is found, with both flags false.
        S_Dungeon_Tmp tmpCheckPointDB = GameDataDB.DungeonDB.GetData(CheckPointDBFID);
        if (tmpCheckPointDB != null)
        {
            S_QuestSlotInfo tempSlotInfo = new S_QuestSlotInfo(tmpCheckPointDB.QuestID);
            tempSlotInfo.bFinish = false;
            tempSlotInfo.bCanGetReweard = false;
            m_FilterQuest.Add(tempSlotInfo);
        }
    }
    /// <summary>
    /// 過濾主線未全滿任務（由於全滿便會被移除所以需要另加濾鏡）
    /// </summary>
    void FilterFullStarQuest()
    {
        // Adds an entry only when all of these hold: a Main or Elite dungeon, a FullStarQuestID
        // above 0, a Class of at least 5, and a FullStarRewardID of 0.
        List<S_DungeonData> tempDungeons = Project1App.RoleSys().GetDungeonDatas();
        if (tempDungeons == null)
        {
            Debug.LogWarning("UIQuestPackage.GetMainQuest:取得的副本資料是null的");
            return;
        }

        foreach (S_DungeonData data in tempDungeons)
        {
            S_Dungeon_Tmp tmpDungeon = GameDataDB.DungeonDB.GetData(data.DungeonDBFID);
            if (tmpDungeon == null)
                continue;
            if (tmpDungeon.emDungeonType != ENUM_DungeonType.Main && tmpDungeon.emDungeonType != ENUM_DungeonType.Elite)
                continue;

            // 沒任務的不顯示於主線
            if (tmpDungeon.FullStarQuestID <= 0)
                continue;
            //需為3顆星
            if (data.Class < 5)
                continue;
            //尚未領取獎勵
            if ((int)data.FullStarRewardID != 0)
                continue;

            S_QuestSlotInfo tempSlotInfo = new S_QuestSlotInfo(tmpDungeon.FullStarQuestID);
            tempSlotInfo.bFinish = true;
            // The check above has already required FullStarRewardID == 0, so this is always true
            // here.
            tempSlotInfo.bCanGetReweard = data.FullStarRewardID == 0;
            m_FilterQuest.Add(tempSlotInfo);
        }
    }

    private void FilterQuest(ENUM_QuestType emQuestType)
    {
        // The parameter hides the field; the quest bar path passes DailyTarget here.
        List<S_QuestPack> tempAchievements = Project1App.RoleSys().GetQuestPackage();
        if (tempAchievements == null)
        {
            Debug.LogWarning("UIQuestPackage.GetAchievementQuest:取得的任務包是null的");
            return;
        }

        foreach (S_QuestPack pack in tempAchievements)
        {
            if (pack.IsEmpty())
                continue;

            // 過濾掉內部系統用的任務
            if (pack.QuestID == -10000 || pack.QuestID == -10001)
            {
                continue;
            }

            S_Quest_Tmp tempQuestDB = GameDataDB.QuestDB.GetData(pack.QuestID);
            if (tempQuestDB == null)
            {
                Debug.LogWarning("UIQuestPackage.GetAchievementQuest:無法取得任務[" + pack.QuestID + "]的樣版");
                continue;
            }

            // The type comes from the quest template, not from the pack.
            if (tempQuestDB.emQuestType != emQuestType)
                continue;

            S_QuestSlotInfo tempSlotInfo = new S_QuestSlotInfo(pack.QuestID);
            tempSlotInfo.QuestPos = pack.QuestPos;
            tempSlotInfo.Counter = pack.Count;
            tempSlotInfo.bFinish = pack.bFinish;

            switch (emQuestType)
            {
                case ENUM_QuestType.Extension:
                    {
                        // Finish=true可以領獎
                        tempSlotInfo.bCanGetReweard = pack.bFinish;
                    }
                    break;
                case ENUM_QuestType.Achievement:
                case ENUM_QuestType.Active:
                    {
                        // 看completecount
                        int MaxCount = tempQuestDB.GetAchievementMaxCount();
                        // Example: Counter 3 with MaxCount 5 gives false; a Counter of 5 or more
                        // gives true.
                        tempSlotInfo.bCanGetReweard = tempSlotInfo.Counter >= MaxCount;
                    }
                    break;
                case ENUM_QuestType.SignIn:
                case ENUM_QuestType.DailyTarget:
                    {
                        tempSlotInfo.bCanGetReweard = pack.bFinish;
                        // The helper may overwrite DeadlineTime, Counter, StartTime and both flags
                        // on this entry.
                        if (tempQuestDB.emDailyTargetType == ENUM_QuestDailyTargetType.SignIn)
                            SettingDailyTargetSingInQuest(tempAchievements, tempSlotInfo, pack);
                    }
                    break;
                default:
                    // The entry is still added below, with bCanGetReweard left at its constructor
                    // value.
                    Debug.LogWarning("FilterQuest:沒有針對類型[" + emQuestType + "]設計領獎方式 ");
                    break;
            }

            m_FilterQuest.Add(tempSlotInfo);
        }
    }
    /// <summary>
    /// 使用者每日任務的目標是簽到，此方法需要額外設定
    /// </summary>
    private void SettingDailyTargetSingInQuest(List<S_QuestPack> pQuestPackages, S_QuestSlotInfo tempSlotInfo, S_QuestPack pQuestPack)
    {
        // Collects every SignIn-type pack from the whole package list, not only the current pack.
        List<S_QuestPack> tempSignInDatas = new List<S_QuestPack>();
        
        foreach (S_QuestPack tempData in pQuestPackages)
        {
            if (tempData.GetQuestType() == ENUM_QuestType.SignIn)
            {
                tempSignInDatas.Add(tempData);
            }
        }

        if (tempSignInDatas.Count == 0)
        {
            Debug.Log("DBF設定有問題，請檢查每日簽到任務的任務類別設定是否正確");
            return;
        }
        // 用過期時間做排序
        tempSignInDatas.Sort((S_QuestPack x, S_QuestPack y) =>
        {
            // Sorts by DeadlineTime descending, latest first.
            return (-x.DeadlineTime.CompareTo(y.DeadlineTime));
        });

        DateTime timeNow    = Project1App.instance.GetServerTimeNow();
        S_QuestPack matchData  = null;
        int resetSingIn    = 0;
        // 找尋自己目前應該執行哪個簽到任務
        foreach (S_QuestPack tempData in tempSignInDatas)
        {
            // resetSingIn counts the finished sign-in packs. Because the list is descending,
            // matchData ends as the earliest deadline still in the future. Example: deadlines
            // D3>D2>D1 with now between D1 and D2: D3 is picked, then D2 replaces it, so D2 is the
            // match.
            if (tempData.bFinish)
            {
                resetSingIn += 1;
            }
            if (tempData.DeadlineTime > timeNow)
            {
                matchData = tempData;
            }
        }
        // 整個任務都完成：過期、已領取
        if (matchData == null)
        {
            // When no deadline is in the future, the pack with the latest deadline is used.
            matchData = tempSignInDatas[0];
        }

        tempSlotInfo.DeadlineTime      = matchData.DeadlineTime;
        tempSlotInfo.Counter         = resetSingIn;
        // Also writes the count into the pack object that was passed in, not just into the slot.
        pQuestPack.Count = resetSingIn;

        S_Quest_Tmp tempQuestDB = GameDataDB.QuestDB.GetData(matchData.QuestID);
        if (tempQuestDB == null)
        {
            Debug.LogWarning("無法取得任務[" + tempSlotInfo.QuestDBFID + "]的樣版");
            return;
        }

        // The template's Begin minus End value is used as an hour offset from the deadline.
        // Example: Begin 0 and End 24 give -24, so StartTime falls 24 hours before the deadline.
        int beginDungeonId = (tempQuestDB.BeginDungeonID - tempQuestDB.EndDungeonID);
        tempSlotInfo.StartTime = matchData.DeadlineTime.AddHours(beginDungeonId);
        tempSlotInfo.childQuestPack    = matchData;

        // The window is inclusive at both ends.
        bool boxInTime = (tempSlotInfo.StartTime <= timeNow && timeNow <= tempSlotInfo.DeadlineTime);
        // Outside the window, an unfinished match leaves bCanGetReweard as FilterQuest set it from
        // the daily target pack.
        if (matchData.bFinish)
        {
            tempSlotInfo.bFinish = matchData.bFinish;
        }
        else if (boxInTime)
        {
            tempSlotInfo.bCanGetReweard = !matchData.bFinish;
        }
    }

    /// <summary>
    /// 過濾出月卡或週卡
    /// </summary>
    private void FilterForItemMallCard()
    {
        // The month card entry is added before the week card entry.
        FilterForItemMallCard_CheckState(ENUM_GameRefreshEvent.ItemMallMonthCard);
        FilterForItemMallCard_CheckState(ENUM_GameRefreshEvent.ItemMallWeekCard);
    }

    private void FilterForItemMallCard_CheckState(ENUM_GameRefreshEvent emCardType)
    {
        // The refresh-event id is read as a card state; the Null state adds no entry.
        ENUM_ItemMallCardState emCardState = (ENUM_ItemMallCardState)Project1App.RoleSys().GetGameRefreshEventID(emCardType);
        if (emCardState == ENUM_ItemMallCardState.Null)
            return;

        // Quest id 0 is used; the entry is identified by its card flag.
        S_QuestSlotInfo tempSlotInfo = new S_QuestSlotInfo(0);
        switch (emCardType)
        {
            case ENUM_GameRefreshEvent.ItemMallWeekCard:
                tempSlotInfo.bItewMallCard_Week = true;
                break;
            case ENUM_GameRefreshEvent.ItemMallMonthCard:
                tempSlotInfo.bItewMallCard_Month = true;
                break;
            default:
                Debug.LogWarning("沒有針對[" + emCardType + "]設計任務加入的方式");
                return;
        }
        tempSlotInfo.Counter = Project1App.RoleSys().GetGameRefreshEventCount(emCardType);

        switch (emCardState)
        {
            case ENUM_ItemMallCardState.CanReceive:
                tempSlotInfo.bCanGetReweard = true;
                break;
            case ENUM_ItemMallCardState.Received:
                tempSlotInfo.bFinish = true;
                break;
            default:
                // Other states still add the entry, with both flags left at their defaults.
                Debug.LogWarning("沒有針對[" + emCardState + "]設計獎勵領取方式");
                break;
        }
        m_FilterQuest.Add(tempSlotInfo);
    }
    /// <summary>
    /// 過濾每日登入的任務項目
    /// </summary>
    private void FilterDailyLoginQuest()
    {
        // The count is used as the claimable limit and the id as the finished threshold.
        int currentCountMax = Project1App.RoleSys().GetGameRefreshEventCount(ENUM_GameRefreshEvent.DailyQuest);
        int currentCount    = Project1App.RoleSys().GetGameRefreshEventID(ENUM_GameRefreshEvent.DailyQuest);
        int tempCurrentCountMax = 1;

        GameDataDB.QuestDB.ResetByOrder();
        // Positions are numbered from 1 in dictionary order. Example: with currentCountMax 2, only
        // the first two entries are claimable.
        foreach (int tempQuestDBF in S_Quest_Tmp.DailyQuests.Values)
        {
            S_Quest_Tmp tempQuestDB = GameDataDB.QuestDB.GetData(tempQuestDBF);
            if (tempQuestDB == null)
            {
                Debug.LogWarning("FilterDailyLoginQuest:無法取得任務[" + tempQuestDBF + "]的樣版");
                continue;
            }

            S_QuestSlotInfo tempSlotInfo = new S_QuestSlotInfo(tempQuestDBF);
            tempSlotInfo.DailyQuestCount = tempCurrentCountMax;
            
            if (tempCurrentCountMax <= currentCountMax)
            {
                tempSlotInfo.bCanGetReweard = true;
            }
            else
            {
                tempSlotInfo.bCanGetReweard = false;
            }
            tempCurrentCountMax += 1;

            // Compares the event id against the quest id, not the position. Example: with
            // currentCount 1003 and ids 1001 to 1005, the first three entries are finished.
            if (currentCount >= tempQuestDBF)
            {
                tempSlotInfo.bFinish = true;
            }
            else
            {
                tempSlotInfo.bFinish = false;
            }
            
            m_FilterQuest.Add(tempSlotInfo);
        }
    }
}
