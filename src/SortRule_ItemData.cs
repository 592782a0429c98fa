/*
 * Orders a list of item entries by one chosen key and then marks each entry with an arrow showing
 * how it compares with an equipped item. DoSort reorders the list by the key in m_emItemSort. It
 * uses either two insertion-sort passes (first by ID, then by the key) or a single List<T>.Sort
 * call with one of the private comparison methods. For level, attack, defence and MP-cost keys it
 * then reads UserData as an equip position and hands a matching comparison to SetSortArrow. Each
 * key getter casts to S_ItemData and falls back to -1 when it can't find the value, and the nested
 * comparer classes wrap such getters for the insertion-sort passes.
 */
using UnityEngine;
using System.Collections.Generic;

public class SortRule_ItemData : I_GameDataSortRule
{
    /// <summary>
    /// The sort key chosen at construction. Both switches in DoSort and IsTheSame read it, and
    /// nothing here changes it afterwards.
    /// </summary>
    private ENUM_ItemSort m_emItemSort;

    public SortRule_ItemData(ENUM_ItemSort SortType)
    {
        m_emItemSort = SortType;
    }

    public ENUM_ItemSort GetSortType()
    {
        return m_emItemSort;
    }

    /// <summary>
    /// Two rules count as the same only when the other is also a SortRule_ItemData holding the same
    /// key. Null or a rule of another class gives false.
    /// </summary>
    public override bool IsTheSame(I_GameDataSortRule pSortRule)
    {
        if (pSortRule == null)
            return false;

        SortRule_ItemData pSortRule_ItemData = pSortRule as SortRule_ItemData;
        if (pSortRule_ItemData == null)
            return false;

        return (m_emItemSort == pSortRule_ItemData.m_emItemSort);
    }

