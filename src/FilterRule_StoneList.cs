/*
 * Appends a caller-supplied list of stone cards to the output list, writing the configured slot
 * and button strings onto each card first. A null or empty CardDatas only logs a warning and adds
 * nothing.
 */
using UnityEngine; 
using System.Collections.Generic;

//─────────────-選石-───────────────
//───────────-魔法石-──────────────
public class FilterRule_StoneList : I_GameDataFilterRule
{
    public List<S_CardData> CardDatas;  //要顯示的道具
    public string PackageSlotString = string.Empty;
    public string FunBtnString = string.Empty;

    public override void DoFilter(List<I_GameData> pGameDatas)
    {
        //先檢查有沒有要顯示的道具
        if (CardDatas == null || CardDatas.Count == 0)
        {
            Debug.LogWarning("FilterRule_StoneOnItem.DoFilter:設定的道具為空");
            return;
        }

        //把道具裡面的魔法石加入
        foreach (S_CardData pStoneData in CardDatas)
        {
            //因為鑲嵌不能的印字效果是共用的，所以只能在取得物件時做設定，而不是在產生SlotInfo時做設定
            pStoneData.PackageSlotString = PackageSlotString;
            pStoneData.FunBtnString = FunBtnString;

            // Entries are added unsorted. The strings set above stay on these card objects after
            // the call.
            pGameDatas.Add(pStoneData);
        }
    }
}
//─────────────-選石-[END]───────────────
//───────────-魔法石-[END]──────────────
