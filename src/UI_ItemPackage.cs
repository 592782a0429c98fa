/*
 * Drives the backpack screen for one equipment category, or for plain items, of one hero. It
 * configures the shared package view's buttons and callbacks, fills the view through an item
 * filter and a sort rule, and reacts to slot selection, sort changes and server updates. The
 * view's selection callback stores the chosen item in m_TargetItem and its slot in
 * m_TargetSlotPos, and the execute, enhance and sell buttons act on those. The sort choice is
 * remembered separately for items, weapons and armor, so switching category restores that group's
 * last sort. Show rebuilds the view from the category and hero stored by SetShowItemBody.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class UI_ItemPackage : UI_IPackagebaseNew
{
    private const string GUI_PREFAB_PATH = "";

    /// <summary>
    /// Created by Instance on first access; one screen object serves every category and hero.
    /// </summary>
    private static UI_ItemPackage _instance = null;

    /// <summary>
    /// Last sort chosen for plain items. GetSortOption reads it, SetNowSortOption writes it, and it
    /// starts at level order.
    /// </summary>
    private ENUM_ItemSort m_emItemSort = ENUM_ItemSort.Lv;

    /// <summary>
    /// Last sort chosen for the armor categories, whose menu offers only Lv, Name and Defence.
    /// </summary>
    private ENUM_ItemSort m_emArmorSort = ENUM_ItemSort.Defence;

    /// <summary>
    /// Last sort chosen for weapons, starting on the no-stone attack order.
    /// </summary>
    private ENUM_ItemSort m_emWeaponSort = ENUM_ItemSort.Attack_NoStone;

    /// <summary>
    /// Whether sorting counts card effects. SetNowSortOption resets it to true on every call and
    /// clears it only for Attack_NoStone and MPCost_NoStone.
    /// </summary>
    private bool m_bWithCardEffect = true;

    /// <summary>
    /// Category and hero currently shown, set by SetShowItemBody and reused by every rebuild of the
    /// view.
    /// </summary>
    private ENUM_EquipSelect m_emEquipSelect;
    private int m_HeroID;

    /// <summary>
    /// Item last reported as selected by the package view. Null means no selection, and
    /// ShowDefaultItem then falls back to the equipped item or to slot 0.
    /// </summary>
    private S_ItemData m_TargetItem = null;

    /// <summary>
    /// View slot index of m_TargetItem, or -1 when there is none. The execute and enhance buttons
    /// fetch their slot through it, and Hide resets it.
    /// </summary>
    private int m_TargetSlotPos = -1;

    private UI_ItemPackage()
        : base(string.Empty)
    {
    }

    public static UI_ItemPackage Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UI_ItemPackage();
            }
            return _instance;
        }
    }

    /// <summary>
    /// The IsInitialize guard keeps repeated calls from rebuilding the parameters. Base
    /// initialization runs before SetPackageBaseParam fills m_PackageBaseParam.
    /// </summary>
    public override void Initialize()
    {
        if (this.IsInitialize() == true)
            return;

        base.Initialize();
        SetPackageBaseParam();
    }

    /// <summary>
    /// Wires the package view: the selection and sort callbacks, the money display, no auto-select,
    /// and which function buttons appear. The trailing integers are passed to SetFunBtn as given.
    /// Previous page and Execute through Execute3 are on; the view scroll buttons, next page and
    /// Execute4 are off.
    /// </summary>
    protected virtual void SetPackageBaseParam()
    {
        m_PackageBaseParam = new UIPackageBaseParam();

        m_PackageBaseParam.strTitle = string.Empty;

        m_PackageBaseParam.ShowSize.bItemPackageSize = true;
        m_PackageBaseParam.bAutoSelectSlot = false;
        m_PackageBaseParam.GameDataOnSelectedCB = OnPackageBase_GameDataSelected;
        m_PackageBaseParam.SortChangeCB = OnPackageBase_SortBtnSelected;
        m_PackageBaseParam.bShowMoney = true;

        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.PackageViewBtnUp, false);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.PackageViewBtnDown, false);        
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.PrevPageBtn, true, OnPrevBtnUp_Click, 72);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.NextPageBtn, false);        

        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.ExecuteBtn, true, OnExecuteBtn_Click, 100);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.Execute2Btn, true, OnExecute2Btn_Click, 96);

        // Execute3 acts as the sell button, and SetTargetItemData fills the money label shown with
        // it.
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.Execute3Btn, true, OnSellBtnDown_Click, 1252, 2);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.Execute4Btn, false);
    }

    /// <summary>
    /// Turns on item comparison display before building the view, then rebuilds for the stored
    /// category and hero with default-item focusing.
    /// </summary>
    public override void Show()
    {
        base.Show();

        GameDataShowRule_Item.SetShowCompareItem(true);

        ShowItemBody(m_emEquipSelect, m_HeroID);
    }

    /// <summary>
    /// Runs after the server changes the item at ItemPos. It rebuilds the view without default
    /// focusing, closes the waiting dialog, and then restores focus around the selected item.
    /// </summary>
    public void RefreshUI_ForServerUpdate(int ItemPos)
    {
        ShowItemBody(m_emEquipSelect, m_HeroID, false);

        UI_WaitRespone.Instance.Hide();

        // When the update touched the selected item, its data is fetched again from the role
        // system so the refreshed record replaces the held one.
        if (null != m_TargetItem && (ItemPos == m_TargetItem.ItemPos))
        {            
            m_TargetItem =  Project1App.RoleSys().GetItemBodyData_ByPos(ItemPos);
            if (null == m_TargetItem)
            {
                Debug.LogWarning("RefreshUI_ForServerUpdate:重新取得ItemPos[" + ItemPos + "]上的ItemData錯誤");
                return;
            }
           
            // An empty record means the item is gone. Focus stays at the same slot index, or moves
            // back one if the list shrank past it. Example: slot 5 was selected and six slots
            // become five (0 to 4), so 5 >= 5 and slot 4 is centered.
            if (m_TargetItem.IsEmpty() == true)
            {
                int SlotCount = m_PackageBase.GetPackageSlotCount();
                if (SlotCount > 0)
                {
                    int FocusSlotPos = m_TargetSlotPos;
                    if (FocusSlotPos >= SlotCount)
                        FocusSlotPos = m_TargetSlotPos - 1;

                    m_PackageBase.SpritePackageSlotToCenter(FocusSlotPos);
                }

                return;
            }
            else
            {
                // The item still exists, so its info panel is refreshed and focus follows it to
                // wherever it sits after the re-sort.
                m_PackageBase.ShowGameDataInfo(m_TargetSlotPos, m_TargetItem, true);

                int SlotCount = m_PackageBase.GetPackageSlotCount();
                if (SlotCount > 0)
                {
                    SetFocusOnSlotByItemPos(m_TargetItem.ItemPos);
                }
                return;
            }
        }

        // A different item changed, so focus returns to the selected item, whose slot index may
        // have shifted in the rebuild.
        if (null != m_TargetItem)
        {
            int SlotCount = m_PackageBase.GetPackageSlotCount();
            if (SlotCount > 0)
            {
                SetFocusOnSlotByItemPos(m_TargetItem.ItemPos);
            }
        }

    }
    
    /// <summary>
    /// Scans the view's slots in order for the one holding ItemPos. Slots without item data are
    /// skipped, and if nothing matches, focus is left unchanged.
    /// </summary>
    public void SetFocusOnSlotByItemPos(int ItemPos)
    {
        int SlotCount = m_PackageBase.GetPackageSlotCount();
        for (int SlotPos = 0; SlotPos < SlotCount; ++SlotPos)
        {
            S_ItemData pItemData = m_PackageBase.GetPackageSlotGameData<S_ItemData>(SlotPos);
            if (null == pItemData)
            {
                continue;
            }

            if (ItemPos != pItemData.ItemPos)
            {
                continue;
            }

            m_PackageBase.SetFocusOnSlot(SlotPos);

            return;
        }
    }

    /// <summary>
    /// Weapons get a distinct UI name through the suffix; every other category shares the base
    /// name.
    /// </summary>
    public override string UIName()
    {
        if (m_emEquipSelect == ENUM_EquipSelect.Weapon)        
            return base.UIName() + "_Weapon";
        
        return base.UIName();
    }

    public override void Hide()
    {
        //離開道具介面時，記得要重置2D道具的New標記
        if (null != m_PackageBase)
        {
            m_PackageBase.SetAllDataNewFalse();
        }

        base.Hide();
        // Only the slot index is dropped here. m_TargetItem is kept, so a later Show focuses the
        // same item again through ShowDefaultItem.
        m_TargetSlotPos = -1;
    }

    /// <summary>
    /// Entry point for opening a category for a hero. It stores both values, clears the selected
    /// item so ShowDefaultItem picks the equipped one, sets the forward fade and opens the function
    /// bar.
    /// </summary>
    public  void SetShowItemBody(ENUM_EquipSelect emEquipSelect, int HeroID)
    {
        m_emEquipSelect = emEquipSelect;
        m_HeroID = HeroID;
        m_TargetItem = null;

        SetFadeInType_NextPage();
        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction());
    }

    /// <summary>
    /// Re-entry from a later page: category, hero and selected item are kept, and the backward fade
    /// is used.
    /// </summary>
    public void Show_ForReturn()
    {
        SetFadeInType_PrevPage();
        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction());        
    }

    /// <summary>
    /// Builds the filter from the category, the hero and the position of the currently equipped
    /// item, sorts by that category's remembered option, and fills the view. Server refreshes pass
    /// bSetDefaultItem as false because they set focus themselves.
    /// </summary>
    private void ShowItemBody(ENUM_EquipSelect emEquipSelect, int HeroID, bool bSetDefaultItem=true)
    {

        FilterRule_ItemData pFilter = new FilterRule_ItemData();
        pFilter.emEquipSelect = emEquipSelect;
        pFilter.HeroID = HeroID;
        //取得指定裝備欄上的ItemPos
        pFilter.NowEquipItemPos = GetEquipItemPos(emEquipSelect, HeroID);
        pFilter.SortRule = new SortRule_ItemData(GetSortOption(emEquipSelect));
        m_PackageBase.ShowPackageView(pFilter, true);
        // 再建一次，為了記錄目前的篩選條件
        m_PackageBase.SetSortOption(CreateSortOption(emEquipSelect));

        //若道具欄上沒有道具，存取道具時按鈕是不會被觸發的，現在只好把他設為隱藏
        if (m_PackageBase.GetPackageSlotCount() ==0)
            m_PackageBase.SetExecuteBtnExtPartVisible(false);

        // Default focusing needs at least one slot, since it may fall back to slot 0.
        if ((m_PackageBase.GetPackageSlotCount() > 0) && bSetDefaultItem)
        {
            ShowDefaultItem(emEquipSelect, HeroID);
        }

        ShowTitle(emEquipSelect);
    }

    /// <summary>
    /// Chooses the slot to focus, in this order: the selected item; slot 0 for plain items; the
    /// item the hero wears in the matching equip position; otherwise slot 0.
    /// </summary>
    private void ShowDefaultItem(ENUM_EquipSelect emEquipSelect, int HeroID)
    {
        S_ItemData DefaultItemData = null;
        if(null != m_TargetItem)
        {
            DefaultItemData = m_TargetItem;
        }
        else
        {
            if (emEquipSelect == ENUM_EquipSelect.Item)
            {
                m_PackageBase.SetFocusOnSlot(0);
                return;
            }

            // Categories that map to ENUM_EquipPosition.Null skip the lookup and end on slot 0.
            ENUM_EquipPosition emEquipPosition = UIRoleItemSelect.GetEquipPosition_BySelectType(emEquipSelect);
            if (emEquipPosition != ENUM_EquipPosition.Null)
            {
                 DefaultItemData = Project1App.RoleSys().GetItemBodyData_ByHeroIDAndEquipPos(HeroID, emEquipPosition);
            }
        }

        if(null == DefaultItemData )
        {
            m_PackageBase.SetFocusOnSlot(0);
            return;
        }

        SetFocusOnSlotByItemPos(DefaultItemData.ItemPos);

    }

    private void ShowTitle(ENUM_EquipSelect emEquipSelect)
    {
        // The string ID is the category enum's integer plus a fixed offset, so categories map to
        // consecutive string IDs in enum order.
        int TitleID = (int)emEquipSelect + 119;
        m_PackageBase.SetTitle(GameDataDB.StrID(TitleID));
    }
   
    /// <summary>
    /// Builds the sort menu for the category and marks as default the entry whose rule matches the
    /// remembered sort. SetNowSortOption is called here as well, so every rebuild also re-applies
    /// that sort and resets m_bWithCardEffect to match it.
    /// </summary>
    private List<cSelectOption> CreateSortOption(ENUM_EquipSelect emEquipSelect)
    {
        List<cSelectOption> SortOption = CreateItemSortOption(emEquipSelect);

        // 取得玩家目前使用的排序選項
        ENUM_ItemSort EquipSort = GetSortOption(m_emEquipSelect);
        SortRule_ItemData pNowSortRule = new SortRule_ItemData(EquipSort);
        
        //更新目前的排序選項
        SetNowSortOption(EquipSort);

        //設定表單中的預設選項
        foreach (cSelectOption pOption in SortOption)
        {
            if (pOption.SortRule.IsTheSame(pNowSortRule))            
                pOption.DefaultOption = true;            
            else
                pOption.DefaultOption = false;            
        }

        return SortOption;
    }

    /// <summary>
    /// Every category gets Lv and Name. Weapons add the attack, stone-count and MP-cost sorts, the
    /// listed armor slots add Defence, and plain items add type and count. Any other category keeps
    /// only the two shared entries.
    /// </summary>
    public static List<cSelectOption> CreateItemSortOption(ENUM_EquipSelect emEquipSelect)
    {
        List<cSelectOption> SortOption = new List<cSelectOption>();
                
        //每種裝備選項都共用的選項
        AddSortOption(ENUM_ItemSort.Lv, SortOption);
        AddSortOption(ENUM_ItemSort.Name, SortOption);

        switch (emEquipSelect)
        {
            case ENUM_EquipSelect.Weapon:
                AddSortOption(ENUM_ItemSort.Attack, SortOption);
                AddSortOption(ENUM_ItemSort.Attack_NoStone, SortOption);
                AddSortOption(ENUM_ItemSort.StoneCount, SortOption);
                AddSortOption(ENUM_ItemSort.MPCost, SortOption);
                AddSortOption(ENUM_ItemSort.MPCost_NoStone, SortOption);
                break;

            //一般盔甲
            case ENUM_EquipSelect.Head:
            case ENUM_EquipSelect.Clothes:
            case ENUM_EquipSelect.Gloves:
            case ENUM_EquipSelect.Pants:
            case ENUM_EquipSelect.Shoes:
            case ENUM_EquipSelect.Necklace:
            case ENUM_EquipSelect.Belt:
            case ENUM_EquipSelect.CosHead:
            case ENUM_EquipSelect.CosClothes:

                AddSortOption(ENUM_ItemSort.Defence, SortOption);
                break;

            case ENUM_EquipSelect.Item:

                AddSortOption(ENUM_ItemSort.ItemType, SortOption);
                AddSortOption(ENUM_ItemSort.ItemCount, SortOption);
                break;
        }

        return SortOption;
    }

    /// <summary>
    /// Pairs the sort's menu string ID with a new sort rule of that type and appends the option.
    /// </summary>
    public static void AddSortOption(ENUM_ItemSort emItemSort, List<cSelectOption> SortOption)
    {
        cSelectOption pSortOption = cSelectOption.Create(GetSortOptionStrID(emItemSort), 
            new SortRule_ItemData(emItemSort));
        SortOption.Add(pSortOption);
    }

    /// <summary>
    /// Returns the ItemPos of the item the hero wears in the position matching the category, or -1
    /// when the lookup finds none.
    /// </summary>
    public static int GetEquipItemPos(ENUM_EquipSelect emEquipSelect, int HeroID)
    {
        ENUM_EquipPosition emEquipPos = UIRoleItemSelect.GetEquipPosition_BySelectType(emEquipSelect);
        S_ItemData pItemData =Project1App.RoleSys().GetItemBodyData_ByHeroIDAndEquipPos(HeroID, emEquipPos);
        if(null == pItemData)
        {
            return -1;        
        }

        return pItemData.ItemPos;
    }

    /// <summary>
    /// Returns the position the filter reports as the highest-value item for the category. It
    /// returns -1 when that position equals the equipped one, which includes the case where both
    /// lookups give -1.
    /// </summary>
    public static int GetEquipItemPos_ByMaxValue(ENUM_EquipSelect emEquipSelect, int HeroID)
    {
        int NowEquipItemPos = GetEquipItemPos(emEquipSelect, HeroID);

        FilterRule_ItemData pItemFilter = new FilterRule_ItemData();
        int MaxEquipPos = pItemFilter.GetItemPos_ForMaxValue(emEquipSelect, HeroID);        
        if(NowEquipItemPos == MaxEquipPos)
            return -1;
        
        return MaxEquipPos;        
    }

    /// <summary>
    /// Reads the remembered sort for a category. A category outside the three groups logs a warning
    /// and gets ENUM_ItemSort.Null.
    /// </summary>
    private ENUM_ItemSort GetSortOption(ENUM_EquipSelect emEquipSelect)
    {
        switch (emEquipSelect)
        {
            case ENUM_EquipSelect.Item:            
                    return m_emItemSort;
            case ENUM_EquipSelect.Weapon:
                return m_emWeaponSort; 
                
            //一般盔甲
            case ENUM_EquipSelect.Head:
            case ENUM_EquipSelect.Clothes:
            case ENUM_EquipSelect.Gloves:
            case ENUM_EquipSelect.Pants:
            case ENUM_EquipSelect.Shoes:
            case ENUM_EquipSelect.Necklace:
            case ENUM_EquipSelect.Belt:
            case ENUM_EquipSelect.CosHead:
            case ENUM_EquipSelect.CosClothes:
                return m_emArmorSort;
            
            default:
                Debug.LogWarning("GetSortOption:無法取得[" + emEquipSelect + "]對應的排序選項");
                break;
        }
        return ENUM_ItemSort.Null;
    }

    /// <summary>
    /// Writes into the memory field of the current category rather than of the sort. It is used for
    /// Lv and Name, which every category offers.
    /// </summary>
    private void SetSortOptionByNowEquipSelect(ENUM_ItemSort emSort)
    {
        switch (m_emEquipSelect)
        {
            case ENUM_EquipSelect.Item:
                 m_emItemSort = emSort;
                break;
            case ENUM_EquipSelect.Weapon:
                m_emWeaponSort = emSort;
                break;
                
            //一般盔甲
            case ENUM_EquipSelect.Head:
            case ENUM_EquipSelect.Clothes:
            case ENUM_EquipSelect.Gloves:
            case ENUM_EquipSelect.Pants:
            case ENUM_EquipSelect.Shoes:
            case ENUM_EquipSelect.Necklace:
            case ENUM_EquipSelect.Belt:
            case ENUM_EquipSelect.CosHead:
            case ENUM_EquipSelect.CosClothes:
                m_emArmorSort = emSort;
                break;

            default:
                Debug.LogWarning("SetSortOptionByNowEquipSelect:無法取得[" + m_emEquipSelect + "]對應的設定選項");
                break;
        }
    }

    /// <summary>
    /// Routes a sort to the memory field it belongs to. Category-specific sorts go to their own
    /// group whatever category is shown, and shared ones go to the current category's group.
    /// Example: choosing MPCost_NoStone sets m_emWeaponSort and clears m_bWithCardEffect, while
    /// choosing Lv while viewing Head sets m_emArmorSort.
    /// </summary>
    private void SetNowSortOption(ENUM_ItemSort emNewItemSort)
    {
        m_bWithCardEffect = true;
        switch (emNewItemSort)
        {
            case ENUM_ItemSort.Lv:
            case ENUM_ItemSort.Name:                
                SetSortOptionByNowEquipSelect(emNewItemSort);
                break;

            case ENUM_ItemSort.Attack:
            case ENUM_ItemSort.Attack_NoStone:
            case ENUM_ItemSort.StoneCount:
            case ENUM_ItemSort.MPCost:
            case ENUM_ItemSort.MPCost_NoStone:
                m_emWeaponSort = emNewItemSort;
                //不計算卡片效果，以便玩家能看到不含卡片效果下的攻擊與消耗
                if(emNewItemSort == ENUM_ItemSort.Attack_NoStone || emNewItemSort == ENUM_ItemSort.MPCost_NoStone)
                    m_bWithCardEffect = false;
                break;

            //一般盔甲
            case ENUM_ItemSort.Defence:                
                m_emArmorSort = emNewItemSort;
                break;

            case ENUM_ItemSort.ItemType:
            case ENUM_ItemSort.ItemCount:
                m_emItemSort = emNewItemSort;
                break;

            default:
                Debug.LogWarning("SetNowSortOption:無法取得排序選項[" + emNewItemSort + "]對應的字串");
                break;
        }
    }

    /// <summary>
    /// Maps each sort to its menu string ID; an unknown sort logs a warning and returns 0.
    /// </summary>
    private static int GetSortOptionStrID(ENUM_ItemSort emSort)
    {
        int StrID = 0;

        switch (emSort)
        {
            case ENUM_ItemSort.Lv:
                StrID = 134;
                break;
            case ENUM_ItemSort.Name:                                
                StrID = 135;
                break;
            case ENUM_ItemSort.Attack:                                
                StrID = 136;
                break;
            case ENUM_ItemSort.Attack_NoStone:
                StrID = 142;
                break;
            case ENUM_ItemSort.StoneCount:                                                                
                StrID = 137;
                break;
            case ENUM_ItemSort.MPCost:                                                                
                StrID = 138;
                break;
            case ENUM_ItemSort.MPCost_NoStone:
                StrID = 143;
                break;
            case ENUM_ItemSort.Defence:                                                                
                StrID = 139;
                break;
            case ENUM_ItemSort.ItemType:
                StrID = 140;
                break;
            case ENUM_ItemSort.ItemCount:                                                                
                StrID = 141;
                break;
            
            default:
                Debug.LogWarning("GetSortOptionStrID:無法取得排序選項[" + emSort + "]對應的字串");
                break;
        }

        return StrID;
    }

    public bool GetSortWithCardEffect()
    {
        return m_bWithCardEffect;
    }

    /// <summary>
    /// Lets other code override the card-effect flag; SetNowSortOption overwrites it on the next
    /// sort change.
    /// </summary>
    public void SetSortWithCardEffect(bool value)
    {
        m_bWithCardEffect = value;
    }

    /// <summary>
    /// Stores the selection, then updates the sell price and button states for it. A null item only
    /// clears the selection and leaves the buttons as they were.
    /// </summary>
    private void SetTargetItemData(int SlotPos, S_ItemData pItemData)
    {
        m_TargetItem = pItemData;
        m_TargetSlotPos = SlotPos;

        if (null == m_TargetItem)
        {
            return;
        }

        S_Item_Tmp pItemTmp = m_TargetItem.GetItemTmp();
        if (null == pItemTmp)
        {
            Debug.LogWarning("SetTargetItemData:無法取得道具[" + m_TargetItem.iItemDBFID + "]的樣版");
            return;
        }
        
        // Stackable plain items sell at unit price times count; everything else sells at the
        // template price. Example: SellCost 10, MaxHeap 99 and count 3 give 30.
        int SellCost = pItemTmp.SellCost;
        if (pItemTmp.ItemType == ENUM_ItemType.Item)
        {
            if (1 < pItemTmp.NormalTmp.MaxHeap)
            {
                SellCost = SellCost * m_TargetItem.iCount;
            }
        }

        m_PackageBase.SetMoneyLab(SellCost.ToString(), GameDataDB.StrID(1259));
        m_PackageBase.SetExecuteBtnExtPart_CostIcon(1);
        m_PackageBase.SetFuncBtn_Enable(ENUM_PGBtn.Execute3Btn, true);

        
        // Plain items enable the execute button only when usable. Weapons and armor enable it when
        // no hero wears them (iEquipHeroID <= 0) and disable it when worn.
        switch (pItemTmp.ItemType)
        {
            case ENUM_ItemType.Item:
                m_PackageBase.SetFuncBtn_Enable(ENUM_PGBtn.ExecuteBtn, pItemTmp.IsUsable(true));
                m_PackageBase.SetFuncBtn_Text(ENUM_PGBtn.ExecuteBtn, GameDataDB.StrID(111));
                break;

            case ENUM_ItemType.Weapon:
            case ENUM_ItemType.Armor:

                m_PackageBase.SetFuncBtn_Enable(ENUM_PGBtn.ExecuteBtn, true);
                if (m_TargetItem.iEquipHeroID <= 0)
                {
                    m_PackageBase.SetFuncBtn_Text(ENUM_PGBtn.ExecuteBtn, GameDataDB.StrID(100));
                }
                else
                {      
                    //目前著裝的道具無法顯示裝備鈕                    
                    m_PackageBase.SetFuncBtn_Enable(ENUM_PGBtn.ExecuteBtn, false);
                }                    
                break;
        }

        // The enhance button is hidden first and shown again only for costume head or costume
        // clothes armor.
        m_PackageBase.SetFuncBtn_Visible(ENUM_PGBtn.Execute2Btn, false);
        if (ENUM_ItemType.Armor == pItemTmp.ItemType)
        {
            if (ENUM_ArmorType.CosHead == pItemTmp.ArmorTmp.emArmorType || ENUM_ArmorType.CosClothes == pItemTmp.ArmorTmp.emArmorType)
                m_PackageBase.SetFuncBtn_Visible(ENUM_PGBtn.Execute2Btn, true);
        }
    }

    private void ShowEquipBtnInfo_NormalItem(S_Item_Tmp pItemTmp)
    {
        if (null == pItemTmp)
            return;
     
        if (pItemTmp.IsUsable(true) == false)
        {
            m_PackageBase.SetFuncBtn_Enable(ENUM_PGBtn.ExecuteBtn, false);
            return;
        }
 
        m_PackageBase.SetFuncBtn_Enable(ENUM_PGBtn.ExecuteBtn, true);
        m_PackageBase.SetFuncBtn_OnSelected(ENUM_PGBtn.ExecuteBtn, false);
        m_PackageBase.SetFuncBtn_Text(ENUM_PGBtn.ExecuteBtn, GameDataDB.StrID(111));

    }

    private void ShowEquipBtnInfo_EquipItem(S_ItemData pItemData, S_Item_Tmp pItemTmp)
    {
        if( (null == pItemTmp)  || (null == pItemData) )
            return;

        if (pItemData.iEquipHeroID == 0)
        {
            m_PackageBase.SetFuncBtn_OnSelected(ENUM_PGBtn.ExecuteBtn, false);
            m_PackageBase.SetFuncBtn_Text(ENUM_PGBtn.ExecuteBtn, GameDataDB.StrID(100));

            if (pItemData.bCanEquip == true)
            {
                //可以著裝鈕
                m_PackageBase.SetFuncBtn_Enable(ENUM_PGBtn.PackageViewBtnUp, true);                                
            }
            else
            {
                //無法著裝鈕
                m_PackageBase.SetFuncBtn_Enable(ENUM_PGBtn.PackageViewBtnUp, false);                
            }
        }
        else
        {
            //解除著裝按鈕
            m_PackageBase.SetFuncBtn_Enable(ENUM_PGBtn.ExecuteBtn, true);
            m_PackageBase.SetFuncBtn_OnSelected(ENUM_PGBtn.ExecuteBtn, true);
            m_PackageBase.SetFuncBtn_Text(ENUM_PGBtn.ExecuteBtn, GameDataDB.StrID(101));
        }
    }
    
    /// <summary>
    /// Sells the selected item through the shared helper; without a selection it only logs a
    /// warning.
    /// </summary>
    private void OnSellBtnDown_Click(NGUIElement Element, object UserData)
    {
        if (null == m_TargetItem)
        {
            Debug.LogWarning("目前沒有選到任何道具");
            return;
        }

        cUIItemPackageFuncs.SellItem(m_TargetItem);
    }

    private void OnPrevBtnUp_Click(NGUIElement Element, object UserData)
    {
        UI_Role.Instance.Show_ForReturn();
    }

    /// <summary>
    /// Equips through the slot at the last selected index. It logs a warning and stops if no slot
    /// is there, for example after Hide set the index to -1.
    /// </summary>
    private void OnExecuteBtn_Click(NGUIElement Element, object UserData)
    {
        cUIPackageSlot pSlot = m_PackageBase.GetPackageSlot(m_TargetSlotPos);
        if (null == pSlot)
        {
            Debug.LogWarning("無法取得SlotPos[" + m_TargetSlotPos + "]cUIPackageSlot");
            return;
        }

        cUIItemPackageFuncs.EquipItem_ByPackageslot(pSlot);
    }

    /// <summary>
    /// Opens enhancement for the item held in the selected slot.
    /// </summary>
    private void OnExecute2Btn_Click(NGUIElement Element, object UserData)
    {
        S_ItemData pItemData = m_PackageBase.GetPackageSlotGameData<S_ItemData>(m_TargetSlotPos);
        if(null == pItemData)
        {
            Debug.LogWarning("OnExecute2Btn_Click:無法取得SlotPos[" + m_TargetSlotPos + "]上的ItemData");
            return;
        }

        UI_ItemEnchance.Instance.SetShowItemEnchance(pItemData);
    }

    /// <summary>
    /// Selection callback from the package view; any data other than S_ItemData clears the
    /// selection.
    /// </summary>
    private void OnPackageBase_GameDataSelected(int SlotPos, I_GameData pGameData)
    {
        S_ItemData pItemData = pGameData as S_ItemData;
        if (null == pItemData)
        {
            Debug.LogWarning("UI_ItemPackage.OnPackageBase_GameDataSelected:選取的道具非S_ItemData");
            SetTargetItemData(-1, null);
            return;
        }

        SetTargetItemData(SlotPos, pGameData as S_ItemData);
    }

    private void OnPackageSlot_Click(cUIPackageSlot pSlot)
    {
        cUIItemPackageFuncs.EquipItem_ByPackageslot(pSlot);
    }

    private void OnItemFunBtn_Click(cUIPackageSlot pSlot)
    {

    }

    /// <summary>
    /// Applies the chosen sort, clears the selected item so focus goes back to the default, and
    /// rebuilds the view.
    /// </summary>
    private void OnPackageBase_SortBtnSelected(cSelectOption pSlot)
    {
        Debug.Log("OnPackageBase_SortBtnSelected");

        if (null == pSlot.SortRule)
        {
            Debug.LogWarning("UI_ItemPackage:選到的選項沒有設定搜尋條件");
            return;
        }

        SortRule_ItemData pItemSortRule = pSlot.SortRule as SortRule_ItemData;
        if (null == pItemSortRule)
        {
            Debug.LogWarning("UI_ItemPackage:選到的選項無法轉換成SortRule_ItemData");
            return;
        }

        SetNowSortOption(pItemSortRule.GetSortType());

        m_TargetItem = null;

        ShowItemBody(m_emEquipSelect, m_HeroID);
    }

}