    /// <summary>
    /// Reorders pGameDatas in place, then sets SortArrow on its entries for some keys. Only the
    /// second switch reads UserData, so for keys without arrows it may hold anything.
    /// </summary>
    public override void DoSort(List<I_GameData> pGameDatas, object UserData)
    {
        switch (m_emItemSort)
        {
            // The ID pass runs first so that items tying on level end up in ID order, which holds
            // only if the level pass keeps the relative order of equal elements. Example: IDs 9,
            // 2, 5 with levels 10, 30, 10 become 2, 5, 9 after the ID pass. The level pass then
            // separates the level-30 item, and with ties kept in order, 5 stays ahead of 9.
            case ENUM_ItemSort.Lv:
                {
                    //第一次先依照GUID做升冪，如果相同才做其他排序
                    GameFramework.NGUICustomTools.InsertionSort(pGameDatas, new System.Comparison<I_GameData>(new GUIDComparer(I_GameDataSortRule.CompareValue_ASC).Compare));

                    //做等級排序
                    GameFramework.NGUICustomTools.InsertionSort(pGameDatas, new System.Comparison<I_GameData>(new LvComparer(I_GameDataSortRule.CompareValue_DESC).Compare));
                }
                break;
            // Same two-pass pattern, but NameComparer reads the template name rather than szName,
            // and it ranks shorter names first before comparing text.
            case ENUM_ItemSort.Name:
                {
                    //第一次先依照GUID做升冪，如果相同才做其他排序
                    GameFramework.NGUICustomTools.InsertionSort(pGameDatas, new System.Comparison<I_GameData>(new GUIDComparer(I_GameDataSortRule.CompareValue_ASC).Compare));

                    //先做名稱的排序
                    GameFramework.NGUICustomTools.InsertionSort(pGameDatas, new System.Comparison<I_GameData>(new NameComparer().Compare));
                }
                break;
            // List<T>.Sort is not a stable sort and no ID pass comes before it, so weapons with
            // equal damage per second come out in no fixed order. The same holds for every other
            // single-call key below.
            case ENUM_ItemSort.Attack:
                {
                    //用攻擊力排序(含卡片效果)
                    pGameDatas.Sort(Compar_ByAttack);
                }
                break;
            case ENUM_ItemSort.Attack_NoStone:
                {
                    //用攻擊力排序(不含卡片效果)
                    pGameDatas.Sort(Compar_ByAttack_NoStone);
                }
                break;
            // Counts filled card slots. Every non-weapon scores -1, so non-weapons tie with each
            // other.
            case ENUM_ItemSort.StoneCount:
                {
                    //用鑲嵌過的卡片數量排序
                    pGameDatas.Sort(Compar_StoneCount);
                }
                break;
            case ENUM_ItemSort.MPCost:
                {
                    //用魔力消耗排序(含卡片效果)
                    pGameDatas.Sort(Compar_MPCost);
                }
                break;
            case ENUM_ItemSort.MPCost_NoStone:
                {
                    //用魔力消耗排序(不含卡片效果)
                    pGameDatas.Sort(Compar_MPCost_NoStone);
                }
                break;
            case ENUM_ItemSort.Defence:
                {
                    //用防具防禦排序
                    pGameDatas.Sort(Compar_Defence);
                }
                break;
            // ItemTypeComparer gets GetItemValue_ItemType as its value source, so only ordinary
            // items yield a real type value, and weapons and armor score -1.
            case ENUM_ItemSort.ItemType:
                {
                    //第一次先依照GUID做升冪，如果相同才做其他排序
                    GameFramework.NGUICustomTools.InsertionSort(pGameDatas, new System.Comparison<I_GameData>(new GUIDComparer(I_GameDataSortRule.CompareValue_ASC).Compare));

                    //做類型排序
                    GameFramework.NGUICustomTools.InsertionSort(pGameDatas, new System.Comparison<I_GameData>(new ItemTypeComparer(I_GameDataSortRule.CompareValue_DESC, GetItemValue_ItemType).Compare));
                }
                break;
            // ItemCountComparer gets GetItemValue_Count as its value source, so the key is the
            // stack size iCount, with -1 for any entry that is not an ordinary item.
            case ENUM_ItemSort.ItemCount:
                {
                    //第一次先依照GUID做升冪，如果相同才做其他排序
                    GameFramework.NGUICustomTools.InsertionSort(pGameDatas, new System.Comparison<I_GameData>(new GUIDComparer(I_GameDataSortRule.CompareValue_ASC).Compare));

                    //做數量排序
                    GameFramework.NGUICustomTools.InsertionSort(pGameDatas, new System.Comparison<I_GameData>(new ItemCountComparer(I_GameDataSortRule.CompareValue_DESC, GetItemValue_Count).Compare));
                }
                break;
            default:
                {
                    // An unsupported key leaves the list in its incoming order. The second switch
                    // then finds no matching case either, so no arrows change.
                    Debug.LogWarning("SortRule_ItemData:不支援此項排序方式[" + m_emItemSort + "]");
                }
                break;
        }

        //設定與目前裝備比較的箭頭
        switch (m_emItemSort)
        {
            // Only these six keys set arrows; for Name, StoneCount, ItemType and ItemCount the
            // SortArrow fields keep their earlier values. The (int) cast unboxes, so here UserData
            // must be a boxed int, and a value of -1 makes SetSortArrow skip the whole list.
            case ENUM_ItemSort.Lv:
                {
                    // Level arrows use Compar_ByLv, which reads the same GetEquipLv value as the
                    // LvComparer used for sorting.
                    SetSortArrow(pGameDatas, (int)UserData, Compar_ByLv);
                }
                break;
            case ENUM_ItemSort.Attack:
                {
                    SetSortArrow(pGameDatas, (int)UserData, Compar_ByAttack);
                }
                break;
            case ENUM_ItemSort.Attack_NoStone:
                {
                    SetSortArrow(pGameDatas, (int)UserData, Compar_ByAttack_NoStone);
                }
                break;
            case ENUM_ItemSort.Defence:
                {
                    SetSortArrow(pGameDatas, (int)UserData, Compar_Defence);
                }
                break;
            case ENUM_ItemSort.MPCost:
                {
                    SetSortArrow(pGameDatas, (int)UserData, Compar_MPCost);
                }
                break;
            case ENUM_ItemSort.MPCost_NoStone:
                {
                    SetSortArrow(pGameDatas, (int)UserData, Compar_MPCost_NoStone);
                }
                break;
                
        }

    }


    #region 排序箭頭

