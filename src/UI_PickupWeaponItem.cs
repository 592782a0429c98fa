/*
 * Lists weapon items so the player can pick one to enhance with stones, then opens the
 * stone-on-weapon screen in enhance mode with this screen as its return point. A caller runs
 * SetShowPickupWeapon to store a weapon to preselect and the screen to go back to. Each build of
 * the view sorts by the current item rule, offers a fixed set of item sort options, and moves
 * focus to the preselected weapon if the view holds it. The back button routes by the stored
 * return screen, and RefreshUI_ForServerUpdate rebuilds the list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class UI_PickupWeaponItem : UI_IPackagebaseNew {

    const string GUI_PREFAB_PATH = "";

    static UI_PickupWeaponItem _instance = null;
    /// <summary>
    /// A lazily built shared instance, so the target, default item, sort rule and return screen
    /// persist across openings.
    /// </summary>
    public static UI_PickupWeaponItem Instance
    {
        get {
            if (_instance == null)
            {
                _instance = new UI_PickupWeaponItem();
            }
            return _instance;
        }
    }

    S_ItemData m_TargetItem = null;
    S_ItemData m_DefaultItem = null;
    int m_LastSlotPos = 0;
    ENUM_Function m_emReturnUI;
    /// <summary>
    /// Starts on stone count, then is replaced by each accepted sort option and kept for later
    /// openings.
    /// </summary>
    SortRule_ItemData m_DefaultSortRule = new SortRule_ItemData(ENUM_ItemSort.StoneCount);

	List<cSelectOption> m_SortOptions = new List<cSelectOption>();

	private UI_PickupWeaponItem():base(String.Empty) {
	}

	/// <summary>
	/// Repeated calls return early, so the buttons and callbacks are set up only once.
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
        m_PackageBaseParam.strTitle = GameDataDB.StrID(481);
        m_PackageBaseParam.GameDataOnSelectedCB = OnPackageBase_GameDataSelected;
        m_PackageBaseParam.PackageSlotOnClickCB = OnPackageSlot_Click;
		m_PackageBaseParam.SortChangeCB = OnPackageBase_SortBtnSelected;

        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.PackageViewBtnUp, false, null, 0, 0);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.PackageViewBtnDown, false, null, 0, 0);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.PrevPageBtn, true, OnPrevBtnUp_Click, 72, 0);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.NextPageBtn, false, null, 0, 0);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.ExecuteBtn, true, OnSelectBtn_Click, 89, 0);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.Execute2Btn, false, null, 0, 0);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.Execute3Btn, false, null, 0, 0);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.Execute4Btn, false, null, 0, 0);
    }

    public override void Show()
    {
        base.Show();

        GameDataShowRule_Item.SetShowCompareItem(false);
        ShowWeaponItem();
        // ShowWeaponItem may already have moved m_LastSlotPos to the default item's slot, so this
        // focuses that slot; otherwise it refocuses the last clicked one.
        m_PackageBase.SetFocusOnSlot(m_LastSlotPos);
    }

    /// <summary>
    /// Only stores the inputs. The default item is looked up later, against the view as it is when
    /// it gets built.
    /// </summary>
    public void SetShowPickupWeapon(S_ItemData pDefaultItemData, ENUM_Function ReturnUI)
    {
        m_DefaultItem = pDefaultItemData;
        m_emReturnUI = ReturnUI;
        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction(), true);
    }

    public ENUM_Function GetNowReturnUI()
    {
        return m_emReturnUI;
    }

    public void RefreshUI_ForServerUpdate()
    {
        // Hides the waiting dialog, then rebuilds the list with the current sort rule.
        UI_WaitRespone.Instance.Hide();
        ShowWeaponItem();
    }

    void ShowWeaponItem()
    {
        FilterRule_ItemData ItemFilter = new FilterRule_ItemData();
        ItemFilter.emEquipSelect = ENUM_EquipSelect.Weapon;
        ItemFilter.HeroID = 0;
        ItemFilter.SortRule = m_DefaultSortRule;

        // Built before the sort options and the default focus. When the view has no slots, the
        // default item lookup is skipped.
        m_PackageBase.ShowPackageView(ItemFilter, false, true);
        m_PackageBase.SetSortOption(GetSortOption());
        if (m_PackageBase.GetPackageSlotCount() > 0)
        {
            ShowDefaultItem();
        }
    }

    /// <summary>
    /// Fills the seven options once, on first use, and reuses them afterwards. On every call, the
    /// options whose rule matches the current one by IsTheSame are marked default and all others
    /// are cleared.
    /// </summary>
    List<cSelectOption> GetSortOption()
    {
        if (m_SortOptions.Count == 0)
        {
            UI_ItemPackage.AddSortOption(ENUM_ItemSort.Lv, m_SortOptions);        
            UI_ItemPackage.AddSortOption(ENUM_ItemSort.Name, m_SortOptions);        
            UI_ItemPackage.AddSortOption(ENUM_ItemSort.Attack, m_SortOptions);
            UI_ItemPackage.AddSortOption(ENUM_ItemSort.Attack_NoStone, m_SortOptions);        
            UI_ItemPackage.AddSortOption(ENUM_ItemSort.StoneCount, m_SortOptions);        
            UI_ItemPackage.AddSortOption(ENUM_ItemSort.MPCost, m_SortOptions);
            UI_ItemPackage.AddSortOption(ENUM_ItemSort.MPCost_NoStone, m_SortOptions);
        }

        foreach (cSelectOption FilterOption in m_SortOptions)
        {
            if (FilterOption.SortRule.IsTheSame(m_DefaultSortRule))
            {
                FilterOption.DefaultOption = true;
            }
            else
            {
                FilterOption.DefaultOption = false;
            }
        }
        return m_SortOptions;
    }

    void ShowDefaultItem()
    {
        // Does nothing without a default item. Matching is by ItemPos, and the first match gets
        // focus and becomes m_LastSlotPos.
        if (m_DefaultItem == null) { return; }

        int iCount = m_PackageBase.GetPackageSlotCount();
        for (int i = 0; i < iCount; i++)
        { 
            S_ItemData tData= m_PackageBase.GetPackageSlotGameData<S_ItemData>(i);
            if (tData == null) { continue; }
            if (tData.ItemPos != m_DefaultItem.ItemPos) { continue; }
    
            m_PackageBase.SetFocusOnSlot(i);
            m_LastSlotPos = i;
            return;
        }

        // Reached only when no slot in the view holds the default item's position.
        Debug.LogWarning("UI_PickupWeaponItem.ShowDefaultItem:在PackageView上無法找對應的S_ItemData[" + m_DefaultItem.szName + "]");
    }

    void SetTargetItemData(S_ItemData pItemData)
    {
        m_TargetItem = pItemData;
    }

    void OnSelectBtn_Click(NGUIElement Element, object UserData)
    {
        // A null or empty target stops here with a warning, so nothing opens until a weapon has
        // been selected.
        if (m_TargetItem == null || m_TargetItem.IsEmpty())
        {
            Debug.LogWarning("目前沒有選到任何道具");
            return;
        }

        UI_StoneOnWeapon.Instance.SetFadeInType_NextPage();
        UI_StoneOnWeapon.Instance.SetShowWeaponItem(m_TargetItem, ENUM_StoneFun.Enchance, ENUM_Function.Stone_PickWeapon);
    }

    void OnPrevBtnUp_Click(NGUIElement Element, object UserData)
    {
        // Only StoneMain and Compaign_List are routed back; any other value logs and opens the
        // dungeon map through the function bar.
        switch (m_emReturnUI)
        {
            case ENUM_Function.StoneMain:
                UI_StoneMain.Instance.Show_ForReturn();
                break;
            case ENUM_Function.Compaign_List:
                UI_CompaignList.Instance.Show_ForReturn();
                break;
            default:
                Debug.LogWarning("UI_FriendList.OnPrevBtnUp_Click:沒有支援返回界面[" + m_emReturnUI + "]的實作");
                UI_FunctionBar.Instance.OpenFunctionBarUI(UI_DungeonMap.Instance.GetFunction(), true);
                break;
        }
    }

    void OnPackageBase_GameDataSelected(int SlotPos, I_GameData pGameData)
    {
        // Data that is not an item clears the target, so Execute refuses until a weapon is picked.
        S_ItemData tItemData = pGameData as S_ItemData;
        if (tItemData == null)
        {
            Debug.LogWarning("UI_ItemPackage.OnPackageBase_GameDataSelected:選取的道具非S_ItemData");
            SetTargetItemData(null);
            return;
        }
        SetTargetItemData(pGameData as S_ItemData);
    }

    void OnPackageSlot_Click(cUIPackageSlot pSlot)
    {
        m_PackageBase.SpritePackageSlotToCenter(pSlot.GetSlotPos());
        m_LastSlotPos = pSlot.GetSlotPos();        
    }
	//# 排序 +
	void OnPackageBase_SortBtnSelected(cSelectOption pSlot)
	{
        // Rules that are not SortRule_ItemData are rejected. An accepted rule becomes the default,
        // and the rebuild also re-marks which option is the default.
        UnityEngine.Debug.Log("OnPackageBase_SortBtnSelected");
		if (pSlot.SortRule == null)
		{
			Debug.LogWarning("UI_PickupWeaponItem:選到的選項沒有設定搜尋條件");
			return;
		}
		SortRule_ItemData tRule = pSlot.SortRule as SortRule_ItemData;
		if (tRule == null)
		{
			Debug.LogWarning("UI_PickupWeaponItem:選到的選項無法轉換成SortRule_ItemData");
			return;
		}

		m_DefaultSortRule = tRule;
        ShowWeaponItem();
	}
}
