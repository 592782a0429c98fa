/*
 * Shows a two-slot board where the player picks a single or ten-fold lottery draw for stones or
 * pets, paid in item-mall money or fame. SetShowSelectCount chooses the lottery and currency, and
 * the board builds its slots from a VIP-based cost table keyed by GetMappingID. A slot click runs
 * DoStoneLotto, which checks the cost, the package space and the free single-draw cooldown, then
 * opens UI_LottoPerform either directly or after a confirm box. Four cooldown timers, one per
 * lottery and currency, live in m_ColdDownLabs and rewrite the first slot's title every frame.
 */
using System.Collections.Generic;
using System;


public class UI_LottoSelectCount : UI_IBoardView
{
    const string GUI_PREFAB_PATH = "";

    //[提款金額]石頭扭蛋
    public static int StoneFriendPointCost;
    
    //[提款金額]石頭扭蛋
    public static int StoneItemMallCost;
    
    //[提款金額]娃娃扭蛋
    public static int PetFriendPointCost;
    
    //[提款金額]娃娃扭蛋
    public static int PetItemMallCost;

    //================================================================

    static UI_LottoSelectCount _instance;
    /// <summary>
    /// Creates the one instance on first access; the constructor is private, so this getter is the
    /// only way to obtain the board.
    /// </summary>
    public static UI_LottoSelectCount Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = new UI_LottoSelectCount();   
            }
            return _instance;
        }
    }

    UI_LottoSelectCount() : base(GUI_PREFAB_PATH)
    {
    }
    //================================================================

    ENUM_LottoType m_emLottoType;
    /// <summary>
    /// Currency chosen in SetShowSelectCount; together with m_emLottoType it picks the costs, the
    /// confirm flow and the cooldown timer that this board uses.
    /// </summary>
    ENUM_MoneyType m_emMoneType;

    /// <summary>
    /// Cooldown timers for the free single draw, keyed by GetMappingID with a count of 1, so there
    /// is one per lottery and currency. RefreshColdDownData fills the dictionary when it is empty,
    /// and ReleaseColdDownData empties it.
    /// </summary>
    Dictionary<int, cUIColdDownTimerLab> m_ColdDownLabs = new Dictionary<int, cUIColdDownTimerLab>();

    private class LottoInfo
    {
        public int Count;
        public bool bFreeMode;
        public LottoInfo(int Count, bool bFreeMode)
        {
            this.Count = Count;
            this.bFreeMode = bFreeMode;
        }
    }
    //================================================================
    
    Dictionary<int, int> m_Cost = new Dictionary<int, int>();

    /// <summary>
    /// The four static single-draw costs are read again on every call, even after the board is
    /// initialized, because they are set before the IsInitialize check. Indexes 1, 3, 5 and 7 match
    /// the single-draw entries in GetCost's table.
    /// </summary>
    public override void Initialize()
    {
        StoneFriendPointCost = GetCostOnVipSetting(1);

        StoneItemMallCost = GetCostOnVipSetting(3);

        PetFriendPointCost = GetCostOnVipSetting(5);

        PetItemMallCost = GetCostOnVipSetting(7);

        if (IsInitialize())
        {
            return;
        }

        base.Initialize();
        
        //=================================================
        RefreshColdDownData();
    }
    
    //================================================================
    
    protected override void CreateBoardSlotData()
    {
        // The count-1 slot is always created first, so slot index 0 is the single draw whose title
        // Update_FreeColdDown rewrites. The last argument is the count that OnBoardSlot_Click
        // receives as UserData.
        switch (m_emLottoType)
        {
            case ENUM_LottoType.Stone :
                CreateSlotData(GetTitle(1)    ,GetDesc(1)  , m_emMoneType, GetCost(1), "BoardBase_Icon11"  , new NGUIEventCallBack(OnBoardSlot_Click), 1);
                CreateSlotData(GetTitle(10)   ,GetDesc(10), m_emMoneType, GetCost(10)  , "BoardBase_Icon14", new NGUIEventCallBack(OnBoardSlot_Click), 10);
                break;
            case ENUM_LottoType.Pet :
                CreateSlotData(GetTitle(1),GetDesc(1)  , m_emMoneType, GetCost(1) , "BoardBase_Icon48", new NGUIEventCallBack(OnBoardSlot_Click), 1);
                CreateSlotData(GetTitle(10),GetDesc(10), m_emMoneType, GetCost(10) , "BoardBase_Icon49", new NGUIEventCallBack(OnBoardSlot_Click), 10);
                break;
            // For any other lottery type no slots are created, and the board stays empty.
            default:
                UnityEngine.Debug.LogWarning("沒有針對[" + m_emLottoType + "]設定顯示的方式");
                break;
        }
       
    }

    /// <summary>
    /// The count is inserted into the looked-up text as format argument {0}. A lottery type that
    /// the switch does not handle returns a fixed fallback string instead.
    /// </summary>
    string GetTitle(int Count)
    {
        int TitleStrID = 0;
        switch (m_emLottoType)
        {
            case ENUM_LottoType.Stone:
                    TitleStrID = 650;
                break;
            case ENUM_LottoType.Pet:
                TitleStrID = 659;
                break;
        }

        if (TitleStrID == 0)
        {
            return "名稱錯誤";
        }

        return string.Format(GameDataDB.StrID(TitleStrID), Count);
    }

    /// <summary>
    /// Built the same way as GetTitle, but with the description text for the lottery type.
    /// </summary>
    string GetDesc(int Count)
    {
        int DescStrID = 0;
        switch (m_emLottoType)
        {
            case ENUM_LottoType.Stone:
                DescStrID = 651;
                break;
            case ENUM_LottoType.Pet:
                DescStrID = 660;
                break;
        }

        if (DescStrID == 0)
        {
            return "名稱錯誤";
        }

        return string.Format(GameDataDB.StrID(DescStrID), Count);
    }

    //================================================================

    int GetCost(int Count)
    {
        // The table is built once, from the VIP level at that moment, and is rebuilt only after
        // ReleaseColdDownData clears it. VIP indexes map as follows: 1 and 2 are stone fame single
        // and ten, 3 and 4 are stone item-mall, 5 and 6 are pet fame, and 7 and 8 are pet
        // item-mall.
        if (m_Cost.Count == 0)
        {
            m_Cost.Add(GetMappingID(ENUM_LottoType.Stone, ENUM_MoneyType.ItemMallMoney, 1)     , GetCostOnVipSetting(3));
            m_Cost.Add(GetMappingID(ENUM_LottoType.Stone, ENUM_MoneyType.ItemMallMoney, 10)     , GetCostOnVipSetting(4));
            m_Cost.Add(GetMappingID(ENUM_LottoType.Stone, ENUM_MoneyType.Fame, 1)    , GetCostOnVipSetting(1));
            m_Cost.Add(GetMappingID(ENUM_LottoType.Stone, ENUM_MoneyType.Fame, 10)   , GetCostOnVipSetting(2));

            m_Cost.Add(GetMappingID(ENUM_LottoType.Pet, ENUM_MoneyType.ItemMallMoney, 1) , GetCostOnVipSetting(7));
            m_Cost.Add(GetMappingID(ENUM_LottoType.Pet, ENUM_MoneyType.ItemMallMoney, 10) ,GetCostOnVipSetting(8));
            m_Cost.Add(GetMappingID(ENUM_LottoType.Pet, ENUM_MoneyType.Fame, 1) , GetCostOnVipSetting(5));
            m_Cost.Add(GetMappingID(ENUM_LottoType.Pet, ENUM_MoneyType.Fame, 10) , GetCostOnVipSetting(6));
         }

        int ID = GetMappingID(m_emLottoType, m_emMoneType, Count);

        // A combination missing from the table yields 0, and DoStoneLotto treats that value as an
        // error and stops.
        if (!m_Cost.ContainsKey(ID))
        {
            UnityEngine.Debug.LogWarning("沒有對應LottoType[" + m_emLottoType + "]MoneyType[" + m_emMoneType + "]Count[" + Count + "]的金額");
            return 0;
        }

        return m_Cost[ID];
    }

    /// <summary>
    /// Packs the three values into one int key as lotto*1000 + money*100 + count. For example, with
    /// enum values 2 and 1 and a count of 10, the key is 2000 + 100 + 10 = 2110. Keys stay distinct
    /// only while the count is below 100 and the money value is below 10.
    /// </summary>
    int GetMappingID(ENUM_LottoType emLottoType , ENUM_MoneyType emMoneyType , int Count)
    {
        int ID = (int)emLottoType * 1000;
        ID += (int)emMoneyType * 100;
        ID += Count;
        return ID;
    }

    /// <summary>
    /// Reads the Lotto_Cost VIP entry at the given index from the role system, so the costs follow
    /// the player's VIP level.
    /// </summary>
    int GetCostOnVipSetting(int Index)
    {
        return Project1App.RoleSys().GetVIPInfo_MaxCountWithVIPLevel(ENUM_VIPType.Lotto_Cost, Index);
    }

    //================================================================

    public void SetShowSelectCount(ENUM_LottoType emLottoType , ENUM_MoneyType emMonetype)
    {
        // These two fields are read by CreateBoardSlotData, GetCost, Update_FreeColdDown and
        // IsFreedEnable, so they must be set before the board is shown.
        m_emLottoType = emLottoType;
        m_emMoneType = emMonetype;
        SetFadeInType_NextPage();

        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction(), true);
    }

    /// <summary>
    /// Refreshes the timers and then forces a title update, so slot 0 shows the free state or the
    /// remaining time right away instead of waiting for the next timer tick.
    /// </summary>
    public override void Show()
    {
        base.Show();

        RefreshColdDownData();
        Update_FreeColdDown(true);
    }
    
    //================================================================
    
    public override void Update()
    {
        base.Update();
 
        // Not forced here, so slot 0 is rewritten only on frames where the current timer's Update
        // reports true.
        Update_FreeColdDown(false);
    }
    

    //================================================================
    
    public override void ReturnPrevPage()
    {
        UI_LottoMain.Instance.Show_ForReturn();
    }

    /// <summary>
    /// Clearing both dictionaries makes the next RefreshColdDownData and GetCost call rebuild the
    /// timers and reread the VIP-based costs.
    /// </summary>
    public void ReleaseColdDownData()
    {
        m_ColdDownLabs.Clear();
        m_Cost.Clear();
    }

    //================================================================

    void DoStoneLotto(int Count)
    {
        // Handles both stone and pet draws; m_emLottoType decides which one, despite the method's
        // name.
        int Cost = GetCost(Count);

        // This check runs before the free check, so a zero cost stops even a single draw that
        // would otherwise be free.
        if (Cost == 0)
        {
            UnityEngine.Debug.LogWarning("錯誤!要花費的金額為0");
            return;
        }

        //需要先檢查預存的空間
        if (!CheckPackageSize(Count))
        {
            return;
        }

        bool bFreeMode = false;

        // Only the single draw can be free, and only when the cooldown for the current lottery and
        // currency has run out; a free draw skips the currency checks and the confirm box.
        if (Count == 1 && IsFreedEnable())
        {
            DoStoneLotto_Free();
            return;
        }

        switch (m_emMoneType)
        {
            case ENUM_MoneyType.ItemMallMoney: //金幣
                string strMsg = string.Format(GameDataDB.StrID(58), Cost);

                // The confirm box opens only when this check returns true; otherwise nothing more
                // happens in this method.
                if (Project1App.instance.StoreSys.CheckItemMallMoneyEnoughAndShowBuy(Cost))
                {
                    string PerformMsg = string.Format(GameDataDB.StrID(476), Cost);
                    // Count is stored as the box's user data, and the OK button routes it to
                    // CB_DoStoneLotto_ByItemMallMoney.
                    UI_OkCancelBox.Instance.SetOkCancelBox(PerformMsg, 50, 51, CB_DoStoneLotto_ByItemMallMoney, Count);
                }
                
                break;

            case ENUM_MoneyType.Fame: //友情點數 
                    int Fame = Project1App.RoleSys().GetFame();

                    // Builds a line showing the player's current fame in a colour tag, which is
                    // appended to both the shortage notice and the confirm text.
                    string strCost = string.Format("\n\n{0}{1}{2}[-]" , GameDataDB.StrID(495), "[ffff00]" , Fame);

                      // With too little fame, the player gets a notice only and no draw is
                      // offered.
                      if (Fame < Cost)
                      {
                           string strNotify = GameDataDB.StrID(497) + strCost;
                           UI_OkCancelBox.Instance.SetNotifyBox(strNotify, 50, null, null);
                      }
                      else
                      {
                           string PerformMsg = string.Format(GameDataDB.StrID(496), Cost );
                           PerformMsg += strCost;

                           UI_OkCancelBox.Instance.SetOkCancelBox(PerformMsg, 50, 51, CB_DoStoneLotto_ByFame, Count);
                      }
                break;
            default:
                UnityEngine.Debug.LogWarning("沒有針對[" + m_emMoneType + "]設定花費模式");
                break;
                
        }
    }
    
    /// <summary>
    /// Compares the free slots in the target package with the number of items to be drawn. For
    /// example, a ten-draw with 7 empty weapon-card slots shows the buy-more prompt and returns
    /// false.
    /// </summary>
    bool CheckPackageSize(int Count)
    {
        switch (m_emLottoType)
        {
            case ENUM_LottoType.Stone:
                if (Project1App.RoleSys().GetWeaponCardEmptyCount() < Count)
                {
                    Project1App.instance.StoreSys.ShowBuyMoreWeaponPackage(GameDataDB.StrID(466));
                    return false;
                }
                break;
            case ENUM_LottoType.Pet:
                if (Project1App.RoleSys().GetPetPackageEmptyCount() < Count)
                {
                    Project1App.instance.StoreSys.ShowBuyMorePetPackage(GameDataDB.StrID(923));
                     return false;
                }
                break;
            // An unknown lottery type counts as not enough space, so no draw proceeds.
            default:
                    UnityEngine.Debug.LogWarning("沒有針對[" + m_emLottoType + "]設計計算空間的方式");
                    return false;
        }

        return true;
    }

    /// <summary>
    /// Always performs one draw with the free flag set, in whichever currency the board was opened
    /// for.
    /// </summary>
    void DoStoneLotto_Free()
    {
        //倒數剛好結束就可以倒數免費
        switch (m_emMoneType)
        {
            case ENUM_MoneyType.ItemMallMoney: //金幣
                DoStoneLotto_ByItemMallMoney(1, true);
                break;

            case ENUM_MoneyType.Fame: //友情點數 
                DoStoneLotto_ByFame(1, true);
                break;
            default:
                UnityEngine.Debug.LogWarning("沒有針對[" + m_emMoneType + "]設定花費模式");
                return;
                
        }
    }

    /// <summary>
    /// Unboxes the count that DoStoneLotto set as the box's user data.
    /// </summary>
    public void CB_DoStoneLotto_ByItemMallMoney(NGUIButton btn)
    {
        int Count = (int)btn.GetUserData();
        DoStoneLotto_ByItemMallMoney(Count, false);
    }

    /// <summary>
    /// Starts the draw animation in UI_LottoPerform and then writes an item-mall usage log entry
    /// with the cost from GetCost.
    /// </summary>
    void DoStoneLotto_ByItemMallMoney(int Count, bool bFree)
    {
        UI_LottoPerform.Instance.SetPerformCount(m_emLottoType, Count, ENUM_MoneyType.ItemMallMoney, bFree);
        int Cost = GetCost(Count);
        // Any lottery type other than Stone is logged as a pet lottery.
        ENUM_ItemMallUse emUse = (m_emLottoType == ENUM_LottoType.Stone) ? ENUM_ItemMallUse.StonLotto : ENUM_ItemMallUse.PetLotto;
        GameLog.ItemMallMoneyUse(emUse, 0, Cost);
    }


    public void CB_DoStoneLotto_ByFame(NGUIButton btn)
    {
        int Count = (int)btn.GetUserData();
        DoStoneLotto_ByFame(Count, false);
    }

    void DoStoneLotto_ByFame(int Count , bool bFree)
    {
        //直接顯示Perform
        UI_LottoPerform.Instance.SetPerformCount(m_emLottoType, Count, ENUM_MoneyType.Fame, bFree);
    }

    /// <summary>
    /// UserData is the count given to CreateSlotData, either 1 or 10.
    /// </summary>
    void OnBoardSlot_Click(NGUIElement Element, object UserData)
    {
        DoStoneLotto((int)UserData);
    }

    //================================================================

    public void ResetColdDownData(ENUM_ColdDownType emColdDownType)
    {
        // Stops the timer before refreshing it, because RefreshColdDownData skips any timer that
        // is still counting and the new deadline would otherwise be ignored.
        cUIColdDownTimerLab ColdDownTimer = GetColdDownTimerByType(emColdDownType);

        if (ColdDownTimer == null)
        {
            return;
        }
        
        ColdDownTimer.StopTimer();
        
        RefreshColdDownData(emColdDownType, ColdDownTimer);


    }

    //================================================================

    cUIColdDownTimerLab GetColdDownTimerByType(ENUM_ColdDownType emColdDownType)
    {
        // The dictionary is empty until RefreshColdDownData first fills it, so no timer can be
        // found before then.
        if (m_ColdDownLabs.Count == 0)
        {
            return null;
        }

        int ID = 0;
        switch (emColdDownType)
        {
            case ENUM_ColdDownType.FreedStoneLotto_ItemMall:
                ID = GetMappingID(ENUM_LottoType.Stone, ENUM_MoneyType.ItemMallMoney , 1);
                break;
            case ENUM_ColdDownType.FreedStoneLotto_Friend:
                ID = GetMappingID(ENUM_LottoType.Stone, ENUM_MoneyType.Fame, 1);
                break;
            case ENUM_ColdDownType.FreedPetLotto_ItemMall:
                ID = GetMappingID(ENUM_LottoType.Pet, ENUM_MoneyType.ItemMallMoney, 1);
                break;
            case ENUM_ColdDownType.FreedPetLotto_Friend:
                ID = GetMappingID(ENUM_LottoType.Pet, ENUM_MoneyType.Fame, 1);
                break;
        }

        // A cooldown type that the switch does not handle leaves ID at 0. No key has that value,
        // because every key is built with a count of 1, so such a type lands here.
        if (!m_ColdDownLabs.ContainsKey(ID))
        {
            UnityEngine.Debug.LogWarning("無法取得ID[" + ID + "]所代表的cUIColdDownTimerLab");
            return null;
        }

        return m_ColdDownLabs[ID];
    }

    void RefreshColdDownData()
    {
        // Fills the four timers only once; later calls just refresh their deadlines.
        if (m_ColdDownLabs.Count == 0)
        {
            m_ColdDownLabs.Add(GetMappingID(ENUM_LottoType.Stone, ENUM_MoneyType.ItemMallMoney, 1), new cUIColdDownTimerLab());
            m_ColdDownLabs.Add(GetMappingID(ENUM_LottoType.Stone, ENUM_MoneyType.Fame, 1), new cUIColdDownTimerLab());
            m_ColdDownLabs.Add(GetMappingID(ENUM_LottoType.Pet, ENUM_MoneyType.ItemMallMoney, 1), new cUIColdDownTimerLab());
            m_ColdDownLabs.Add(GetMappingID(ENUM_LottoType.Pet, ENUM_MoneyType.Fame, 1), new cUIColdDownTimerLab());
        }

        RefreshColdDownData(ENUM_ColdDownType.FreedStoneLotto_ItemMall, GetColdDownTimerByType(ENUM_ColdDownType.FreedStoneLotto_ItemMall));
        RefreshColdDownData(ENUM_ColdDownType.FreedStoneLotto_Friend, GetColdDownTimerByType(ENUM_ColdDownType.FreedStoneLotto_Friend));
        RefreshColdDownData(ENUM_ColdDownType.FreedPetLotto_ItemMall, GetColdDownTimerByType(ENUM_ColdDownType.FreedPetLotto_ItemMall));
        RefreshColdDownData(ENUM_ColdDownType.FreedPetLotto_Friend, GetColdDownTimerByType(ENUM_ColdDownType.FreedPetLotto_Friend));
    }

    /// <summary>
    /// Loads the role's cooldown for the given type into the timer, but only when the timer is not
    /// already counting down.
    /// </summary>
    void RefreshColdDownData(ENUM_ColdDownType emType , cUIColdDownTimerLab pColdDownTimer)
    {
        S_ColdDown ColdDown = Project1App.RoleSys().GetColdDown_ByType(emType);

        if (ColdDown == null)
        {
            UnityEngine.Debug.LogWarning("無法取得[" + emType + "]的ColdDown資訊");
            return;
        }

        if (pColdDownTimer == null )
        {
            UnityEngine.Debug.LogWarning("沒有可以執行的Timer");
            return;
        }

        // A running timer is left alone so its countdown is not restarted on every refresh.
        if (pColdDownTimer.OnColdDown())
        {
            return;
        }
        
        pColdDownTimer.SetColdDown(ColdDown.DeadlineTime , true , false);
    }

    void Update_FreeColdDown(bool bForceUpdate)
    {
        // The timer for the current lottery and currency at a count of 1 drives the free state
        // shown on slot 0.
        int ID = GetMappingID(m_emLottoType, m_emMoneType, 1);

        if (!m_ColdDownLabs.ContainsKey(ID))
        {
            UnityEngine.Debug.LogWarning("無法取得ID[" + ID + "]所代表的cUIColdDownTimerLab");
            return;
        }

        // When free, slot 0 gets a fixed title and a "new" icon; otherwise the title shows the
        // remaining time and the icon is cleared.
        if (m_ColdDownLabs[ID].Update() || bForceUpdate)
        {
            if (IsFreedEnable())
            {
                //如果可以免費了
                m_BoardView.SetSlot_TitleString(0,GameDataDB.StrID(910));
                m_BoardView.SetSlot_NewIconName(0, "BoardBase_IconNew");
            }
            else
            {
                string strTime = string.Format(GameDataDB.StrID(909), m_ColdDownLabs[ID].GetTimeStr());
                m_BoardView.SetSlot_TitleString(0, strTime);
                m_BoardView.SetSlot_NewIconName(0,"");
            }
        }
        
    }

    //================================================================

    bool IsFreedEnable()
    {
        return IsFreedEnable(m_emLottoType, m_emMoneType);
    }

    /// <summary>
    /// Refreshes first so that any idle timer picks up the role's current deadline before its
    /// remaining time is read.
    /// </summary>
    public bool IsFreedEnable(ENUM_LottoType emLottoType, ENUM_MoneyType emMoneyType)
    {
        RefreshColdDownData();

        int ID = GetMappingID(emLottoType, emMoneyType, 1);

        if (!m_ColdDownLabs.ContainsKey(ID))
        {
            UnityEngine.Debug.LogWarning("無法取得ID[" + ID + "]所代表的cUIColdDownTimerLab");
            return false;
        }

        // A remaining time of zero or less means the free single draw is available.
        return m_ColdDownLabs[ID].GetColdDownTime() <= 0;
    }
}