    /// <summary>
    /// Compares the equipped item at NowEquipPos with every entry and records the outcome on the
    /// entry. A null or empty list, or position -1, returns at once. An empty equip slot logs a
    /// warning and leaves all arrows as they were.
    /// </summary>
    private void SetSortArrow(List<I_GameData> pGameDatas, int NowEquipPos, CompareCB pCompareCB)
    {
        if (pGameDatas == null || pGameDatas.Count == 0 || NowEquipPos == -1)
            return;

        // The equipped item comes from the role system by body position, so the arrows reflect
        // what is worn at the moment DoSort runs.
        S_ItemData pNowEquip = Project1App.RoleSys().GetItemBodyData_ByPos(NowEquipPos);
        if (pNowEquip == null)
        {
            Debug.LogWarning("SetSortArrow_DESC:無法取得裝備中的道具EquipPos[" + NowEquipPos + "]");
            return;
        }

        // The foreach casts each element to S_ItemData, so every entry must be an S_ItemData or
        // the loop throws InvalidCastException.
        foreach (S_ItemData pItemData in pGameDatas)
        {
            // The equipped item is passed as the first argument, so the arrow records the result
            // of comparing the equipped item against the entry, using the same kind of comparison
            // as the sort for that key.
            int Result = pCompareCB(pNowEquip, pItemData);

            // Only -1, 0 and 1 are mapped; any other result leaves that entry's SortArrow
            // unchanged.
            switch (Result)
            {
                case 0:
                    pItemData.SortArrow = ENUM_EquipCompare.Equal;
                    break;
                case 1:
                    pItemData.SortArrow = ENUM_EquipCompare.Good;
                    break;
                case -1:
                    pItemData.SortArrow = ENUM_EquipCompare.Bad;
                    break;
            }
        }
    }


    #endregion

    #region 等級
    /// <summary>
    /// Serves the arrow pass for the level key. An entry that is not an item scores -1.
    /// </summary>
    private int Compar_ByLv(I_GameData pGameDataX, I_GameData pGameDataY)
    {
        int x = GetItem_EquipLv(pGameDataX);
        int y = GetItem_EquipLv(pGameDataY);

        return I_GameDataSortRule.CompareValue_DESC(x, y);
    }

    private int GetItem_EquipLv(I_GameData pGameData)
    {
        S_ItemData pItemData = pGameData as S_ItemData;
        if (pItemData == null)
        {
            Debug.LogWarning("GetItem_EquipLv:無法將I_GameData轉換為S_ItemData");
            return -1;
        }

        return pItemData.GetEquipLv();
    }
    #endregion

    #region 名稱
    /// <summary>
    /// Orders by length first, then by string.Compare, which is culture-sensitive. Example: "Bow"
    /// against "Dagger" returns -1 because 3 &lt; 6, whatever the letters. "Axe" against "Bow" has
    /// equal lengths and falls through to string.Compare. A null name orders before any non-null
    /// one.
    /// </summary>
    private int Compar_ByName(I_GameData pGameDataX, I_GameData pGameDataY)
    {
        string x = GetItem_Name(pGameDataX);
        string y = GetItem_Name(pGameDataY);

        if (x == null)
        {
            if (y == null)
                return 0;
            else
                return -1;
        }
        else if (y == null)
            return 1;

        if (x.Length > y.Length)
            return 1;
        else if (x.Length < y.Length)
            return -1;
        else
            return string.Compare(x, y);
    }

    /// <summary>
    /// An entry that is not an item yields an empty string, which ranks before every non-empty name
    /// under the length rule.
    /// </summary>
    private string GetItem_Name(I_GameData pGameData)
    {
        S_ItemData pItemData = pGameData as S_ItemData;
        if (pItemData == null)
        {
            Debug.LogWarning("GetItem_Name:無法將I_GameData轉換為S_ItemData");
            return string.Empty;
        }

        return pItemData.szName;
    }
    #endregion

    #region 攻擊力
    /// <summary>
    /// Damage comparison that includes card effects, used both for sorting and for arrows.
    /// </summary>
    private int Compar_ByAttack(I_GameData pGameDataX, I_GameData pGameDataY)
    {
        return DoCompar_ByAttack(pGameDataX, pGameDataY, true);
    }
    private int Compar_ByAttack_NoStone(I_GameData pGameDataX, I_GameData pGameDataY)
    {
        return DoCompar_ByAttack(pGameDataX, pGameDataY, false);
    }
    /// <summary>
    /// Both values come from the full item, hero and skill lookup in
    /// GetWeaponSkillValue_DmgPerSecond, so each comparison does that work twice.
    /// </summary>
    private int DoCompar_ByAttack(I_GameData pGameDataX, I_GameData pGameDataY, bool bWithCardEffect)
    {
        float x = GetWeaponSkillValue_DmgPerSecond(pGameDataX,bWithCardEffect);
        float y = GetWeaponSkillValue_DmgPerSecond(pGameDataY, bWithCardEffect);
        return I_GameDataSortRule.CompareValue_DESC(x, y);
    }

