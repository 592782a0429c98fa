/*
 * Appends every pet in m_FilterPet to the output in list order; a null list adds nothing.
 */
using System.Collections.Generic;
using GameFramework;

public class FilterRule_PVPRolePet : I_GameDataFilterRule
{
    public List<S_PetData> m_FilterPet;

    public override void DoFilter(List<I_GameData> pGameDatas)
    {
        if (null == m_FilterPet)
            return;
        foreach (S_PetData pData in m_FilterPet)
            pGameDatas.Add(pData);
    }
}
