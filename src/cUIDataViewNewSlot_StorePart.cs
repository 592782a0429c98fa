/*
 * Shows a store entry. It looks up the store template from the slot info's StoreDBFID, builds a
 * name with a purchase count and a description chosen by store item type, sends both to the common
 * UI with the query icon hidden, and fills the price icon and label. StoreSystem's current buy
 * count and price can replace the template values, and -1 from those calls means there is no
 * current value. For the item-mall-money store type, the localized price of the matching
 * purchasable item is shown when it exists.
 */
using GameFramework;
using UnityEngine;

public class cUIDataViewNewSlot_StorePart : cUIDataViewNewSlot_PartBase
{
    NGUISprite m_CostIcon;
    NGUILabel m_CostLab;

    public override void Init(GameObject pTmpObj, cUIGameDataViewNewSlot pParentSlot, cUIDataViewNewSlot_Common pCommon)
    {
        base.InitPartBase(pTmpObj, pParentSlot, pCommon);

        m_CostIcon = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "StoreCostIcon");
        m_CostLab = NGUICustomTools.GetChild<NGUILabel>(pTmpObj, "StoreCostLab");
    }

    public override bool SetGameData(I_GameData pData)
    {
        S_StoreSlotInfo pStoreInfo = pData as S_StoreSlotInfo;
        if (pStoreInfo == null)
        {
            // Null input hides only the cost widgets, while a missing template below hides the
            // whole part.
            m_CostIcon.SetVisible(false);
            m_CostLab.SetVisible(false);

            return false;
        }

        S_Store_Tmp pStoreTmp = GameDataDB.StoreDB.GetData(pStoreInfo.StoreDBFID);
        if (pStoreTmp == null)
        {
            Debug.LogWarning("設定的StoreItem[" + pStoreInfo.StoreDBFID + "]沒有樣版資料 ");
            base.SetVisible(false);
            return false;
        }

        string Name = GetNameWithBuyCount(pStoreTmp);
        string Desc = GetDesc(pStoreTmp, pStoreInfo.Count);

        m_pCommonUI.ShowInfo(Name, Desc);
        m_pCommonUI.ShowQueryIcon(false);
        ShowCost(pStoreTmp);

        SetVisible(true);

        return true;
    }

    string GetNameWithBuyCount(S_Store_Tmp pStoreTmp)
    {
        if (pStoreTmp == null)
        {
            return "樣版是空的";
        }

        string ItemName = cUIPackageSlot_StorePart.GetStoreItemName(pStoreTmp);
        int DefaultBuyCount = pStoreTmp.BuyCount;

        int NowBuyCount = StoreSystem.GetItemBuyCount(pStoreTmp.GUID);
        string Name = string.Empty;
        // The current count is shown only when it exceeds the template's count. With BuyCount 1
        // and a current count of 3, for example, string 1116 is formatted with the name, 1 and 3;
        // a current count of -1 or 1 gives "Namex1".
        if (NowBuyCount != -1 && NowBuyCount > pStoreTmp.BuyCount)
        {
            Name = string.Format(GameDataDB.StrID(1116), ItemName, DefaultBuyCount, NowBuyCount);
        }
        else
        {
            Name = string.Format("{0}x{1}", ItemName, DefaultBuyCount);
        }

        return Name;
    }

    string GetDesc(S_Store_Tmp pStoreTmp, int NowBuyCount)
    {
        switch (pStoreTmp.emStoreItemType)
        {
            case ENUM_StoreItemType.NormalItem:
                return GetDesc_NormalItem(pStoreTmp);
            case ENUM_StoreItemType.ItemMallMoney:
                return GetDesc_ItemMallMoney(pStoreTmp);
            case ENUM_StoreItemType.GameMoney:
                return GetDesc_ItemGameMoney(pStoreTmp);
            case ENUM_StoreItemType.APSP:
                return GetDesc_APSP(pStoreTmp);
            case ENUM_StoreItemType.WeekCard:
                // Week cards pass 7 and month cards pass 30 as MaxCount, which string 502 formats
                // together with BuyCount.
                return GetDesc_WeekOrMonthCard(pStoreTmp, 7);
            case ENUM_StoreItemType.MonthCard:
                return GetDesc_WeekOrMonthCard(pStoreTmp, 30);
            default:
                Debug.LogWarning("沒有針對[" + pStoreTmp.emStoreItemType + "]設計說明");
                break;
        }

        return "說明錯誤";
    }

    string GetDesc_NormalItem(S_Store_Tmp pStoreTmp)
    {
        if (pStoreTmp == null)
        {
            return "錯誤";
        }

        S_Item_Tmp pItemTmp = GameDataDB.ItemDB.GetData(pStoreTmp.ItemID);
        if (pItemTmp == null)
        {
            Debug.LogWarning("cUIItemStoreSlot.ShowNormalItem:商店編號[" + pStoreTmp.GUID + "]設定為一般道具[" + pStoreTmp.ItemID + "],但無法取的樣版");
            return "錯誤";
        }


        return pItemTmp.Desc;
    }

    string GetDesc_ItemMallMoney(S_Store_Tmp pStoreTmp)
    {
        if (pStoreTmp == null)
        {
            return "錯誤";
        }

        return string.Format(GameDataDB.StrID(516), pStoreTmp.BuyCount);
    }

    string GetDesc_ItemGameMoney(S_Store_Tmp pStoreTmp)
    {
        if (pStoreTmp == null)
        {
            return "錯誤";
        }

        return string.Format(GameDataDB.StrID(515), pStoreTmp.ItemMallCost, pStoreTmp.BuyCount);
    }

    string GetDesc_APSP(S_Store_Tmp pStoreTmp)
    {
        if (pStoreTmp == null)
        {
            return "錯誤";
        }

        string str = string.Empty;

        if (pStoreTmp.ItemMallCost > 0)
        {
            str = string.Format(GameDataDB.StrID(517), pStoreTmp.ItemMallCost, pStoreTmp.BuyCount);
        }

        // When both item-mall and money costs are positive, their lines are joined by string 73
        // between newlines. Either one alone gives just its own line, and neither gives an empty
        // string.
        if (str.Length > 0 && pStoreTmp.MoneyCost > 0)
        {
            str = str + "\n" + GameDataDB.StrID(73) + "\n";
        }

        if (pStoreTmp.MoneyCost > 0)
        {
            str = str + string.Format(GameDataDB.StrID(518), pStoreTmp.MoneyCost, pStoreTmp.BuyCount);
        }

        return str;
    }

    string GetDesc_WeekOrMonthCard(S_Store_Tmp pStoreTmp, int MaxCount)
    {
        if (pStoreTmp == null)
        {
            return "錯誤";
        }

        string str = string.Format(GameDataDB.StrID(502), pStoreTmp.BuyCount, MaxCount);
        str = str + "\n";
        switch (pStoreTmp.emStoreItemType)
        {
            case ENUM_StoreItemType.WeekCard:
                str += GameDataDB.StrID(1121);
                break;
            case ENUM_StoreItemType.MonthCard:
                str += GameDataDB.StrID(1122);
                break;
        }

        return str;
    }

    void ShowCost(S_Store_Tmp pStoreTmp)
    {
        string strImgName = string.Empty;
        int iCost = 0;
        // The cost is picked in priority order: item mall, then money, then cash, and cash has no
        // icon. If none is positive, iCost stays 0 and both icon and label are hidden.
        if (pStoreTmp.ItemMallCost > 0)
        {
            strImgName = "Common_ItemmallMoney";
            iCost = pStoreTmp.ItemMallCost;
        }
        else if (pStoreTmp.MoneyCost > 0)
        {
            strImgName = "Common_Money";
            iCost = pStoreTmp.MoneyCost;
        }
        else if (pStoreTmp.CashCast > 0)
        {
            strImgName = string.Empty;
            iCost = pStoreTmp.CashCast;
        }

        m_CostIcon.SetVisible(strImgName.Length > 0);
        m_CostIcon.SetSpriteName(strImgName);

        m_CostLab.SetVisible(iCost > 0);
        int NowCost = StoreSystem.GetItemBuyMoney(pStoreTmp.GUID);
        string strCost = string.Empty;
        // A current price below the chosen cost shows both prices. With ItemMallCost 100 and a
        // current price of 80, for example, string 1115 is formatted with 100 and 80. A current
        // price of -1 or at least 100 gives "x 100", or string 1112 followed by the cost for cash
        // prices.
        if (NowCost != -1 && NowCost < iCost)
        {
            strCost = string.Format(GameDataDB.StrID(1115), iCost, NowCost);
        }
        else
        {
            if (pStoreTmp.CashCast > 0)
            {
                strCost = string.Format("{0} {1}", GameDataDB.StrID(1112), iCost);
            }
            else
            {
                strCost = string.Format("x {0}", iCost);
            }
        }

        // The item-mall-money store type shows the store's localized price string when the
        // purchasable item is found, and otherwise falls back to strCost.
        if (pStoreTmp.emStoreType == ENUM_StoreType.ItemMallMoney)
        {
            PurchasableItem pItem = Project1App.instance.StoreSys.GetPurchasableItem(pStoreTmp.GetGUID());
            if (pItem == null)
            {
                m_CostLab.Text = strCost;
            }
            else
            {
                m_CostLab.Text = pItem.localizedPriceString;
            }
        }
        else
        {
            m_CostLab.Text = strCost;
        }
    }

    /// <summary>
    /// Turns on the parent's package slot and fills it with VIP level info data.
    /// </summary>
    void ShowVIPInfoAndIcon()
    {
        m_ParentSlot.ShowPackageSlot(true);

        S_VIPInfoData pData = S_VIPInfoData.GetVIPInfoData(ENUM_VIPType.VIPLevelValue);

        m_ParentSlot.SetPackageSlotGameData(pData);
    }
}