    /// <summary>
    /// Walks from the item to its template, then to the suitable hero ID, then to the hero data.
    /// Any missing link logs a warning and returns -1, as does a non-weapon. The result depends on
    /// that hero's current level and damage stat, so the same weapons can rank differently as the
    /// hero changes.
    /// </summary>
    private float GetWeaponSkillValue_DmgPerSecond(I_GameData pGameData, bool bWithCardEffect)
    {
        S_ItemData pItemData = pGameData as S_ItemData;
        if (pItemData == null)
        {
            Debug.LogWarning("GetWeaponSkillValue_DmgPerSecond:無法將I_GameData轉換為S_ItemData");
            return -1;
        }

        if (pItemData.GetItemType() != ENUM_ItemType.Weapon)
        {
            Debug.LogWarning("排序的道具[" + pItemData.szName + "]不是武器");
            return -1;
        }

        S_Item_Tmp pItemTmp = pItemData.GetItemTmp();
        if (pItemTmp == null)
        {
            Debug.LogWarning("GetWeaponSkillValue_DmgPerSecond:無法取得道具GUID: " + pItemData.iItemDBFID + "的樣版資料");
            return -1;
        }

        int iSuitUpHeroID = pItemTmp.GetSuitUpHeroID();
        if (iSuitUpHeroID == -1)
        {
            Debug.LogWarning("GetWeaponSkillValue_DmgPerSecond:無法取得此裝備適合的英雄，道具GUID: " + pItemData.iItemDBFID);
            return -1;
        }

        S_HeroData pHeroData = Project1App.RoleSys().GetHeroData(iSuitUpHeroID);
        if (pHeroData == null)
        {
            Debug.LogWarning("GetWeaponSkillValue_DmgPerSecond:無法取得英雄GUID: " + iSuitUpHeroID + "的S_HeroData資料");
            return -1;
        }
        int iNowHeroLv = pHeroData.iLevel;

        // Builds a fresh skill record for the hero's current level, with or without card effects
        // according to bWithCardEffect.
        S_WeaponSkill_Tmp pWeaponSkill_Tmp = new S_WeaponSkill_Tmp();
        S_WeaponSkill_Tmp.GetWeaponSkillTmp_ByItemData(iNowHeroLv, pItemData, bWithCardEffect, ref pWeaponSkill_Tmp);

        // DmgPerSec is read after CalForShowInfo has been given the hero's final damage stat as
        // its attack standard.
        float fAttackPowerStd = pHeroData.sRoleAttr.sFinial.fDamage;
        S_WeaponSkill_Tmp.CalForShowInfo(pWeaponSkill_Tmp, fAttackPowerStd);

        return pWeaponSkill_Tmp.DmgPerSec;
    }
    #endregion

    #region 鑲嵌數
    private int Compar_StoneCount(I_GameData pGameDataX, I_GameData pGameDataY)
    {
        int x = GetItem_StoneCount(pGameDataX);
        int y = GetItem_StoneCount(pGameDataY);

        return I_GameDataSortRule.CompareValue_DESC(x, y);
    }

    private int GetItem_StoneCount(I_GameData pGameData)
    {
        S_ItemData pItemData = pGameData as S_ItemData;
        if (pItemData == null)
        {
            Debug.LogWarning("GetItem_StoneCount:無法將I_GameData轉換為S_ItemData");
            return -1;
        }

        if (pItemData.GetItemType() != ENUM_ItemType.Weapon)
        {
            Debug.LogWarning("排序的道具[" + pItemData.szName + "]不是武器");
            return -1;
        }

        int iCount = 0;
        // Each non-empty slot in sCardData adds one; for example, slots that are filled, empty,
        // filled give 2.
        foreach (S_CardData pCardData in pItemData.sCardData)
        {
            if (!pCardData.IsEmpty())
                iCount++;
        }

        return iCount;
    }
    #endregion

