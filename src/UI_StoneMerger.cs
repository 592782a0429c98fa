/*
 * Runs the stone merging screen on top of the shared package base. A target stone can sit on a
 * body item or in the stone pack, and it is shown beside MAX_MERGER_SIZE offering slots.
 * SetShowStone records the target and the screen to return to, and resets the slots; Show then
 * draws everything through ShowStone, which checks the target and recomputes the cost and the
 * experience preview. Clicking a slot opens UI_PickupStone, SetSelectedCardDatas takes in a new
 * selection, the function button empties one slot, and the execute button sends the chosen pack
 * positions to a confirmation box. After the server answers, RefreshUI_ForServerUpdate reloads the
 * target, detects a level gain and hands the offerings to UI_StoneMergerPerform.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_StoneMerger : UI_IPackagebase
{
    /// <summary>
    /// Offering slot count: new slot lists are created with this many entries, and shorter
    /// selections are padded up to it.
    /// </summary>
    private const int MAX_MERGER_SIZE = 5;
    private const string GUI_PREFAB_PATH = "";
    
    private static UI_StoneMerger _instance;

    /// <summary>
    /// Offering slots shown in the package view; empty entries are skipped when cost, experience
    /// and positions are gathered.
    /// </summary>
    private List<S_CardData> m_MergerCards;
    private S_CardData m_TargetCard;
    /// <summary>
    /// At zero or above, the target stone sits on the body item at this position, in socket
    /// m_TargetWeaponCardPos; at -1 it lives in the stone pack at m_TargetCard.CardPos.
    /// </summary>
    private int m_TargetItemBodyPos = -1;
    private int m_TargetWeaponCardPos = -1;
    /// <summary>
    /// Target level recorded by the last successful ShowStone, used as the baseline for level-up
    /// detection.
    /// </summary>
    private int m_TargetCardLv = -1;
    private int m_SourceStonePos = -1;
    /// <summary>
    /// Screen that the previous-page button returns to; OnPrevBtnUp_Click handles three values and
    /// only logs the rest.
    /// </summary>
    private ENUM_Function m_emFunction = ENUM_Function.Null;

    private UI_StoneMerger()
        : base(string.Empty)
    {
    }

    /// <summary>
    /// 取得UI_StoneMerger，如果還沒有，則初始化一個新的
    /// </summary>
    public static UI_StoneMerger Instance
    {
        // Creates the single instance on first access.
        get
        {
            if (_instance == null)
            {
                _instance = new UI_StoneMerger();
            }
            return _instance;
        }
    }

    public override void Initialize()
    {
        // Repeat calls return early, so the base setup and the package parameters are built only
        // once.
        if (IsInitialize())
        {
            return;
        }
        base.Initialize();
        SetPackageBaseParam();
    }
    
    /// <summary>
    /// Sets the title and the slot and function-button callbacks, and enables only the
    /// previous-page and execute buttons; the other paging buttons are hidden.
    /// </summary>
    private void SetPackageBaseParam()
    {
        //開始安裝UI資訊
        m_PackageBaseParam = new UIPackageBaseParam();
        m_PackageBaseParam.strTitle = GameDataDB.StrID(482);
        m_PackageBaseParam.PackageSlotOnClickCB = OnPackageSlot_Click;
        m_PackageBaseParam.FunBtnOnClickCB = OnStonFunBtn_Click;
        m_PackageBaseParam.bAutoShowSelectedTarget = false;
        m_PackageBaseParam.bShowSelectHint = false;
        m_PackageBaseParam.bPackageViewDraggable = false;
        m_PackageBaseParam.BackGroundType = 2;

        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.PackageViewBtnUp, false, null, 0, 0);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.PackageViewBtnDown, false, null, 0, 0);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.PrevPageBtn, true, OnPrevBtnUp_Click, 72, 0);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.NextPageBtn, false, null, 0, 0);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.ExecuteBtn, true, 
            OnExecuteBtn_Click, 456, 0);
    }


    public override void Show()
    {
        base.Show();
        // Redraws from the stored target, so SetShowStone must run first; with no valid target,
        // CheckCard rejects it and only the base UI appears.
        ShowStone(m_TargetCard, m_TargetItemBodyPos, m_TargetWeaponCardPos);

    }

    /// <summary>
    /// 顯示魔法石合併界面
    /// </summary>
    /// <param name="pCardData">顯示的背景卡片資料</param>
    /// <param name="ItemPos">如果是道具身上的石頭,則要填入道具費陣列位置,否則參數為-1</param>
    /// <param name="WeaponCardPos">如果是道具身上的石頭,則要填入道具身上的石頭位置,否則參數為-1</param>
    public void SetShowStone(S_CardData pCardData, int ItemPos, int WeaponCardPos, ENUM_Function emReturnUI)
    {
        m_TargetCard = pCardData;
        m_TargetItemBodyPos = ItemPos;
        m_TargetWeaponCardPos = WeaponCardPos;
        m_emFunction = emReturnUI;
        // Each new target starts with a fresh set of slots, which drops any earlier selection.
        m_MergerCards = UIStoneFunction.CrateCardList(MAX_MERGER_SIZE);

        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction(), true);
        ResourcePreLoad.PreloadUIFunction(ENUM_Function.StoneMergerPerform);
    }

    /// <summary>
    /// UIStoneMergerPerform在合併特效結束時會呼叫此方法
    /// </summary>
    /// <param name="UpdateItemPos">更新的道具位置,如果沒有帶道具位置就要填&lt;0</param>
    /// <param name="UpdateCardPos">更新的魔法石位置,如果有帶道具位置就填&lt;0,沒有聲明UpdateItemPos就為-1即可</param>
    public void RefreshUI_ForServerUpdate(int UpdateItemPos, int UpdateCardPos = -1)
    {

        //道具位置有,但是封包裡的道具位置沒有 => 怪怪的
        if (m_TargetItemBodyPos >= 0 && UpdateItemPos == -1)
        {
            return;
        }

        // A pack-held target ignores updates for other pack positions; an update with
        // UpdateCardPos below zero passes this check and refreshes anyway.
        if (m_TargetItemBodyPos == -1 && UpdateCardPos >= 0)
        {
            if (UpdateCardPos != m_TargetCard.CardPos)
            {
                //如果更新來是另外一個卡包位置是不用理的
                return;
            }
        }

        // The wait indicator is hidden only after the update is known to concern this target.
        UI_WaitRespone.Instance.Hide();

        S_CardData pCardData = null;
        int ItemPos = -1;
        int WeaponCardPos = -1;
        // The target is read again from current role data instead of the cached card, so the
        // newest level and experience are used.
        if (m_TargetItemBodyPos >= 0)
        {
            S_ItemData pItemData = Project1App.RoleSys().GetItemBodyData_ByPos(m_TargetItemBodyPos);
            if (pItemData == null)
            {
                Debug.LogWarning("RefreshUI_ForServerUpdate:無法取得ItemPos[" + m_TargetItemBodyPos + "]的資料");
                return;
            }
            pCardData = pItemData.GetCardData(m_TargetWeaponCardPos);
            if (pCardData == null)
            {
                Debug.LogWarning("RefreshUI_ForServerUpdate:無法取得武器[" + pItemData.szName + "]上魔法石位置[" + m_TargetWeaponCardPos + "]的資料");
                return;
            }
            ItemPos = m_TargetItemBodyPos;
            WeaponCardPos = m_TargetWeaponCardPos;
        }
        else
        {
            int WeaponCardPack = m_TargetCard.CardPos;
            pCardData = Project1App.RoleSys().GetWeaponCardDatas_ByPos(WeaponCardPack);
            if (pCardData == null)
            {
                Debug.LogWarning("RefreshUI_ForServerUpdate:無法取得魔法石包[" + WeaponCardPack + "]上魔法石資料");
                return;
            }
        }

        // This must be computed before ShowStone, which overwrites m_TargetCardLv with the new
        // level; a recorded level of 3 and a reloaded level of 4 give true, and equal levels give
        // false.
        bool bLvUp = pCardData.iLv > m_TargetCardLv;
        ShowStone(pCardData, ItemPos, WeaponCardPos);


        UI_StoneMergerPerform.Instance.SetPerformCount(m_TargetCard, m_MergerCards, bLvUp);
        // A new list is assigned instead of clearing the old one, so the list just handed to the
        // perform screen keeps the consumed offerings.
        m_MergerCards = UIStoneFunction.CrateCardList(MAX_MERGER_SIZE);
    }

    /// <summary>
    /// UI_StonePickup呼叫,設定滿足要求所選到的石頭
    /// </summary>
    /// <param name="pCardData"></param>
    public void SetSelectedCardDatas(List<S_CardData> pCardDatas)
    {
        // A null selection is logged and replaced by a fresh set of slots.
        if (pCardDatas == null)
        {
            Debug.LogWarning("SetSelectedCardDatas:傳入的資料是null");
            m_MergerCards = UIStoneFunction.CrateCardList(MAX_MERGER_SIZE);
        }
        else
        {
            m_MergerCards = pCardDatas;
        }

        // The caller's list is kept and topped up: 3 chosen cards get 2 appended to reach 5, while
        // a list at or above 5 is left as it is, not trimmed.
        int EmptyCount = MAX_MERGER_SIZE - m_MergerCards.Count;
        if (EmptyCount > 0)
        {
            List<S_CardData> EmptyData = UIStoneFunction.CrateCardList(EmptyCount);
            foreach (S_CardData pData in EmptyData)
            {
                m_MergerCards.Add(pData);
            }
        }
        // Reopens this screen so the new selection gets drawn.
        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction(), true);
    }

    /// <summary>
    /// 選擇要合併的石頭以這個石頭為背景,道背景放到物品還是魔法石包由其本身區分
    /// </summary>
    /// <param name="pCardData"></param>
    private void ShowStone(S_CardData pCardData, int ItemPos, int WeaponCardPos)
    {
        //檢查傳入的資料是否正確
        if (!CheckCard(pCardData, ItemPos, WeaponCardPos))
        {
            return;
        }

        //在這石頭值,找到其所有合法來源後
        m_TargetCard = pCardData;
        // State is replaced only after the check passes; an invalid target leaves the previous
        // target and view as they were.
        m_TargetItemBodyPos = ItemPos;
        m_TargetWeaponCardPos = WeaponCardPos;
        // Baseline that RefreshUI_ForServerUpdate compares against to decide whether the merge
        // raised the level.
        m_TargetCardLv = pCardData.iLv;

        m_PackageBase.ShowGameDataInfo(-1, m_TargetCard, true);

        //準備合併表的規則
        FilterRule_StoneList pFilterRule_StoneMerger = new FilterRule_StoneList();
        pFilterRule_StoneMerger.CardDatas = m_MergerCards;
        pFilterRule_StoneMerger.PackageSlotString = GameDataDB.StrID(484);
        pFilterRule_StoneMerger.FunBtnString = GameDataDB.StrID(485);
        // Redraws the slot grid from the current offering list.
        m_PackageBase.ShowPackageView(pFilterRule_StoneMerger, true, false);
        m_PackageBase.SetFocusOnSlot(2);
        
        // Cost and preview both read m_TargetCard and m_MergerCards, so they run after both are
        // set.
        CalCost();
        ShowPreViewExp();
    }

    //計算合併所需要費用
    private void CalCost()
    {
        int iCost = CalMergerCost(m_TargetCard, m_MergerCards);

        m_PackageBase.SetMoneyLab(iCost.ToString(), GameDataDB.StrID(1262));
        m_PackageBase.SetFuncBtn_Icon(ENUM_PGBtn.ExecuteBtn, 1);
    }

    private void ShowPreViewExp()
    {
        cUIGameDataViewSlot pLoadStoneViewSlot = m_PackageBase.GetGameDataViewSlot();
        if (pLoadStoneViewSlot == null)
        {
            return;
        }

        //先顯示原始等級與目前經驗值
        pLoadStoneViewSlot.SetStonePart_PreViewLvExpBar(0);

        // The bar was first reset to zero added experience, so each early return below leaves the
        // plain current state on screen.
        if (m_MergerCards == null || m_MergerCards.Count == 0)
        {
            //沒有合成資料,就把目前資訊顯示即可
            return;
        }

        S_WeaponCard_Tmp CurrentCardTmp = m_TargetCard.GetWeaponCardTmp();
        ENUM_CardAttr emAttr = CurrentCardTmp.emCardAttr;

        int AddExp = 0;
        foreach (S_CardData CardData in m_MergerCards)
        {
            if (CardData.IsEmpty())
            {
                continue;
            }

            // Each non-empty offering adds its own experience, plus the base-level experience of
            // its quality when its attribute matches the target's; two offerings with 10 and 20
            // exp and no matching attribute give 30.
            AddExp += CardData.iExp;

            S_WeaponCard_Tmp pTmp = CardData.GetWeaponCardTmp();
            if (pTmp != null && pTmp.emCardAttr == emAttr)
            {
                AddExp += S_WeaponCardLv_Tmp.GetCardLvExp(0, pTmp.emQuality);
            }
        }

        if (AddExp == 0)
        {
            //沒有合成資料,就把目前資訊顯示即可
            return;
        }

        // The target's own experience is added only when the offerings contributed something: with
        // a target exp of 40, the example above becomes 70.
        AddExp += m_TargetCard.iExp;
        pLoadStoneViewSlot.SetStonePart_PreViewLvExpBar(AddExp);
    }

    /// <summary>
    /// 檢查傳入魔法石的資料是否正確
    /// </summary>
    /// <param name="pCardData"></param>
    /// <param name="ItemPos"></param>
    /// <param name="WeaponCardPos"></param>
    /// <returns></returns>
    private bool CheckCard(S_CardData pCardData, int ItemPos, int WeaponCardPos)
    {
        // A null or empty card is refused outright.
        if (pCardData == null || pCardData.IsEmpty())
        {
            Debug.LogWarning("UI_StoneMerger.ShowStone:設定的卡片為空");
            return false;
        }

        // Only item-mounted targets get the further checks below; a pack-held target passes once
        // it is non-null and non-empty.
        if (ItemPos >= GameString.ZERO)
        {
            if (pCardData.EnchangeItemPos != ItemPos)
            {
                // A mismatch between the card's recorded item position and ItemPos is only logged;
                // the check continues.
                Debug.LogWarning("UI_StoneMerger.ShowStone:魔法石本身記錄是放在道具Pos[" + pCardData.EnchangeItemPos + "]上,傳系統傳入的ItemPos為[" + ItemPos + "]");
            }

            S_ItemData pItemData = Project1App.RoleSys().GetItemBodyData_ByPos(ItemPos);
            //先檢查道具位置是否存在
            if (pItemData == null || pItemData.IsEmpty())
            {
                Debug.LogWarning("UI_StoneMerger.ShowStone:取得道具位置[" + ItemPos + "]失敗");
                return false;
            }
            // The socket index must fall inside the item's card list.
            if (WeaponCardPos < GameString.ZERO || WeaponCardPos >= pItemData.sCardData.Count)
            {
                Debug.LogWarning("UI_StoneMerger.ShowStone:魔法石放在道具的位置錯誤[" + WeaponCardPos + "]");
                return false;
            }
            if (pItemData.sCardData[WeaponCardPos].IsEmpty())
            {
                Debug.LogWarning("UI_StoneMerger.ShowStone:魔法石放在道具的位置[" + WeaponCardPos + "]上,但該位置沒有魔法石存在");
                return false;
            }
            if (pItemData.sCardData[WeaponCardPos] != pCardData)
            {
                // A different card object in that socket is logged but still accepted.
                Debug.LogWarning("UI_StoneMerger.ShowStone:魔法石放在道具的位置[" + WeaponCardPos + "]上,但魔法石與放在道具位置上的魔法石不是同一個");
            }
        }
        return true;
    }

    /// <summary>
    /// 計算合併所需費用
    /// </summary>
    /// <param name="pMasterCard"></param>
    /// <param name="pCardDatas"></param>
    /// <returns></returns>
    public static int CalMergerCost(S_CardData pMasterCard, List<S_CardData> pCardDatas)
    {
        // The master fee is charged only when the offerings cost more than zero: offerings of 100
        // and 50 with a master fee of 30 give 180, while all-empty slots give 0 whatever the
        // master fee is.
        int MergerCost = pMasterCard.GetMergerCost_Master();
        int OfferingCost = 0;
        foreach (S_CardData source in pCardDatas)
        {
            if (source.IsEmpty())
            {
                //如果沒有石頭,就不用算費用
                continue;
            }
            OfferingCost += source.GetMergerCost_Offering();
        }
        
        if (OfferingCost > 0)
        {
            //如果有祭品,就會有費用
            OfferingCost += MergerCost;
        }

        return OfferingCost;
    }

    private void OnPrevBtnUp_Click(NGUIElement Element, object UserData)
    {
        // The return target comes from the ENUM_Function passed to SetShowStone.
        switch (m_emFunction)
        {
            case ENUM_Function.Stone_PickItemAndStone:
                UI_PickupWeaponAndStone.Instance.SetFadeInType_PrevPage();
                UI_PickupWeaponAndStone.Instance.SetShowPickupWeaponAndItem(null);
                break;
            case ENUM_Function.StoneOnWeapon:
                // The item is looked up again from the stored body position before the weapon
                // screen is reopened.
                S_ItemData pItemData = Project1App.RoleSys().GetItemBodyData_ByPos(m_TargetItemBodyPos);
                UI_StoneOnWeapon.Instance.SetFadeInType_PrevPage();
                UI_StoneOnWeapon.Instance.SetShowWeaponItem(pItemData, ENUM_StoneFun.Null, ENUM_Function.Null);
                break;
            case ENUM_Function.StonePackage:
                UI_StonePackage.Instance.Show_ForReturn();
                break;
            default:
                Debug.LogWarning("OnPrevBtnUp_Click:沒有針對[" + m_emFunction + "]實作返回界面");
                break;
        }
    }

    private void OnExecuteBtn_Click(NGUIElement Element, object UserData)
    {
        // Only non-empty offerings with a non-negative pack position are sent; if there are none,
        // the click does nothing.
        List<int> Pos = new List<int>();
        foreach (S_CardData pCard in m_MergerCards)
        {
            if (!pCard.IsEmpty() && pCard.CardPos >= 0)
            {
                Pos.Add(pCard.CardPos);
            }
        }

        if (Pos.Count == 0)
        {
            return;
        }

        // Item-mounted and pack-held targets use different merge checks and confirmation boxes,
        // and a failed check stops before any box opens.
        if (m_TargetItemBodyPos >= 0)
        {
            if (!UIStoneFunction.CheckStoneCanMearge(m_TargetItemBodyPos, m_TargetWeaponCardPos, Pos))
            {
                return;
            }
            UI_StoneCheckBox.Instance.ShowStoneMergerOnWeapon(m_TargetItemBodyPos, m_TargetWeaponCardPos, Pos);

        }
        else
        {
            if (!UIStoneFunction.CheckStoneCanMearge(m_TargetCard.CardPos, Pos))
            {
                return;
            } 
            UI_StoneCheckBox.Instance.ShowStoneMerger(m_TargetCard.CardPos, Pos);
        }
    }

    private void OnPackageSlot_Click(cUIPackageSlot pSlot)
    {
        // If the pickup screen is not yet initialized, it is opened through a delayed coroutine;
        // if it is, it opens at once.
        if (!UI_PickupStone.Instance.IsInitialize())
        {
            UI_WaitRespone.Instance.Show();
            //先丟讓wait respone 顯示出來,再來開始執行實際的操作
            Project1App.instance.StartCoroutineForCommon(ForCB_PackageSlot_Click, new List<object>(), GameString.F_POINT_01);
        }
        else
        {
            ForCB_PackageSlot_Click(new List<object>());
        }
    }

    /// <summary>
    /// 開始去做顯示pickupstone界面的功能
    /// </summary>
    /// <param name="parms"></param>
    private void ForCB_PackageSlot_Click(List<object> parms)
    {
        // A copy is handed over, so edits in the pickup screen leave the current slots alone until
        // a selection comes back.
        List<S_CardData> NewSelectedCards = new List<S_CardData>(m_MergerCards);
        int WeaponCardPosInPack = -1;

        // A pack position is passed only for a pack-held target; an item-mounted target passes -1.
        if (m_TargetItemBodyPos < 0)
        {
            WeaponCardPosInPack = m_TargetCard.CardPos;
        }
        UI_PickupStone.Instance.SetFadeInType_NextPage();
        //不要把編輯中的繪製隱藏,這是因為如果取道具上的魔法石,有可能會需要使用到道具上魔法石等級下限與上限
        UI_PickupStone.Instance.SetShowPickupStone(m_TargetCard, MAX_MERGER_SIZE, WeaponCardPosInPack, m_TargetCard.GetQuality(), NewSelectedCards, ENUM_Function.StoneMerger);
        // The wait indicator is hidden on both the direct path and the deferred path.
        UI_WaitRespone.Instance.Hide();
    }


    private void OnStonFunBtn_Click(cUIPackageSlot pSlot)
    {
        //取消選取來源魔法石
        int ChooseSlotPos = pSlot.GetSlotPos();

        // The slot index must fall inside the offering list; that entry is then replaced by a new
        // card object rather than removed, so the list keeps its length and slot positions, and
        // ShowStone redraws the view and recomputes cost and preview.
        if (ChooseSlotPos < 0 || ChooseSlotPos >= m_MergerCards.Count)
        {
            Debug.LogWarning("選擇到SlotPos是錯誤的[" + ChooseSlotPos + "]");
            return;
        }
               
        //清空該石頭
        m_MergerCards[ChooseSlotPos] = new S_CardData(GameString.ZERO, 1);
        
        //重新顯示一次界面
        ShowStone(m_TargetCard, m_TargetItemBodyPos, m_TargetWeaponCardPos);
        
    }
}
