/*
 * Lets the player check up to a set number of cast-buff items to take into a dungeon, using the
 * package view from the base class. SetShowPickupItem resets the limit and the selection and opens
 * the screen, and Show lists the filtered, sorted items. Each slot click toggles a check box
 * within the limit, and the hint and the "full" state are recomputed from the slots that are
 * actually checked. The next button copies the checked item IDs into m_NowSelectItems and then
 * opens the friend list or UI_DungeonEnter's confirmation. GetCheckedItemID returns only that
 * copy.
 */
using UnityEngine;
using GameFramework;
using System.Collections.Generic;

public class UI_DungeonItemPickup : UI_IPackagebase
{
    const string GUI_PREFAB_PATH = "";
    static UI_DungeonItemPickup _instance;

    public static UI_DungeonItemPickup Instance
    {
        get
        {
            if ( _instance == null )
            {
                _instance = new UI_DungeonItemPickup();
            }
            return _instance;
        }
    }

    UI_DungeonItemPickup()
        : base( string.Empty )
    {
    }

    /// <summary>
    /// It stays 0 until SetShowPickupItem, so no slot can be checked before then.
    /// </summary>
    int m_MaxItemCount = 0;
    /// <summary>
    /// Recomputed from the checked slots in ShowSelected, rather than counted up and down on
    /// clicks.
    /// </summary>
    int m_NowSelectCount = 0;
    /// <summary>
    /// The current sort; it starts by name and is replaced by the user's choice in the sort menu.
    /// </summary>
    SortRule_ItemData m_DefaultSortRule = new SortRule_ItemData( ENUM_ItemSort.Name );
    List<cSelectOption> m_SortOptions = new List<cSelectOption>();
    /// <summary>
    /// A copy of the checked item IDs, taken only when the next button is pressed.
    /// </summary>
    List<int> m_NowSelectItems = new List<int>();

    #region override IGameObject
    /// <summary>
    /// 初始化
    /// </summary>
    public override void Initialize()
    {
        if ( IsInitialize() )
        {
            return;
        }
        base.Initialize();

        // The package base is configured once here: the title, the slot callbacks, check boxes on
        // the slots, and the previous and next buttons, with the other buttons off.
        SetPackageBaseParam();

        EnalbeFadeEffect( true );
    }

    void SetPackageBaseParam()
    {
        m_PackageBaseParam = new UIPackageBaseParam();
        m_PackageBaseParam.strTitle = GameDataDB.StrID( 345 );
        m_PackageBaseParam.GameDataOnSelectedCB = OnPackageBase_GameDataSelected;
        m_PackageBaseParam.PackageSlotOnClickCB = OnPackageSlot_Click;
        m_PackageBaseParam.SortChangeCB = OnPackageBase_SortBtnSelected;
        m_PackageBaseParam.bPackageSlotShowCheckBox = true;

        m_PackageBaseParam.SetFunBtn( ENUM_PGBtn.PackageViewBtnUp, false, null, 0, 0 );
        m_PackageBaseParam.SetFunBtn( ENUM_PGBtn.PackageViewBtnDown, false, null, 0, 0 );
        m_PackageBaseParam.SetFunBtn( ENUM_PGBtn.PrevPageBtn, true, OnPreBtn_Click, 72, 0 );
        m_PackageBaseParam.SetFunBtn( ENUM_PGBtn.NextPageBtn, true, OnNextBtn_Click, 349, 0 );

        m_PackageBaseParam.SetFunBtn( ENUM_PGBtn.ExecuteBtn, false, null, 0, 0 );
    }

    public override void Show()
    {
        base.Show();

        ShowItemPackage();
        // The view is rebuilt each time the screen shows, then focus moves to the first slot.
        m_PackageBase.SetFocusOnSlot( 0 );
    }
    #endregion

    public void SetShowPickupItem()
    {
        //設定最大數量為2
        m_MaxItemCount = 2;
        m_NowSelectCount = 0;
        m_NowSelectItems.Clear();

        UI_FunctionBar.Instance.OpenFunctionBarUI( GetFunction(), true );
    }

    /// <summary>
    /// 顯示道具選取畫面
    /// </summary>
    void ShowItemPackage()
    {
        FilterRule_ItemData filter = CreateFilter();
        // The filter restricts the list to cast-buff items, and the sort is the one chosen last.
        filter.SortRule = m_DefaultSortRule;
        m_PackageBase.ShowPackageView( filter, false, true );

        ResetCheckBox();
        m_PackageBase.SetSortOption( CreateSortOption() );

        ShowSelected();
    }

    public static FilterRule_ItemData CreateFilter()
    {
        return new FilterRule_ItemData()
        {
            emEquipSelect = ENUM_EquipSelect.Item,
            emNormalItemType = ENUM_NormalItemType.CastBuff
        };
    }