    #region 魔力消耗
    private int Compar_MPCost(I_GameData pGameDataX, I_GameData pGameDataY)
    {
        return DoCompar_MPCost(pGameDataX, pGameDataY, true);
    }
    private int Compar_MPCost_NoStone(I_GameData pGameDataX, I_GameData pGameDataY)
    {
        return DoCompar_MPCost(pGameDataX, pGameDataY, false);
    }
    /// <summary>
    /// The MP-cost keys are the only sort keys compared with CompareValue_ASC rather than
    /// CompareValue_DESC, and this holds both for the sort and for their arrows.
    /// </summary>
    private int DoCompar_MPCost(I_GameData pGameDataX, I_GameData pGameDataY, bool bWithCardEffect)
    {
        float x = GetWeaponSkillValue_MPCost(pGameDataX, bWithCardEffect);
        float y = GetWeaponSkillValue_MPCost(pGameDataY, bWithCardEffect);
        return I_GameDataSortRule.CompareValue_ASC(x, y);
    }

    /// <summary>
    /// Follows the same lookup chain as GetWeaponSkillValue_DmgPerSecond. It returns the skill's
    /// Cost as an int without calling CalForShowInfo.
    /// </summary>
    private int GetWeaponSkillValue_MPCost(I_GameData pGameData, bool bWithCardEffect)
    {
        S_ItemData pItemData = pGameData as S_ItemData;
        if (pItemData == null)
        {
            Debug.LogWarning("GetWeaponSkillValue_MPCost:無法將I_GameData轉換為S_ItemData");
            return -1;
        }

        if (pItemData.GetItemType() != ENUM_ItemType.Weapon)
        {
            Debug.LogWarning("排序的道具[" + pItemData.szName + "]不是武器");
            return -1;
        }

        S_Item_Tmp pItemTmp = pItemData.GetItemTmp();
        if (pItemTmp == null)
        {
            Debug.LogWarning("GetWeaponSkillValue_MPCost:無法取得道具GUID: " + pItemData.iItemDBFID + "的樣版資料");
            return -1;
        }

        int iSuitUpHeroID = pItemTmp.GetSuitUpHeroID();
        if (iSuitUpHeroID == -1)
        {
            Debug.LogWarning("GetWeaponSkillValue_MPCost:無法取得此裝備適合的英雄，道具GUID: " + pItemData.iItemDBFID);
            return -1;
        }

        S_HeroData pHeroData = Project1App.RoleSys().GetHeroData(iSuitUpHeroID);
        if (pHeroData == null)
        {
            Debug.LogWarning("GetWeaponSkillValue_MPCost:無法取得英雄GUID: " + iSuitUpHeroID + "的S_HeroData資料");
            return -1;
        }
        int iNowHeroLv = pHeroData.iLevel;

        S_WeaponSkill_Tmp pWeaponSkill_Tmp = new S_WeaponSkill_Tmp();
        S_WeaponSkill_Tmp.GetWeaponSkillTmp_ByItemData(iNowHeroLv, pItemData, bWithCardEffect, ref pWeaponSkill_Tmp);

        return pWeaponSkill_Tmp.Cost;
    }
    #endregion

    #region 防禦
    private int Compar_Defence(I_GameData pGameDataX, I_GameData pGameDataY)
    {
        float x = GetArmorValue_Defince(pGameDataX);
        float y = GetArmorValue_Defince(pGameDataY);
        return I_GameDataSortRule.CompareValue_DESC(x, y);
    }

    /// <summary>
    /// Reads fDefine from the item's attribute bonus. Only armor items get a real value; every
    /// other entry gets -1.
    /// </summary>
    private float GetArmorValue_Defince(I_GameData pGameData)
    {
        S_ItemData pItemData = pGameData as S_ItemData;
        if (pItemData == null)
        {
            Debug.LogWarning("GetWeaponSkillValue_DmgPerSecond:無法將I_GameData轉換為S_ItemData");
            return -1;
        }

        if (pItemData.GetItemType() != ENUM_ItemType.Armor)
        {
            Debug.LogWarning("排序的道具[" + pItemData.szName + "]不是防具");
            return -1;
        }

        S_RoleAttr_Plus pRoleAttrPlus = pItemData.GetRoleAttrPlus();
        return pRoleAttrPlus.fDefine;
    }
    #endregion
    #region 道具類型
    /// <summary>
    /// Plain comparison-method form of the same type value that ItemTypeComparer uses.
    /// </summary>
    private int Compar_ItemType(I_GameData pGameDataX, I_GameData pGameDataY)
    {
        int x = GetItemValue_ItemType(pGameDataX);
        int y = GetItemValue_ItemType(pGameDataY);

        return I_GameDataSortRule.CompareValue_DESC(x, y);
    }

