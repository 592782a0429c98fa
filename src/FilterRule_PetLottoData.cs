/*
 * Appends each pet from m_PetLottoDatas, which must be set before the call, then applies SortRule
 * if one is set.
 */
using System.Collections.Generic;
using GameFramework;

public class FilterRule_PetLottoData : I_GameDataFilterRule
{
    public List<S_PetData> m_PetLottoDatas;

    public override void DoFilter(List<I_GameData> pGameDatas)
    {
        foreach (S_PetData pData in m_PetLottoDatas)
            pGameDatas.Add(pData);

        if (null != SortRule)
            SortRule.DoSort(pGameDatas);
    }
}
