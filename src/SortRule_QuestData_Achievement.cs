/*
 * Reorders quest slots so those with a claimable reward come first, keeping the original relative
 * order inside each group.
 */
using System.Collections.Generic;
using GameFramework;
using UnityEngine;

public class SortRule_QuestData_Achievement : I_GameDataSortRule
{
    public SortRule_QuestData_Achievement()
    {
    }

    public override void DoSort(List<I_GameData> pGameDatas, object UserData)
    {
        List<I_GameData> NewGameDatas = new List<I_GameData>();

        //可領取獎勵的排前面
        foreach (I_GameData pGameData in pGameDatas)
        {
            S_QuestSlotInfo pQuestData = pGameData as S_QuestSlotInfo;
            // Every entry must be an S_QuestSlotInfo; any other entry makes the as-cast yield
            // null, and reading the flag then throws.
            if (pQuestData.bCanGetReweard)
                NewGameDatas.Add(pGameData);
        }

        //不可領取獎勵的排後面
        foreach (I_GameData pGameData in pGameDatas)
        {
            S_QuestSlotInfo pQuestData = pGameData as S_QuestSlotInfo;
            if (!pQuestData.bCanGetReweard)
                NewGameDatas.Add(pGameData);
        }

        // Refilling the same list instead of replacing it makes the new order visible to the
        // caller.
        pGameDatas.Clear();
        pGameDatas.AddRange(NewGameDatas);
    }


    #region 可領取獎勵
    /// <summary>
    /// Maps the reward flag to 1 or 0 and compares the two values through CompareValue_DESC.
    /// </summary>
    private int Compar_CanGetReweard(I_GameData pGameDataX, I_GameData pGameDataY)
    {
        int x = GetQuest_CanGetReweard(pGameDataX);
        int y = GetQuest_CanGetReweard(pGameDataY);

        return I_GameDataSortRule.CompareValue_DESC(x, y);
    }

    private int GetQuest_CanGetReweard(I_GameData pGameData)
    {
        S_QuestSlotInfo pQuestData = pGameData as S_QuestSlotInfo;
        if (pQuestData == null)
        {
            UnityEngine.Debug.LogWarning("GetPet_ExpLv:無法將I_GameData轉換為S_PetData");
            return -1;
        }

        return (pQuestData.bCanGetReweard)?1:0;
    }
    #endregion        
}
