/*
 * Lists the stones from a stone lottery draw in a package view, sorted by a selectable rule, with
 * a back button that returns to UI_LottoMain. SetShowStoneLottoPackage stores the drawn stones as
 * card data, and Show and RefreshUI rebuild the view from that list and the current sort rule.
 * Picking a sort option replaces the rule and redraws the view. Initialize fills
 * m_PackageBaseParam with the title, size display, callbacks and button setup.
 */
using System.Collections.Generic;

public class UI_LottoStonePackage : UI_IPackagebase
{
    const string GUI_PREFAB_PATH = "";

    //================================================================

    static UI_LottoStonePackage _instance;
    /// <summary>
    /// Creates the one instance on first access; the constructor is private, so this getter is the
    /// only way to obtain the view.
    /// </summary>
    public static UI_LottoStonePackage Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = new UI_LottoStonePackage();   
            }
            return _instance;
        }
    }

    UI_LottoStonePackage() : base(GUI_PREFAB_PATH)
    {
    }

    //================================================================
    List<S_CardData> m_Stones = new List<S_CardData>();
    /// <summary>
    /// Starts as a card-attribute sort and is replaced whenever the player picks another sort
    /// option.
    /// </summary>
    SortRule_StoneData m_DefaultSortRule = new SortRule_StoneData(ENUM_StoneSort.CardAttr);
    
    //================================================================
    public override void Initialize()
    {
        if( IsInitialize() )
        {
            return;
        }
        
        base.Initialize();
        
        //================================================================
        SetPackageBaseParam();
    }
    
    //================================================================
    List<cSelectOption> m_SortOptions = new List<cSelectOption>();
    void SetPackageBaseParam()
    {
        //----------------------------------------------------------------
        m_PackageBaseParam = new UIPackageBaseParam();
        m_PackageBaseParam.strTitle = GameDataDB.StrID(652);

        //----------------------------------------------------------------
        m_PackageBaseParam.ShowSize.bStonePackageSize = true;
        
        //----------------------------------------------------------------
        m_PackageBaseParam.GameDataOnSelectedCB += OnPackageBase_GameDataSelected;
        m_PackageBaseParam.SortChangeCB += OnPackageBase_SortBtnSelected;
        
        //----------------------------------------------------------------
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.PackageViewBtnUp, false, null);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.PackageViewBtnDown, false, null);
        // Of the function buttons, only the previous-page button is enabled, and it returns to the
        // lottery main page.
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.PrevPageBtn, true, OnPrevBtnUp_Click, 72);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.NextPageBtn, false, null);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.ExecuteBtn, false, null);
    }
    
    //================================================================
    public override void Show()
    {
        base.Show();
        
        ShowStoneLottoPackage();
        
        // Focuses the first slot after the view has been rebuilt.
        m_PackageBase.SetFocusOnSlot(0);
    }
    
    //================================================================

    public void RefreshUI()
    {
        ShowStoneLottoPackage();
    }
    
    //================================================================
    public void SetShowStoneLottoPackage(List<S_WeaponCard_Tmp> StoneTmps)
    {
        // Replaces the stones from any earlier draw, so only the latest draw's results are listed.
        m_Stones.Clear();

        foreach (var item in StoneTmps )
        {
            // Each drawn stone becomes a card entry holding its GUID and a count of 1.
            m_Stones.Add(new S_CardData(item.GUID, 1));
        }
        
        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction(), true);
    }

    void ShowStoneLottoPackage()
    {
        // The filter rule carries both the drawn stones and the current sort rule into
        // ShowPackageView.
        FilterRule_StoneLottoData FilterRule = new FilterRule_StoneLottoData();
        FilterRule.m_StoneLottoDatas = m_Stones;
        FilterRule.SortRule = m_DefaultSortRule;
        
        m_PackageBase.ShowPackageView(FilterRule, false, true);
        
        // The sort options are rebuilt from the current rule on every redraw.
        UI_StonePackage.CreateSortOption(m_SortOptions, m_DefaultSortRule);
        
        m_PackageBase.SetSortOption(m_SortOptions);
    }

    //================================================================

    void OnPrevBtnUp_Click(NGUIElement Element, object UserData)
    {
        UI_LottoMain.Instance.Show_ForReturn();
    }
    
    /// <summary>
    /// Selecting a stone in this view does nothing.
    /// </summary>
    void OnPackageBase_GameDataSelected(int SlotPos, I_GameData pGameData)
    {

    }

    void OnPackageBase_SortBtnSelected(cSelectOption pSlot)
    {
        UnityEngine.Debug.Log("OnPackageBase_SortBtnSelected");
        if (pSlot.SortRule == null)
        {
            UnityEngine.Debug.LogWarning("UI_ItemPackage:選到的選項沒有設定搜尋條件");
            return;
        }

        // Only options that carry a stone sort rule are accepted; any other rule type is logged
        // and ignored.
        SortRule_StoneData SortRule = pSlot.SortRule as SortRule_StoneData;

        if (SortRule == null)
        {
            UnityEngine.Debug.LogWarning("UI_StonePackage:選到的選項無法轉換成SortRule_StoneData");
            return;
        }

        m_DefaultSortRule = SortRule;
        ShowStoneLottoPackage();
    }

    void OnPackageBase_WeaponTypeChange(ENUM_WeaponType emWeaponType)
    {
        // Sets the weapon type on the stone slot class and then redraws the list.
        cUIDataViewSlot_StonePart.SetWeaponType(emWeaponType);
        RefreshUI();
    }
}
