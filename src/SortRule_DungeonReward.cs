/*
 * Sorts dungeon reward lists of item and card data. DoSort runs three insertion-sort passes over
 * the list in place, from the least to the most significant key: ID ascending, then reward type
 * ascending, then quality descending. Each nested comparer pulls one key through a static getter
 * and hands the pair to a base-class compare helper. The getters return -1 for data that is
 * neither item nor card, so in the quality pass such entries land after the rest. IsTheSame
 * matches only another SortRule_DungeonReward with the same sort type.
 */
using UnityEngine; 
using System;
using System.Collections;
using System.Collections.Generic;

//------------------------------------------------------------------------------------------
//--- 為了排序副本的掉落道具
//------------------------------------------------------------------------------------------
public class SortRule_DungeonReward : I_GameDataSortRule
{
    //------------------------------------------------------------------------------------------

    private ENUM_DungeonRewardSort m_emDungeonRewardSort;

    /// <summary>
    /// The sort type is fixed at construction, and DoSort handles only
    /// ENUM_DungeonRewardSort.Qaulity.
    /// </summary>
    public SortRule_DungeonReward(ENUM_DungeonRewardSort SortType)
    {
        m_emDungeonRewardSort = SortType;
    }

    public ENUM_DungeonRewardSort GetSortType()
    {
        return m_emDungeonRewardSort;
    }
    //------------------------------------------------------------------------------------------
    public override bool IsTheSame(I_GameDataSortRule pSortRule)
    {
        if (pSortRule == null)
        {
            return false;
        }

        SortRule_DungeonReward pDungeonReward = pSortRule as SortRule_DungeonReward;
        if (pDungeonReward == null)
        {
            return false;
        }

        //確認兩個物件的SortType相等
        return (this.m_emDungeonRewardSort == pDungeonReward.m_emDungeonRewardSort);
    }

    //------------------------------------------------------------------------------------------
    public override void DoSort(List<I_GameData> pGameDatas, object UserData)
    {
        switch (m_emDungeonRewardSort)
        {
            // The last pass sets the main order. Earlier passes decide ties only as far as
            // InsertionSort leaves equal elements in their current order.
            case ENUM_DungeonRewardSort.Qaulity:
                GameFramework.NGUICustomTools.InsertionSort(pGameDatas, new Comparison<I_GameData>(new GUIDComparer(CompareValue_ASC).Compare));
                GameFramework.NGUICustomTools.InsertionSort(pGameDatas, new Comparison<I_GameData>(new ItemTypeComparer(CompareValue_ASC).Compare));
                GameFramework.NGUICustomTools.InsertionSort(pGameDatas, new Comparison<I_GameData>(new QualityComparer(CompareValue_DESC).Compare));
                break;
            // Any other sort type leaves the list untouched and only warns.
            default:
                Debug.LogWarning("SortRule_DungeonReward:不支援此項排序方式[" + m_emDungeonRewardSort + "]");
                break;
        }
    }

    //------------------------------------------------------------------------------------------
    private static int GetGUID(I_GameData pGameData)
    {
        // The key is the item or card DB ID. Other data yields -1, which CompareValue_ASC puts
        // first.
        S_ItemData pItemData = pGameData as S_ItemData;
        if (pItemData != null)
        {
            return pItemData.iItemDBFID;
        }

        S_CardData pCardData = pGameData as S_CardData;
        if (pCardData != null)
        {
            return pCardData.iCardDBFID;
        }

        return -1;
    }

    private static int GetItemType(I_GameData pGameData)
    {
        S_ItemData pItemData = pGameData as S_ItemData;
        if (pItemData != null)
        {
            // Item types other than Item, Weapon and Armor keep this Null value as their key.
            ENUM_DungeonRewardSortType emDungeonRewardSortType = ENUM_DungeonRewardSortType.Null;

            S_Item_Tmp pItemTmp = pItemData.GetItemTmp();
            if (pItemTmp != null)
            {
                switch (pItemTmp.ItemType)
                {
                    case ENUM_ItemType.Item:
                        emDungeonRewardSortType = ENUM_DungeonRewardSortType.Item; break;

                    case ENUM_ItemType.Weapon:
                        emDungeonRewardSortType = ENUM_DungeonRewardSortType.Weapon; break;

                    case ENUM_ItemType.Armor:
                        emDungeonRewardSortType = ENUM_DungeonRewardSortType.Armor; break;
                }

                // When the template is missing, this return is skipped and the card check below
                // decides the key.
                return (int)emDungeonRewardSortType;
            }
        }

        S_CardData pCardData = pGameData as S_CardData;
        if (pCardData != null)
        {
            //暫時沒有類型區分
            return (int)ENUM_DungeonRewardSortType.Card;
        }

        return -1;
    }

    private static int GetQuality(I_GameData pGameData)
    {
        // Qualities are cast to int so items and cards compare on one scale, and the descending
        // pass puts higher values first.
        S_ItemData pItemData = pGameData as S_ItemData;
        if (pItemData != null)
        {
            return (int)pItemData.GetQuality();
        }

        S_CardData pCardData = pGameData as S_CardData;
        if (pCardData != null)
        {
            return (int)(pCardData.GetQuality());
        }

        return -1;
    }

    //------------------------------------------------------------------------------------------
    public class GUIDComparer : IComparer<I_GameData>
    {
        /// <summary>
        /// Each comparer declares its own delegate type. CompareValue_ASC or CompareValue_DESC
        /// converts to it because the signatures match.
        /// </summary>
        private MyCompareValue_ASC m_ASC_CB;
        public delegate int MyCompareValue_ASC(float x, float y);

        public GUIDComparer(MyCompareValue_ASC CB)
        {
            m_ASC_CB = CB;
        }

        /// <summary>
        /// The int keys widen to float for the callback, so -1 still arrives as -1.
        /// </summary>
        public int Compare(I_GameData pGameDataX, I_GameData pGameDataY)
        {
            int valueX = GetGUID(pGameDataX);
            int valueY = GetGUID(pGameDataY);
            return m_ASC_CB(valueX, valueY);
        }
    };

    public class ItemTypeComparer : IComparer<I_GameData>
    {
        private MyCompareValue_ASC m_ASC_CB;
        public delegate int MyCompareValue_ASC(float x, float y);

        public ItemTypeComparer(MyCompareValue_ASC CB)
        {
            m_ASC_CB = CB;
        }

        public int Compare(I_GameData pGameDataX, I_GameData pGameDataY)
        {
            int valueX = GetItemType(pGameDataX);
            int valueY = GetItemType(pGameDataY);
            return m_ASC_CB(valueX, valueY);
        }
    };

    public class QualityComparer : IComparer<I_GameData>
    {
        private MyCompareValue_ASC m_ASC_CB;
        public delegate int MyCompareValue_ASC(float x, float y);

        public QualityComparer(MyCompareValue_ASC CB)
        {
            m_ASC_CB = CB;
        }

        public int Compare(I_GameData pGameDataX, I_GameData pGameDataY)
        {
            int valueX = GetQuality(pGameDataX);
            int valueY = GetQuality(pGameDataY);
            return m_ASC_CB(valueX, valueY);
        }
    };
}
