/*
 * Lists story entries: one fixed information entry first, then the begin, boss and end dialogues
 * of each non-elite dungeon the role has, in dungeon order. Each ID goes through AddStory, which
 * checks the dialogue template and adds an S_StorySlotInfo to a shared static buffer. The buffer
 * is cleared per call and then copied to the output.
 */
using UnityEngine; 
using System.Collections.Generic;

public class FilterRule_Story : I_GameDataFilterRule
{
    private static List<S_StorySlotInfo> m_FilterStory = new List<S_StorySlotInfo>();

    public override void DoFilter(List<I_GameData> pGameDatas)
    {
        FilterStory();

        foreach (S_StorySlotInfo pInfo in m_FilterStory)
        {
            pGameDatas.Add(pInfo);
        }
    }

    private void FilterStory()
    {
        m_FilterStory.Clear();

        AddStory((int)FakeDictionary.ENUM_StoryType.Informations);

        // The information entry is added before this lookup, so a null dungeon list still yields
        // that one entry.
        List<S_DungeonData> pDungeons = Project1App.RoleSys().GetDungeonDatas();
        if (pDungeons == null)
        {
            Debug.LogWarning("UIQuestPackage.GetMainQuest:取得的副本資料是null的");
            return;
        }

        foreach (S_DungeonData pData in pDungeons)
        {
            S_Dungeon_Tmp pDungeon = GameDataDB.DungeonDB.GetData(pData.DungeonDBFID);
            if (pDungeon == null)
            {
                continue;
            }

            //不顯示菁英副本的劇情
            if (S_Dungeon_Tmp.IsEliteDungeon(pData.DungeonDBFID) == true)
            {
                continue;
            }

            // An ID of 0 or less means the dungeon has no such dialogue. IDs are not checked for
            // duplicates across dungeons.
            if (pDungeon.BeginDialogueID > 0) AddStory(pDungeon.BeginDialogueID);
            if (pDungeon.BossDialogueID > 0) AddStory(pDungeon.BossDialogueID);
            if (pDungeon.EndDialogueID > 0) AddStory(pDungeon.EndDialogueID);
        }
    }

    private void AddStory(int StoryID)
    {
        //由於公告和新手提示的DialogID沒有定義在StoryTmp
        if (StoryID != (int)FakeDictionary.ENUM_StoryType.Informations)
        {
            S_Dialogue_Tmp pStoryTmp = GameDataDB.DialogueDB.GetData(StoryID);
            if (pStoryTmp == null)
            {
                return;
            }
        }

        S_StorySlotInfo pInfo = new S_StorySlotInfo(StoryID);
        m_FilterStory.Add(pInfo);
    }
}