    List<cSelectOption> CreateSortOption()
    {
        //限定只顯示道具表單
        List<cSelectOption> selectoption = UI_ItemPackage.CreateItemSortOption( ENUM_EquipSelect.Item );

        foreach ( cSelectOption option in selectoption )
        {
            // The option matching the active sort is marked as the default, so the menu shows what
            // is in effect.
            if ( option.SortRule.IsTheSame( m_DefaultSortRule ) )
            {
                option.DefaultOption = true;
            }
            else
            {
                option.DefaultOption = false;
            }
        }
        return selectoption;
    }


    /// <summary>
    /// 設定slot選取狀態
    /// </summary>
    void SetPackageSlot_CheckState( cUIPackageSlot pSlot )
    {
        if ( pSlot == null )
        {
            Debug.LogWarning( "SetPackageSlotCheckState:傳入的Slot是空的" );
            return;
        }

        //如果是未選取的狀態,卻被點擊時
        if ( !pSlot.IsChecked() &&
            m_NowSelectCount >= m_MaxItemCount )
        {
            return;
        }

        pSlot.SetChecked( !pSlot.IsChecked() );

        ShowSelected();
    }

    void ShowSelected()
    {
        List< S_ItemData>  CheckedSlot = GetCheckedItem();
        m_NowSelectCount = CheckedSlot.Count;

        // The hint shows how many picks remain, for example 2 - 1 = 1 after one check.
        string SelectOpetion = string.Format( GameDataDB.StrID( 344 ), m_MaxItemCount - m_NowSelectCount );
        m_PackageBase.SetHint( SelectOpetion );
        m_PackageBase.SetCheckBoxFull( m_NowSelectCount >= m_MaxItemCount );
    }

    public List<S_ItemData> GetCheckedItem()
    {
        List<S_ItemData> CheckedSlot = m_PackageBase.GetCheckedGameData<S_ItemData>();
        if ( CheckedSlot == null )
        {
            Debug.LogWarning( "取得的CheckedSlot是空的" );
            // A null result becomes an empty list, so that callers can count and iterate it
            // without checks.
            return new List<S_ItemData>();
        }
        return CheckedSlot;
    }

    void RecordSelectItem()
    {
        m_NowSelectItems.Clear();
        List<S_ItemData> CheckedSlot = GetCheckedItem();
        List<int> SelectItemID = new List<int>();
        foreach ( S_ItemData data in CheckedSlot )
        {
            m_NowSelectItems.Add( data.iItemDBFID );
        }
    }

    public List<int> GetCheckedItemID()
    {
        return m_NowSelectItems;
    }

    #region 覆寫UI_PackageBase的OnXXX方法
    void OnPackageBase_GameDataSelected( int SlotPos, I_GameData pGameData )
    {
    }

    /// <summary>
    /// 點選欄位
    /// </summary>
    public void OnPackageSlot_Click( cUIPackageSlot pSlot )
    {
        SetPackageSlot_CheckState( pSlot );
        // After toggling, the clicked slot is scrolled to the center of the view.
        m_PackageBase.SpritePackageSlotToCenter( pSlot.GetSlotPos() );
    }
    #endregion

    #region UI事件
    void OnPreBtn_Click( NGUIElement Element, object UserData )
    {
        UI_DungeonEnter.Instance.Show_ForReturn();
    }

    void OnNextBtn_Click( NGUIElement Element, object UserData )
    {
        // The snapshot is taken before leaving, so that GetCheckedItemID holds this screen's picks
        // from then on.
        RecordSelectItem();
        
        if ( UI_FunctionBar.CheckGameFunctionOpen( "FriendAssist", false ) )
        {
            UI_FriendList.Instance.SetShowFrienList( ENUM_FriendListType.All, GetFunction() );
        }
        else
        {
            UI_DungeonEnter.Instance.AskEnterDungeon();
        }
    }

    /// <summary>
    /// 按下排序按鈕
    /// </summary>
    void OnPackageBase_SortBtnSelected( cSelectOption pSlot )
    {
        if ( pSlot.SortRule == null )
        {
            Debug.LogWarning( "UI_ItemPackage:選到的選項沒有設定搜尋條件" );
            return;
        }

        SortRule_ItemData filter = pSlot.SortRule as SortRule_ItemData;
        if ( filter == null )
        {
            Debug.LogWarning( "UI_StonePackage:選到的選項無法轉換成SortRule_StoneData" );
            return;
        }

        // The chosen rule becomes the active sort, and ShowItemPackage rebuilds the list, the
        // check boxes and the menu with it.
        m_DefaultSortRule = filter;
        ShowItemPackage();
    }
    #endregion
}