    private int GetItemValue_ItemType(I_GameData pGameData)
    {
        S_ItemData pItemData = pGameData as S_ItemData;
        if (pItemData == null)
        {
            Debug.LogWarning("GetWeaponSkillValue_DmgPerSecond:無法將I_GameData轉換為S_ItemData");
            return -1;
        }

        if (pItemData.GetItemType() != ENUM_ItemType.Item)
        {
            Debug.LogWarning("排序的道具[" + pItemData.szName + "]不是一般道具");
            return -1;
        }

        // The type value is the template's normal-item category cast to int.
        S_Item_Tmp pItemTmp = pItemData.GetItemTmp();
        return (int)pItemTmp.NormalTmp.emNormalItemType;
    }
    #endregion
    #region 數量
    /// <summary>
    /// Plain comparison-method form of the stack-count value that ItemCountComparer uses.
    /// </summary>
    private int Compar_ItemCount(I_GameData pGameDataX, I_GameData pGameDataY)
    {
        int x = GetItemValue_Count(pGameDataX);
        int y = GetItemValue_Count(pGameDataY);

        return I_GameDataSortRule.CompareValue_DESC(x, y);
    }

    private int GetItemValue_Count(I_GameData pGameData)
    {
        S_ItemData pItemData = pGameData as S_ItemData;
        if (pItemData == null)
        {
            Debug.LogWarning("GetWeaponSkillValue_DmgPerSecond:無法將I_GameData轉換為S_ItemData");
            return -1;
        }

        if (pItemData.GetItemType() != ENUM_ItemType.Item)
        {
            Debug.LogWarning("排序的道具[" + pItemData.szName + "]不是一般道具");
            return -1;
        }

        return pItemData.iCount;
    }
    #endregion
    #region 比較器

    /// <summary>
    /// Orders entries by GetID() through the injected callback. If either argument is null or is
    /// not an S_ItemData, Compare returns 0 and the pair counts as equal.
    /// </summary>
    public class GUIDComparer : IComparer<I_GameData>
    {
        /// <summary>
        /// The callback takes floats, so integer IDs are widened before comparison.
        /// I_GameDataSortRule.CompareValue_ASC converts to this delegate type in DoSort.
        /// </summary>
        public delegate int MyCompareValue_ASC(float x, float y);
        MyCompareValue_ASC m_ASC_CB;
        public GUIDComparer(MyCompareValue_ASC CB)
        {
            m_ASC_CB = CB;
        }


        public int Compare(I_GameData pGameDataX, I_GameData pGameDataY)
        {
            S_ItemData pItemDataX = pGameDataX as S_ItemData;
            S_ItemData pItemDataY = pGameDataY as S_ItemData;

            if (pGameDataX != null && pGameDataX is I_GameData && pItemDataX != null && pGameDataY != null && pGameDataY is I_GameData && pItemDataY != null)
            {
                int x = pItemDataX.GetID();
                int y = pItemDataY.GetID();
                return m_ASC_CB(x, y);
            }

            return 0;
        }
    }

    /// <summary>
    /// Compares GetEquipLv values through the injected callback, returning the same 0 for null or
    /// non-item arguments.
    /// </summary>
    public class LvComparer : IComparer<I_GameData>
    {
        public delegate int MyCompareValue_DESC(float x, float y);
        private MyCompareValue_DESC m_CompareValue_DESC_CB;
        public LvComparer(MyCompareValue_DESC CB)
        {
            m_CompareValue_DESC_CB = CB;
        }

        public int Compare(I_GameData pGameDataX, I_GameData pGameDataY)
        {
            S_ItemData pItemDataX = pGameDataX as S_ItemData;
            S_ItemData pItemDataY = pGameDataY as S_ItemData;

            if (pGameDataX != null && pGameDataX is I_GameData && pItemDataX != null && pGameDataY != null && pGameDataY is I_GameData && pItemDataY != null)
            {
                int x = pItemDataX.GetEquipLv();
                int y = pItemDataY.GetEquipLv();
                return m_CompareValue_DESC_CB(x, y);
            }

            return 0;
        }
    }

