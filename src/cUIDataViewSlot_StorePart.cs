/*
 * Fills the store section of a data-view slot from an S_StoreSlotInfo; Init caches the cost sprite
 * and label and must run before SetGameData. SetGameData looks up the store template, builds a
 * name with buy count and a description chosen by item type, hands both to the shared common UI,
 * then fills the cost widgets. For ItemMallMoney store types it also fills the parent slot's
 * package slot with VIP level data.
 */
using System;
using UnityEngine;
using GameFramework;


public class cUIDataViewSlot_StorePart : cUIDataViewSlot_PartBase
{
    private NGUISprite m_CostIcon;
    private NGUILabel m_CostLab;

    public cUIDataViewSlot_StorePart() { }

#region UIInit
    /// <summary>
    /// Base setup runs first; the cost sprite and label are then found by child name and used by
    /// SetGameData and ShowCost without null checks.
    /// </summary>
    public override void Init(GameObject pTmpObj, cUIGameDataViewSlot pParentSlot, cUIDataViewSlot_Common pCommon)
    {
        InitPartBase(pTmpObj, pParentSlot, pCommon);
        m_CostIcon = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "StoreCostIcon");
        m_CostLab = NGUICustomTools.GetChild<NGUILabel>(pTmpObj, "StoreCostLab");
    }

    #endregion

    public override bool SetGameData(I_GameData pData)
    {
        S_StoreSlotInfo tmpStoreSlotInfo = pData as S_StoreSlotInfo;
        // Data of any other type only hides the cost widgets and reports false.
        if (tmpStoreSlotInfo == null)
        {
            m_CostIcon.SetVisible(false);
            m_CostLab.SetVisible(false);
            return false;
        }

        S_Store_Tmp tmpStoreTmp = GameDataDB.StoreDB.GetData(tmpStoreSlotInfo.StoreDBFID);
        // A store entry with no template hides the whole part rather than showing partial data.
        if (tmpStoreTmp == null)
        {
            Debug.LogWarning("設定的StoreItem[" + tmpStoreSlotInfo.StoreDBFID + "]沒有樣版資料 ");

            SetVisible(false);
            return false;
        }

        string Name = GetNameWithBuyCount(tmpStoreTmp);

        string Desc = GetDesc(tmpStoreTmp, tmpStoreSlotInfo.Count);

        m_pCommonUI.ShowInfo(Name, Desc);

        m_pCommonUI.ShowQueryIcon(false);
        ShowCost(tmpStoreTmp);

        // This checks the store type, not the item type that GetDesc switches on.
        if (tmpStoreTmp.emStoreType == ENUM_StoreType.ItemMallMoney)
        {
            ShowVIPInfoAndIcon();
        }

        SetVisible(true);
        return true;
    }


    /// <summary>
    /// With BuyCount 5 and a time-sale count of 8, the name, 5 and 8 go into format string 1116;
    /// with a time-sale count of -1 or 5, the result is the name, "x" and 5.
    /// </summary>
    private string GetNameWithBuyCount(S_Store_Tmp pStoreTmp)
    {
        if (pStoreTmp == null)
            return "樣版是空的";

        string tmpName = cUIPackageSlot_StorePart.GetStoreItemName(pStoreTmp);
        int NowBuyCount = pStoreTmp.BuyCount;
        int TimeSaleCount = StoreSystem.GetItemBuyCount(pStoreTmp.GUID);
        string NameAndBuyCount = string.Empty;
        if (TimeSaleCount != -1 && TimeSaleCount > pStoreTmp.BuyCount)
            NameAndBuyCount = string.Format(GameDataDB.StrID(1116), tmpName, NowBuyCount, TimeSaleCount);
        else
            NameAndBuyCount = string.Format("{0}x{1}", tmpName, NowBuyCount);
        
        return NameAndBuyCount;
    }


    /// <summary>
    /// Week cards pass 7 and month cards pass 30 as the maximum shown after BuyCount; unknown item
    /// types log a warning and return fixed error text.
    /// </summary>
    private string GetDesc(S_Store_Tmp pStoreTmp, int NowBuyCount)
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
                return GetDesc_WeekOrMonthCard(pStoreTmp, 7);
            case ENUM_StoreItemType.MonthCard:
                return GetDesc_WeekOrMonthCard(pStoreTmp, 30);
            default:
                Debug.LogWarning("沒有針對[" + pStoreTmp.emStoreItemType + "]設計說明");
                return "說明錯誤";
        }
    }



    private string GetDesc_NormalItem(S_Store_Tmp pStoreTmp)
    {
        if (pStoreTmp == null)
            return "錯誤";

        S_Item_Tmp tmpItemtmp = GameDataDB.ItemDB.GetData(pStoreTmp.ItemID);
        if (tmpItemtmp == null)
        {
            Debug.LogWarning("cUIItemStoreSlot.ShowNormalItem:商店編號[" + pStoreTmp.GUID + "]設定為一般道具[" + pStoreTmp.ItemID + "],但無法取的樣版");
            return "錯誤";
        }

        return tmpItemtmp.Desc;
    }

    private string GetDesc_ItemMallMoney(S_Store_Tmp pStoreTmp)
    {
        if (pStoreTmp == null)
            return "錯誤";


        return string.Format(GameDataDB.StrID(516), pStoreTmp.BuyCount);
    }

    private string GetDesc_ItemGameMoney(S_Store_Tmp pStoreTmp)
    {
        if (pStoreTmp == null)
            return "錯誤";

        return string.Format(GameDataDB.StrID(515), pStoreTmp.ItemMallCost, pStoreTmp.BuyCount);
    }

    /// <summary>
    /// With ItemMallCost 10 and MoneyCost 500, the first line, a separator from string 73 and the
    /// second line are joined by newlines; with only one cost above zero just that line is
    /// returned, and with neither the result is empty.
    /// </summary>
    private string GetDesc_APSP(S_Store_Tmp pStoreTmp)
    {
        if (pStoreTmp == null)
            return "錯誤";

        string tmpDesc = string.Empty;

        if (pStoreTmp.ItemMallCost > 0)
            tmpDesc = string.Format(GameDataDB.StrID(517), pStoreTmp.ItemMallCost, pStoreTmp.BuyCount);
        
        if (tmpDesc.Length > 0 && pStoreTmp.MoneyCost > 0)
            tmpDesc = tmpDesc + "\n" + GameDataDB.StrID(73) + "\n";

        if (pStoreTmp.MoneyCost > 0)
            tmpDesc += string.Format(GameDataDB.StrID(518), pStoreTmp.MoneyCost, pStoreTmp.BuyCount);
        
        return tmpDesc;
    }

    private string GetDesc_WeekOrMonthCard(S_Store_Tmp pStoreTmp, int MaxCount)
    {
        if (pStoreTmp == null)
            return "錯誤";

        return string.Format(GameDataDB.StrID(502), pStoreTmp.BuyCount, MaxCount);
    }

    /// <summary>
    /// The price is picked in the order ItemMallCost, MoneyCost, CashCast, so only the first cost
    /// above zero is shown; with none, the cost stays 0 and the label is hidden.
    /// </summary>
    private void ShowCost(S_Store_Tmp pStoreTmp)
    {
        string tmpIconName = string.Empty;
        int tmpCost = 0;

        if (pStoreTmp.ItemMallCost > 0)
        {
            tmpIconName = "Common_ItemmallMoney";
            tmpCost = pStoreTmp.ItemMallCost;
        }
        else if (pStoreTmp.MoneyCost > 0)
        {
            tmpIconName = "Common_Money";
            tmpCost = pStoreTmp.MoneyCost;
        }
        else if (pStoreTmp.CashCast > 0)
        {
            //限時購物的儲值販售
            tmpIconName = string.Empty;
            tmpCost = pStoreTmp.CashCast;
        }

        // Cash sales have an empty icon name, so the icon hides while the label still shows.
        m_CostIcon.SetVisible(tmpIconName.Length > 0);
        m_CostIcon.SetSpriteName(tmpIconName);
        m_CostLab.SetVisible(tmpCost > 0);


        // A time-sale price other than -1 that is below the cost shows both prices: cost 100 with
        // sale price 80 formats 100 and 80 into string 1115. Otherwise cash sales put string 1112
        // before the cost, and other sales read like "x 100".
        int TimeSaleCount = StoreSystem.GetItemBuyMoney(pStoreTmp.GUID);
        string TimeSaleCountString = string.Empty;
        if (TimeSaleCount != -1 && TimeSaleCount < tmpCost)
            TimeSaleCountString = string.Format(GameDataDB.StrID(1115), tmpCost, TimeSaleCount);
        else if (pStoreTmp.CashCast > 0)
        {
            TimeSaleCountString = string.Format("{0} {1}", GameDataDB.StrID(1112), tmpCost);
        }
        else
            TimeSaleCountString = string.Format("x {0}", tmpCost);

        m_CostLab.Text = TimeSaleCountString;
    }

    /// <summary>
    /// Shows the parent slot's package slot and fills it with VIP level data.
    /// </summary>
    private void ShowVIPInfoAndIcon()
    {
        m_ParentSlot.ShowPackageSlot(true);

        S_VIPInfoData tmpVIPInfoData = S_VIPInfoData.GetVIPInfoData(ENUM_VIPType.VIPLevelValue);
        m_ParentSlot.SetPackageSlotGameData(tmpVIPInfoData);
    }
}
