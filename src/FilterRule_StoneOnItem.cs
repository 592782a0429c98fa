/*
 * Appends the stone cards in one item's sCardData to the output list, writing the configured slot
 * and button strings onto each card first. With no target item it warns and adds nothing.
 */
using UnityEngine; 
using System.Collections.Generic;

public class FilterRule_StoneOnItem : I_GameDataFilterRule
{
    public S_ItemData TargetItemData;   //要取的目標道具
    public string PackageSlotString = string.Empty;
    public string FunBtnString = string.Empty;

    public override void DoFilter(List<I_GameData> pGameDatas)
    {
        //先檢查有沒有要顯示的道具
        if (TargetItemData == null)
        {
            Debug.LogWarning("FilterRule_StoneOnItem.DoFilter:設定的道具為空");
            return;
        }

        //把道具裡面的魔法石加入
        foreach (S_CardData pStoneData in TargetItemData.sCardData)
        {
            //因為鑲嵌不能的印字效果是共用的，所以只能在取得物件時做設定，而不是在產生SlotInfo時做設定
            pStoneData.PackageSlotString = PackageSlotString;
            pStoneData.FunBtnString = FunBtnString;

            // No sorting is done here, even when SortRule is set.
            pGameDatas.Add(pStoneData);
        }
    }
}