    /// <summary>
    /// Uses the same null and length-first rules as Compar_ByName, but reads the name from
    /// GetItemTmp() instead of szName, so each entry needs a template.
    /// </summary>
    public class NameComparer : IComparer<I_GameData>
    {
        public int Compare(I_GameData pGameDataX, I_GameData pGameDataY)
        {
            S_ItemData pItemDataX = pGameDataX as S_ItemData;
            S_ItemData pItemDataY = pGameDataY as S_ItemData;

            if (pGameDataX != null && pGameDataX is I_GameData && pItemDataX != null && pGameDataY != null && pGameDataY is I_GameData && pItemDataY != null)
            {
                string x = pItemDataX.GetItemTmp().Name;
                string y = pItemDataY.GetItemTmp().Name;
                if (x == null)
                {
                    if (y == null)
                        return 0;
                    else
                        return -1;
                }
                else if (y == null)
                    return 1;

                if (x.Length > y.Length)
                    return 1;
                else if (x.Length < y.Length)
                    return -1;
                else
                    return string.Compare(x, y);
            }

            return 0;
        }
    }

    /// <summary>
    /// Takes both the value getter and the comparison as delegates, so DoSort can pass
    /// GetItemValue_ItemType, a private method of the outer rule, into this nested class.
    /// </summary>
    public class ItemTypeComparer : IComparer<I_GameData>
    {
        public delegate int MyCompareValue_DESC(float x, float y);
        private MyCompareValue_DESC m_CompareValue_DESC_CB;
        public delegate int MyGetItemValue_ItemType(I_GameData pGameData);
        private MyGetItemValue_ItemType m_GetItemValue_ItemType_CB;

        public ItemTypeComparer(MyCompareValue_DESC CB, MyGetItemValue_ItemType CB2)
        {
            m_CompareValue_DESC_CB = CB;
            m_GetItemValue_ItemType_CB = CB2;
        }

        public int Compare(I_GameData pGameDataX, I_GameData pGameDataY)
        {
            S_ItemData pItemDataX = pGameDataX as S_ItemData;
            S_ItemData pItemDataY = pGameDataY as S_ItemData;

            if (pGameDataX != null && pGameDataX is I_GameData && pItemDataX != null && pGameDataY != null && pGameDataY is I_GameData && pItemDataY != null)
            {
                int x = m_GetItemValue_ItemType_CB(pGameDataX);
                int y = m_GetItemValue_ItemType_CB(pGameDataY);
                return m_CompareValue_DESC_CB(x, y);
            }

            return 0;
        }
    }

    /// <summary>
    /// Same shape as ItemTypeComparer, with a getter that returns stack counts.
    /// </summary>
    public class ItemCountComparer : IComparer<I_GameData>
    {
        public delegate int MyCompareValue_DESC(float x, float y);
        public delegate int MyGetItemValue_Count(I_GameData pGameData);

        private MyCompareValue_DESC m_CompareValue_DESC_CB;
        private MyGetItemValue_Count m_GetItemValue_Count_CB;

        public ItemCountComparer(MyCompareValue_DESC CB, MyGetItemValue_Count CB2)
        {
            m_CompareValue_DESC_CB = CB;
            m_GetItemValue_Count_CB = CB2;
        }

        public int Compare(I_GameData pGameDataX, I_GameData pGameDataY)
        {
            S_ItemData pItemDataX = pGameDataX as S_ItemData;
            S_ItemData pItemDataY = pGameDataY as S_ItemData;

            if (pGameDataX != null && pGameDataX is I_GameData && pItemDataX != null && pGameDataY != null && pGameDataY is I_GameData && pItemDataY != null)
            {
                int x = m_GetItemValue_Count_CB(pGameDataX);
                int y = m_GetItemValue_Count_CB(pGameDataY);
                return m_CompareValue_DESC_CB(x, y);
            }

            return 0;
        }
    }
    #endregion
    /// <summary>
    /// Matches the signature of the private Compar_ methods, so any of them can be passed to
    /// SetSortArrow.
    /// </summary>
    public delegate int CompareCB(I_GameData pGameDataX, I_GameData pGameDataY);
}
