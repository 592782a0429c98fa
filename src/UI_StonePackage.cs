/*
 * Runs a singleton stone package screen that lists stone cards in the shared package view and
 * passes a chosen card on to the merger screen. Initialize fills m_PackageBaseParam with the
 * title, the callbacks and the function buttons that are enabled. Show hides the execute button,
 * rebuilds the list through ShowStonePackage and refocuses the last clicked slot. ShowStonePackage
 * applies the current sort rule and builds the sort options. It shows the execute button only when
 * the list has slots and the StoneMerger function is open. Selecting a card stores it as
 * m_TargetCard, which the execute button needs, and picking a sort option replaces the rule and
 * rebuilds the list.
 */
using UnityEngine;
using System.Collections.Generic;
using GameFramework;

public class UI_StonePackage : UI_IPackagebaseNew
{
    private const string GUI_PREFAB_PATH = "";
    private static UI_StonePackage _instance;
    /// <summary>
    /// Set by OnPackageBase_GameDataSelected; OnExecuteBtn_Click does nothing while it is null, and
    /// Hide does not clear it.
    /// </summary>
    private S_CardData m_TargetCard;				 // 被選中的被強化卡片
    /// <summary>
    /// Copied from m_TargetCard in OnAssetTargetSlot_Click; ShowDefaultStone finds it again by
    /// CardPos and iCreateTime.
    /// </summary>
    private S_CardData m_LastClickCard;			 // 上次鑲嵌的卡片

    /// <summary>
    /// Defaults to 0, so Show focuses slot 0 until OnPackageSlot_Click or ShowDefaultStone stores
    /// another slot.
    /// </summary>
    private int m_LastSlotPos;			// 上次點的卡片
    /// <summary>
    /// Starts as CardAttr and is replaced by whichever sort option is picked; each rebuild in
    /// ShowStonePackage reads it.
    /// </summary>
    private SortRule_StoneData m_DefaultSortRule = new SortRule_StoneData(ENUM_StoneSort.CardAttr);   // 預設的排序條件
    /// <summary>
    /// Kept between calls, so CreateSortOption fills it only once and afterwards only updates which
    /// option is the default.
    /// </summary>
    private List<cSelectOption> m_SortOptions = new List<cSelectOption>();                          // 排序條件選項
    private UI_StonePackage()
        : base(string.Empty)
    {
    }

    public static UI_StonePackage Instance { get { if (_instance == null) { _instance = new UI_StonePackage(); } return _instance; } }

    public override void Initialize()
    {
        if (IsInitialize())
        {
            return;
        }

        base.Initialize();

        SetPackageBaseParam();

    }

