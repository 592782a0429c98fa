/*
 * Lets the player tick stones to feed into a target card, up to a fixed limit, and hands the
 * ticked cards back to the screen that opened it. A caller first runs SetShowPickupStone to store
 * the target, the limit, the filter values, the pre-selected cards and the return screen, and that
 * call opens this screen through the function bar. Show builds the filtered view, re-ticks the
 * pre-selected cards and keeps a snapshot of the ticks. Each tick change passes the limit and
 * stone-comparison checks, updates the shared pre-selection list, and recomputes the cost, the
 * remaining-count hint and the Execute state. Execute returns the current ticks and the back
 * button returns the snapshot.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UI_PickupStone : UI_IPackagebaseNew {
    const string GUI_PREFAB_PATH = "";

    static UI_PickupStone _instance = null;
    /// <summary>
    /// Built lazily on first access, so every caller shares this one object and the fields below
    /// persist between openings until SetShowPickupStone overwrites them.
    /// </summary>
    public static UI_PickupStone Instance
    {
        get {
            if (_instance == null)
            {
                _instance = new UI_PickupStone();
            }
            return _instance;
        }
    }

    I_GameData m_AssetData = null;
    S_CardData m_TargetCard = null;
    int m_LastSlotPos = 0;
    int m_MaxStoneCount = 0;
    /// <summary>
    /// Set to the number of ticked slots by RefreshCheckBox. The limit check and RefreshButton read
    /// it, so it is only current after RefreshCheckBox, or CalCost which calls it, has run.
    /// </summary>
    int m_NowSelectCount = 0;
	SortRule_StoneData m_DefaultSortRule = new SortRule_StoneData(ENUM_StoneSort.CardAttr);
	List<cSelectOption> m_SortOptions = new List<cSelectOption>();

    /// <summary>
    /// The same list object the caller passed in, not a copy. UpdateDefaultCardDatas adds and
    /// removes entries in it, so the caller sees those changes, and every rebuild of the view
    /// re-ticks slots from it.
    /// </summary>
    List<S_CardData> m_DefaultCardDatas = null;

    /// <summary>
    /// Holds the ticked cards as read right after Show, so the back button hands the caller the
    /// selection as it was on entry.
    /// </summary>
    List<S_CardData> m_TempCardDatas = null;

    int m_IgnoreCardPos = -1;
    ENUM_Quality m_emQuality = ENUM_Quality.Null;

    ENUM_Function m_emReturnUI = ENUM_Function.Null;

	private UI_PickupStone():base(String.Empty) {
	}

	/// <summary>
	/// Later calls return early, so the callbacks and buttons in SetPackageBaseParam are set up
	/// only once.
	/// </summary>
	public override void Initialize() {
        if (IsInitialize())
        {
            return;
        }
		base.Initialize();
		SetPackageBaseParam();
	}

    private void SetPackageBaseParam()
    {
        m_PackageBaseParam = new UIPackageBaseParam();
        m_PackageBaseParam.strTitle = GameDataDB.StrID(450);
        m_PackageBaseParam.GameDataOnSelectedCB = OnPackageBase_GameDataSelected;
        m_PackageBaseParam.PackageSlotOnClickCB = OnPackageSlot_Click;
		m_PackageBaseParam.SortChangeCB = OnPackageBase_SortBtnSelected;
        m_PackageBaseParam.bPackageSlotShowCheckBox = true;
        m_PackageBaseParam.bShowMoney = true;

        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.PackageViewBtnUp, false, null, 0, 0);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.PackageViewBtnDown, false, null, 0, 0);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.PrevPageBtn, true, OnPrevPageBtn_Click, 72, 0);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.NextPageBtn, false, null, 0, 0);

        // Execute starts enabled here, but RefreshButton disables it while nothing is ticked.
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.ExecuteBtn, true, OnExecuteBtn_Click, 488, 0);

        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.Execute2Btn, false, null, 0, 0);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.Execute3Btn, false, null, 0, 0);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.Execute4Btn, false, null, 0, 0);
    }

    public override void Show()
    {
        base.Show();

        ShowStonePackage();
        m_PackageBase.SetFocusOnSlot(m_LastSlotPos);
        // Read after ShowStonePackage has ticked the default cards, so the snapshot holds the
        // pre-selection rather than an empty list.
        m_TempCardDatas = UIStoneFunction.GetCheckedCardData(m_PackageBase);
    }

    /// <summary>
    /// If pTargetData is not an S_CardData, the method logs and returns after m_AssetData has
    /// already been replaced. In that case the other inputs keep their old values and the screen is
    /// not opened.
    /// </summary>
    public void SetShowPickupStone(I_GameData pTargetData, int MaxStoneCount, int IgnoreCardPos, ENUM_Quality emQuality, List<S_CardData> pDefaultCardDatas, ENUM_Function emReturnUI)
    {
        m_AssetData = pTargetData;
        m_TargetCard = pTargetData as S_CardData;
        if (m_TargetCard == null)
        {
            Debug.LogWarning("傳入的GameData無法轉換為S_CardData");
            return;
        }
        m_MaxStoneCount = MaxStoneCount;
        m_NowSelectCount = 0;
        m_IgnoreCardPos = IgnoreCardPos;
        m_emQuality = emQuality;
        m_DefaultCardDatas = pDefaultCardDatas;
        m_emReturnUI = emReturnUI;

        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction(), true);
    }

    /// <summary>
    /// Order matters here. The view must exist before default cards can be matched to its slots,
    /// and CalCost must follow the ticking so that RefreshCheckBox counts the ticks before
    /// RefreshButton reads m_NowSelectCount.
    /// </summary>
    void ShowStonePackage()
    {
        FilterRule_StoneOnPackage FilterRule = new FilterRule_StoneOnPackage();
        FilterRule.SortRule = m_DefaultSortRule;
        FilterRule.IgnoreCardPos = m_IgnoreCardPos;
        FilterRule.emQuality = m_emQuality;

        cUIDataViewSlot_StonePart.SetExpMode(ENUM_ShowExpMode.Now);
        m_PackageBase.ShowPackageView(FilterRule, true, true);
		UI_StonePackage.CreateSortOption(m_SortOptions, m_DefaultSortRule);
		m_PackageBase.SetSortOption(m_SortOptions);
        SetSlotCheckedByDefaultCard();
        // Registers this method with the package view, so the view can reapply the pre-selection
        // itself whenever it invokes that callback.
        UI_PackageView.Instance.SetDefaultDatasSelectCB(SetSlotCheckedByDefaultCard);

        CalCost();

        RefreshButton();
    }


    /// <summary>
    /// 因為先前有傳入預設的卡片設定，因此畫面顯示時，會設定為已勾選
    /// </summary>
    void SetSlotCheckedByDefaultCard()
    {
        ResetCheckBox();
        foreach (S_CardData temp_Data in m_DefaultCardDatas)
        {
            // Empty cards and negative positions are skipped. Matching is by CardPos, and only the
            // first slot with that position gets ticked.
            if (temp_Data.IsEmpty() || temp_Data.CardPos<0)
            {
                continue;
            }
            int iCount = m_PackageBase.GetPackageSlotCount();
            for (int i = 0; i < iCount; i++)
            {
                S_CardData tExamData = m_PackageBase.GetPackageSlotGameData<S_CardData>(i);
                if (tExamData == null) { continue; }
                if (tExamData.CardPos != temp_Data.CardPos) { continue; }

                m_PackageBase.SetSlotChecked(i, true);
                break;
            }
        }
        // Recounts the ticks and updates the hint. This path does not recompute the cost or the
        // Execute button.
        RefreshCheckBox();
    }

    /// <summary>
    /// 根據選到的Slot來設定是否勾選
    /// </summary>
    void SetPackageSlot_CheckState(cUIPackageSlot pSlot)
    {
        if (pSlot == null)
        {
            Debug.LogWarning("SetPackageSlotCheckState:傳入的Slot是空的");
            return;
        }

        //強化石已經到最大值，而且不是已經勾選的項目，直接不處理
        if (pSlot.IsChecked() == false && m_NowSelectCount >= m_MaxStoneCount) { return; }

        // A stone that beats the target is not ticked here. CheckStoneIsBetter opens a confirm
        // box, and its OK callback toggles the slot later. Unticking skips both checks.
        if (pSlot.IsChecked() == false && CheckStoneIsBetter(pSlot)) { return; }

        SetSlotCheckState(pSlot);
    }

    /// <summary>
    /// Returns true only when it has opened a confirm box; a missing card or template counts as not
    /// better. If both tests pass, the quality wording replaces the experience wording because
    /// quality is tested second.
    /// </summary>
    bool CheckStoneIsBetter(cUIPackageSlot pSlot)
    {
        S_CardData tCardData = pSlot.GetGameData<S_CardData>();
        if (tCardData == null) { return false; }

        S_WeaponCard_Tmp CardTmp = tCardData.GetWeaponCardTmp();
        if (CardTmp == null) { return false; }

        S_WeaponCard_Tmp MergeTarget = m_TargetCard.GetWeaponCardTmp();
        if (MergeTarget == null) { return false; }

        bool IsBetter = false;
        int DynamicWordingID = 0;
        // Zero experience never counts as better: a stone at 120 against a target at 80 counts,
        // but a stone at 0 against a target at 0 does not.
        if (tCardData.iExp != 0 && tCardData.iExp > m_TargetCard.iExp)
        {
            IsBetter = true;
            DynamicWordingID = 447;
        }
        if (CardTmp.emQuality > MergeTarget.emQuality)
        {
            IsBetter = true;
            DynamicWordingID = 498; //是否吞噬更高品項的道具?
        }
        if (IsBetter)
        {
            string DynamicText = string.Format(GameDataDB.StrID(DynamicWordingID), CardTmp.GetName_WithColor(), MergeTarget.GetName_WithColor());
            // The slot travels as the box's user data, so SetSlotCheckStat_CB can toggle it after
            // confirmation.
            UI_OkCancelBox.Instance.SetOkCancelBox(DynamicText, 50, 51, SetSlotCheckStat_CB, pSlot);
        }

        return IsBetter;
    }

    void SetSlotCheckStat_CB(NGUIButton btn)
    {
        // Toggles the slot carried as user data. The limit was already checked before the box
        // opened.
        SetSlotCheckState(btn.GetUserData() as cUIPackageSlot);
    }

    void SetSlotCheckState(cUIPackageSlot pSlot)
    {
        S_CardData tCardData = pSlot.GetGameData<S_CardData>();
        if (tCardData == null) { Debug.LogWarning("無法轉換為S_CardData");  return; }

        // Flips the tick, then mirrors it into m_DefaultCardDatas so a later rebuild keeps it,
        // then recomputes the cost, hint, count and Execute state.
        pSlot.SetChecked(!pSlot.IsChecked());

        UpdateDefaultCardDatas(tCardData, pSlot.IsChecked());

        CalCost();
        RefreshButton();
    }

    /// <summary>
    /// Matches by CardPos and acts only if some slot in the current view holds that position. A
    /// card already listed is never added twice, and unticking a card that is not listed changes
    /// nothing.
    /// </summary>
    public void UpdateDefaultCardDatas(S_CardData CardData, bool bChecked)
    {
        int iSlotCount = m_PackageBase.GetPackageSlotCount();
        for (int i = 0; i < iSlotCount; i++)
        {
            S_CardData tExamData = m_PackageBase.GetPackageSlotGameData<S_CardData>(i);
            if (tExamData == null) { continue; }
            if (tExamData.CardPos != CardData.CardPos) { continue; }

            int index = m_DefaultCardDatas.FindIndex(r => r.CardPos.Equals(CardData.CardPos));
            if (index != -1)
            {
                if (bChecked == false)
                {
                    m_DefaultCardDatas.RemoveAt(index);
                }
            }
            else
            {
                if (bChecked == true)
                {
                    m_DefaultCardDatas.Add(CardData);
                }
            }            
            break;
        }
    }

    void RefreshButton()
    {
        // Execute is enabled only while at least one stone is ticked.
        bool bEnable = m_NowSelectCount > 0 ? true : false;
        m_PackageBase.SetFuncBtn_Enable(ENUM_PGBtn.ExecuteBtn, bEnable);
    }

    void CalCost()
    {
        List<S_CardData> CheckedCards = UIStoneFunction.GetCheckedCardData(m_PackageBase);
        // The cost comes from UI_StoneMerger's formula for the target and the ticked cards, and is
        // read fresh from the view on every change.
        int iCost = UI_StoneMerger.CalMergerCost(m_TargetCard, CheckedCards);
        m_PackageBase.SetMoneyLab(iCost.ToString(), GameDataDB.StrID(1262));
        RefreshCheckBox();

        m_PackageBase.SetExecuteBtnExtPart_CostIcon(1);
    }

    void RefreshCheckBox()
    {
        List<S_CardData> CheckedCards = UIStoneFunction.GetCheckedCardData(m_PackageBase);
        m_NowSelectCount = CheckedCards.Count;
        // The hint shows how many more stones may be ticked: a limit of 5 with 2 ticked shows 3.
        // SetCheckBoxFull flags the view once the count reaches the limit.
        string szText = string.Format(GameDataDB.StrID(487), m_MaxStoneCount - m_NowSelectCount);
        m_PackageBase.SetHint(szText);
        m_PackageBase.SetCheckBoxFull(m_NowSelectCount >= m_MaxStoneCount);
    }

    /// <summary>
    /// Ticking is driven by OnPackageSlot_Click, so selection alone needs no handling here.
    /// </summary>
    void OnPackageBase_GameDataSelected(int SlotPos, I_GameData pGameData)
    {
    }
    /// <summary>
    /// Applies the tick checks, centres the slot and remembers its position so Show can refocus it
    /// next time.
    /// </summary>
    public void OnPackageSlot_Click(cUIPackageSlot pSlot)
    {
        SetPackageSlot_CheckState(pSlot);
        m_PackageBase.SpritePackageSlotToCenter(pSlot.GetSlotPos());
        m_LastSlotPos = pSlot.GetSlotPos();
    }

    void OnExecuteBtn_Click(NGUIElement Element, object UserData)
    {
        List<S_CardData> CheckedCards = UIStoneFunction.GetCheckedCardData(m_PackageBase);
        DoReturn(CheckedCards);
    }

    void OnPrevPageBtn_Click(NGUIElement Element, object UserData)
    {
        DoReturn(m_TempCardDatas);
    }

    /// <summary>
    /// Only StoneMerger is handled; it is set to fade in as a previous page and receives the list.
    /// Any other return screen gets no list, and the dungeon map is opened through the function bar
    /// instead.
    /// </summary>
    void DoReturn(List<S_CardData> CheckedCards)
    {
        switch (m_emReturnUI)
        {
            case ENUM_Function.StoneMerger:
                UI_StoneMerger.Instance.SetFadeInType_PrevPage();
                UI_StoneMerger.Instance.SetSelectedCardDatas(CheckedCards);
                break;
            default:
                Debug.LogWarning("UI_PickupStone.OnPrevBtnUp_Click:沒有針對返回的界面[" + m_emReturnUI + "]進行實作");
                UI_FunctionBar.Instance.OpenFunctionBarUI(UI_DungeonMap.Instance.GetFunction(), true);
                break;
        }
    }

	/// <summary>
	/// Options whose rule is not a SortRule_StoneData are ignored. An accepted rule is kept for
	/// later openings, and the view is rebuilt, re-ticking slots from m_DefaultCardDatas.
	/// </summary>
	void OnPackageBase_SortBtnSelected(cSelectOption pSlot)
	{
		if (pSlot.SortRule == null)
		{
			Debug.LogWarning("UI_ItemPackage:選到的選項沒有設定搜尋條件");
			return;
		}
		SortRule_StoneData tRule = pSlot.SortRule as SortRule_StoneData;
		if (tRule == null)
		{
			Debug.LogWarning("UI_StonePackage:選到的選項無法轉換成SortRule_StoneData");
			return;
		}

		m_DefaultSortRule = tRule;
		ShowStonePackage();
	}
}
