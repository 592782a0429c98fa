/*
 * Base for filter rules. DoFilter appends game data to the given list, and subclasses may apply
 * SortRule.
 */
using UnityEngine; 
using System.Collections.Generic;

public class I_GameDataFilterRule
{
    public I_GameDataSortRule SortRule = null;

    public virtual void DoFilter(List<I_GameData> pGameDatas)
    {
        Debug.LogWarning("I_GameDataFilterRule的子類沒有實作DoFilter函式");
        return;
    }

}
