/*
 * Shows the store's item list inside the shared package view, for one store type or for the
 * limited-time store, and lets the player check items and buy them. The SetShowStoreList overloads
 * and Show_ForReturn record the store type, focus target and preselection, then hand control to
 * the function bar. Show and Refresh_ForServerUpdate rebuild everything through ShowStoreList.
 * Slot clicks toggle check marks and recompute the cost via CalCost. The execute button reruns the
 * same ShowCostMoney in purchase mode instead of display mode.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_StoreList : UI_IPackagebaseNew
{
    private const string GUI_PREFAB_PATH = "";
    //-------------------------------------

    private static UI_StoreList _instance;
    /// <summary>
    /// Only the bool overload of SetShowStoreList sets this; the store-type overload clears it.
    /// When true, it overrides the title and goes into the slot filter.
    /// </summary>
    private bool m_bLimitTimeStore;
    private ENUM_StoreType m_emStoreType = ENUM_StoreType.Normal;

    //記錄各個頁面的位置
    private int[] m_LastSlotPos = new int[6];

    /// <summary>
    /// The entry last reported by the package view's selection callback; CheckShowCosplayRoomBtn
    /// reads it.
    /// </summary>
    private S_StoreSlotInfo m_TargetStoreInfo;
    /// <summary>
    /// Holds the item ID of the selected entry when that entry is a cosplay item, otherwise -1.
    /// OnCosplayRoomBtn_Click passes it on.
    /// </summary>
    private int m_ItemDBFID = -1;

    /// <summary>
    /// Slot positions to re-check after returning from another screen. Null means every check box
    /// is reset instead.
    /// </summary>
    private List<int> m_DefaultSelectPos;
    /// <summary>
    /// The store ID that FocusDefualtStore scrolls to; a negative value skips focusing.
    /// </summary>
    private int m_DefaultStoreID = -1;
    /// <summary>
    /// A value of 0 means no selection cap. ShowMaxSelect sets 1 only for the item-mall store,
    /// making it single-choice.
    /// </summary>
    private int m_MaxSelectCount;
    private int m_NowSelectCount;
    /// <summary>
    /// Set from outside through SetRefreshStore and cleared by Show. While it is true, slot and
    /// execute clicks only show a notice and rebuild the list.
    /// </summary>
    private bool m_bRefreshStore;
    //-------------------------------------

    private UI_StoreList()
        : base(string.Empty)
    { }

    //-------------------------------------

    public static UI_StoreList Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UI_StoreList();
            }
            return _instance;
        }
    }
    //=====================================

    public override void Initialize()
    {
        if (IsInitialize())
        {
            return;
        }
        base.Initialize();
        SetPackageBaseParam();
    }

    public bool IsLimitTimeStore()
    {
        return m_bLimitTimeStore;
    }

    private void SetPackageBaseParam()
    {
        m_PackageBaseParam = new UIPackageBaseParam();
        m_PackageBaseParam.ShowSize.bStonePackageSize = true;
        m_PackageBaseParam.ShowSize.bItemPackageSize = true;

        m_PackageBaseParam.GameDataOnSelectedCB = OnPackageBase_GameDataSelected;
        m_PackageBaseParam.PackageSlotOnClickCB = OnPackageSlot_Click;
        m_PackageBaseParam.SortChangeCB = OnPackageBase_SortBtnSelected;

        m_PackageBaseParam.bPackageSlotShowCheckBox = true;
        m_PackageBaseParam.BackGroundType = -1;
        // SetPackageBaseParam runs only from the guarded Initialize, so the game state at first
        // initialization fixes the background type. Outside the dungeon state it stays -1.
        if (Project1App.instance.GetCurrentGameState().name == "DungeonState")
        {
            m_PackageBaseParam.BackGroundType = (int)ENUM_PackageViewBGType.STORE;
        }

        m_PackageBaseParam.bShowMoney = true;
        

        // The up, down and next-page buttons are hidden. The other buttons get handlers, but the
        // visibility of Execute2Btn and Execute4Btn is decided later by CheckShowCosplayRoomBtn
        // and SetFunBtn.
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.PackageViewBtnUp, false, null);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.PackageViewBtnDown, false, null);

        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.PrevPageBtn, true, OnReturnBtn_Click, 72);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.NextPageBtn, false, null);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.ExecuteBtn, true, OnExecuteBtn_Click, 529);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.Execute2Btn, true, OnCosplayRoomBtn_Click, 538);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.Execute3Btn, true, OnVIPUpgradeBtn_Click, 1064);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.Execute4Btn, true, OnPaymentBtn_Click);
    }

    public void SetRefreshStore(bool bRefresh)
    {
        m_bRefreshStore = bRefresh;
    }

    /// <summary>
    /// 打開商城
    /// </summary>
    public override void Show()
    {
        base.Show();

        ShowStoreList();

        // In the dungeon state the function bar and package size info are hidden; elsewhere the
        // reward bar switches to its store layout.
        if (Project1App.instance.GetCurrentGameState().name == "DungeonState")
        {
            UI_FunctionBar.Instance.Hide();

            m_PackageBase.HideAllPackageSizeInfo();
        }
        else
        {
            UI_RewardBar.Instance.ShowOnStoreUI();
        }
        // The flag is cleared only after the rebuild. The focus call that follows runs after
        // ShowStoreList, so the slot last clicked in this store type (0 until one is clicked) wins
        // over FocusDefualtStore's target.
        m_bRefreshStore = false;

        //將所選Slot排置正中
        m_PackageBase.SetFocusOnSlot(m_LastSlotPos[(int)m_emStoreType]);
    }


    /// <summary>
    /// 從來畫面UI回來的時候, 不要重新開啟UI 而是繼續停留在當前控制項上
    /// </summary>
    /// <param name="NowSelectPos"></param>
    public void Show_ForReturn(List<int> NowSelectPos)
    {
        // Store type and default ID are left as they were. Only the preselection changes, so
        // ShowStoreList re-checks these slots instead of clearing them.
        m_DefaultSelectPos = NowSelectPos;

        SetFadeInType_PrevPage();
        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction(), true);
    }

    public void Refresh_ForServerUpdate()
    {
        // The list is rebuilt without going through Show, so the refresh flag and the last-slot
        // focus are not touched.
        UI_WaitRespone.Instance.Hide();
        ShowStoreList();
    }

    public void SetShowStoreList(ENUM_StoreType emStoreType, int DefaultStoreID = -1)
    {
        // Switching store type drops any preselection and the limited-time flag.
        m_DefaultSelectPos=null;
        m_DefaultStoreID = DefaultStoreID;
        m_emStoreType = emStoreType;
        m_bLimitTimeStore = false;

        SetFadeInType_NextPage();
        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction(), true);
    }

    public void SetShowStoreList(bool bLimitTimeStore, int DefaultStoreID = -1)
    {
        m_DefaultSelectPos=null;
        m_DefaultStoreID = DefaultStoreID;
        // The limited-time store always uses the Normal type, so it shares Normal's entry in
        // m_LastSlotPos.
        m_emStoreType = ENUM_StoreType.Normal;
        m_bLimitTimeStore = bLimitTimeStore;

        SetFadeInType_NextPage();
        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction(), true);
    }

    /// <summary>
    /// 打開商城, 使用特定商品類型
    /// </summary>
    /// <param name="StoreID"></param>
    public void SetShowStoreList(int StoreID)
    {
        // Looks up the template only to learn its store type, then opens that store focused on
        // StoreID. An unknown ID logs a warning and opens nothing.
        S_Store_Tmp pData = GameDataDB.StoreDB.GetData(StoreID);
        if (pData == null)
        {
            Debug.LogWarning("SetShowStoreList:無法取得StoreID[" + StoreID + "]的樣版");
            return;
        }

        SetShowStoreList(pData.emStoreType, StoreID);
    }

    public void ShowStoreList()
    {
        ShowTitle();

        // Resets the counts and hint before the slots are filled. The check marks are applied
        // before CalCost, so the count and cost reflect them.
        ShowMaxSelect();

        FilterRule_StoreList Filter = new FilterRule_StoreList();
        Filter.emStoreType = m_emStoreType;
        Filter.bLimitTimeStore = m_bLimitTimeStore;
        m_PackageBase.ShowPackageView(Filter, false, true);

        if (m_DefaultSelectPos == null)
        {
            ResetCheckBox();
        }
        else
        {
            m_PackageBase.SetSlotChecked(m_DefaultSelectPos);
        }

        FocusDefualtStore();

        CalCost();
        RefreshButton();
    }
    //=====================================


    private void ShowTitle()
    {
        int TitleStrID = 0;
        switch (m_emStoreType)
        {
            case ENUM_StoreType.Normal:
                TitleStrID = 500;
                break;
            case ENUM_StoreType.ItemMallMoney:
                TitleStrID = 501;
                break;
            case ENUM_StoreType.Pet:
                TitleStrID = 502;
                break;
            case ENUM_StoreType.Cosplay:
                TitleStrID = 499;
                break;
        }
        // The limited-time title overrides the type's title. A type missing from the switch leaves
        // 0, which shows a fixed fallback title.
        if (m_bLimitTimeStore)
        {
            TitleStrID = 1110;
        }

        if (TitleStrID == 0)
        {
            m_PackageBase.SetTitle("沒有對應的名稱");
        }
        else
        {
            m_PackageBase.SetTitle(GameDataDB.StrID(TitleStrID));
        }
    }

    private void ShowMaxSelect()
    {
        m_MaxSelectCount = 0;
        m_NowSelectCount = 0;
        m_PackageBase.SetHint(string.Empty);

        //限制 UI_StoreList只能單選
        if (m_emStoreType != ENUM_StoreType.ItemMallMoney)
        {
            return;
        }
        // Only the item-mall store is limited; every other type keeps 0, meaning no cap.
        m_MaxSelectCount = 1;
    }

    private void FocusDefualtStore()
    {
        if (m_DefaultStoreID < 0)
        {
            return;
        }
        // Linear scan for the first slot whose StoreDBFID matches. Slots without store data are
        // skipped, and if nothing matches the focus stays unchanged.
        int PackageSlotCount = m_PackageBase.GetPackageSlotCount();
        for (int i = 0; i < PackageSlotCount; ++i)
        {
            S_StoreSlotInfo pSlotData = m_PackageBase.GetPackageSlotGameData<S_StoreSlotInfo>(i);
            if (pSlotData == null) { continue; }

            if (pSlotData.StoreDBFID == m_DefaultStoreID)
            {
                //設定進入這個畫面時，需focus到的商品
                m_PackageBase.SetFocusOnSlot(i);
                break;
            }
        }
    }


    /// <summary>
    /// 設定勾選狀態
    /// </summary>
    /// <param name="pSlot"></param>
    private void SetPackageSlot_CheckState(cUIPackageSlot pSlot)
    {
        if (pSlot == null)
        {
            Debug.LogWarning("SetPackageSlotCheckState:傳入的Slot是空的");
            return;
        }

        //選擇型別為包含, 則在選擇之前先重制別人
        if (m_MaxSelectCount == 1)
        {
            ResetCheckBox();
            m_NowSelectCount = 0;
        }


        // A new check is refused once the count reaches the limit, but unchecking is always
        // allowed. For example, with a limit of 3 and 3 picks, clicking an unchecked slot returns
        // here.
        if (m_MaxSelectCount > 0
            && !pSlot.IsChecked() && m_NowSelectCount >= m_MaxSelectCount)
        {
            return;
        }

        pSlot.SetChecked(!pSlot.IsChecked());

        CalCost();
        RefreshButton();
    }

    private void RefreshButton()
    {
        // Execute is enabled only while at least one checked item still passes CheckItemCanBuy,
        // since CalCost counts only those.
        bool bEnable = (m_NowSelectCount > 0) ? true : false;
        m_PackageBase.SetFuncBtn_Enable(ENUM_PGBtn.ExecuteBtn, bEnable);
    }

    //--------------------------------------

    /// <summary>
    /// 計算購物花費
    /// </summary>
    private void CalCost()
    {
        //讀取全部已選取的商品
        List<S_StoreSlotInfo> pStoreDatas = GetCheckedStoreData(m_PackageBase);
        // The count leaves out checked items that can no longer be bought.
        m_NowSelectCount = pStoreDatas.Count;


        if (m_MaxSelectCount > 0)
        {
            //基本上, 選擇型別為包含時, 購買提示不會出現
            string Hint = string.Format(GameDataDB.StrID(540), m_MaxSelectCount - m_NowSelectCount);
            m_PackageBase.SetHint(Hint);
            m_PackageBase.SetCheckBoxFull(m_NowSelectCount >= m_MaxSelectCount);
        }
        else
        {
            m_PackageBase.SetCheckBoxFull(false);
        }

        ShowCostMoney(pStoreDatas, true);
    }


    /// <summary>
    /// 讀取已選取的商店商品
    /// </summary>
    /// <returns></returns>
    public static List<S_StoreSlotInfo> GetCheckedStoreData(UI_PackageBaseNew pPackageBase)
    {
        // The result is always a new list and never null; a null from the view yields an empty
        // list after a warning.
        List<S_StoreSlotInfo> pDatas = new List<S_StoreSlotInfo>();
        List<S_StoreSlotInfo> pCheckedSlots = pPackageBase.GetCheckedGameData<S_StoreSlotInfo>();

        if (pCheckedSlots == null)
        {
            Debug.LogWarning("GetCheckedStoreData:取得的CheckedSlot是空的");
            return pDatas;
        }

        foreach (S_StoreSlotInfo pSlot in pCheckedSlots)
        {
            if (!StoreSystem.CheckItemCanBuy(pSlot.StoreDBFID))
            {
                continue;
            }

            pDatas.Add(pSlot);
        }


        return pDatas;
    }

    /// <summary>
    /// 計算花費的錢
    /// </summary>
    /// <param name="pStoreDatas"></param>
    private void ShowCostMoney(List<S_StoreSlotInfo> pStoreDatas, bool bShowOnUI)
    {
        // Sums three totals over the items. With bShowOnUI true, only the money label and cost
        // icon change; with false, the matching purchase or payment is sent. Only the first
        // positive total, checked in the order item-mall money, normal money, cash, is used.
        int CostItemMallMoney = 0;
        int CostNormalMoney = 0;
        int CostMoneyCashCast = 0;
        // SetFunBtn resets the button layout before the totals are shown. For the item-mall store,
        // it hides the cost part again.
        SetFunBtn();

        foreach (S_StoreSlotInfo pData in pStoreDatas)
        {
            S_Store_Tmp pStoreTmp = GameDataDB.StoreDB.GetData(pData.StoreDBFID);
            if (pStoreTmp == null)
            {
                Debug.LogWarning("ShowCostMoney:無法取得商品[" + pData.StoreDBFID + "]的樣版");
                continue;
            }

            int ItemMallCost = pStoreTmp.ItemMallCost;
            if (!StoreSystem.CheckItemCanBuy(pData.StoreDBFID))
            {
                continue;
            }

            // A price-type time sale replaces the item-mall cost, but only for items with a
            // positive item-mall price whose limited time is active. For example, with
            // ItemMallCost 100 and TimeSaleCount 80, the sum gets 80.
            if (pStoreTmp.emTimeSaleContent == ENUM_TimeSaleContent.Price &&
                pStoreTmp.ItemMallCost > 0 && StoreSystem.CheckItemLimitTime(pData.StoreDBFID))
            {
                ItemMallCost = pStoreTmp.TimeSaleCount;
            }


            CostItemMallMoney += ItemMallCost;
            CostNormalMoney += pStoreTmp.MoneyCost;
            CostMoneyCashCast += pStoreTmp.CashCast;
        }

        if ((CostItemMallMoney != 0)
            && (CostNormalMoney != 0))
        {
            Debug.LogWarning("有使用不同幣別的商品存在");
        }

        //扣除道具商城幣
        if (CostItemMallMoney > 0)
        {
            if (bShowOnUI)
            {
                m_PackageBase.SetMoneyLab(CostItemMallMoney.ToString());
                m_PackageBase.SetExecuteBtnExtPart_CostIcon((int)ENUM_MoneyType.ItemMallMoney);
            }
            else
            {
                Project1App.instance.StoreSys.BuyStoreItem(pStoreDatas, ENUM_MoneyType.ItemMallMoney, CostItemMallMoney);
            }
        }
        //扣除一般商城幣
        else if (CostNormalMoney > 0)
        {
            if (bShowOnUI)
            {
                m_PackageBase.SetMoneyLab(CostNormalMoney.ToString());
                m_PackageBase.SetExecuteBtnExtPart_CostIcon((int)ENUM_MoneyType.NormalMoney);
            }
            else
            {
                Project1App.instance.StoreSys.BuyStoreItem(pStoreDatas, ENUM_MoneyType.NormalMoney, CostNormalMoney);
            }
        }

        else if (CostMoneyCashCast > 0)
        {
            // Cash-priced items change nothing on the UI. In purchase mode, payment starts from
            // the first item.
            if (!bShowOnUI)
            {
                if (pStoreDatas.Count == 0) //如果是空的就表示沒有商品 那就播放點賣位
                {
                    Project1App.instance.StoreSys.DoPayment(null);
                }
                else  //商品有道具就以道具開始進行新增
                {
                    Project1App.instance.StoreSys.DoPayment(pStoreDatas[0]);
                }
                
            }
        }
        else
        {
            // No positive total: the display shows the normal total with no currency icon, and
            // purchase mode shows a notice instead of buying.
            if (bShowOnUI)
            {
                m_PackageBase.SetMoneyLab(CostNormalMoney.ToString());
                m_PackageBase.SetExecuteBtnExtPart_CostIcon((int)ENUM_MoneyType.None);
            }
            else
            {
                //沒有任何商品被扣除則顯示提示説明
                UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(541), 50);
            }
        }
    }

    private void SetFunBtn()
    {
        // Default layout: the cost part and execute are shown and Execute4Btn is hidden. Store
        // types other than item-mall stop here.
        m_PackageBase.SetExecuteBtnExtPartVisible(true);
        m_PackageBase.SetFuncBtn_Visible(ENUM_PGBtn.ExecuteBtn, true);
        m_PackageBase.SetFuncBtn_Visible(ENUM_PGBtn.Execute4Btn , false);

        m_PackageBase.SetFuncBtn_SpriteNameByStyle(ENUM_PGBtn.Execute4Btn, (int)ENUM_PackageViewBtnStyleType.CASH_PAYMENT);



        if (m_emStoreType != ENUM_StoreType.ItemMallMoney)
        {
            return;
        }

        // The item-mall store hides the cost part and clears the money label.
        m_PackageBase.SetExecuteBtnExtPartVisible(false);
        m_PackageBase.SetMoneyLab(string.Empty);
        m_PackageBase.SetExecuteBtnExtPart_CostIcon((int)ENUM_MoneyType.None);

        S_PackingInfo pPackingInfo = PackingInfoMgr.GetNowPackingInfo();
        m_PackageBase.SetFuncBtn_Visible(ENUM_PGBtn.ExecuteBtn, true);
        //沒有Google play或是IOS store
        if( ( (pPackingInfo.bGooglePlay == false) && ( pPackingInfo.biTuneStore == false ) && ( pPackingInfo.bThirdPartyPay == false ) ) ||
            Project1App.instance.StoreSys.GetIsEnableIAP() == false )
        {
            m_PackageBase.SetFuncBtn_Text(ENUM_PGBtn.ExecuteBtn, GameDataDB.StrID(549));
        }


        string sSpriteName = string.Empty;
        switch (pPackingInfo.emPaymentType)
        {
            case ENUM_PaymentType.Wasabii:
                sSpriteName = "PackageView_PaymentBtn1";
                break;
        }

        if (sSpriteName.Length > 0)
        {
            m_PackageBase.SetFuncBtn_SpriteName(ENUM_PGBtn.Execute4Btn, sSpriteName, Color.black);
        }

        // The payment button is shown only when the packing's payment type maps to a sprite name.
        m_PackageBase.SetFuncBtn_Visible(ENUM_PGBtn.Execute4Btn , sSpriteName.Length > 0 );
    }
    //-------------------------------------

    private void CheckShowCosplayRoomBtn()
    {
        // The button is hidden and the ID reset first, so every early return leaves it hidden.
        // Only a selected entry whose template item is a cosplay item shows it.
        m_ItemDBFID = -1;
        m_PackageBase.SetFuncBtn_Visible(ENUM_PGBtn.Execute2Btn, false);

        if (m_TargetStoreInfo == null)
        {
            Debug.LogWarning("CheckShowCosplayRoomBtn:目前沒有選定的商品");
            return;
        }

        S_Store_Tmp pStoreTmp = m_TargetStoreInfo.GetStoreTmp();
        if (pStoreTmp == null)
        {
            Debug.LogWarning("CheckShowCosplayRoomBtn:無法取得商品[" + m_TargetStoreInfo.StoreDBFID + "]樣版");
            return;
        }

        if (!S_Item_Tmp.IsCosplayItem(pStoreTmp.ItemID))
        {
            return;
        }


        m_ItemDBFID = pStoreTmp.ItemID;
        m_PackageBase.SetFuncBtn_Visible(ENUM_PGBtn.Execute2Btn, true);
    }


    /// <summary>
    /// 選中once會回來
    /// </summary>
    /// <param name="SlotPos"></param>
    /// <param name="pGameData"></param>
    private void OnPackageBase_GameDataSelected(int SlotPos, I_GameData pGameData)
    {
        // When the data is not store data, the method returns before CheckShowCosplayRoomBtn runs,
        // so the button keeps its previous state.
        m_TargetStoreInfo = pGameData as S_StoreSlotInfo;
        if (m_TargetStoreInfo == null)
        {
            Debug.LogWarning("OnPackageBase_GameDataSelected:無法轉換成S_StoreSlotInfo");
            return;
        }

        CheckShowCosplayRoomBtn();
    }

    /// <summary>
    /// Slot點過
    /// </summary>
    /// <param name="pSlot"></param>
    public void OnPackageSlot_Click(cUIPackageSlot pSlot)
    {
        // While a refresh is pending, the click is consumed: a notice appears and the list is
        // rebuilt, with no check mark changed.
        if (m_bRefreshStore)
        {
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(1113), 50, null);
            ShowStoreList();

            return;
        }

        SetPackageSlot_CheckState(pSlot);
        // The view recentres on the clicked slot. Its position is then saved for this store type,
        // so the next Show returns to it.
        m_PackageBase.SpritePackageSlotToCenter(pSlot.GetSlotPos());




        //紀錄最後一次停留的位置
        m_LastSlotPos[(int)m_emStoreType] = pSlot.GetSlotPos();
    }


    /// <summary>
    /// What do you bought? 按鈕
    /// </summary>
    /// <param name="Element"></param>
    /// <param name="UserData"></param>
    private void OnExecuteBtn_Click(NGUIElement Element, object UserData)
    {
        if(m_bRefreshStore)
        {
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(1113), 50, null);
            ShowStoreList();

            return;
        }


        //讀取全部已選取的商品
        List<S_StoreSlotInfo> pStoreDatas = GetCheckedStoreData(m_PackageBase);

        // An empty buyable selection starts payment with no item instead of buying.
        if (pStoreDatas.Count == 0) //如果是空的就表示沒有商品 那就播放點賣位
        {
            Project1App.instance.StoreSys.DoPayment(null);
            return;
        }
        if (CheckItemMallCard(pStoreDatas[0])) {
			return;
		}
        // In the item-mall store, the purchase is skipped when no packing store flag is set or IAP
        // is off.
        if (m_emStoreType == ENUM_StoreType.ItemMallMoney)
        {
            S_PackingInfo pPackingInfo = PackingInfoMgr.GetNowPackingInfo();
            if ( (
                (pPackingInfo.bGooglePlay == false) && (pPackingInfo.biTuneStore == false) && ( pPackingInfo.bThirdPartyPay == false )
                ) || Project1App.instance.StoreSys.GetIsEnableIAP() == false )
            {
                return;
            }
        }

        // Purchase mode: ShowCostMoney picks the currency and sends the buy or payment request.
        ShowCostMoney(pStoreDatas, false);
    }

    private void OnPaymentBtn_Click(NGUIElement Element, object UserData)
    {
        //讀取全部已選取的商品
        List<S_StoreSlotInfo> pStoreDatas = GetCheckedStoreData(m_PackageBase);   
        // Like execute, but the payment path is always taken, using the first buyable checked
        // item.
        if (pStoreDatas.Count == 0) //如果是空的就表示沒有商品 那就播放點賣位
        {
            Project1App.instance.StoreSys.DoPayment(null);
            return;
        }
        if (CheckItemMallCard(pStoreDatas[0])) {
			return;
		}

        S_PackingInfo pPackingInfo = PackingInfoMgr.GetNowPackingInfo();

        Project1App.instance.StoreSys.DoPayment(pStoreDatas[0]);
    }

    bool CheckItemMallCard(S_StoreSlotInfo pData) {
		S_Store_Tmp pStoreTmp = pData.GetStoreTmp();
		if (pStoreTmp == null)
		{ 
			Debug.LogWarning("無法取得StoreID[" + pData.StoreDBFID + "]的樣版"); 
			return false; 
		}

		return false;
    }

    bool CheckItemMallCardExist(string CardName, ENUM_GameRefreshEvent emType) {
		// Reads the refresh-event value for emType as a card state. Any state above Null shows a
		// notice with CardName formatted into the text and returns true.
		ENUM_ItemMallCardState emCardState = (ENUM_ItemMallCardState)Project1App.RoleSys().GetGameRefreshEventID(emType);
		if (emCardState > ENUM_ItemMallCardState.Null) {
			string text = string.Format(GameDataDB.StrID(1100), CardName);
			UI_OkCancelBox.Instance.SetNotifyBox(text, 50);
			return true;
		}
		return false;
	}

    private void OnCosplayRoomBtn_Click(NGUIElement Element, object UserData)
    {
        // Passes the cosplay item ID recorded at selection (-1 if none) together with the
        // currently checked slots.
        UI_CosplayRoom.Instance.SetShowCosplayRoom(m_ItemDBFID, this.m_PackageBase.GetCheckedSlots());
    }

    private void OnVIPUpgradeBtn_Click(NGUIElement Element, object UserData)
    {
        // Opens the VIP level info in the detail panel, tagged with this list's function.
        S_VIPInfoData pData = S_VIPInfoData.GetVIPInfoData(ENUM_VIPType.VIPLevelValue);
        if (pData == null)
        {
            Debug.LogWarning("S_StoreSlotInfo:" + "OnVIPUpgradeBtn_Click:無法取得VIP資訊");
            return;
        }

        UI_ItemMoreInfo.Instance.SetShowGameData(pData, UI_StoreList.Instance.GetFunction());
    }

    private void OnReturnBtn_Click(NGUIElement Element, object UserData)
    {
        //UI_FunctionBar裡沒有上一頁記錄時, 直接回到地圖
        if (UI_FunctionBar.Instance.GetPreFunction() == ENUM_Function.Null)
        {
            UI_FunctionBar.Instance.OpenFunctionBarUI(ENUM_Function.Map, true);
            return;
        }


        //強制設定回到地圖(或是回地圖)
        if (Project1App.instance.GetCurrentGameState().name == "DungeonState")
        {
            Hide();

            //地牢的處理比較特殊
            UI_DungeonReward.Instance.Show();
            return;
        }
        else if (UI_FunctionBar.CheckGameFunctionOpen("StoreMain", false))
        {
            //回到商城主畫面
            UI_StoreMain.Instance.Show_ForReturn();
            UI_StoreMain.Instance.GetGameObject().transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            UI_FunctionBar.Instance.OpenFunctionBarUI(ENUM_Function.Map, true);
        }
    }
    //-------------------------------------

    private void OnPackageBase_SortBtnSelected(cSelectOption pSlot)
    {
    }
    //-------------------------------------
}
