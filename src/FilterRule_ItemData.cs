/*
 * Selects item-body entries from the role system for the item UI and marks each one with
 * bCanEquip. FilterItemData is the shared core: it keeps items matching the requested slot, weapon
 * family, armor sex and normal-item type, and clears bCanEquip on items above the hero level.
 * DoFilter either lists and sorts matches for the current hero or, when bCanDelItem is set,
 * collects the items ranked after the equipped one in each slot for both heroes.
 * GetItemPos_ForMaxValue reuses the core to find the best defence item a hero's level allows. The
 * static m_FilterItemBody list is shared by all instances.
 */
using System.Collections.Generic;
using GameFramework;
using UnityEngine;

/// <summary>
/// 濾掉所有無法裝備的道具
/// </summary>
public class FilterRule_ItemData : I_GameDataFilterRule
{
    /// <summary>
    /// Only GetHeroInfo reads this, to check that hero data exists; the weapon type, sex and level
    /// it returns come from the current hero.
    /// </summary>
    public int HeroID;
    public ENUM_EquipSelect emEquipSelect;
    /// <summary>
    /// When set, a weapon is kept only if at least one card in its sCardData is not empty.
    /// </summary>
    public bool bWithStone;
    public ENUM_NormalItemType emNormalItemType;
    public bool bCanDelItem;
    public int NowEquipItemPos = -1; // 裝備原本所在的ItemPos

    /// <summary>
    /// Shared by every instance and cleared at the start of each pass, so results from an earlier
    /// call do not carry over.
    /// </summary>
    private static List<S_ItemData> m_FilterItemBody = new List<S_ItemData>(); //先濾掉無法裝備於角色的英雄

    /// <summary>
    /// Returns the ItemPos of the first defence-sorted item whose template EquipLv is at most the
    /// hero's level, or -1 if none qualifies. Hero 1 counts as Boy and any other ID as Girl.
    /// Matching runs with level 0, which is why the level is checked again below.
    /// </summary>
    public int GetItemPos_ForMaxValue(ENUM_EquipSelect emEquipType, int HeroID)
    {
        m_FilterItemBody.Clear();

        ENUM_EquipSex emHeroSex = HeroID == 1 ? ENUM_EquipSex.Boy : ENUM_EquipSex.Girl;
        List<S_ItemData> pFilterItemBody = new List<S_ItemData>();
        FilterItemData(pFilterItemBody, emEquipType, ENUM_NormalItemType.Null, ENUM_WeaponType.Null, emHeroSex, 0);
        List<I_GameData> pFilterItemBody_GameData = new List<I_GameData>();
        foreach (S_ItemData pData in pFilterItemBody)
            pFilterItemBody_GameData.Add(pData);

        // Replaces SortRule on the instance, so a later DoFilter_ForUIView call also sorts by
        // defence.
        SortRule = new SortRule_ItemData(ENUM_ItemSort.Defence);
        SortRule.DoSort(pFilterItemBody_GameData, NowEquipItemPos);

        // Stays 0 when the hero is missing, so only items with EquipLv 0 or below can be returned.
        int iHeroLv = 0;
        S_HeroData pHeroData = Project1App.RoleSys().GetHeroData(HeroID);
        if (null == pHeroData) {
            Debug.LogWarning("無法取得HeroID[" + HeroID + "]的資料");
        } else {
            iHeroLv = pHeroData.iLevel;
        }

        foreach (S_ItemData pData in pFilterItemBody_GameData) {
            if (null == pData)
                continue;

            var pItemTmp = pData.GetItemTmp();
            if (null == pItemTmp)
                continue;

            if (pItemTmp.EquipLv > iHeroLv)
                continue;

            return pData.ItemPos;
        }

        return -1;
    }

    public override void DoFilter(List<I_GameData> pGameDatas)
    {
        if (!bCanDelItem)
            DoFilter_ForUIView(pGameDatas);
        else
            DoFilter_ForCanDelItem(pGameDatas);
    }

    /// <summary>
    /// If HeroID has no data, GetHeroInfo leaves Null, Null and 0. Null weapon type skips the
    /// bow/staff check, and Null sex keeps only armor whose sex is Null. Level 0 lists every item
    /// with EquipLv above 0 but marks it as not equippable.
    /// </summary>
    private void DoFilter_ForUIView(List<I_GameData> pGameDatas)
    {
        ENUM_WeaponType emWeaponType = ENUM_WeaponType.Null;
        ENUM_EquipSex emHeroSex = ENUM_EquipSex.Null;
        int iHeroLv = 0;
        GetHeroInfo(ref emWeaponType, ref emHeroSex, ref iHeroLv);

        m_FilterItemBody.Clear();
        FilterItemData(m_FilterItemBody, emEquipSelect, emNormalItemType, emWeaponType, emHeroSex, iHeroLv);
        foreach (S_ItemData pData in m_FilterItemBody)
            pGameDatas.Add(pData);

        if (null != SortRule)
            SortRule.DoSort(pGameDatas, NowEquipItemPos);
    }

