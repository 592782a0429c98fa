using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

public class StoreSystem
{
    private const string m_NortanoKey = "YOUR_SERVER_CHECK_KEY";
    public const string WEB_SERVER_URL_GooglePlay = "/checkpurchase/checkpurchase_googleplay.php";
    public const string WEB_SERVER_URL_AppStore = "/checkpurchase/checkpurchase_appstore.php";

    public const int DirectBuyMoneyID 		= 1;
    public const int DirectBuyAPID 			= 5;
    
    private IAPOrder m_IAPOrder = new IAPOrder();
    private bool m_bWaitServerSendData;
    private List<int> m_BuyStoreItemDBFID;
    private ENUM_MoneyType m_emMoneyType;
    private string m_OtherPaymentName = string.Empty;
    private float m_OtherPaymentOrderTimer;
    private bool m_IsEnableIAP;
    private bool m_bNeedGetAllItemData = true;

    public StoreSystem()
    {
        this.InitIsEnableIAP();
    }

    public void InitIsEnableIAP()
    {
        S_FunctionSwitch_Tmp data = GameDataDB.FunctionSwitchDB.GetData(102);

        if (data == null)
        {
            UnityEngine.Debug.LogWarning("沒有功能[" + 102 + "]對應的樣版");
            return;
        }

        //-1就是沒有開啟這功能
        m_IsEnableIAP = data.DungeonDBFID >= 1;

    }
    
    public bool GetIsEnableIAP()
    {
        return m_IsEnableIAP;
    }

    public static bool CheckHasLimitTimeItem()
    {
        int DataSize = GameDataDB.StoreDB.GetDataSize();
        GameDataDB.StoreDB.ResetByOrder();
        for (int i = 0; i < DataSize; i++) //限時商品
        {
            S_Store_Tmp pTmp = GameDataDB.StoreDB.GetDataByOrder();
            if (pTmp == null)
            {
                continue;
            }

            if (CheckItemLimitTime(pTmp.GUID) == false)
            {
                continue;
            }

            //這邊不需要顯示商品兌換點數
            if (pTmp.emStoreItemType == ENUM_StoreItemType.APSP ||
                pTmp.emStoreItemType == ENUM_StoreItemType.GameMoney)
            {
                continue;
            }

            if (CheckItemCanBuy(pTmp.GUID) == false)
            {
                continue;
            }

            return true;
        }
        return false;
    }

    public Dictionary<int, int> GetStoreItem(ENUM_StoreType StoreType, bool bLimitTimeStore)
    {
        Dictionary<int, int> retItem = new Dictionary<int, int>();

        int DataSize = GameDataDB.StoreDB.GetDataSize();
        GameDataDB.StoreDB.ResetByOrder();
        for (int i = 0; i < DataSize; i++)
        {
            S_Store_Tmp pTmp = GameDataDB.StoreDB.GetDataByOrder();
            if (pTmp == null)
            {
                continue;
            }

            if (bLimitTimeStore == true) //限時商品
            {
                if (CheckItemLimitTime(pTmp.GUID) == false)
                {
                    continue;
                }
            }
            else
            {
                if (pTmp.emStoreType != StoreType)
                {
                    continue;
                }
                if (pTmp.emTimeSaleType == ENUM_TimeSaleType.ItemShowUp) //顯示型在非限時販售時不會出來
                {
                    continue;
                }
            }

            //這邊不需要顯示商品兌換點數
            if (pTmp.emStoreItemType == ENUM_StoreItemType.APSP ||
                pTmp.emStoreItemType == ENUM_StoreItemType.GameMoney)
            {
                continue;
            }

            if (CheckItemCanBuy(pTmp.GUID) == false)
            {
                continue;
            }

            if (pTmp.emStoreType == ENUM_StoreType.ItemMallMoney)
            {
                string szIapID = string.Empty;
#if UNITY_ANDROID
                szIapID = pTmp.GooglePlayID;
#elif UNITY_IOS
                szIapID = pTmp.iOSID;
#endif
                if (szIapID == null || szIapID.Length == 0)//沒有對應的廠商ID
                {
                    continue;
                }
            }

            retItem[pTmp.GUID] = 100;//塞快取
        }
        return retItem;
    }

    public static int GetItemBuyMoney(int StoreDBFID)
    {
        S_Store_Tmp pITmp = GameDataDB.StoreDB.GetData(StoreDBFID);
        if (pITmp == null)
        {
            UnityEngine.Debug.LogWarning("要購買的商品StoreDBFID[" + StoreDBFID + "]樣版不存在");
            return -1;
        }

        if (pITmp.MoneyCost > 0)
        {
            return pITmp.MoneyCost;
        }

        if (pITmp.CashCast > 0)
        {
            return pITmp.CashCast;
        }

        int BuyMoney = pITmp.ItemMallCost;

        if (pITmp.emTimeSaleContent != ENUM_TimeSaleContent.Price)
        {
            return BuyMoney;
        }

        if (IsLimitTimeItem(StoreDBFID))
        {
            if (pITmp.emTimeSaleType == ENUM_TimeSaleType.TimeSale)
            {
                if (CheckItemLimitTime(StoreDBFID) == true)
                {
                    BuyMoney = pITmp.TimeSaleCount;
                }
            }
            else if (pITmp.emTimeSaleType == ENUM_TimeSaleType.ItemShowUp)
            {
                BuyMoney = pITmp.TimeSaleCount;
            }
        }

        return BuyMoney;
    }

    public static int GetItemBuyCount(int StoreDBFID)
    {
        S_Store_Tmp pITmp = GameDataDB.StoreDB.GetData(StoreDBFID);
        if (pITmp == null)
        {
            UnityEngine.Debug.LogWarning("要購買的商品StoreDBFID[" + StoreDBFID + "]樣版不存在");
            return -1;
        }

        int BuyCount = pITmp.BuyCount;

        if (pITmp.emTimeSaleContent != ENUM_TimeSaleContent.Count)
        {
            return BuyCount;
        }

        if (IsLimitTimeItem(StoreDBFID))
        {
            if (pITmp.emTimeSaleType == ENUM_TimeSaleType.TimeSale)
            {
                if (CheckItemLimitTime(StoreDBFID) == true)
                {
                    BuyCount = pITmp.TimeSaleCount;
                }
            }
            else if (pITmp.emTimeSaleType == ENUM_TimeSaleType.ItemShowUp)
            {
                BuyCount = pITmp.TimeSaleCount;
            }
        }

        return BuyCount;
    }

