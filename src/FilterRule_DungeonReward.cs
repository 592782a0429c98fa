/*
 * Copies the reward cards and then the reward items from the two dictionaries into the output
 * list, so cards come first. It then applies SortRule when one is set, which may reorder them.
 */
using System.Collections.Generic;
using GameFramework;

public class FilterRule_DungeonReward : I_GameDataFilterRule
{
    public Dictionary<int, S_ItemData> m_RewardItemData = new Dictionary<int, S_ItemData>();
    public Dictionary<int, S_CardData> m_RewardCardData = new Dictionary<int, S_CardData>();

    public override void DoFilter(List<I_GameData> pGameDatas)
    {
        foreach (var pCard in m_RewardCardData.Values)
            pGameDatas.Add(pCard);

        foreach (var pItem in m_RewardItemData.Values)
            pGameDatas.Add(pItem);

        if (null != SortRule)
            SortRule.DoSort(pGameDatas);
    }
}
