/*
 * Lets the player check magic stones in the bag view to set into a weapon, through a lazily
 * created singleton package screen. SetShowEnchange stores the weapon and one hole index. Show
 * then runs ShowStonePackage, which validates them, builds the stone list and chooses enchant or
 * replace mode from whether that hole is empty. Each checkbox toggle recomputes the selected
 * count, the cost and the hint from the checked slots, and enables the execute button only while
 * at least one stone is checked. Executing checks stone types and per-hole limits before passing
 * the weapon, holes and stone positions to UI_StoneCheckBox.
 */
using System.Collections.Generic;

using UnityEngine;


public class UI_StoneEnchange : UI_IPackagebaseNew
{
    private const string GUI_PREFAB_PATH = "";

    private static UI_StoneEnchange _instance;

    private S_ItemData m_TargetItem;

    private int m_FunString;
    private int m_NowSelectCount;
    /// <summary>
    /// Slot last clicked in the bag view; Show puts focus back on it when the screen is shown
    /// again.
    /// </summary>
    private int m_LastSlotPos = 0;

    /// <summary>
    /// Weapon hole indexes being filled: the single entered hole in enchant mode, or every empty
    /// hole's index in replace mode.
    /// </summary>
    private List<int> m_TargetCardPoss = new List<int>();

    /// <summary>
    /// Upper bound on checked stones: 1 when enchanting, the number of empty holes when replacing.
    /// It is compared with m_NowSelectCount to block further checks.
    /// </summary>
    private int m_MaxStoneCount = 1;

    private SortRule_StoneData m_DefaultSortRule = new SortRule_StoneData(ENUM_StoneSort.CardAttr);

    private List<cSelectOption> m_SortOptions = new List<cSelectOption>();

    private UI_StoneEnchange()
        : base(string.Empty)
    {
    }

