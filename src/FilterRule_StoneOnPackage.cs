/*
 * Gathers the role's stone cards from GetWeaponCardDatas into a shared static buffer. When
 * bIncludeWeapone is set, the stones found on weapon items from GetItemBodyDatas are gathered
 * first. DoFilter clears the buffer before each run and both gather methods only append, so weapon
 * stones precede the other stones before sorting. The buffer is copied into a fresh list, sorted
 * with SortRule if one is set, and appended, so entries already in pGameDatas keep their place
 * ahead of the new ones.
 */
using UnityEngine; 
using System.Collections.Generic;

//─────────────-選石-───────────────
//─────────────-魔法石-───────────────
public class FilterRule_StoneOnPackage : I_GameDataFilterRule
{
    public bool bIncludeWeapone = false;
    /// <summary>
    /// This only applies to stones from GetWeaponCardDatas, not to stones read off weapons. Any
    /// negative value, such as the default -1, turns the check off.
    /// </summary>
    public int IgnoreCardPos = -1;  //要忽略的校位(從0開始)
    public ENUM_Quality emQuality = ENUM_Quality.Null;

    /// <summary>
    /// Because this list is static, all instances share it, and each DoFilter call replaces its
    /// contents.
    /// </summary>
    private static List<S_CardData> m_FilterStoneBody = new List<S_CardData>();
    public override void DoFilter(List<I_GameData> pGameDatas)
    {
        m_FilterStoneBody.Clear();

        if (bIncludeWeapone == true)
        {
            FilterStoneOnWeapon();
        }

        FilterStoneData();

        // Sorting this separate list keeps SortRule from reordering what the caller already put in
        // pGameDatas.
        List<I_GameData> GameDatas = new List<I_GameData>();
        foreach (S_CardData pCardData in m_FilterStoneBody)
        {
            GameDatas.Add(pCardData);
        }

        if (SortRule != null)
        {
            //先進行排序
            SortRule.DoSort(GameDatas, null);
        }

        //把結果加入pGameDatas
        pGameDatas.AddRange(GameDatas);
    }

    private void FilterStoneData()
    {
        //先取得所有魔法石的資料
        List<S_CardData> pStoneDatas = Project1App.RoleSys().GetWeaponCardDatas();
        if (pStoneDatas == null) return;

        foreach (S_CardData pStoneData in pStoneDatas)
        {
            //清除之前顯示過的資料 主要是名字部份會用地方可以直接黑色顯示
            pStoneData.ClearUIData();

            if (pStoneData.IsEmpty() == true)
            {
                //假如魔法石格子內部是空的就不要顯示格子
                continue;
            }

            if (IgnoreCardPos >= 0 && IgnoreCardPos == pStoneData.CardPos)
            {
                continue;
            }

            S_WeaponCard_Tmp pWeaponCardTmp = pStoneData.GetWeaponCardTmp();
            if (pWeaponCardTmp == null)
            {
                Debug.LogWarning("角色身上有無法取得樣版的魔法石[" + pStoneData.iCardDBFID + "]");
                continue;
            }

            m_FilterStoneBody.Add(pStoneData);
        }
    }

    private void FilterStoneOnWeapon()
    {
        List<S_ItemData> CharWeaponData = Project1App.RoleSys().GetItemBodyDatas();

        foreach (S_ItemData ItemData in CharWeaponData)
        {
            if (ItemData.IsEmpty() == true)
            {
                continue;
            }
            //再來取得道具的樣版
            S_Item_Tmp pItem_Tmp = ItemData.GetItemTmp();
            if (pItem_Tmp == null)
            {
                Debug.LogWarning("角色身上有無法取得樣版的道具ItemDBFID[" + ItemData.iItemDBFID + "]");
                continue;
            }

            if (pItem_Tmp.ItemType != ENUM_ItemType.Weapon)
            {
                //只有武器才能鑲嵌魔法石
                continue;
            }

            foreach (S_CardData pCardData in ItemData.sCardData)
            {
                if (pCardData.IsEmpty() == true)
                {
                    continue;
                }

                pCardData.ClearUIData();
                //先儲存起來
                m_FilterStoneBody.Add(pCardData);
            }
        }
    }
}
//─────────────-魔法石-[END]───────────────