    /// <summary>
    /// Runs the per-slot pass for each enum value from Head to BagPack for heroes 1 and 2, then
    /// weapons as bows for hero 1 and staves for hero 2; only the per-slot pass skips items already
    /// collected.
    /// </summary>
    private void DoFilter_ForCanDelItem(List<I_GameData> pGameDatas)
    {
        m_FilterItemBody.Clear();

        #region 找出能刪除的道具
        for (ENUM_EquipSelect i = ENUM_EquipSelect.Head; i <= ENUM_EquipSelect.BagPack; ++i) {
            DoFilter_ForCanDelItem(i, 1);
            DoFilter_ForCanDelItem(i, 2);
        }

        ENUM_EquipSelect emSel = ENUM_EquipSelect.Weapon;
        DoFilter_ForCanDelItemForWeapon(emSel, ENUM_WeaponType.LightBow, 1);
        DoFilter_ForCanDelItemForWeapon(emSel, ENUM_WeaponType.LightStaff, 2);
        #endregion 找出能刪除的道具

        foreach (S_ItemData pData in m_FilterItemBody)
            pGameDatas.Add(pData);
    }

    /// <summary>
    /// Sorts this hero's matching items by defence and adds each item after the first one found at
    /// the equipped position; if no item sits there, nothing is added. Example: sorted positions 7,
    /// 3, 9 with 3 equipped adds only 9.
    /// </summary>
    private void DoFilter_ForCanDelItem(ENUM_EquipSelect emEquipType, int HeroID)
    {
        ENUM_EquipSex emHeroSex = HeroID == 1 ? ENUM_EquipSex.Boy : ENUM_EquipSex.Girl;
        List<S_ItemData> pFilterItemBody = new List<S_ItemData>();
        FilterItemData(pFilterItemBody, emEquipType, ENUM_NormalItemType.Null, ENUM_WeaponType.Null, emHeroSex, 0);
        List<I_GameData> pFilterItemBody_GameData = new List<I_GameData>();
        foreach (S_ItemData pData in pFilterItemBody)
            pFilterItemBody_GameData.Add(pData);

        int iEquipSelectPos = UI_ItemPackage.GetEquipItemPos(emEquipType, HeroID);
        SortRule = new SortRule_ItemData(ENUM_ItemSort.Defence);
        SortRule.DoSort(pFilterItemBody_GameData, NowEquipItemPos);
        bool bFoundEquipedItem = false;
        foreach (S_ItemData pData in pFilterItemBody_GameData) {
            if (null == pData)
                continue;

            if (pData.ItemPos == iEquipSelectPos && !bFoundEquipedItem) {
                bFoundEquipedItem = true;
                continue;
            } else if (bFoundEquipedItem && !m_FilterItemBody.Contains(pData)) {
                m_FilterItemBody.Add(pData);
            }
        }
    }

    /// <summary>
    /// Same scan as the per-slot pass, but sorted by attack without stones, and after the equipped
    /// item only items with no stones are added, with no duplicate check.
    /// </summary>
    private void DoFilter_ForCanDelItemForWeapon(ENUM_EquipSelect emEquipType, ENUM_WeaponType emWeaponType, int HeroID)
    {
        ENUM_EquipSex emHeroSex = HeroID == 1 ? ENUM_EquipSex.Boy : ENUM_EquipSex.Girl;
        List<S_ItemData> pFilterItemBody = new List<S_ItemData>();
        FilterItemData(pFilterItemBody, emEquipType, ENUM_NormalItemType.Null, emWeaponType, emHeroSex, 0);
        List<I_GameData> pFilterItemBody_GameData = new List<I_GameData>();
        foreach (S_ItemData pData in pFilterItemBody)
            pFilterItemBody_GameData.Add(pData);

        int iEquipSelectPos = UI_ItemPackage.GetEquipItemPos(emEquipType, HeroID);
        SortRule = new SortRule_ItemData(ENUM_ItemSort.Attack_NoStone);
        SortRule.DoSort(pFilterItemBody_GameData, NowEquipItemPos);
        bool bFoundEquipedItem = false;
        foreach (S_ItemData pData in pFilterItemBody_GameData) {
            if (null == pData)
                continue;

            if (pData.ItemPos == iEquipSelectPos && !bFoundEquipedItem) {
                bFoundEquipedItem = true;
                continue;
            } else if (!pData.StoneIsEmpty()) {
                continue;
            } else if (bFoundEquipedItem) {
                m_FilterItemBody.Add(pData);
            }
        }
    }