    public static bool CheckItemCanBuy(int StoreDBFID)
    {
        S_Store_Tmp pITmp = GameDataDB.StoreDB.GetData(StoreDBFID);
        if (pITmp == null)
        {
            UnityEngine.Debug.LogWarning("要購買的商品StoreDBFID[" + StoreDBFID + "]樣版不存在");
            return false;
        }

        if (IsLimitTimes(StoreDBFID))
        {
            if (CheckItemTimes(StoreDBFID) == false)
            {
                return false;
            }
        }

        if (IsLimitTimeItem(StoreDBFID))
        {
            if (pITmp.emTimeSaleType == ENUM_TimeSaleType.TimeSale)
            {
                return true;
            }
            else if (pITmp.emTimeSaleType == ENUM_TimeSaleType.ItemShowUp)
            {
                if (CheckItemLimitTime(StoreDBFID) == false)
                {
                    return false;
                }
            }
        }

        return true;
    }

    public static bool IsLimitTimeItem(int StoreDBFID)
    {
        S_Store_Tmp pITmp = GameDataDB.StoreDB.GetData(StoreDBFID);
        if (pITmp == null)
        {
            UnityEngine.Debug.LogWarning("要購買的商品StoreDBFID[" + StoreDBFID + "]樣版不存在");
            return false;
        }

        if (pITmp.emTimeSaleType == ENUM_TimeSaleType.Null)
        {
            return false;
        }

        if (pITmp.BeginTime == null ||
            pITmp.BeginTime.Length == 0)
        {
            return false;
        }

        if (pITmp.EndTime == null ||
            pITmp.EndTime.Length == 0)
        {
            return false;
        }

        return true;
    }

    public static bool CheckItemLimitTime(int StoreDBFID)
    {
        S_Store_Tmp pITmp = GameDataDB.StoreDB.GetData(StoreDBFID);
        if (pITmp == null)
        {
            UnityEngine.Debug.LogWarning("要購買的商品StoreDBFID[" + StoreDBFID + "]樣版不存在");
            return false;
        }

        if (IsLimitTimeItem(StoreDBFID) == false)
        {
            return false;
        }

        DateTime curDateTime = Project1App.instance.GetServerTimeNow();
        DateTime BeginTime = DateTime.Parse(pITmp.BeginTime);
        DateTime EndTime = DateTime.Parse(pITmp.EndTime);

        //比較時間
        if (curDateTime < BeginTime)
        {
            return false;
        }

        if (curDateTime > EndTime)
        {
            return false;
        }

        return true;
    }

    public static bool IsLimitTimes(int StoreDBFID)
    {
        S_Store_Tmp pITmp = GameDataDB.StoreDB.GetData(StoreDBFID);
        if (pITmp == null)
        {
            UnityEngine.Debug.LogWarning("要購買的商品StoreDBFID[" + StoreDBFID + "]樣版不存在");
            return false;
        }

        if (pITmp.MaxTimes <= 0)
        {
            return false;
        }

        return true;
    }

    public static bool CheckItemTimes(int StoreDBFID)
    {
        S_Store_Tmp pITmp = GameDataDB.StoreDB.GetData(StoreDBFID);
        if (pITmp == null)
        {
            UnityEngine.Debug.LogWarning("要購買的商品StoreDBFID[" + StoreDBFID + "]樣版不存在");
            return false;
        }

        if (IsLimitTimes(StoreDBFID) == false)
        {
            return false;
        }

        S_StoreBuy pSB = Project1App.RoleSys().GetStoreBuy_ByStoreID(StoreDBFID);
        if (pSB == null)
        {
            return true;
        }

        return pSB.Count < pITmp.MaxTimes;
    }

    #region 購買檢查
    public bool CheckCanBuy(int StoreDBFID)
    {
        S_Store_Tmp pITmp = GameDataDB.StoreDB.GetData(StoreDBFID);
        if (pITmp == null)
        {
            UnityEngine.Debug.LogWarning("要購買的商品StoreDBFID[" + StoreDBFID + "]樣版不存在");
            return false;
        }

        List<int> BuyList = new List<int>();
        BuyList.Add(StoreDBFID);
        if (pITmp.ItemMallCost > 0)
        {
            return CheckCanBuy(BuyList, ENUM_MoneyType.ItemMallMoney, pITmp.ItemMallCost);
        }
        else if (pITmp.MoneyCost > 0)
        {
            return CheckCanBuy(BuyList, ENUM_MoneyType.NormalMoney, pITmp.MoneyCost);
        }
        return false;
    }


    public bool CheckCanBuy(List<int> StoreItemDBFIDs, ENUM_MoneyType emMoneyType, int CostCount)
    {
        C_RoleDataEx pData = Project1App.RoleSys().GetRoleData();
        if (pData == null)
        {
            return false;
        }
        //--直接購買型樣版檢查--
        foreach (int iDBFID in StoreItemDBFIDs)
        {
            S_Store_Tmp pTmp = GameDataDB.StoreDB.GetData(iDBFID);
            if (pTmp == null)
            {
                UnityEngine.Debug.LogWarning("CheckCanBuy:無法取得StoreDBFID[" + iDBFID + "]樣版");
                return false;
            }

            if (pTmp.emStoreItemType == ENUM_StoreItemType.GameMoney ||
                pTmp.emStoreItemType == ENUM_StoreItemType.APSP)
            {
                UnityEngine.Debug.LogWarning("CheckCanBuy:已經不支援StoreID[" + iDBFID + "]的項目[" + pTmp.emStoreItemType + "]直接購買");
                return false;
            }
        }
        //--購買金額檢查--
        switch (emMoneyType)
        {
            case ENUM_MoneyType.NormalMoney:
                if (CheckMoneyEnoughAndShowBuy(CostCount) == false)
                {
                    return false;
                }
                break;
            case ENUM_MoneyType.ItemMallMoney:
                if (CheckItemMallMoneyEnoughAndShowBuy(CostCount) == false)
                {
                    return false;
                }
                break;
        }
        //--背包檢查--
        int ItemPackageSize = 0;
        int PetPackSize = 0;

        if (GetPackageSize_ForStoreItems(StoreItemDBFIDs, ref ItemPackageSize, ref PetPackSize) == false)
        {
            return false;
        }

        if (ItemPackageSize > 0 && pData.GetItemBodyEmptyCount() < ItemPackageSize)
        {
            ShowBuyMoreItemBody(GameDataDB.StrID(508));
            return false;
        }
        if (PetPackSize > 0 && pData.GetPetPackageEmptyCount() < PetPackSize)
        {
            ShowBuyMorePetPackage(GameDataDB.StrID(535));//寵物背包空間不足
            return false;
        }

        return true;
    }

