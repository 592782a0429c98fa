/*
 * Builds a board menu for the stone features with four slots: enhancement, merger, stone view and
 * stone book. Show marks slot 1 with a lock frame when the "StoneMerger" function is closed, and
 * adds new badges to slots 2 and 3. The enhancement, merger and view handlers open their page
 * directly when it is already initialized. Otherwise they show the wait indicator and run the same
 * callback through StartCoroutineForCommon after 0.01 seconds; that callback hides the indicator.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 魔法石功能
/// </summary>
public class UI_StoneMain : UI_IBoardView
{
    #region 變數宣告
    private const string GUI_PREFAB_PATH = "";
    /// <summary>
    /// Created lazily by Instance; the private constructor keeps it the single instance.
    /// </summary>
    private static UI_StoneMain _instance = null;
    #endregion

    #region Get Property
    //回傳體系的唯一性
    public static UI_StoneMain Instance
    {
        get { if (_instance == null) _instance = new UI_StoneMain(); return _instance; }
    }
    #endregion

    #region 虛擬函數

    private UI_StoneMain() : base(string.Empty) { }

    // Use this for initialization
    public override void Initialize()
    {
        // Guard makes repeated Initialize calls no-ops.
        if (IsInitialize()) { return; }
        base.Initialize();
 
        
    }

    /// <summary>
    /// 子類別需要覆用的函數，設定板面要顯示的Icon和跳轉
    /// </summary>
    protected override void CreateBoardSlotData()
    {
        
        // Each slot gets two numeric IDs, an icon sprite name and a click handler.
        CreateSlotData(451, 478, "BoardBase_Icon3", OnEnchange_Click);
        CreateSlotData(453, 480, "BoardBase_Icon4", OnMerger_Click);
        CreateSlotData(450, 477, "BoardBase_Icon6", OnStonView_Click);
        CreateSlotData(398, 399, "BoardBase_Icon44", OnStonBook_Click);
    }

    // 轉場動畫前設置
    public override void Show()
    {
        base.Show();

        // The same "StoneMerger" check also guards OnMerger_Click, so a slot drawn as locked does
        // nothing when clicked.
        if (UI_FunctionBar.CheckGameFunctionOpen("StoneMerger", false))
        {
            //綠色外框
            m_BoardView.SetSlot_ExtIconName(1, string.Empty);
        }
        else
        {
            //黑色外框
            m_BoardView.SetSlot_ExtIconName(1, "BoardBase_IconLock");
        }

        //魔法石卡片提示
        if (Project1App.RoleSys().CheckNewWeaponCard())
        { m_BoardView.SetSlot_NewIconName(2, "BoardBase_IconNew"); }

        //魔法石圖鑑
        if (Project1App.RoleSys().CheckStoneBookAllGroupIDCanGetReward())
        { m_BoardView.SetSlot_NewIconName(3, "BoardBase_IconNew"); }
    }
   

    #endregion

    #region NGUI功能

    /// <summary>
    /// 點擊魔法石強化
    /// </summary>
    /// <param name="Element"></param>
    /// <param name="UserData"></param>
    void OnEnchange_Click(NGUIElement Element, object UserData)
    {
        // An uninitialized page is opened after a short deferral with the wait indicator shown; an
        // initialized one opens at once.
        if (!UI_PickupWeaponItem.Instance.IsInitialize())
        {
            UI_WaitRespone.Instance.Show();
            Project1App.instance.StartCoroutineForCommon(ForCB_Enchange_Click, new List<object>(), 0.01f);
        }
        else { ForCB_Enchange_Click(new List<object>()); }
    }

    void ForCB_Enchange_Click(List<object> parms)
    {
        // parms is unused; the page opens with no preselected weapon and StoneMain as its return
        // function.
        UI_PickupWeaponItem.Instance.SetFadeInType_NextPage();
        UI_PickupWeaponItem.Instance.SetShowPickupWeapon(null , ENUM_Function.StoneMain);
        UI_WaitRespone.Instance.Hide();
    }

    /// <summary>
    /// 點擊魔法石合成
    /// </summary>
    /// <param name="Element"></param>
    /// <param name="UserData"></param>
    void OnMerger_Click(NGUIElement Element, object UserData)
    {
        //檢測功能是否開放
        if (!UI_FunctionBar.CheckGameFunctionOpen("StoneMerger", false)) { return; }

        // Reached only after the open-function check passes.
        if (!UI_PickupWeaponAndStone.Instance.IsInitialize())
        {
            UI_WaitRespone.Instance.Show();
            Project1App.instance.StartCoroutineForCommon(ForCB_Merger_Clic, new List<object>(), 0.01f);
        }
        else { ForCB_Merger_Clic(new List<object>()); }
    }

    void ForCB_Merger_Clic(List<object> parms)
    {
        UI_PickupWeaponAndStone.Instance.SetFadeInType_NextPage();
        UI_PickupWeaponAndStone.Instance.SetShowPickupWeaponAndItem(null);
        UI_WaitRespone.Instance.Hide();
    }

    /// <summary>
    /// 點擊魔法石檢視
    /// </summary>
    /// <param name="Element"></param>
    /// <param name="UserData"></param>
    void OnStonView_Click(NGUIElement Element, object UserData)
    {
        if (!UI_StonePackage.Instance.IsInitialize())
        {
            UI_WaitRespone.Instance.Show();
            Project1App.instance.StartCoroutineForCommon(ForCB_StonView_Click, new List<object>(), 0.01f);
        }
        else { ForCB_StonView_Click(new List<object>()); }
    }

    void ForCB_StonView_Click(List<object> parms)
    {
        UI_StonePackage.Instance.SetFadeInType_NextPage();
        // The stone view opens through the function bar using the package page's function rather
        // than a direct show.
        UI_FunctionBar.Instance.OpenFunctionBarUI(UI_StonePackage.Instance.GetFunction() , true);
        UI_WaitRespone.Instance.Hide();
    }

    void OnStonBook_Click(NGUIElement Element, object UserData)
    {
        // Opens without the initialization check or wait indicator used by the other handlers.
        UI_StoneBook.Instance.SetShowStoneBook();
    }
    #endregion
}
