/*
 * Lists weapons that hold stones together with loose stones, lets the player pick one entry, and
 * forwards it to the matching follow-up screen. Selecting an entry records it as either the target
 * weapon item or the target stone card. Execute then opens the stone-on-weapon screen in merge
 * mode for an item, or the stone merger for a card, each set to come back here. The chosen stone
 * sort rule is kept on the singleton and reused by every rebuild.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UI_PickupWeaponAndStone : UI_IPackagebaseNew {
    const string GUI_PREFAB_PATH = "";

    static UI_PickupWeaponAndStone _instance = null;
    /// <summary>
    /// Built lazily on first access; the chosen target and the sort rule live on this one shared
    /// object.
    /// </summary>
    public static UI_PickupWeaponAndStone Instance
    {
        get {
            if (_instance == null)
            {
                _instance = new UI_PickupWeaponAndStone();
            }
            return _instance;
        }
    }

    S_ItemData m_TargetItem = null;
    S_CardData m_TargetCard = null;
    int m_LastSlotPos = 0;
    SortRule_StoneData m_DefaultSortRule = new SortRule_StoneData(ENUM_StoneSort.CardAttr);
    List<cSelectOption> m_SortOptions = new List<cSelectOption>();
	private UI_PickupWeaponAndStone():base(String.Empty) {
	}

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
        m_PackageBaseParam.strTitle = GameDataDB.StrID(484);
        m_PackageBaseParam.GameDataOnSelectedCB = OnPackageBase_GameDataSelected;
        m_PackageBaseParam.PackageSlotOnClickCB = OnPackageSlot_Click;
		m_PackageBaseParam.SortChangeCB = OnPackageBase_SortBtnSelected;

        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.PackageViewBtnUp, false, null, 0, 0);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.PackageViewBtnDown, false, null, 0, 0);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.PrevPageBtn, true, OnPrevBtnUp_Click, 72, 0);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.NextPageBtn, false, null, 0, 0);
        // Execute calls OnSelectBtn_Click, which does nothing while neither target is set.
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.ExecuteBtn, true, OnSelectBtn_Click, 89, 0);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.Execute2Btn, false, null, 0, 0);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.Execute3Btn, false, null, 0, 0);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.Execute4Btn, false, null, 0, 0);
    }

    public override void Show()
    {
        base.Show();

        // Turns off the comparison display before the view is built.
        GameDataShowRule_Item.SetShowCompareItem(false);
        ShowData();
        m_PackageBase.SetFocusOnSlot(m_LastSlotPos);
    }

    public void SetShowPickupWeaponAndItem(List<S_CardData> SelectedCards)
    {
        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction(), true);
    }

    public void RefreshUI()
    {
        ShowData();
    }

    void ShowData()
    {
        // Two filter rules go to the view together: weapons with stones for HeroID 0, and stones
        // sorted by the current stone rule. The sort options offered are the stone ones.
        List<I_GameDataFilterRule> RuleArray = new List<I_GameDataFilterRule>();
        FilterRule_ItemData ItemFilter = new FilterRule_ItemData();
        ItemFilter.emEquipSelect = ENUM_EquipSelect.Weapon;
        ItemFilter.HeroID = 0;
        ItemFilter.bWithStone = true;

        RuleArray.Add(ItemFilter);

        FilterRule_StoneOnPackage StoneFilter = new FilterRule_StoneOnPackage();
        StoneFilter.SortRule = m_DefaultSortRule;
        RuleArray.Add(StoneFilter);

        m_PackageBase.ShowPackageView(RuleArray, true, true);
		UI_StonePackage.CreateSortOption(m_SortOptions, m_DefaultSortRule);
		m_PackageBase.SetSortOption(m_SortOptions);
    }

    void OnSelectBtn_Click(NGUIElement Element, object UserData)
    {
        // An item is checked first, although SetTargetItemData leaves at most one of the two
        // targets set.
        if (m_TargetItem != null)
        {
            UI_StoneOnWeapon.Instance.SetFadeInType_NextPage();
            UI_StoneOnWeapon.Instance.SetShowWeaponItem(m_TargetItem, ENUM_StoneFun.Mearge, ENUM_Function.Stone_PickItemAndStone);
            return;
        }

        if (m_TargetCard != null)
        {
            UI_StoneMerger.Instance.SetFadeInType_NextPage();
            // The card path passes -1 twice and this screen's function as the screen to return to.
            UI_StoneMerger.Instance.SetShowStone(m_TargetCard, -1, -1, GetFunction());
            return;
        } 
    }

    void OnPrevBtnUp_Click(NGUIElement Element, object UserData)
    {
        UI_StoneMain.Instance.Show_ForReturn();
    }

    void OnPackageBase_GameDataSelected(int SlotPos, I_GameData pGameData)
    {
        SetTargetItemData(pGameData);
    }

    void SetTargetItemData(I_GameData pGameData)
    {
        // Both targets are cleared first, so an entry of neither type leaves nothing selected and
        // Execute does nothing.
        m_TargetItem = null;
        m_TargetCard = null;

        S_ItemData tData = pGameData as S_ItemData;
        if (tData != null)
        {
            m_TargetItem = tData;
        }

        S_CardData tCardData = pGameData as S_CardData;
        if (tCardData != null)
        {
            m_TargetCard = tCardData;
        }
    }

    /// <summary>
    /// Centres the clicked slot and remembers it for Show to refocus. The selection itself arrives
    /// through OnPackageBase_GameDataSelected.
    /// </summary>
    void OnPackageSlot_Click(cUIPackageSlot pSlot)
    {
        m_PackageBase.SpritePackageSlotToCenter(pSlot.GetSlotPos());
        m_LastSlotPos = pSlot.GetSlotPos();
    }
    //      # 排序 +

	void OnPackageBase_SortBtnSelected(cSelectOption pSlot)
	{
		// Only a SortRule_StoneData is accepted, because ShowData feeds this rule to the stone
		// filter.
		if (pSlot.SortRule == null)
		{
			Debug.LogWarning("UI_PickupWeaponItem:選到的選項沒有設定搜尋條件");
			return;
		}
		SortRule_StoneData tRule = pSlot.SortRule as SortRule_StoneData;
		if (tRule == null)
		{
			Debug.LogWarning("UI_PickupWeaponItem:選到的選項無法轉換成SortRule_ItemData");
			return;
		}

		m_DefaultSortRule = tRule;
		ShowData();
	}

	void OnPackageBase_WeaponTypeChange(ENUM_WeaponType emWeaponType)
	{
		// Passes the weapon type to cUIDataViewSlot_StonePart before the rebuild, so the rebuilt
		// view runs after the change.
		cUIDataViewSlot_StonePart.SetWeaponType(emWeaponType);
		RefreshUI();
	}
}
