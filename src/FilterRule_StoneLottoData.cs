/*
 * Appends every card in m_StoneLottoDatas to the output list. If a sort rule is set, it then sorts
 * the whole output list, including entries already in it.
 */
using UnityEngine; 
using System.Collections.Generic;

public class FilterRule_StoneLottoData : I_GameDataFilterRule
{
    public List<S_CardData> m_StoneLottoDatas;

    public override void DoFilter(List<I_GameData> pGameDatas)
    {
        foreach (S_CardData pStoneData in m_StoneLottoDatas)
        {
            pGameDatas.Add(pStoneData);
        }

        if (SortRule != null)
        {
            //先進行排序
            SortRule.DoSort(pGameDatas, null);
        }
    }
}