    /// <summary>
    /// Writes the ref values only when HeroID has hero data, and otherwise leaves the caller's
    /// defaults. The values come from the current hero rather than from HeroID, and each missing
    /// value is logged.
    /// </summary>
    private void GetHeroInfo(ref ENUM_WeaponType emWeaponType, ref ENUM_EquipSex emSex, ref int HeroLevel)
    {
        S_HeroData pHeroData = Project1App.RoleSys().GetHeroData(HeroID);
        if (null == pHeroData)
            return;

        emWeaponType = Project1App.RoleSys().GetNowHero_WeaponType();
        if (emWeaponType == ENUM_WeaponType.Null)
            Debug.LogWarning("UI_Role.SortItemBody:目前使用的英雄角色沒有指定使用的武器類型");

        emSex = Project1App.RoleSys().GetNowHero_SexType();
        if (emSex == ENUM_EquipSex.Null)
            Debug.LogWarning("UI_Role.SortItemBody:目前使用的英雄角色沒有指定性別");

        HeroLevel = Project1App.RoleSys().GetNowHero_Level();
        if (HeroLevel == 0)
            Debug.LogWarning("UI_Role.SortItemBody:目前使用的英雄角色沒有等級");
    }

    /// <summary>
    /// Appends matches to FilterItemBody without clearing it. Every scanned item has its UI data
    /// cleared first, and empty items or items without a template are skipped.
    /// </summary>
    private void FilterItemData(
        List<S_ItemData> FilterItemBody
        , ENUM_EquipSelect emEquipType
        , ENUM_NormalItemType emItemType
        , ENUM_WeaponType emWeaponType
        , ENUM_EquipSex emSex
        , int HeroLevel)
    {
        List<S_ItemData> pItemBody = Project1App.RoleSys().GetItemBodyDatas();

        foreach (S_ItemData pItemData in pItemBody) {

            pItemData.ClearUIData();
            if (pItemData.IsEmpty())
                continue;

            pItemData.bCanEquip = true;
            var pItemTmp = pItemData.GetItemTmp();
            if (null == pItemTmp) {
                Debug.LogWarning("角色身上有無法取得樣版的道具ItemDBFID[" + pItemData.iItemDBFID + "]");
                continue;
            }

            bool bAddToCheck = false;

            // The slot match sets the first verdict, and the checks below can only turn it off.
            if (emEquipType == pItemTmp.GetEquipSelectType())
                bAddToCheck = true;

            if (pItemTmp.ItemType == ENUM_ItemType.Weapon) {
                // A bow or staff request accepts either the light or the heavy variant; any other
                // requested type, including Null, leaves the verdict unchanged.
                switch (emWeaponType) {
                    case ENUM_WeaponType.LightBow:
                    case ENUM_WeaponType.HeaveBow:
                        if (pItemTmp.WeaponTmp.emWeaponType != ENUM_WeaponType.LightBow && pItemTmp.WeaponTmp.emWeaponType != ENUM_WeaponType.HeaveBow)
                            bAddToCheck = false;
                        break;
                    case ENUM_WeaponType.LightStaff:
                    case ENUM_WeaponType.HeaveStaff:
                        if (pItemTmp.WeaponTmp.emWeaponType != ENUM_WeaponType.LightStaff && pItemTmp.WeaponTmp.emWeaponType != ENUM_WeaponType.HeaveStaff)
                            bAddToCheck = false;
                        break;
                }

                if (bWithStone) {
                    bool bFoundEmptyStoneInThisWeapon = false;
                    foreach (S_CardData pCard in pItemData.sCardData)
                        if (!pCard.IsEmpty())
                            bFoundEmptyStoneInThisWeapon = true;

                    if (!bFoundEmptyStoneInThisWeapon)
                        bAddToCheck = false;
                }
            }

            if (pItemTmp.ItemType == ENUM_ItemType.Armor)
                if (pItemTmp.ArmorTmp.emArmorSexType != ENUM_EquipSex.Null)
                    if (pItemTmp.ArmorTmp.emArmorSexType != emSex)
                        bAddToCheck = false;

            if (pItemTmp.ItemType == ENUM_ItemType.Item)
                if (emItemType != ENUM_NormalItemType.Null)
                    if (pItemTmp.NormalTmp.emNormalItemType != emItemType)
                        bAddToCheck = false;

            // Over-level items are still listed but marked not equippable; for example, EquipLv 20
            // with HeroLevel 15 is added with bCanEquip false.
            pItemData.bCanEquip = bAddToCheck;
            if (bAddToCheck) {
                if (pItemTmp.EquipLv > HeroLevel)
                    pItemData.bCanEquip = false;
                FilterItemBody.Add(pItemData);
            }
        }// end foreach (S_ItemData pItemData in pItemBody)
    }
}