    private bool GetPackageSize_ForStoreItems(List<int> StoreItemDBFIDs, ref int ItemPackageSize, ref int PetPackSize)
    {
        C_RoleDataEx pData = Project1App.RoleSys().GetRoleData();
        if (pData == null)
        {
            return false;
        }

        foreach (int iDBFID in StoreItemDBFIDs)
        {
            S_Store_Tmp pTmp = GameDataDB.StoreDB.GetData(iDBFID);

            if (pTmp == null)
            {
                UnityEngine.Debug.LogWarning("CheckCanBuy:無法取得商店{" + iDBFID + "}的樣版");
                return false;
            }

            if (pTmp.emStoreItemType == ENUM_StoreItemType.NormalItem)
            {
                S_Item_Tmp pITmp = GameDataDB.ItemDB.GetData(pTmp.ItemID);
                if (pITmp == null)
                {
                    UnityEngine.Debug.LogWarning("要購買的商品樣版[" + pTmp.ItemID + "]不存在");
                    return false;
                }
                //寵物，放入寵物包裹
                if (pITmp.ItemType == ENUM_ItemType.Item && pITmp.NormalTmp.emNormalItemType == ENUM_NormalItemType.Pet)
                {
                    PetPackSize++;
                }
                else
                {
                    int sum = 0;
                    pITmp.CheckCanGiveToPlayer(pData, pTmp.BuyCount, ref sum);
                    ItemPackageSize += sum;
                }
            }
        }

        return true;
    }
    #endregion


    #region 網絡Request相關
    public void BuyStoreItem(List<S_StoreSlotInfo> pStoreDatas, ENUM_MoneyType emMoneyType, int CostCount)
    {
        if (pStoreDatas.Count == 0 || CostCount == 0)
        {
            UnityEngine.Debug.LogWarning("BuyStoreItem:購買數量為0 或 購買金額為0 ");
            return;
        }

        List<int> IDs = new List<int>();
        foreach (var data in pStoreDatas)
        {
            IDs.Add(data.StoreDBFID);
        }

        BuyStoreItem(IDs, emMoneyType, CostCount);
    }

    public void BuyStoreItem(int StoreDBFID)
    {
        S_Store_Tmp pTmp = GameDataDB.StoreDB.GetData(StoreDBFID);

        if (pTmp == null)
        {
            UnityEngine.Debug.LogWarning("要購買的商品StoreDBFID[" + StoreDBFID + "]樣版不存在");
            return;
        }

        List<int> BuyList = new List<int>();
        BuyList.Add(StoreDBFID);

        if (pTmp.ItemMallCost > 0)
        {
            BuyStoreItem(BuyList, ENUM_MoneyType.ItemMallMoney, pTmp.ItemMallCost);
        }
        if (pTmp.MoneyCost > 0)
        {
            BuyStoreItem(BuyList, ENUM_MoneyType.NormalMoney, pTmp.MoneyCost);
        }
    }

    public void BuyStoreItem(List<int> StoreDBFIDs, ENUM_MoneyType emMoneyType, int CostCount)
    {
        if (CheckCanBuy(StoreDBFIDs, emMoneyType, CostCount) == false)
        {
            return;
        }

        int nMoneyStringID = 0;
        switch (emMoneyType)
        {
            case ENUM_MoneyType.ItemMallMoney:
                nMoneyStringID = 503;
                break;
            case ENUM_MoneyType.NormalMoney:
                nMoneyStringID = 504;
                break;
            case ENUM_MoneyType.Cash:
                nMoneyStringID = 523;
                break;
        }
        m_BuyStoreItemDBFID = StoreDBFIDs;
        m_emMoneyType = emMoneyType;

        string szMsg = string.Empty;

        if (szMsg.Length == 0)
        {
            szMsg = string.Format(GameDataDB.StrID(530), CostCount, GameDataDB.StrID(nMoneyStringID));
        }

        UI_OkCancelBox.Instance.SetOkCancelBox(szMsg, 50, 51, CB_BuyStoreItem);
    }

    private void CB_BuyStoreItem(NGUIButton btn)
    {
        JsonSlot_Store.BuyStoreItem(m_BuyStoreItemDBFID, m_emMoneyType);

        #region Log Log Log
        #region 魔法鑰匙消耗 or 金錢消耗
        if (m_emMoneyType == ENUM_MoneyType.ItemMallMoney ||
            m_emMoneyType == ENUM_MoneyType.NormalMoney)
        {
            foreach (int StoreItemDBFID in m_BuyStoreItemDBFID)
            {
                S_Store_Tmp pStoreTmp = GameDataDB.StoreDB.GetData(StoreItemDBFID);
                if (pStoreTmp == null)
                {
                    continue;
                }

                if (m_emMoneyType == ENUM_MoneyType.ItemMallMoney)
                {
                    GameLog.ItemMallMoneyUse(ENUM_ItemMallUse.Store, StoreItemDBFID, pStoreTmp.ItemMallCost);
                }
                else
                {
                    GameLog.MoneyUse(ENUM_MoneyUse.Store, StoreItemDBFID, pStoreTmp.MoneyCost);
                }
                #region 一般金錢的獲得
                if (pStoreTmp.emStoreItemType == ENUM_StoreItemType.GameMoney)
                {
                    GameLog.MoneyReward(ENUM_MoneyReward.StoreBuy, StoreItemDBFID, pStoreTmp.BuyCount);
                }
                #endregion
                #region SP的獲得
                if (pStoreTmp.emStoreItemType == ENUM_StoreItemType.APSP)
                {
                    GameLog.ApGet(ENUM_ApGet.StoreBuy, StoreItemDBFID, pStoreTmp.BuyCount);
                }
                #endregion
            }
        }
        #endregion
        #endregion

        UI_WaitRespone.Instance.Show();
    }

    public void BuyStoreItem_ServerRespone(int StoreItemDBFID, bool bSuccess)
    {
        UI_WaitRespone.Instance.Hide();

        if (StoreItemDBFID == -100 && bSuccess)
        {
            if (UI_StoreList.Instance.IsLimitTimeStore() == true)
            {
                UI_StoreList.Instance.ShowStoreList();
            }

            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(531), 50);
            return;
        }


        S_Store_Tmp pStoreTmp = GameDataDB.StoreDB.GetData(StoreItemDBFID);
        if (pStoreTmp == null)
        {
            UnityEngine.Debug.LogWarning("BuyStoreItem_ServerRespone:無法取得StoreItemDBFID[" + StoreItemDBFID + "]的樣版");
            return;
        }
        if (bSuccess == false)
        {
            //跳出訊息，表示購買[XX]失敗
            string szMsg = string.Format(GameDataDB.StrID(520), pStoreTmp.Name);
            UI_OkCancelBox.Instance.SetNotifyBox(szMsg, 50);

            return;
        }

