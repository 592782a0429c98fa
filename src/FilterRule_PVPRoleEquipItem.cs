/*
 * Appends every item from the externally set m_FilterItemBody to the output unchanged, and adds
 * nothing when the list is null.
 */
using System.Collections.Generic;
using GameFramework;

public class FilterRule_PVPRoleEquipItem : I_GameDataFilterRule
{
    public List<S_ItemData> m_FilterItemBody;

    public override void DoFilter(List<I_GameData> pGameDatas)
    {
        if (null == m_FilterItemBody)
            return;

        foreach (S_ItemData pData in m_FilterItemBody)
            pGameDatas.Add(pData);
    }
}