    private void SetPackageBaseParam()
    {
        // Built each time Initialize runs past its guard; the callbacks set here carry package
        // selections, slot clicks and sort changes back into this class.
        m_PackageBaseParam = new UIPackageBaseParam();
        m_PackageBaseParam.strTitle = GameDataDB.StrID(450);                   // 標題顯示
        //----目前顯示可以放的格數----
        m_PackageBaseParam.ShowSize.bStonePackageSize = true;

        m_PackageBaseParam.GameDataOnSelectedCB = OnPackageBase_GameDataSelected;
        m_PackageBaseParam.PackageSlotOnClickCB = OnPackageSlot_Click;         // 放卡片的格子被點取時的處理
        m_PackageBaseParam.SortChangeCB = OnPackageBase_SortBtnSelected;		   // 排序改變的事件CallBack
        // Only PrevPageBtn and ExecuteBtn are enabled with handlers; every other function button
        // set here is turned off.
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.PackageViewBtnUp, false, null);   //裝備系統不需要背景上捲與下捲
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.PackageViewBtnDown, false, null); //裝備系統不需要背景上捲與下捲
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.PrevPageBtn, true, OnPrevBtnUp_Click, 72, 0);        // 強化全部的Check前往強化的按鈕。
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.NextPageBtn, false, null);         // 不需要前往下一頁
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.ExecuteBtn, true, OnExecuteBtn_Click, 453,0);         // 前往強化
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.Execute2Btn, false, null);         // 前往強化2
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.Execute3Btn, false, null);         // 前往強化3
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.Execute4Btn, false, null);         // 前往強化4

    }

    public override void Show()
    {
        base.Show();

        // The execute button starts hidden, and ShowStonePackage turns it on only when its
        // conditions hold, so this must come before that call.
        m_PackageBase.SetExecuteBtnExtPartVisible(false);

		m_PackageBase.SetFuncBtn_Visible( ENUM_PGBtn.ExecuteBtn , false );

        ShowStonePackage();

        
        // Runs after ShowStonePackage has rebuilt the list.
        m_PackageBase.SetFocusOnSlot(m_LastSlotPos);        // 如果點不同的符石取得上次點了何種；若同種符石取得上次點了幾號卡片
     }

    /// <summary>
    /// UI關掉時清除暫存
    /// </summary>
    public override void Hide()
    {
        // Clears the new-data flags before the base hides, and is skipped if the package view does
        // not exist.
        if (m_PackageBase != null)
        {
            m_PackageBase.SetAllDataNewFalse();
        }
        base.Hide();

    }

    private void ShowStonePackage()
    {
        // A fresh filter that includes weapon stones carries the current sort rule into the view
        // on every rebuild.
        FilterRule_StoneOnPackage FilterRule = new FilterRule_StoneOnPackage();
        FilterRule.bIncludeWeapone = true;
        FilterRule.SortRule = m_DefaultSortRule;                     // 預設排序
        m_PackageBase.ShowPackageView(FilterRule, false, true);      // 賦與背包基礎設定值

        CreateSortOption(m_SortOptions, m_DefaultSortRule);         // 建立排序條件
        m_PackageBase.SetSortOption(m_SortOptions);                 // 更新背包排序

        // E.g. with 0 slots the button stays hidden even when StoneMerger is open; with 5 slots it
        // shows only if that function is open.
        bool EnchangeFuncOpen =UI_FunctionBar.CheckGameFunctionOpen( "StoneMerger", false );
        int iEnchangeStone =m_PackageBase.GetPackageSlotCount();
        if (iEnchangeStone > 0 && EnchangeFuncOpen)
        {
            m_PackageBase.SetFuncBtn_Visible(ENUM_PGBtn.ExecuteBtn, true);
        }
    }

    /// <summary>
    /// 顯示預設點擊的卡片
    /// </summary>
    private void ShowDefaultStone()
    {
        // Nothing to look for until a weapon slot has been clicked and a card recorded.
        if (m_LastClickCard == null) return;

        int SlotCount = m_PackageBase.GetPackageSlotCount();

        for (int i = 0; i < SlotCount; i++)
        {
            S_CardData CheckCard = m_PackageBase.GetPackageSlotGameData<S_CardData>(i);

            if (CheckCard == null)
            {
                continue;
            }

            // A slot matches only when both CardPos and iCreateTime equal the stored card's; the
            // first match is focused and remembered, and with no match m_LastSlotPos keeps its old
            // value.
            if ((m_LastClickCard.CardPos != CheckCard.CardPos) || (m_LastClickCard.iCreateTime != CheckCard.iCreateTime))
            {
                continue;
            }

            m_PackageBase.SetFocusOnSlot(i);        // 如果點不同的符石取得上次點了何種；若同種符石取得上次點了幾號卡片
            m_LastSlotPos = i;
            return;
        }

    }

    public void Show_ForReturn()
    {
        // Sets the previous-page fade-in before opening the function bar for this screen's
        // function.
        SetFadeInType_PrevPage();

        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction(), true);
    }

    public static void CreateSortOption(List<cSelectOption> SortOptions, SortRule_StoneData DefaultSortRule)
    {
        // The four options for Lv, Name, CardAttr and Qaulity are added only when the list is
        // empty, so a reused list is not filled twice.
        if (SortOptions.Count == 0)
        {
            SortOptions.Add(cSelectOption.Create(323, new SortRule_StoneData(ENUM_StoneSort.Lv) ));
            SortOptions.Add(cSelectOption.Create(324, new SortRule_StoneData(ENUM_StoneSort.Name) ));
            SortOptions.Add(cSelectOption.Create(325, new SortRule_StoneData(ENUM_StoneSort.CardAttr) ));
            SortOptions.Add(cSelectOption.Create(326, new SortRule_StoneData(ENUM_StoneSort.Qaulity) ));
        }

        // Every option is re-marked on each call, so only options whose rule IsTheSame as
        // DefaultSortRule end up as the default.
        foreach (cSelectOption CheckOp in SortOptions)
        {
            if (CheckOp.SortRule.IsTheSame(DefaultSortRule) == true)
            {
                CheckOp.DefaultOption = true;
            }
            else
            {
                CheckOp.DefaultOption = false;
            }
        }

    }

    #region UI事件反應
    private void OnPrevBtnUp_Click(NGUIElement Element, object UserData)                  // 強化全部的Check，上一頁的轉換
    {
        // Returns to the map if that was the previous function; otherwise goes back to the stone
        // main screen.
        if (UI_FunctionBar.Instance.GetPreFunction() == ENUM_Function.Map)
        {
            UI_FunctionBar.Instance.OpenFunctionBarUI(ENUM_Function.Map, true);
        }
        else
        {
            UI_StoneMain.Instance.Show_ForReturn();
        }
    }

    /// <summary>
    /// 前往強化的畫面
    /// </summary>
    private void OnExecuteBtn_Click(NGUIElement Element, object UserData)
    {
        // Needs a card chosen through OnPackageBase_GameDataSelected; its EnchangeItemPos and
        // CardPos go to the merger screen with this screen's function.
        if (m_TargetCard == null)
        {
            return;
        }

        UI_StoneMerger.Instance.SetFadeInType_NextPage();
        UI_StoneMerger.Instance.SetShowStone(m_TargetCard, m_TargetCard.EnchangeItemPos, m_TargetCard.CardPos, GetFunction());
    }

    /// <summary>
    /// 符石卡片被點擊時，記錄被選中的符石
    /// </summary>
    /// <param name="SlotPos">被點擊的放置遊戲資料的槽</param>
    /// <param name="pGameData"></param>
    private void OnPackageBase_GameDataSelected(int SlotPos, I_GameData pGameData)
    {
        // Data that is not a card is ignored and leaves the previous target in place.
        S_CardData Card = pGameData as S_CardData;
        if ( Card == null )
        {
            return;
        }
        m_TargetCard = Card;

        m_PackageBase.SetAssetTargetVisible( false );		// 隱藏上方的符石顯示

        if (Card.EnchangeItemPos >= 0)
        {
            S_ItemData ItemData = Project1App.RoleSys().GetItemBodyData_ByPos(Card.EnchangeItemPos);
            if (ItemData != null)
            {
            }
        }

    }

    private void OnPackageSlot_Click(cUIPackageSlot pSlot)
    {
        // Centers the clicked slot and remembers it so the next Show refocuses it.
        m_PackageBase.SpritePackageSlotToCenter(pSlot.GetSlotPos());
        m_LastSlotPos = pSlot.GetSlotPos();

    }

    /// <summary>
    /// 點擊武器，記錄上次點擊的符石
    /// </summary>
    /// <param name="Element">The element.</param>
    /// <param name="UserData">The user data.</param>
    private void OnAssetTargetSlot_Click(NGUIElement Element, object UserData)
    {
        // Recorded before the item check, so the card is remembered even when UserData is not an
        // S_ItemData.
        m_LastClickCard = m_TargetCard;     // 紀錄上次點擊的卡片

        S_ItemData Item = UserData as S_ItemData;       // 被點擊的要鑲嵌符石的物品

        if(Item == null) { return;}

        UI_StoneOnWeapon.Instance.SetFadeInType_NextPage();
        // Opens the weapon screen in Enchance mode for the clicked item, with this screen's
        // function passed along.
        UI_StoneOnWeapon.Instance.SetShowWeaponItem(Item, ENUM_StoneFun.Enchance, GetFunction() );

    }

    /// <summary>
    /// 符石SortBtn被選中
    /// </summary>
    /// <param name="pSlot">被選擇的排序選項</param>
    private void OnPackageBase_SortBtnSelected(cSelectOption pSlot)
    {
        Debug.Log("OnPackageBase_SortBtnSelected");
        // Both checks below log a warning and keep the current sort rule and list unchanged.
        if (pSlot.SortRule == null)
        {
            Debug.LogWarning("UI_ItemPackage:選到的選項沒有設定搜尋條件");
            return;
        }

        SortRule_StoneData DefaultRule = pSlot.SortRule as SortRule_StoneData;

        if (DefaultRule == null)
        {
            Debug.LogWarning("UI_StonePackage:選到的選項無法轉換成SortRule_StoneData");
            return;
        }

        // The picked rule becomes the default, so the CreateSortOption call in the rebuild marks
        // this option as the default one.
        m_DefaultSortRule = DefaultRule;

        ShowStonePackage();
    }

    private void OnPackageBase_WeaponTypeChange(ENUM_WeaponType emWeaponType)
    {
        // The weapon type is stored through a static setter before the list is rebuilt.
        cUIDataViewSlot_StonePart.SetWeaponType(emWeaponType);
        RefreshUI();
    }

    public void RefreshUI()
    {
        // Rebuilds the view with the current sort rule without changing it.
        ShowStonePackage();

    }
    #endregion


}