        switch (pStoreTmp.emStoreItemType)
        {
            case ENUM_StoreItemType.ItemMallMoney:
            case ENUM_StoreItemType.GameMoney:
            case ENUM_StoreItemType.APSP:
                ShowBuySuccessInfo(pStoreTmp);
                break;
            case ENUM_StoreItemType.NormalItem:
                ShowBuySuccessInfo_Item(pStoreTmp);
                if (UI_StoreList.Instance.IsLimitTimeStore() == true) //重新整理限時商店
                {
                    UI_StoreList.Instance.ShowStoreList();
                }
                break;
        }

    }

    private void ShowBuySuccessInfo(S_Store_Tmp pStoreTmp)
    {
        if (pStoreTmp == null || pStoreTmp.emStoreItemType == ENUM_StoreItemType.NormalItem)
        {
            return;
        }

        int nMoneyStringID = 0;
        switch (pStoreTmp.emStoreItemType)
        {
            case ENUM_StoreItemType.ItemMallMoney:
                nMoneyStringID = 503;
                break;
            case ENUM_StoreItemType.GameMoney:
                nMoneyStringID = 504;
                break;
            case ENUM_StoreItemType.APSP:
                nMoneyStringID = 514;
                break;
        }

        string szMsg = string.Format(GameDataDB.StrID(521), GameDataDB.StrID(nMoneyStringID), pStoreTmp.BuyCount);//購買{0} *{1} 成功
        //顯示 購買XXXX*n成功。
        UI_OkCancelBox.Instance.SetNotifyBox(szMsg, 50);

    }
    private void ShowBuySuccessInfo_Item(S_Store_Tmp pStoreTmp)
    {
        if (pStoreTmp == null || pStoreTmp.emStoreItemType != ENUM_StoreItemType.NormalItem)
        {
            return;
        }

        S_Item_Tmp pITmp = GameDataDB.ItemDB.GetData(pStoreTmp.ItemID);
        if (pITmp == null)
        {
            UnityEngine.Debug.LogWarning("ShowBuySuccessInfo_Item:無法取得商店{" + pStoreTmp.GUID + "}上指定的道具{" + pStoreTmp.ItemID + "}的樣版");
            return;
        }

        string szMsg = string.Format(GameDataDB.StrID(521), pITmp.Name, pStoreTmp.BuyCount); //購買{0} *{1} 成功
        UI_OkCancelBox.Instance.SetNotifyBox(szMsg, 50);
    }
    #endregion

    #region 金錢
    public bool CheckMoneyEnoughAndShowBuy(int Cost, string ExtStr = "")
    {
        if (Project1App.RoleSys().CheckBodyMoneyEnough(Cost) == false)
        {
            if (ExtStr.Length == 0)
            {
                ShowBuyMoreMoney(GameDataDB.StrID(506));//現有金錢不足
            }
            else
            {
                ShowBuyMoreMoney(ExtStr);
            }
            return false;
        }

        return true;
    }

    public void ShowBuyMoreMoney(string Msg)
    {
        UI_OkCancelBox.Instance.SetOkCancelBox(Msg, 510, 51, CB_BuyMoreMoney);//顯示訊息
    }

    private void CB_BuyMoreMoney(NGUIButton btn)
    {
        BuyMoney();
    }

    public void BuyMoney()
    {
        int BuyCount = 0;

        S_Store_Tmp pStoreTmp = GameDataDB.StoreDB.GetData(StoreSystem.DirectBuyMoneyID);
        if (pStoreTmp == null)
        {
            UnityEngine.Debug.LogWarning("GetBuyMoneyNotifyString:無法取得參考用的樣版");
            return;
        }
        BuyCount = pStoreTmp.BuyCount;
        string szMsg = string.Format("{0}x{1}?", GameDataDB.StrID(504), BuyCount);

        Project1App.RoleSys().CheckCanRefreshVIPFuntionAndShowCheckBox(ENUM_VIPType.BuyNormalMoneyCount
                                                                  , 524
                                                                  , szMsg
                                                                  , BuyMoney_CB);
    }

    void BuyMoney_CB(NGUIButton btn)
    {
        int Cost = (int)btn.GetUserData();

        if (CheckItemMallMoneyEnoughAndShowBuy(Cost) == false)
        {
            return;
        }
        JsonSlot_UseItemMallMoney.UseItemMallMoney(ENUM_UseMoney.BuyMoney);
        GameLog.ItemMallMoneyUse(ENUM_ItemMallUse.BuyMoney, StoreSystem.DirectBuyMoneyID, Cost);//回報購買金錢
    }
    #endregion

    #region SP
    public void ShowBuyMoreAP(string Msg)
    {
        UI_OkCancelBox.Instance.SetOkCancelBox(Msg, 519, 51, CB_BuyMoreAP);
    }

    private void CB_BuyMoreAP(NGUIButton btn)
    {
        BuyAP();
    }

    public void BuyAP()
    {
        int BuyCount = 0;

        S_Store_Tmp pStoreTmp = GameDataDB.StoreDB.GetData(StoreSystem.DirectBuyAPID);
        if (pStoreTmp == null)
        {
            UnityEngine.Debug.LogWarning("GetBuyMoneyNotifyString:無法取得參考用的樣版");
            return;
        }
        BuyCount = pStoreTmp.BuyCount;
        string szMsg = string.Format("{0}x{1}?", GameDataDB.StrID(514), BuyCount);
        Project1App.RoleSys().CheckCanRefreshVIPFuntionAndShowCheckBox(ENUM_VIPType.BuyAPCount
                                                                , 524
                                                                , szMsg
                                                                , BuyAP_CB);
    }

    void BuyAP_CB(NGUIButton btn)
    {
        int Cost = (int)btn.GetUserData();
        if (CheckItemMallMoneyEnoughAndShowBuy(Cost) == false)
        {
            return;
        }
        JsonSlot_UseItemMallMoney.UseItemMallMoney(ENUM_UseMoney.BuyAP);
        #region Log Log Log
        GameLog.ItemMallMoneyUse(ENUM_ItemMallUse.BuyAP, 0, Cost);//回報購買SP
        GameLog.ApGet(ENUM_ApGet.DirectBuy, 0, 100);
        #endregion

    }
    #endregion
    #region 魔法鑰匙
    public bool CheckItemMallMoneyEnoughAndShowBuy(int Cost, string ExtStr = "")
    {

        if (Project1App.RoleSys().CheckItemMallMoneyEnough(Cost) == false)
        {
            if (ExtStr.Length == 0)
            {
                ShowBuyMoreItemMallMoney(GameDataDB.StrID(507));
            }
            else
            {
                ShowBuyMoreItemMallMoney(ExtStr);
            }
            return false;
        }

        return true;
    }

    public void ShowBuyMoreItemMallMoney(string Msg)
    {
        UI_OkCancelBox.Instance.SetOkCancelBox(Msg, 511, 51, CB_BuyMoreItemMallMoney);//顯示訊息
    }

    public void CB_BuyMoreItemMallMoney(NGUIButton btn)
    {
        UI_StoreList.Instance.SetShowStoreList(ENUM_StoreType.ItemMallMoney, 1);
    }
    #endregion

    #region 背包
    public void ShowBuyMoreItemBody(string Msg)
    {
        if (Project1App.RoleSys().GetMaxItemBody() >= 100)
        {
            UI_OkCancelBox.Instance.SetNotifyBox(Msg, 50);//已達開啟上限，無法購買
        }
        else
        {
            UI_OkCancelBox.Instance.SetOkCancelBox(Msg, 512, 51, CB_BuyMoreItemBody);
        }
    }

    private void CB_BuyMoreItemBody(NGUIButton btn)
    {
        BuyItemBodyPackage();
    }

    public void BuyItemBodyPackage()
    {
        if (Project1App.RoleSys().GetMaxItemBody() >= 100)
        {
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(179), 50);//已達開啟上限，無法購買
            return;
        }
        int iPackageIndex = Project1App.RoleSys().GetMaxItemBody() - 50;
        if (iPackageIndex > 0)
        {
            iPackageIndex = iPackageIndex / 5;
        }

        iPackageIndex++;

        int CostCount = Project1App.RoleSys().GetVIPInfo_MaxCountWithVIPLevel(ENUM_VIPType.AddPackageSize_Item, iPackageIndex);

        string szMsg = string.Format(GameDataDB.StrID(532), CostCount);

        UI_OkCancelBox.Instance.SetOkCancelBox(szMsg, 50, 51, CB_ReuqestBuyItemBody, CostCount);
    }

    void CB_ReuqestBuyItemBody(NGUIButton btn)
    {
        int Cost = (int)btn.GetUserData();

        if (CheckItemMallMoneyEnoughAndShowBuy(Cost) == false)
        {
            return;
        }
        JsonSlot_UseItemMallMoney.UseItemMallMoney(ENUM_UseMoney.UnlockItemBody);
        GameLog.ItemMallMoneyUse(ENUM_ItemMallUse.ItemPackage, 0, Cost);
    }
    #endregion

    #region 召喚石
    public void ShowBuyMoreWeaponPackage(string Msg)
    {
        if (Project1App.RoleSys().GetMaxWeaponCard() >= 100)
        {
            UI_OkCancelBox.Instance.SetNotifyBox(Msg, 50);//已達開啟上限，無法購買
        }
        else
        {
            UI_OkCancelBox.Instance.SetOkCancelBox(Msg, 513, 51, CB_BuyMoreWeaponPackage);
        }
    }

    private void CB_BuyMoreWeaponPackage(NGUIButton btn)
    {
        BuyWeaponCardPackage();
    }

    public void BuyWeaponCardPackage()
    {

        if (Project1App.RoleSys().GetMaxWeaponCard() >= 100)
        {
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(179), 50);//已達開啟上限，無法購買
            return;
        }
        int iPackageIndex = Project1App.RoleSys().GetMaxWeaponCard() - 20;
        if (iPackageIndex > 0)
        {
            iPackageIndex = iPackageIndex / 5;
        }

        iPackageIndex++;

        int CostCount = Project1App.RoleSys().GetVIPInfo_MaxCountWithVIPLevel(ENUM_VIPType.AddPackageSize_Stone, iPackageIndex);

        string szMsg = string.Format(GameDataDB.StrID(533), CostCount);//擴充召喚石需求魔法鑰匙{0}個

        UI_OkCancelBox.Instance.SetOkCancelBox(szMsg, 50, 51, CB_ReuqestBuyWeaponCardPackage, CostCount);
    }

    void CB_ReuqestBuyWeaponCardPackage(NGUIButton btn)
    {
        int Cost = (int)btn.GetUserData();

        if (CheckItemMallMoneyEnoughAndShowBuy(Cost) == false)
        {
            return;
        }
        JsonSlot_UseItemMallMoney.UseItemMallMoney(ENUM_UseMoney.UnlockWeaponCard);
        GameLog.ItemMallMoneyUse(ENUM_ItemMallUse.StonePackage, 0, Cost);
    }
    #endregion

    #region 寵物背包
    public void ShowBuyMorePetPackage(string Msg)
    {
        if (Project1App.RoleSys().GetMaxPetPackageSize() >= 100)
        {
            UI_OkCancelBox.Instance.SetNotifyBox(Msg, 50);//已達開啟上限，無法購買
        }
        else
        {
            UI_OkCancelBox.Instance.SetOkCancelBox(Msg, 512, 51, CB_BuyMorePetPackage);
        }
    }

    private void CB_BuyMorePetPackage(NGUIButton btn)
    {
        BuyPetPackage();
    }

    public void BuyPetPackage()
    {
        if (Project1App.RoleSys().GetMaxPetPackageSize() >= 100)
        {
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(179), 50);//已達開啟上限，無法購買
            return;
        }
        int iPackageIndex = Project1App.RoleSys().GetMaxPetPackageSize() - 10;
        if (iPackageIndex > 0)
        {
            iPackageIndex = iPackageIndex / 5;
        }

        iPackageIndex++;

        int CostCount = Project1App.RoleSys().GetVIPInfo_MaxCountWithVIPLevel(ENUM_VIPType.AddPackageSize_Pet, iPackageIndex);

        string szMsg = string.Format(GameDataDB.StrID(534), CostCount);

        UI_OkCancelBox.Instance.SetOkCancelBox(szMsg, 50, 51, CB_ReuqestBuyPetPackage, CostCount);
    }

    void CB_ReuqestBuyPetPackage(NGUIButton btn)
    {
        int Cost = (int)btn.GetUserData();

        if (CheckItemMallMoneyEnoughAndShowBuy(Cost) == false)
        {
            return;
        }
        JsonSlot_UseItemMallMoney.UseItemMallMoney(ENUM_UseMoney.UnlockPetPackage);
        GameLog.ItemMallMoneyUse(ENUM_ItemMallUse.PetPackage, 0, Cost);
    }
    #endregion

    #region IAP 相關
    public void DoPayment(S_StoreSlotInfo pStoreData)
    {
        if (pStoreData == null)//防呆
        {
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(541), 50);
            return;
        }
        if (m_IsEnableIAP == false)//直接關閉功能
        {
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(549), 50);
            return;
        }
        S_PackingInfo pInfo = PackingInfoMgr.GetNowPackingInfo();
        switch (pInfo.emPaymentType)
        {
            case ENUM_PaymentType.Normal:
                {
                    if (pInfo.bGooglePlay == false && pInfo.biTuneStore == false)
                    {
                        UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(549), 50);
                        return;
                    }
                    DoIAPPurchase(pStoreData.StoreDBFID);
                }
                break;
            case ENUM_PaymentType.Wasabii:
                {
		 #if UNITY_ANDROID
                    PaymentSystem.ZalvanorPayment(Project1App.RoleSys().GetAccountName());
                    JsonSlot_UseItemMallMoney.UseItemMallMoney(ENUM_UseMoney.QueryItemMallMoney);
		#endif
                }
                break;
            case ENUM_PaymentType.UC:
                {
                    DoIAPPurchaseForThirdPartyPay(pStoreData.StoreDBFID);
                    JsonSlot_UseItemMallMoney.UseItemMallMoney(ENUM_UseMoney.QueryItemMallMoney);
                }
                break;
            case ENUM_PaymentType.QH:
            case ENUM_PaymentType.Open4399:
                {
                    DoThirdPartyPay(pStoreData.StoreDBFID);
                    JsonSlot_UseItemMallMoney.UseItemMallMoney(ENUM_UseMoney.QueryItemMallMoney);
                }
                break;
            default:
                {
                    UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(542), 50);
                }
                break;
        }
    }
    public void InitIAP()
    {
        IAPSystem.Init(null);
    }

    public bool IsIAPInit()
    {
        return IAPSystem.IsInitSuccess();
    }

    public PurchasableItem GetPurchasableItem(int StoreDBFID)
    {
        S_Store_Tmp pTmp = GameDataDB.StoreDB.GetData(StoreDBFID);
        if (pTmp == null)
        {
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(544), 50);//不存在
            return null;
        }
        if (C_ResourceControl.NowOperatorType.IndexOf("9U") >= 0 ||
            C_ResourceControl.NowOperatorType.IndexOf("QH") >= 0 ||
            C_ResourceControl.NowOperatorType.IndexOf("4399") >= 0)//9U平台不用檢查IAP
        {
            return null;
        }

        if (IsIAPInit() == false)
        {
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(545), 50);//購買失敗，無法連結Google Play/AppStore
            return null;
        }

        if (IAPSystem.GetBillingPlatform() == Unibill.Impl.BillingPlatform.FakeStore)
        {
            UnityEngine.Debug.LogWarning("開發環境不支援");
            return null;
        }

        string szIapID = string.Empty;
        switch (IAPSystem.GetBillingPlatform())
        {
            case Unibill.Impl.BillingPlatform.GooglePlay:
                szIapID = pTmp.GooglePlayID;
                break;
            case Unibill.Impl.BillingPlatform.AppleAppStore:
                szIapID = pTmp.iOSID;
                break;
        }
        if (szIapID.Length == 0)//沒有對應的廠商ID
        {
            string szMsg = string.Format(GameDataDB.StrID(546), pTmp.Name);//購買失敗，Google Play尚未發布上架({0})
            UI_OkCancelBox.Instance.SetNotifyBox(szMsg, 50);
            return null;
        }

        PurchasableItem pItem = IAPSystem.GetPurchasableItem(szIapID);
        if (pItem == null)
        {
            string szMsg = string.Format(GameDataDB.StrID(547), szIapID);//購買失敗，無法取得對應的廠商ID({0})
            UI_OkCancelBox.Instance.SetNotifyBox(szMsg, 50);
            return null;
        }

        return pItem;
    }

    #region Request GooglePlay
    private void DoIAPPurchase(int StoreDBFID)
    {
        S_Store_Tmp pStoreTmp = GameDataDB.StoreDB.GetData(StoreDBFID);
        if (pStoreTmp == null)
        {
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(544), 50);//不存在
            return;
        }

        PurchasableItem pItem = GetPurchasableItem(StoreDBFID);

        if (pItem == null)
        {
            return;
        }

        UI_WaitRespone.Instance.ShowWith30Seconds();

        m_IAPOrder.orderId = GetOrderID();
        m_IAPOrder.iapId = pItem.LocalId;
        m_IAPOrder.currencyAmount = pStoreTmp.CashCast;
        m_IAPOrder.virtualCurrencyAmount = pStoreTmp.BuyCount;
        m_IAPOrder.paymentType = pItem.platformBundles.ToString();
        IAPSystem.DoPurchase(pItem.LocalId, CB_PurchaseSuccess, CB_PurchaseFailed, CB_PurchaseCancelled);
        GameLog.ItemMallMoneyChargeRequest(m_IAPOrder);

        if (C_ResourceControl.NowOperatorType.IndexOf("TT") >= 0)
        {
            PrivaTixSDK.Instance.GetGooglePlayAppKey();
            PrivaTixSDK.Instance.IAPCreateOrder();
        }
    }

    private void DoIAPPurchaseForThirdPartyPay(int StoreDBFID)
    {
        S_PackingInfo pInfo = PackingInfoMgr.GetNowPackingInfo();
        if (pInfo.bThirdPartyPay == false)//防呆
        {
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(549), 50);
            return;
        }
        if (m_IsEnableIAP == false)//直接關閉功能
        {
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(549), 50);
            return;
        }

        S_Store_Tmp pStoreTmp = GameDataDB.StoreDB.GetData(StoreDBFID);
        if (pStoreTmp == null)
        {
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(544), 50);//不存在
            return;
        }
        string szMsg = GameDataDB.StrID(1117);

        if (pInfo.emPaymentType == ENUM_PaymentType.UC)
        {
            szMsg += "\n";
            szMsg += GameDataDB.StrID(1120);
        }

        UI_OkCancelBox.Instance.SetOkCancelBox(szMsg, 50, 51, CB_PurchaseOKForThirdPartyPay, StoreDBFID);
    }

    private void CB_PurchaseOKForThirdPartyPay(NGUIButton btn)
    {
        S_PackingInfo pInfo = PackingInfoMgr.GetNowPackingInfo();
        if (pInfo.bThirdPartyPay == false)//防呆
        {
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(549), 50);
            return;
        }
        if (m_IsEnableIAP == false)//直接關閉功能
        {
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(549), 50);
            return;
        }

        int StoreDBFID = (int)btn.GetUserData();
        S_Store_Tmp pStoreTmp = GameDataDB.StoreDB.GetData(StoreDBFID);
        if (pStoreTmp == null)
        {
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(544), 50);
            return;
        }
        //調用第三方支付方式