    public static UI_StoneEnchange Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UI_StoneEnchange();
            }

            return _instance;
        }
    }

    public override void Initialize()
    {
        if (IsInitialize())
        {
            return;
        }

        base.Initialize();

        //設定包裹介面參數
        SetPackageBaseParam();
    }

    /// <summary>
    /// 設定包裹基本參數
    /// </summary>
    private void SetPackageBaseParam()
    {
        m_PackageBaseParam = new UIPackageBaseParam();

        //設定標題
        m_PackageBaseParam.strTitle = GameDataDB.StrID(450);

        //卡片被選顯示回呼
        m_PackageBaseParam.GameDataOnSelectedCB = OnPackageBase_GameDataSelected;

        //設定包裹格子點選回呼
        m_PackageBaseParam.PackageSlotOnClickCB = OnPackageSlot_Click;

        //設定排序改變回呼
        m_PackageBaseParam.SortChangeCB = OnPackageBase_SortBtnSelected;

        //顯示包裹格子上checkBox
        m_PackageBaseParam.bPackageSlotShowCheckBox = true;

        m_PackageBaseParam.bShowMoney = true;

        //設定功能按鈕
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.PackageViewBtnUp, false, null);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.PackageViewBtnDown, false, null);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.PrevPageBtn, true, OnPrevBtnUp_Click, 72, 0);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.NextPageBtn, false, null);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.ExecuteBtn, true, OnExecuteBtn_Click);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.Execute2Btn, false, null);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.Execute3Btn, false, null);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.Execute4Btn, false, null);
    }

    public override void Show()
    {
        base.Show();

        // Reuses the stored weapon and holes, so SetShowEnchange must run before Show. After a
        // replace-mode pass the list already holds empty holes, so the first one is still empty
        // and replace mode is kept.
        ShowStonePackage(m_TargetItem, m_TargetCardPoss);

        m_PackageBase.SetFocusOnSlot(m_LastSlotPos);
    }

    /// <summary>
    /// Entry point from UI_StoneOnWeapon. It stores the weapon and a single hole index for the
    /// following Show and validates nothing here.
    /// </summary>
    public void SetShowEnchange(S_ItemData pTargetItem, int CardPos)
    {
        m_TargetItem = pTargetItem;

        m_TargetCardPoss.Clear();
        m_TargetCardPoss.Add(CardPos);

        //強制顯示 UI_FunctionBar
        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction(), true);
    }

    private void ShowStonePackage(S_ItemData pTargetItem, List<int> CardPoss)
    {
        //資料檢查
        var resultOfDataCheck = CheckData(pTargetItem, CardPoss);
        if (resultOfDataCheck == false)
        {
            return;
        }

        //檢查完成, 儲存道具及卡洞資料
        m_TargetItem = pTargetItem;
        // The stored list becomes the caller's list instance, which CheckForReplaceOrEnchance may
        // then clear and refill.
        m_TargetCardPoss = CardPoss;

        // Set on the static slot class before ShowPackageView builds the slots.
        cUIDataViewSlot_StonePart.SetWeaponType(m_TargetItem.GetWeaponType());

        var filterRule = new FilterRule_StoneOnPackage();

        filterRule.SortRule = m_DefaultSortRule;

        m_PackageBase.ShowPackageView(filterRule, true, true);

        UI_StonePackage.CreateSortOption(m_SortOptions, m_DefaultSortRule);
        m_PackageBase.SetSortOption(m_SortOptions);

        //如果格子數=0,表示包包無魔法石能強化
        if (m_PackageBase.GetPackageSlotCount() == 0)
        {
            m_PackageBase.SetExecuteBtnExtPartVisible(false);
        }

        //判斷是置換還是強化
        CheckForReplaceOrEnchance();

        // Order matters: the mode is decided first so CalCost measures the remaining count against
        // the new m_MaxStoneCount, and RefreshButton reads the m_NowSelectCount that CalCost has
        // just set.
        ResetCheckBox();
        //計算強化費用
        CalCost();

        //有選取魔法石後才允許按下執行按鈕
        RefreshButton();
    }

    /// <summary>
    /// 判斷強化還是置換的分辨, 目前設計為魔法石強化
    /// </summary>
    private void CheckForReplaceOrEnchance()
    {
        if (m_TargetCardPoss.Count < 0)
        {
            Debug.LogWarning("CheckForReplaceOrEnchance:指定洞數錯數,目前[" + m_TargetCardPoss.Count + "]");
            return;
        }

        //先檢查是否選到空洞
        var pCardData = m_TargetItem.sCardData[m_TargetCardPoss[0]];

        //選到空洞為置換
        if (pCardData.IsEmpty())
        {
            //設定執行按鈕文字為置換
            m_PackageBase.SetFuncBtn_Text(ENUM_PGBtn.ExecuteBtn, GameDataDB.StrID(454));

            //因為是置換，所以把武器上的空洞顯示打勾
            m_TargetCardPoss.Clear();
            // Scans every hole. For example, holes [filled, empty, filled, empty] give targets {1,
            // 3} and a limit of 2 stones.
            for (int TargetCardIndex = m_TargetItem.sCardData.Count, TargetCardPos = 0; TargetCardPos < TargetCardIndex; TargetCardPos++)
            {
                if (m_TargetItem.sCardData[TargetCardPos].IsEmpty() == true)
                {
                    m_TargetCardPoss.Add(TargetCardPos);
                }
            }

            //設定置換位置可以放入數量
            m_MaxStoneCount = m_TargetCardPoss.Count;
            // The selection count restarts at zero whenever the mode is decided; CalCost later
            // recounts it from the checked slots.
            m_NowSelectCount = 0;
        }
        else
        {
            //設定執行按鈕文字為強化
            m_PackageBase.SetFuncBtn_Text(ENUM_PGBtn.ExecuteBtn, GameDataDB.StrID(455));

            // Enchanting puts one stone into the single entered hole, which stays the only target.
            m_MaxStoneCount = 1;
            m_NowSelectCount = 0;
        }
    }

    /// <summary>
    /// 檢查輸入資料正確性, 及設定要顯示的道具資料
    /// </summary>
    /// <param name="pItemData">The 顯示的道具.</param>
    /// <param name="CardPoss">The 強化或置換的洞穴位置.</param>
    /// <returns>true = 資料正確.</returns>
    private bool CheckData(S_ItemData pItemData, List<int> CardPoss)
    {
        //強化的道具
        if (pItemData == null)
        {
            Debug.LogWarning("SetShowEnchange:傳入的道具是空的");
            return false;
        }

        //檢查是否為武器
        S_Item_Tmp pItem_Tmp = pItemData.GetItemTmp();
        if (pItem_Tmp == null)
        {
            Debug.LogWarning("SetShowEnchange:無法取得道具樣版");
            return false;
        }
        else if (pItem_Tmp.ItemType != ENUM_ItemType.Weapon)
        {
            Debug.LogWarning("SetShowEnchange:道具[" + pItemData.szName + "]不是武器");

            return false;
        }

        // Every index must fall within the weapon's holes. With 4 holes, an index of 4 or -1
        // rejects the whole request, and ShowStonePackage returns without rebuilding the view.
        foreach (int CardPos in CardPoss)
        {
            if (CardPos < 0 || CardPos >= pItemData.sCardData.Count)
            {
                Debug.LogWarning("SetShowEnchange:設定卡位的位置錯誤[" + CardPos + "]");
                return false;
            }

        }
        return true;
    }

    private void SetPackageSlot_CheckState(cUIPackageSlot pSlot)
    {
        if (pSlot == null)
        {
            Debug.LogWarning("SetPackageSlot_CheckState:傳入的Slot是空的");
            return;
        }

        //如果選單沒有被勾選, 且超過界線不執行
        if (pSlot.IsChecked() == false && m_NowSelectCount >= m_MaxStoneCount)
        {
            // A new check is refused once the limit is reached, but an already checked slot can
            // always be unchecked.
            return;
        }

        //改變打勾狀態
        pSlot.SetChecked(!pSlot.IsChecked());

        //計算強化費用
        CalCost();

        //設定強化底下按鈕
        RefreshButton();
    }

    private void RefreshButton()
    {
        //有選取魔法石才允許強化
        bool AllowEnchance = (m_NowSelectCount > 0) ? true : false;
        // The button follows m_NowSelectCount, so this must run after CalCost has refreshed that
        // count.
        m_PackageBase.SetFuncBtn_Enable(ENUM_PGBtn.ExecuteBtn, AllowEnchance);
    }

    /// <summary>
    /// 計算強化費用
    /// </summary>
    private void CalCost()
    {
        //取得要準備強化的魔法石道具資料
        List<S_CardData> CardDatas = UIStoneFunction.GetCheckedCardData(m_PackageBase);

        //　設定目前選擇數量
        m_NowSelectCount = CardDatas.Count;

        //　計算並顯示強化費用
        int Cost = CalEnchanceCost(m_TargetItem.GetEnchangeCost(), CardDatas);
        // The commission comes from the weapon and the prices from each checked stone;
        // CalEnchanceCost combines them.
        m_PackageBase.SetMoneyLab(Cost.ToString(), GameDataDB.StrID(1261));

        //　顯示剩餘可選取數量
        string String = string.Format(GameDataDB.StrID(487), m_MaxStoneCount - m_NowSelectCount);
        // Remaining picks are shown in the hint. For example, 3 empty holes with 1 stone checked
        // shows 2.
        m_PackageBase.SetHint(String);

        //　選取數量達上限時, 其他 CheckBox 不可再打勾
        m_PackageBase.SetCheckBoxFull(m_NowSelectCount >= m_MaxStoneCount);

        //把錢幣 Icon 設為可見
        m_PackageBase.SetExecuteBtnExtPart_CostIcon(1);
    }

    /// <summary>
    /// 計算強化費用
    /// </summary>
    /// <param name="DefaultCost">強化傭金</param>
    /// <param name="pCardDatas">強化卡片</param>
    /// <returns>強化費用 </returns>
    public static int CalEnchanceCost(int DefaultCost, List<S_CardData> pCardDatas)
    {
        int TotalPrice = 0;             //纪录魔石总价

        foreach (S_CardData pCardData in pCardDatas)
        {
            if (pCardData.IsEmpty())//没有强化的魔石跳过
            {
                continue;
            }
            TotalPrice += pCardData.GetEnchangeCost();//魔石价格相加
            
        }

        // The commission is charged only when the stone prices add up to more than zero. Stones
        // costing 100 and 200 with a commission of 50 give 350. No stones, or stones whose prices
        // sum to 0, give 0.
        if (TotalPrice > 0)
        {
            TotalPrice += DefaultCost;
        }

        return TotalPrice;
    }

    private void OnPackageBase_GameDataSelected(int SlotPos, I_GameData pGameData)
    {
    }

    public void OnPackageSlot_Click(cUIPackageSlot pSlot)
    {
        SetPackageSlot_CheckState(pSlot);
        // Centers the clicked slot and remembers its position even when the toggle was refused.
        m_PackageBase.SpritePackageSlotToCenter(pSlot.GetSlotPos());

        m_LastSlotPos = pSlot.GetSlotPos();
    }

    /// <summary>
    /// 上一頁按鈕
    /// </summary>
    /// <param name="Element"></param>
    /// <param name="UserData"></param>
    private void OnPrevBtnUp_Click(NGUIElement Element, object UserData)
    {
        //離開設定 武器上魔法石與武器道具顯示循序介面
        UI_StoneOnWeapon.Instance.SetFadeInType_PrevPage();

        //設定 武器上魔法石與武器道具顯示循序介面要顯示的武器
        UI_StoneOnWeapon.Instance.SetShowWeaponItem(m_TargetItem, ENUM_StoneFun.Null, ENUM_Function.Null);
    }

    /// <summary>
    /// Re-reads the checked stones from the view instead of using m_NowSelectCount, then runs the
    /// checks in order. Any failed check returns here without opening the next screen.
    /// </summary>
    private void OnExecuteBtn_Click(NGUIElement Element, object UserData)
    {
        //檢查資料
        if (m_TargetItem == null)
        {
            Debug.LogWarning("設定的資料不正確無法執行");
            return;
        }

        //取得被選取的卡片
        List<S_CardData> CardDatas = UIStoneFunction.GetCheckedCardData(m_PackageBase);

        //如果沒有選取任何魔法石,就不做任何操作
        if (CardDatas.Count == 0)
        {
            return;
        }

        //檢查選取的魔法石種類
        bool Result = UIStoneFunction.CheckStoneTypeIsDifferent(CardDatas);
        // CheckStoneTypeIsDifferent must return true for the selection to go on.
        if (Result == false)
        {
            return;
        }

        //檢查材質或屬性是否有限制, 材料或屬性的限制來自指定卡位
        for (int RePos = Mathf.Min(CardDatas.Count, m_TargetCardPoss.Count), TargetIndex = RePos, TargetPos = 0; TargetPos < TargetIndex; TargetPos++)
        {
            // Pairs the i-th target hole with the i-th checked stone, up to the shorter list. For
            // example, 3 empty holes and 2 stones check only m_TargetCardPoss[0] and [1].
            int ItemBodyPos = m_TargetCardPoss[TargetPos];
            int CardDataPos = CardDatas[TargetPos].CardPos;

            bool bCheckResult = UIStoneFunction.CheckStoneCanOnWeapon(m_TargetItem.ItemPos, ItemBodyPos, CardDataPos);
            if (bCheckResult == false)
            {
                return;
            }
        }

        //顯示強化或置換的檢查和強化畫面
        int CardDataCount = CardDatas.Count;
        // Bag positions of the checked stones, in the same order used for the pairing above.
        List<int> CardPoss = new List<int>();

        for (int CardPos = 0; CardPos < CardDataCount; CardPos++)
        {
            CardPoss.Add(CardDatas[CardPos].CardPos);
        }

        UI_StoneCheckBox.Instance.SetFadeInType_NextPage();

        // Hands the weapon's body position, the target holes and the stone positions on to the
        // confirmation screen.
        UI_StoneCheckBox.Instance.ShowStoneEnchangeOnWeapon(m_TargetItem.ItemPos, m_TargetCardPoss, CardPoss);
    }

    private void OnPackageBase_SortBtnSelected(cSelectOption pSlot)
    {
        if (pSlot.SortRule == null)
        {
            Debug.LogWarning("UI_ItemPackage:選到的選項沒有設定搜尋條件");
            return;
        }

        // Options built by UI_StonePackage.CreateSortOption are expected to carry a
        // SortRule_StoneData; any other rule is logged and ignored.
        SortRule_StoneData sortRule = pSlot.SortRule as SortRule_StoneData;
        if (sortRule == null)
        {
            Debug.LogWarning("UI_StonePackage:選到的選項無法轉換成SortRule_StoneData");
            return;
        }

        m_DefaultSortRule = sortRule;

        // Rebuilding the view also reruns the mode decision, which resets m_NowSelectCount.
        ShowStonePackage(m_TargetItem, m_TargetCardPoss);
    }
}
