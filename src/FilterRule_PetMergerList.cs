/*
 * Writes the two configured strings onto each pet in PetDatas and appends the pets in order, so
 * the strings stay on the pet objects afterwards. A null or empty list logs a warning and adds
 * nothing.
 */
using System.Collections.Generic;
using GameFramework;
using UnityEngine;

public class FilterRule_PetMergerList : I_GameDataFilterRule
{
    public List<S_PetData> PetDatas;
    public string PackageSlotString = string.Empty;
    public string FunBtnString = string.Empty;

    public override void DoFilter(List<I_GameData> pGameDatas)
    {
        if (null == PetDatas || PetDatas.Count == 0) {
            Debug.LogWarning("FilterRule_PetMergerList.DoFilter:設定的道具為空");
            return;
        }

        foreach (var pPet in PetDatas) {
            pPet.PackageSlotString = PackageSlotString;
            pPet.FunBtnString = FunBtnString;
            pGameDatas.Add(pPet);
        }
    }
}