#if UNITY_ANDROID
        if (pInfo.emPaymentType == ENUM_PaymentType.UC)
        {
			UCSystem.IsLogin();
        }
        else
        {
            return;
        }
#endif
        string szIapID = string.Empty;
		string szPaymentType = string.Empty;
        switch (pInfo.emPaymentType)
        {
		case ENUM_PaymentType.UC:
                {
                    szIapID = pStoreTmp.GooglePlayID;
					szPaymentType = "UC";
                }
                break;
        }

        if (szIapID.Length == 0///沒有對應的廠商ID
            )
        {
            string szMsg = string.Format(GameDataDB.StrID(546), pStoreTmp.Name);//購買失敗，Google Play尚未發布上架({0})
            UI_OkCancelBox.Instance.SetNotifyBox(szMsg, 50);
            return;
        }

        switch (pInfo.emPaymentType)
        {
            case ENUM_PaymentType.UC:
                {
					UCSystem.Pay(pStoreTmp.CashCast, szIapID);
					//Log要送
					m_IAPOrder.orderId = GetOrderID();
					m_IAPOrder.iapId = szIapID;
					m_IAPOrder.currencyAmount = pStoreTmp.CashCast;
					m_IAPOrder.virtualCurrencyAmount = pStoreTmp.BuyCount;
					m_IAPOrder.paymentType = szPaymentType;
	                GameLog.ItemMallMoneyChargeRequest(m_IAPOrder);
					UI_WaitRespone.Instance.Show();
                }
                break;
        }
    }

    private void DoThirdPartyPay(int StoreDBFID)
    {
        S_PackingInfo pInfo = PackingInfoMgr.GetNowPackingInfo();
        if (pInfo.bThirdPartyPay == false)//防呆
        {
            return;
        }

        S_Store_Tmp pStoreTmp = GameDataDB.StoreDB.GetData(StoreDBFID);
        if (pStoreTmp == null)
        {
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(544), 50);//不存在
            return;
        }
        string szMsg = GameDataDB.StrID(1117);
        UI_OkCancelBox.Instance.SetOkCancelBox(szMsg, 50, 51, CB_PayOKForThirdParty, StoreDBFID);
    }

    private void CB_PayOKForThirdParty(NGUIButton btn)
    {
        S_PackingInfo pInfo = PackingInfoMgr.GetNowPackingInfo();
        if (pInfo.bThirdPartyPay == false)//防呆
        {
            return;
        }
        int StoreDBFID = (int)btn.GetUserData();
        S_Store_Tmp pStoreTmp = GameDataDB.StoreDB.GetData(StoreDBFID);
        if (pStoreTmp == null)
        {
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(544), 50);
            return;
        }
        //調用第三方支付方式
#if UNITY_ANDROID
        if (ThirdPartySystem.IsLogin() == false)
        {
            return;
        }
#endif
        
        string szIapID = pStoreTmp.GooglePlayID;

        if (szIapID.Length == 0///沒有對應的廠商ID
            )
        {
            string szMsg = string.Format(GameDataDB.StrID(546), pStoreTmp.Name);//購買失敗，Google Play尚未發布上架({0})
            UI_OkCancelBox.Instance.SetNotifyBox(szMsg, 50);
            return;
        }
		ThirdPartySystem.Pay(pStoreTmp.CashCast, szIapID);
		string szPaymentType = ThirdPartySystem.GetPrefixName();
        //Log要送
        m_IAPOrder.orderId = GetOrderID();
        m_IAPOrder.iapId = szIapID;
        m_IAPOrder.currencyAmount = pStoreTmp.CashCast;
        m_IAPOrder.virtualCurrencyAmount = pStoreTmp.BuyCount;
        m_IAPOrder.paymentType = szPaymentType;
        GameLog.ItemMallMoneyChargeRequest(m_IAPOrder.orderId, szIapID, pStoreTmp.CashCast, pStoreTmp.BuyCount, szPaymentType);
        UI_WaitRespone.Instance.Show();
    }

    private string GetOrderID()
    {
        DateTime curDateTime = Project1App.instance.GetServerTimeNow();

        string szOrderID = Project1App.RoleSys().GetRoleDBID().ToString()
                           + curDateTime.Ticks.ToString();
        return szOrderID;
    }
    #endregion

    #region 通知驗証
    /// <summary>
    /// 購買成功的CB(GooglePlay)
    /// signature 很常變，利用原始的json
    /// </summary>
    /// <param name="ID"></param>
    /// <param name="Receipt"></param>
    /// <param name="pReceiptInfo"></param>
    private void CB_PurchaseSuccess(string ID, string Receipt, object pReceiptInfo)
    {
        UnityEngine.Debug.Log("Server驗証加值");
        switch (IAPSystem.GetBillingPlatform())
        {
            case Unibill.Impl.BillingPlatform.GooglePlay:
                {
                    PurchaseReceipt_GooglePlay_Header pHeader = pReceiptInfo as PurchaseReceipt_GooglePlay_Header;
                    PurchaseReceipt_GooglePlay pPR = null;
                    if (pHeader != null && pHeader.json.Length > 0)
                    {
                        pPR = JsonMapper.ToObject<PurchaseReceipt_GooglePlay>(pHeader.json);
                    }
                    if (pPR == null)
                    {
                        UI_OkCancelBox.Instance.SetNotifyBox("沒有可以分析的結構", 50);
                        return;
                    }
                    if (C_ResourceControl.NowOperatorType.IndexOf("TT") >= 0) //摩点sdk验证位置修改
                    {
                        PrivaTixSDK.Instance.GooglePlayPay(pHeader.json, pHeader.signature, pPR.orderId, pPR.productId);
                        return;
                    }

                    ServerCheck_ForGooglePlay(Project1App.RoleSys().GetAccountName(), pPR.orderId, pPR.packageName, pPR.productId, pPR.purchaseToken, pPR.purchaseTime);
                }
                break;
            case Unibill.Impl.BillingPlatform.AppleAppStore:
                {
                    if (C_ResourceControl.NowOperatorType.IndexOf("TT") >= 0) //摩点验证位置修改
                    {
                        PrivaTixSDK.Instance.AppStorePay(Receipt, ID);
                        return;
                    }
                    ServerCheck_ForAppStore(Project1App.RoleSys().GetAccountName(), ID, Receipt);
                }
                break;
            default:
                UnityEngine.Debug.LogWarning("沒有針對[" + IAPSystem.GetBillingPlatform() + "]設定Server查驗方式");
                return;
        }
    }

    private void ServerCheck_ForGooglePlay(string accountId, string orderId, string packageName, string productID, string token, long purchaseTime)
    {
        string Url = WEB_SERVER_URL_GooglePlay;
        UnityEngine.Debug.Log("通知驗証");
        ServerCheck_GooglePlay request = new ServerCheck_GooglePlay();
        request.accountId = accountId;
        request.orderId = orderId;
        request.packageName = packageName;
        request.productId = productID;
        request.token = token;
        request.purchaseTime = purchaseTime;

        string szEnc = request.accountId
                        + request.orderId
                        + request.packageName
                        + request.productId
                        + StoreSystem.m_NortanoKey;

        request.checkSum = MD5Tool.Md5Sum(szEnc);
        string request_json = JsonMapper.ToJson(request);
        string request_enc = request_json;
        request_enc = AesTool.Encrypt(request_json, "YOUR_AES_KEY_16B");
        UI_WaitRespone.Instance.Show();
        Project1App.instance.LoadDataFromWebServer(Url, "Data", request_enc, CB_ServerCheckDone);
    }

    private void ServerCheck_ForAppStore(string accountId, string productID, string purchase_info)
    {
        string Url = WEB_SERVER_URL_AppStore;
        UnityEngine.Debug.Log("通知驗証");
        ServerCheck_AppStore request = new ServerCheck_AppStore();
        request.accountId = accountId;
        request.packageName = NPBinding.Utility.GetBundleIdentifier();
        request.productId = productID;
        request.token = purchase_info;

        string szEnc = request.accountId
                        + request.packageName
                        + request.productId
                        + StoreSystem.m_NortanoKey;

        request.checkSum = MD5Tool.Md5Sum(szEnc);
        string request_json = JsonMapper.ToJson(request);
        string request_enc = request_json;
        request_enc = AesTool.Encrypt(request_json, "YOUR_AES_KEY_16B");
        UI_WaitRespone.Instance.Show();
        Project1App.instance.LoadDataFromWebServer(Url, "Data", request_enc, CB_ServerCheckDone);
    }

    public void CB_ServerCheckDone(bool bSuccess, string Text)
    {
        string szMsg = string.Format("Check結果 bSuccess[{0}] Text:\n{1}", bSuccess, Text);

        UnityEngine.Debug.Log(szMsg);

        UI_WaitRespone.Instance.Hide();

        if (Text.IndexOf("success") >= 0)
        {
            PurchaseSuccess();
        }
    }
    #endregion

    private void CB_PurchaseFailed(string ID, UnibillError[] Errors)
    {
        UI_WaitRespone.Instance.Hide();
        string szMsg = string.Format(GameDataDB.StrID(548), ID);//購買廠商ID({0})失敗
        UI_OkCancelBox.Instance.SetNotifyBox(szMsg, 50);
    }

    private void CB_PurchaseCancelled(string ID)
    {
        UI_WaitRespone.Instance.Hide();
    }

    public void PurchaseSuccess()
    {
        UI_WaitRespone.Instance.Hide();
        //顯示購買項目成功，並且更新鑰匙
        JsonSlot_UseItemMallMoney.UseItemMallMoney(ENUM_UseMoney.QueryItemMallMoney);
        GameLog.ItemMallMoneyChargeSuccess(m_IAPOrder.orderId);//回報儲值成功
        GameAppsFlyerManager.Instance.TrackIapUseRichEvent(m_IAPOrder.iapId, m_IAPOrder.currencyAmount);
    }

    public void CB_PurchaseSuccessForThirdPartyPay()
    {
        UI_WaitRespone.Instance.Hide();
        string szMsg = GameDataDB.StrID(1118);
        UI_OkCancelBox.Instance.SetNotifyBox(szMsg, 50);
        PurchaseSuccess();
    }

    public void CB_PurchaseFailedForThirdPartyPay()
    {
        UI_WaitRespone.Instance.Hide();
        string szMsg = GameDataDB.StrID(1119);//儲值失敗，可能為網路因素導致或是支付軟體取消動作
        UI_OkCancelBox.Instance.SetNotifyBox(szMsg, 50);
    }
    #endregion

    #region 其他支付
    public void OtherPaymentNotify(string PaymentName)
    {
        m_OtherPaymentName = PaymentName;
        m_OtherPaymentOrderTimer = Time.realtimeSinceStartup;
        JsonSlot_UseItemMallMoney.UseItemMallMoney(ENUM_UseMoney.QueryItemMallMoney);
    }

    public void CheckOtherPaymentOrder(int AddItemMoney) //進場呼叫
    {
        if (m_OtherPaymentOrderTimer == 0 ||
            AddItemMoney <= 0)
        {
            return;
        }
        float cur_Time = Time.realtimeSinceStartup;
        if (cur_Time - m_OtherPaymentOrderTimer > 30.0f)
        {
            m_OtherPaymentOrderTimer = 0;
            return;
        }

        //查詢，看魔法鑰匙數與儲值商品有誰的一樣的，找到，就會是一個Order
        string szIapID = AddItemMoney.ToString();
        int CashCast = AddItemMoney;
        int BuyCount = AddItemMoney;
        int Size = GameDataDB.StoreDB.GetDataSize();
        GameDataDB.StoreDB.ResetByOrder();
        for (int i = 0; i < Size; i++)
        {
            S_Store_Tmp tmp = GameDataDB.StoreDB.GetDataByOrder();
            if (tmp == null)
            {
                continue;
            }
            if (tmp.CashCast <= 0)
            {
                continue;
            }
            if (tmp.BuyCount != AddItemMoney)
            {
                continue;
            }

            szIapID = tmp.Name;
            CashCast = tmp.CashCast;
            BuyCount = tmp.BuyCount;
            //找到...
        }

        m_IAPOrder.orderId = GetOrderID();
        m_IAPOrder.iapId = szIapID;
        m_IAPOrder.currencyAmount = CashCast;
        m_IAPOrder.virtualCurrencyAmount = BuyCount;
        m_IAPOrder.paymentType = m_OtherPaymentName;
        GameLog.ItemMallMoneyChargeRequest(m_IAPOrder);
        PurchaseSuccess();
    }
    #endregion
}
