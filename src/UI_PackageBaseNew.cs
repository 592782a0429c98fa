/*
 * Runs one shared item package screen: a lazily created singleton loads a prefab, wires a slot
 * grid view and a game data detail view into it, and offers setters that callers use to configure
 * the title bar, buttons, hints, check boxes and cost display. The expected order is Initialize
 * once, then SetPackageFuncByParam with a UIPackageBaseParam, then ShowPackageView and Show. Hide
 * resets the per-use state through ResetFunc. The stored parameter object is read later by
 * ShowBackground, GetBtnSettingByType, ShowPackageView and Refresh_TitleBar, so it must be set
 * before those run. Slot selection flows from the package view into OnGameDataOnSelected, which
 * can show details, play a selection effect and forward the selection to the caller's callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using GameFramework;

/// <summary>
/// Singleton screen: the constructor is private, so every caller reaches the same object through
/// Instance, and the base class receives the prefab name to load.
/// </summary>
public class UI_PackageBaseNew : NGUIChild
{
    /// <summary>
    /// Prefab name handed to the NGUIChild base constructor; the child lookups in Initialize expect
    /// the object names found in this prefab.
    /// </summary>
    const string GUI_PREFAB_PATH = "PackageBaseNewGUI";

    #region 元件宣告區
    //常用的物件
    NGUILabel m_HintLab;
    /// <summary>
    /// Grid that holds the four execute buttons; after their visibility changes it must be re-laid
    /// out through Reposition.
    /// </summary>
    NGUIGrid m_BtnGrid;
    NGUIButton m_ExecuBtn;
    NGUIButton m_Execu2Btn;
    NGUIButton m_Execu3Btn;
    NGUIButton m_Execu4Btn;
    /// <summary>
    /// Container for the cost icon, cost label and cost title; SetExecuteBtnExtPartVisible shows or
    /// hides the whole group at once.
    /// </summary>
    GameObject m_ExecuteBtnExtPart;
    /// <summary>
    /// Inactive copy of the title parent that survives scene loads; it is created only once and is
    /// returned by GetTitleGameObject.
    /// </summary>
    GameObject m_TitleGameObject;
    GameObject m_TitleBarParent;
    NGUISprite m_CostIcon;
    NGUILabel m_CostLab;
    NGUILabel m_CostTitle;

    /// <summary>
    /// Wraps the title parent inside the prefab and owns the previous and next buttons, the sort
    /// and weapon options, and the package size display.
    /// </summary>
    cUIPackageTitle m_TitleBar;
    UI_GameDataViewNew m_GameDataView;
    UI_PackageViewNew m_PackageView;
    /// <summary>
    /// Filled with exactly three objects in Initialize and indexed by the parameter's
    /// BackGroundType in ShowBackground.
    /// </summary>
    List<GameObject> m_Background = new List<GameObject>();
    /// <summary>
    /// Standalone slot cloned from the package view and shown apart from the grid; it stays hidden
    /// until ShowAssetTarget or SetAssetTargetVisible(true).
    /// </summary>
    cUIPackageSlot m_AssetTarget;
    /// <summary>
    /// Holds -1 until ShowGameDataInfo records a position; ResetFunc does not clear it.
    /// </summary>
    int m_NowShowSlotPos = -1;
    bool m_bAutoShowSelectTarget;//點道物品包格子時自動顯示GameData
    #endregion 

    #region UI函式
    /// <summary>
    /// Only fetches the two view singletons; no UI objects are looked up or built until Initialize
    /// runs.
    /// </summary>
    private UI_PackageBaseNew() : base(GUI_PREFAB_PATH)
    {
        m_GameDataView = UI_GameDataViewNew.Instance;
        m_PackageView = UI_PackageViewNew.Instance;
    }

    static UI_PackageBaseNew _instance = null;
    public static UI_PackageBaseNew Instance
    {
        get
        {
            // Created on first access, so construction happens the first time anything touches
            // Instance.
            if (_instance == null) _instance = new UI_PackageBaseNew();
            return _instance;
        }
    }//public static INSTANCE

    public override void Initialize()
    {
        // Repeated calls do nothing after the first, which lets GetTitleGameObject and
        // ClonePacageSlotGameObject call Initialize lazily.
        if (IsInitialize()) return;

        base.Initialize();

        // These lookups depend on the child names in the prefab; a renamed child breaks every
        // setter that uses the field.
        m_HintLab = NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "HintLab");
        m_BtnGrid = NGUICustomTools.GetChild<NGUIGrid>(m_BaseGUI, "BtnGrid");

        //Down
        m_ExecuBtn = NGUICustomTools.SetButton(m_BtnGrid.GetGameObject(), "ExecuteBtn");
        m_Execu2Btn = NGUICustomTools.SetButton(m_BtnGrid.GetGameObject(), "ExecuteBtn2");
        m_Execu3Btn = NGUICustomTools.SetButton(m_BtnGrid.GetGameObject(), "ExecuteBtn3");
        m_Execu4Btn = NGUICustomTools.SetButton(m_BtnGrid.GetGameObject(), "ExecuteBtn4");
        m_ExecuteBtnExtPart = NGUICustomTools.GetGameObject(m_BaseGUI, "ExecuteBtnExtPart");

        GameObject BGParentGameObject = NGUICustomTools.GetGameObject(m_BaseGUI, "PackageBaseBG");
        // Takes PackageBaseBG0, PackageBaseBG1 and PackageBaseBG2 from the background parent, in
        // that order, so list index equals the background type number.
        for (int i = 0; i < 3; ++i)
        {
            m_Background.Add(NGUICustomTools.GetGameObject(BGParentGameObject, string.Format("PackageBaseBG{0}", i)));
        }

        m_CostIcon = NGUICustomTools.GetChild<NGUISprite>(m_ExecuteBtnExtPart, "Icon");
        m_CostLab = NGUICustomTools.GetChild<NGUILabel>(m_ExecuteBtnExtPart, "MoneyCostLab");
        // The cost title starts out with string ID 145, the same ID that SetMoneyLab falls back to
        // when no custom title is given.
        m_CostTitle = NGUICustomTools.SetLabel(m_ExecuteBtnExtPart, "MoneyTitle", 145);

        //Title初始化
        m_TitleBarParent = NGUICustomTools.GetGameObject(m_BaseGUI, "Title");
        //Title的比較特別"(因為需要能方便移到不同的Panel上)
        //所以需要一個空物件用來當另一區的Parent
        //初始化時先把它藏起來，等需要時再移過去
        if (m_TitleGameObject == null)
        {
            // The null check means only the first initialization makes the copy; DontDestroyOnLoad
            // keeps it alive when scenes change.
            m_TitleGameObject = UnityEngine.Object.Instantiate(m_TitleBarParent) as GameObject;
            UnityEngine.Object.DontDestroyOnLoad(m_TitleGameObject);
        }
        m_TitleGameObject.SetActive(false);
        // The title bar object wraps the title parent inside the prefab, not the persistent copy
        // made above.
        m_TitleBar = new cUIPackageTitle();
        m_TitleBar.Init(m_TitleBarParent);
        //Title初始化End

        m_PackageView.Initialize();
        m_GameDataView.Initialize();

        // The detail view, the asset target and the other screens all receive their own clone of
        // the package view's slot object.
        m_GameDataView.InitPackageSlotInGameDataViewSlot(m_PackageView.CloneSlotGameObject());
        m_AssetTarget = new cUIPackageSlot();
        // Slot position -1 marks the asset target as a slot that is not part of the grid.
        m_AssetTarget.Init(m_PackageView.CloneSlotGameObject(), -1);
        m_AssetTarget.SetVisible(false);

        // RefPos holds marker objects whose local positions place widgets; each marker is
        // destroyed once its position has been read.
        GameObject RefPos = NGUICustomTools.GetGameObject(m_BaseGUI, "RefPos");
        GameObject AssetTargetPos = NGUICustomTools.GetGameObject(RefPos, "AssistTargetPos");
        NGUICustomTools.AddGameObject(m_BaseGUI, m_AssetTarget.GetRootGameObject(), AssetTargetPos.transform.localPosition);
        GameObject.Destroy(AssetTargetPos);

        // Each other screen gets its slot clone only once, tracked by its own flag, and is hidden
        // right after setup.
        if (UI_ItemMoreInfo.Instance.m_bInitPackageSlot == false)
        {
            UI_ItemMoreInfo.Instance.InitPackageSlotInItemMoreInfo(m_PackageView.CloneSlotGameObject());
            UI_ItemMoreInfo.Instance.Hide();
        }

        if (UI_DungeonLockInfo.Instance.m_bInitPackageSlot == false)
        {
            UI_DungeonLockInfo.Instance.InitPackageSlotInDungeonLockInfo(m_PackageView.CloneSlotGameObject());
            UI_DungeonLockInfo.Instance.Hide();
        }

        // The enhance and dungeon-enter screens get slots only while the game is in LobbyState; if
        // Initialize runs in another state they are left as they were here.
        if (Project1App.instance.GetCurrentGameState().name == "LobbyState")
        {
            if (UI_ItemEnchance.Instance.m_bInitPackageSlot == false)
            {
                UI_ItemEnchance.Instance.InitPackageSlot(m_PackageView.CloneSlotGameObject());
                UI_ItemEnchance.Instance.Hide();
            }

            if (UI_DungeonEnter.Instance.m_bInitPackageSlot == false)
            {
                UI_DungeonEnter.Instance.InitPackageSlot(m_PackageView.CloneSlotGameObject());
                UI_DungeonEnter.Instance.Hide();
            }
        }

        // Installs the internal selection handler as the default and clears the slot-click and
        // function-button callbacks until SetPackageFuncByParam supplies them.
        m_PackageView.SetGameDataOnSelectCB(new GameDataOnSelectedCallBack(OnGameDataOnSelected));
        m_PackageView.SetPackageSlotOnClickCB(null);
        m_PackageView.SetFunBtnOnClickCB(null);

        //先取得位置資訊，再移除
        GameObject DataViewRefPos = NGUICustomTools.GetGameObject(RefPos, "GameDataViewNewGUIPos");
        NGUICustomTools.AddGameObject(m_BaseGUI, m_GameDataView.GetGameObject(), DataViewRefPos.transform.localPosition);
        UnityEngine.Object.Destroy(DataViewRefPos);
        // The package view is added at the origin of the base GUI, with no marker.
        NGUICustomTools.AddGameObject(m_BaseGUI, m_PackageView.GetGameObject(), Vector3.zero);

        // Hide comes last, so the screen starts hidden and ResetFunc clears any per-use state.
        EnalbeFadeEffect(true);
        Hide();
    }//public override void Initialize()

    public override void ReleaseUI()
    {
        // The background list is emptied here and rebuilt by the next Initialize; child views are
        // released before the base class.
        m_Background.Clear();
        m_GameDataView.ReleaseUI();
        m_PackageView.ReleaseUI();

        base.ReleaseUI();
    }//public override void ReleaseUI()

    /// <summary>
    /// Moves the title bar onto this screen's hierarchy; the Out variant below passes false to move
    /// it away.
    /// </summary>
    protected override void ChangePackageTitleParentOnUI()
    {
        m_TitleBar.ChangeParentGameObject(true);
    }

    protected override void ChangePackageTitleParentOutUI()
    {
        m_TitleBar.ChangeParentGameObject(false);
    }

    /// <summary>
    /// Returning false leaves the back press to the caller when the title bar's previous button is
    /// disabled; otherwise that button's action runs and the press is consumed.
    /// </summary>
    public override bool OnDeviceReturnBtnPress()
    {
        if (m_TitleBar.IsPreBtnEnable() == false) return false;

        m_TitleBar.DoPreBtn();
        return true;
    }

    public void Reposition()
    {
        m_BtnGrid.Reposition();
    }

    /// <summary>
    /// Clears the per-use configuration: title bar state, hint text, the caller's selection
    /// callback and the asset target, and puts the stone and pet exp display back to Need mode.
    /// </summary>
    public void ResetFunc()
    {
        m_TitleBar.Reset();
        m_HintLab.Text = string.Empty;
        m_pGameDataOnSelectedCB = null;

        m_AssetTarget.SetVisible(false);

        cUIDataViewSlot_StonePart.SetExpMode(ENUM_ShowExpMode.Need);
        cUIDataViewSlot_PetPart.SetExpMode(ENUM_ShowExpMode.Need);
    }//public void ResetFunc()

    /// <summary>
    /// Clears the detail view and the slot contents without touching the button or title
    /// configuration.
    /// </summary>
    public void ResetPackageView()
    {
        m_GameDataView.ResetUI();
        m_PackageView.ResetSlot();
    }//public void ResetPackageView()

    /// <summary>
    /// Main configuration entry point: it stores the parameter object that later calls read, then
    /// applies title, callbacks, slot options, buttons, cost area and background; a null parameter
    /// is ignored and the previous one is kept.
    /// </summary>
    public void SetPackageFuncByParam(UIPackageBaseParam pParam)
    {
        if (pParam == null) return;
        m_PackageBaseParam = pParam;

        // An empty title keeps whatever title text is already shown.
        if (pParam.strTitle.Length > 0) SetTitle(pParam.strTitle);
        m_PackageView.SetNoItemLabText(pParam.strNoItemLabText);

        m_pGameDataOnSelectedCB = pParam.GameDataOnSelectedCB;
        // The internal handler, which shows the clicked slot's data, is installed first and is
        // replaced only when the caller supplies its own slot-click callback.
        m_PackageView.SetPackageSlotOnClickCB(null);
        m_PackageView.SetPackageSlotOnClickCB(new PackageSlotOnClickCallBack(OnPackageSlotOnSelected));
        if (pParam.PackageSlotOnClickCB != null) m_PackageView.SetPackageSlotOnClickCB(pParam.PackageSlotOnClickCB);
        m_PackageView.SetPackageSlotLongPressEnable(pParam.bPackageSlotLongPress);
        m_PackageView.SetFunBtnOnClickCB(pParam.FunBtnOnClickCB);

        m_bAutoShowSelectTarget = pParam.bAutoShowSelectedTarget;
        m_PackageView.SetOnSelectedTargetVisible(pParam.bShowSelectHint);
        m_PackageView.ShowCheckBox(pParam.bPackageSlotShowCheckBox);
        m_PackageView.SetPackageViewDraggable(pParam.bPackageViewDraggable);

        //We need to call this function before ShowPackageView
        m_TitleBar.SetWeaponOptionCB(pParam.WeaponTypeChangeCB);
        // The stone part's weapon type follows the title bar's current selection only when a
        // weapon-change callback was given.
        if (pParam.WeaponTypeChangeCB != null)
        {
            cUIDataViewSlot_StonePart.SetWeaponType(m_TitleBar.GetShowWeaponType());
        }

        m_TitleBar.SetSortChangeCB(pParam.SortChangeCB);

        // Every button is hidden first, because InitFuntionBtn only touches the buttons listed in
        // BtnSetting; without this, buttons from an earlier configuration would stay visible.
        HideAllFunctionBtn();//Keep this line first

        InitFuntionBtn(pParam.BtnSetting);//Initial All PackageBase Buttons

        SetExecuteBtnExtPartVisible(pParam.bShowMoney);
        m_TitleBar.SetBackgroundForButton_Visible(pParam.bShowBackgroundForButton);

        // Reads BackGroundType from the parameter object stored above.
        ShowBackground();
    }//public void SetPackageFuncByParam(...

    /// <summary>
    /// Hides all backgrounds, then shows the one at BackGroundType: type 1 shows PackageBaseBG1, -1
    /// shows none with no message, and 3 shows none and logs a warning.
    /// </summary>
    void ShowBackground()
    {
        foreach (GameObject obj in m_Background)
            obj.SetActive(false);

        int CurBGType = m_PackageBaseParam.BackGroundType;
        if (CurBGType < 0 || CurBGType >= m_Background.Count)
        {
            if (CurBGType >= m_Background.Count)
                Debug.LogWarning("UI_PackageBaseNew.ShowBackground:指定的背景樣式[" + CurBGType + "]不存在");
            return;
        }
        m_Background[CurBGType].SetActive(true);
    }

    void HideAllFunctionBtn()
    {
        m_PackageView.SetFuncBtn_Visible(ENUM_PackageViewBtn.FuctionBtnUp, false);
        m_PackageView.SetFuncBtn_Visible(ENUM_PackageViewBtn.FuctionBtnDown, false);

        m_TitleBar.SetPreBtn_Visible(false);
        m_TitleBar.SetNextBtn_Visible(false);

        m_ExecuBtn.SetVisible(false);
        m_Execu2Btn.SetVisible(false);
        m_Execu3Btn.SetVisible(false);
        m_Execu4Btn.SetVisible(false);
    }//void HideAllFunctionBtn()

    /// <summary>
    /// Applies each setting in list order; if the same button appears twice, the later setting
    /// wins.
    /// </summary>
    void InitFuntionBtn(List<PackageBase_BtnSetting> BtnSettings)
    {
        foreach (PackageBase_BtnSetting pSetting in BtnSettings)
            SetFunctionBtn(pSetting);
    }

    /// <summary>
    /// Returns the first setting whose emBtn matches, or null; it needs SetPackageFuncByParam to
    /// have stored a parameter first.
    /// </summary>
    public PackageBase_BtnSetting GetBtnSettingByType(ENUM_PGBtn emBtn)
    {
        foreach (PackageBase_BtnSetting p in m_PackageBaseParam.BtnSetting)
            if (p.emBtn == emBtn) return p;
        return null;
    }

    public void SetTitle(string String)
    {
        m_TitleBar.SetTitle(String);
    }//public void SetTitle(String)

    public void HideAllPackageSizeInfo()
    {
        m_TitleBar.HideAllPackageSizeInfo();
    }

    public void SetNoItemHint(string String)
    {
        m_PackageView.SetNoItemLabText(String);
    }

    public void SetHint(string String)
    {
        m_HintLab.Text = String;
    }

    /// <summary>
    /// The cost title is visible only when the money text is non-empty; an empty CostLab falls back
    /// to string ID 145. For example, SetMoneyLab("", "x") still sets the title text to "x" but
    /// keeps it hidden.
    /// </summary>
    public void SetMoneyLab(string strMoney, string CostLab = "")
    {
        m_CostLab.Text = strMoney;

        m_CostTitle.SetVisible(!(m_CostLab.Text == null || m_CostLab.Text.Length == 0));

        if (CostLab.Length == 0)
        {
            m_CostTitle.Text = GameDataDB.StrID(145);
        }
        else
        {
            m_CostTitle.Text = CostLab;
        }
    }//public void SetMoneyLab(string strMoney, string CostLab = "")

    /// <summary>
    /// For each button kind, bVisible controls both visibility and enabled state; the up button's
    /// icon resets to 0, the next button's text comes from StrID, and the previous button's text is
    /// left unchanged.
    /// </summary>
    void SetFunctionBtn(PackageBase_BtnSetting pSetting)
    {
        switch (pSetting.emBtn)
        {
            case ENUM_PGBtn.PackageViewBtnUp:
                m_PackageView.SetFuncBtn(ENUM_PackageViewBtn.FuctionBtnUp, pSetting.StrID, pSetting.pCB);
                m_PackageView.SetFuncBtn_Visible(ENUM_PackageViewBtn.FuctionBtnUp, pSetting.bVisible);
                m_PackageView.SetFuncBtn_Enable(ENUM_PackageViewBtn.FuctionBtnUp, pSetting.bVisible);
                m_PackageView.SetFuncBtn_Icon(ENUM_PackageViewBtn.FuctionBtnUp, 0);
                break;

            case ENUM_PGBtn.PackageViewBtnDown:
                m_PackageView.SetFuncBtn(ENUM_PackageViewBtn.FuctionBtnDown, pSetting.StrID, pSetting.pCB);
                m_PackageView.SetFuncBtn_Visible(ENUM_PackageViewBtn.FuctionBtnDown, pSetting.bVisible);
                m_PackageView.SetFuncBtn_Enable(ENUM_PackageViewBtn.FuctionBtnDown, pSetting.bVisible);
                break;

            case ENUM_PGBtn.PrevPageBtn:
                m_TitleBar.SetPreBtn_CB(pSetting.pCB);
                m_TitleBar.SetPreBtn_Visible(pSetting.bVisible);
                m_TitleBar.SetPreBtn_Enable(pSetting.bVisible);
                break;

            case ENUM_PGBtn.NextPageBtn:
                m_TitleBar.SetNextBtn_CB(pSetting.pCB);
                m_TitleBar.SetNextBtn_Visible(pSetting.bVisible);
                m_TitleBar.SetNextBtn_Enable(pSetting.bVisible);
                m_TitleBar.SetNextBtn_Text(GameDataDB.StrID(pSetting.StrID));
                break;

            case ENUM_PGBtn.ExecuteBtn:
                m_ExecuBtn.OnClickCallBack = pSetting.pCB;
                m_ExecuBtn.Text = GameDataDB.StrID(pSetting.StrID);
                m_ExecuBtn.SetVisible(pSetting.bVisible);
                m_ExecuBtn.SetEnabled(pSetting.bVisible);
                break;

            case ENUM_PGBtn.Execute2Btn:
                m_Execu2Btn.OnClickCallBack = pSetting.pCB;
                m_Execu2Btn.Text = GameDataDB.StrID(pSetting.StrID);
                m_Execu2Btn.SetVisible(pSetting.bVisible);
                m_Execu2Btn.SetEnabled(pSetting.bVisible);
                break;

            case ENUM_PGBtn.Execute3Btn:
                m_Execu3Btn.OnClickCallBack = pSetting.pCB;
                m_Execu3Btn.Text = GameDataDB.StrID(pSetting.StrID);
                m_Execu3Btn.SetVisible(pSetting.bVisible);
                m_Execu3Btn.SetEnabled(pSetting.bVisible);
                break;

            case ENUM_PGBtn.Execute4Btn:
                m_Execu4Btn.OnClickCallBack = pSetting.pCB;
                m_Execu4Btn.Text = GameDataDB.StrID(pSetting.StrID);
                m_Execu4Btn.SetVisible(pSetting.bVisible);
                m_Execu4Btn.SetEnabled(pSetting.bVisible);
                break;

            default:
                Debug.LogWarning("UI_PackageBaseNew.SetFunctionBtn:按鈕[" + pSetting.emBtn + "]沒有指定對應的設定方式 ");
                break;
        }

        // The style runs after the switch for every button, including unknown ones, and
        // SetFuncBtn_SpriteNameByStyle decides whether it applies.
        SetFuncBtn_SpriteNameByStyle(pSetting.emBtn, pSetting.Style);
    }//void SetFunctionBtn(PackageBase_BtnSetting pSetting)

    //供外部呼叫的函式
    public void SetExecuteBtnExtPartVisible(bool bValue)
    {
        m_ExecuteBtnExtPart.SetActive(bValue);
    }

    /// <summary>
    /// The first switch changes visibility; the second re-lays out the grid, but only for the
    /// execute buttons, since only they sit in m_BtnGrid.
    /// </summary>
    public void SetFuncBtn_Visible(ENUM_PGBtn emFunBtn, bool bValue)
    {
        switch (emFunBtn)
        {
            case ENUM_PGBtn.PackageViewBtnUp:
                m_PackageView.SetFuncBtn_Visible(ENUM_PackageViewBtn.FuctionBtnUp, bValue);
                break;
            case ENUM_PGBtn.PackageViewBtnDown:
                m_PackageView.SetFuncBtn_Visible(ENUM_PackageViewBtn.FuctionBtnDown, bValue);
                break;

            case ENUM_PGBtn.PrevPageBtn:
                m_TitleBar.SetPreBtn_Visible(bValue);
                break;
            case ENUM_PGBtn.NextPageBtn:
                m_TitleBar.SetNextBtn_Visible(bValue);
                break;

            case ENUM_PGBtn.ExecuteBtn:
                m_ExecuBtn.SetVisible(bValue);
                break;
            case ENUM_PGBtn.Execute2Btn:
                m_Execu2Btn.SetVisible(bValue);
                break;
            case ENUM_PGBtn.Execute3Btn:
                m_Execu3Btn.SetVisible(bValue);
                break;
            case ENUM_PGBtn.Execute4Btn:
                m_Execu4Btn.SetVisible(bValue);
                break;

            default://未知的
                Debug.LogWarning("SetFuncBtn_Visible:按鈕[" + emFunBtn + "]沒有指定對應的方式");
                break;
        }

        switch (emFunBtn)
        {
            case ENUM_PGBtn.PackageViewBtnUp:
                break;
            case ENUM_PGBtn.PackageViewBtnDown:
                break;

            case ENUM_PGBtn.PrevPageBtn:
                break;
            case ENUM_PGBtn.NextPageBtn:
                break;

            case ENUM_PGBtn.ExecuteBtn:
            case ENUM_PGBtn.Execute2Btn:
            case ENUM_PGBtn.Execute3Btn:
            case ENUM_PGBtn.Execute4Btn:
                Reposition();//每次改變執行按鈕可視性都必需要重新排序格子
                break;
            default:
                break;
        }
    }//public void SetFuncBtn_Visible(ENUM_PGBtn emFunBtn, bool bValue)

    /// <summary>
    /// Same routing as SetFuncBtn_Visible, except no grid re-layout, because enabling does not
    /// change the layout.
    /// </summary>
    public void SetFuncBtn_Enable(ENUM_PGBtn emFunBtn, bool bValue)
    {
        switch (emFunBtn)
        {
            case ENUM_PGBtn.PackageViewBtnUp:
                m_PackageView.SetFuncBtn_Enable(ENUM_PackageViewBtn.FuctionBtnUp, bValue);
                break;
            case ENUM_PGBtn.PackageViewBtnDown:
                m_PackageView.SetFuncBtn_Enable(ENUM_PackageViewBtn.FuctionBtnDown, bValue);
                break;

            case ENUM_PGBtn.PrevPageBtn:
                m_TitleBar.SetPreBtn_Enable(bValue);
                break;
            case ENUM_PGBtn.NextPageBtn:
                m_TitleBar.SetNextBtn_Enable(bValue);
                break;

            case ENUM_PGBtn.ExecuteBtn:
                m_ExecuBtn.SetEnabled(bValue);
                break;
            case ENUM_PGBtn.Execute2Btn:
                m_Execu2Btn.SetEnabled(bValue);
                break;
            case ENUM_PGBtn.Execute3Btn:
                m_Execu3Btn.SetEnabled(bValue);
                break;
            case ENUM_PGBtn.Execute4Btn:
                m_Execu4Btn.SetEnabled(bValue);
                break;

            default://未知的
                Debug.LogWarning("SetFuncBtn_Enable:按鈕[" + emFunBtn + "]沒有指定對應的方式");
                break;
        }
    }//public void SetFuncBtn_Enable(ENUM_PGBtn emFunBtn, bool bValue)

    /// <summary>
    /// Only the package view's up button supports a selected state; any other button just logs a
    /// warning.
    /// </summary>
    public void SetFuncBtn_OnSelected(ENUM_PGBtn emFunBtn, bool bValue)
    {
        switch (emFunBtn)
        {
            case ENUM_PGBtn.PackageViewBtnUp:
                m_PackageView.SetFuncBtn_OnSelected(ENUM_PackageViewBtn.FuctionBtnUp, bValue);
                break;

            default://未知的
                Debug.LogWarning("SetFuncBtn_Visible:按鈕[" + emFunBtn + "]沒有指定對應的方式");
                break;
        }
    }

    /// <summary>
    /// Chooses the execute button sprite and label color from a style number: 2 gives
    /// PackageView_Button2 with the color built from RGB 255, 250, 73; 3 gives PackageView_Button3
    /// with black text; anything else gives PackageView_Button1 with black text.
    /// </summary>
    public void SetFuncBtn_SpriteNameByStyle(ENUM_PGBtn emFunBtn, int Style)
    {
        // Enum values whose integer is 0 through 3 leave the sprite unchanged and return at once.
        if ((int)emFunBtn >= 0 && (int)emFunBtn <= 3)
        {
            return;
        }

        Color newColor = Color.black;
        string BtnSprite = "PackageView_Button1";
        switch (Style)
        {
            case 2:
                BtnSprite = "PackageView_Button2";
                newColor = NGUICustomTools.ConvertRGBToColor(255, 250, 73);
                break;

            case 3:
                BtnSprite = "PackageView_Button3";
                break;

            default:
                BtnSprite = "PackageView_Button1";
                break;
        }

        SetFuncBtn_SpriteName(emFunBtn, BtnSprite, newColor);
    }

    /// <summary>
    /// Only the four execute buttons carry a sprite and label color here; other values log a
    /// warning.
    /// </summary>
    public void SetFuncBtn_SpriteName(ENUM_PGBtn emFunBtn, string SpriteName, Color newColor)
    {
        switch (emFunBtn)
        {
            case ENUM_PGBtn.ExecuteBtn:
                m_ExecuBtn.SetMainSpriteName(SpriteName);
                m_ExecuBtn.SetUILabelColor(newColor);
                break;
            case ENUM_PGBtn.Execute2Btn:
                m_Execu2Btn.SetMainSpriteName(SpriteName);
                m_Execu2Btn.SetUILabelColor(newColor);
                break;
            case ENUM_PGBtn.Execute3Btn:
                m_Execu3Btn.SetMainSpriteName(SpriteName);
                m_Execu3Btn.SetUILabelColor(newColor);
                break;
            case ENUM_PGBtn.Execute4Btn:
                m_Execu4Btn.SetMainSpriteName(SpriteName);
                m_Execu4Btn.SetUILabelColor(newColor);
                break;

            default://未知的
                Debug.LogWarning("SetFuncBtn_SpriteName:按鈕[" + emFunBtn + "]沒有指定對應的方式");
                break;
        }
    }

    /// <summary>
    /// The previous and next buttons are not handled here and log a warning; the next button's text
    /// is set through SetFunctionBtn instead.
    /// </summary>
    public void SetFuncBtn_Text(ENUM_PGBtn emFunBtn, string strText)
    {
        switch (emFunBtn)
        {
            case ENUM_PGBtn.PackageViewBtnUp:
                m_PackageView.SetFuncBtn_Text(ENUM_PackageViewBtn.FuctionBtnUp, strText);
                break;
            case ENUM_PGBtn.PackageViewBtnDown:
                m_PackageView.SetFuncBtn_Text(ENUM_PackageViewBtn.FuctionBtnDown, strText);
                break;

            case ENUM_PGBtn.ExecuteBtn:
                m_ExecuBtn.Text = strText;
                break;
            case ENUM_PGBtn.Execute2Btn:
                m_Execu2Btn.Text = strText;
                break;
            case ENUM_PGBtn.Execute3Btn:
                m_Execu3Btn.Text = strText;
                break;
            case ENUM_PGBtn.Execute4Btn:
                m_Execu4Btn.Text = strText;
                break;

            default://未知的
                Debug.LogWarning("SetFuncBtn_Text:按鈕[" + emFunBtn + "]沒有指定對應的方式");
                break;
        }
    }//public void SetFuncBtn_Text(ENUM_PGBtn emFunBtn, string strText)

    /// <summary>
    /// Only the two package view buttons have icons; the up button's icon is reset to 0 each time
    /// SetFunctionBtn configures it.
    /// </summary>
    public void SetFuncBtn_Icon(ENUM_PGBtn emFunBtn, int IconID)
    {
        switch (emFunBtn)
        {
            case ENUM_PGBtn.PackageViewBtnUp:
                m_PackageView.SetFuncBtn_Icon(ENUM_PackageViewBtn.FuctionBtnUp, IconID);
                break;

            case ENUM_PGBtn.PackageViewBtnDown:
                m_PackageView.SetFuncBtn_Icon(ENUM_PackageViewBtn.FuctionBtnDown, IconID);
                break;

            default://未知的
                Debug.LogWarning("SetFuncBtn_Icon:按鈕[" + emFunBtn + "]沒有指定對應的方式");
                break;
        }
    }//public void SetFuncBtn_Icon(ENUM_PGBtn emFunBtn, int IconID)

    /// <summary>
    /// IconID 1 to 3 shows sprite PackageView_ButtonIcon{IconID}, so 2 gives
    /// PackageView_ButtonIcon2; 0, negative or larger values hide the icon.
    /// </summary>
    public void SetExecuteBtnExtPart_CostIcon(int IconID)
    {
        switch (IconID)
        {
            case 1:
            case 2:
            case 3:
                m_CostIcon.SetVisible(true);
                m_CostIcon.SetSpriteName(string.Format("PackageView_ButtonIcon{0}", IconID));
                break;

            default:
                m_CostIcon.SetVisible(false);
                break;
        }
    }

    /// <summary>
    /// This method and the check box methods that follow forward to the package view, which owns
    /// check state keyed by slot position.
    /// </summary>
    public void SetSlotCheckBoxVisible(bool bValue)
    {
        m_PackageView.ShowCheckBox(bValue);
    }//public void SetSlotCheckBoxVisible(bool bValue)

    public void SetAllSlotChecked(bool bValue)
    {
        m_PackageView.SetAllSlotChecked(bValue);
    }//public void SetAllSlotChecked(bool bValue)

    public void SetSlotChecked(List<int> CheckedSlots)
    {
        m_PackageView.SetSlotChecked(CheckedSlots);
    }//public void SetSlotChecked(List<int> CheckedSlots)

    public void SetSlotChecked(int SlotPos, bool bValue)
    {
        m_PackageView.SetSlotChecked(SlotPos, bValue);
    }//public void SetSlotChecked(int SlotPos, bool bValue)

    public bool IsSlotChecked(int SlotPos)
    {
        return m_PackageView.IsSlotChecked(SlotPos);
    }

    public List<int> GetCheckedSlots()
    {
        return m_PackageView.GetCheckedSlots();
    }//public List<int> GetCheckedSlots()

    public void SetCheckBoxFull(bool bValue)
    {
        m_PackageView.SetCheckBoxFull(bValue);
    }

    /// <summary>
    /// Returns null when the package view gives no checked list; checked slots that are hidden or
    /// missing yield null and are skipped, so the result can be shorter than the checked list.
    /// </summary>
    public List<T> GetCheckedGameData<T>() where T : I_GameData
    {
        List<int> CheckedSlots = GetCheckedSlots();

        if (CheckedSlots == null)
        {
            Debug.LogWarning("CalCost:取得的CheckedSlot是空的");
            return null;
        }

        List<T> CheckedGameDatas = new List<T>();
        foreach (int SlotPos in CheckedSlots)
        {
            T Data = GetPackageSlotGameData<T>(SlotPos);
            if (Data == null)
            {
                continue;
            }
            CheckedGameDatas.Add(Data);
        }

        return CheckedGameDatas;
    }//public List<T> GetCheckedGameData<T>()

    /// <summary>
    /// A null data object logs a warning and leaves the target unchanged; the title overrides the
    /// slot's name only when it is non-empty.
    /// </summary>
    public void ShowAssetTarget(string Title, I_GameData pGameData)
    {
        if (pGameData == null)
        {
            Debug.LogWarning("ShowAssetTarget:傳入的GameData是空的");
            return;
        }

        m_AssetTarget.SetVisible(true);
        m_AssetTarget.SetGameData(pGameData);
        if (Title != null && Title.Length > 0)
        {
            m_AssetTarget.SetName(Title);
        }
    }//public void ShowAssetTarget(string Title, I_GameData pGameData)

    public void SetAssetTargetVisible(bool bValue)
    {
        m_AssetTarget.SetVisible(bValue);
    }//public void SetAssetTargetVisible(bool bValue)

    /// <summary>
    /// The user data goes onto the target's button together with the callback.
    /// </summary>
    public void SetAssetTargetCallback(NGUIEventCallBack pCB, object UserData)
    {
        m_AssetTarget.Button.OnClickCallBack = pCB;
        m_AssetTarget.Button.SetUserData(UserData);
    }

    /// <summary>
    /// The base is shown first, then both child views.
    /// </summary>
    public override void Show()
    {
        base.Show();

        m_GameDataView.Show();
        m_PackageView.Show();
    }//public override void Show()

    public override void Hide()
    {
        // Before Initialize the fields are still null, so this returns early; the constructor path
        // and Initialize's own final Hide both depend on this guard.
        if (!IsInitialize())
        {
            return;
        }
        base.Hide();

        m_GameDataView.Hide();
        m_PackageView.Hide();
        ResetFunc();
    }//public override void Hide()

    /// <summary>
    /// Single-rule overload: it replaces the contents of the shared rule list, delegates to the
    /// list overload, then shows package size with false, where Refresh_TitleBar passes true; it
    /// reads m_PackageBaseParam, so configuration must come first.
    /// </summary>
    public void ShowPackageView(I_GameDataFilterRule FilterRule, bool bFullSlot = true, bool bClearGameDataView = true)
    {
        m_FilterRules.Clear();
        m_FilterRules.Add(FilterRule);
        ShowPackageView(m_FilterRules, bFullSlot, bClearGameDataView);
        m_TitleBar.ShowPackageSize(m_PackageBaseParam.ShowSize, false);
    }//public void ShowPackageView(...)

    public void Refresh_TitleBar()
    {
        m_TitleBar.ShowPackageSize(m_PackageBaseParam.ShowSize, true);
    }

    /// <summary>
    /// Fills the slots with data matching the filter rules; the parameter's bAutoSelectSlot decides
    /// whether a slot is selected automatically; this overload does not update the title's size
    /// display.
    /// </summary>
    public void ShowPackageView(List<I_GameDataFilterRule> FilterRules, bool bFullSlot = true, bool bClearGameDataView = true)
    {
        if (bClearGameDataView)
            m_GameDataView.ResetUI();

        m_PackageView.ShowData(FilterRules, m_PackageBaseParam.bAutoSelectSlot, bFullSlot);
    }

    /// <summary>
    /// Records the position, shows the data, and then notifies the caller's callback unless bNoity
    /// is false; that callback comes only from SetPackageFuncByParam and is cleared by ResetFunc.
    /// </summary>
    public void ShowGameDataInfo(int SlotPos, I_GameData pGameData, bool bNoity = true)
    {
        m_NowShowSlotPos = SlotPos;
        m_GameDataView.ShowGameData(pGameData, true);
        if (m_pGameDataOnSelectedCB != null && bNoity == true)
            m_pGameDataOnSelectedCB(SlotPos, pGameData);
    }//public void ShowGameDataInfo(int SlotPos, I_GameData pGameData)

    public cUIGameDataViewNewSlot GetGameDataViewSlot()
    {
        return m_GameDataView.GetGameDataViewSlot();
    }

    public void SetGameDataViewBGType(int Type)
    {
        m_GameDataView.SetTargetSlotBGType(Type);
    }

    /// <summary>
    /// Does nothing when there are no slots, and maps positions greater than the count to 0 (with
    /// 20 slots, 25 becomes 0). After resetting the scroll, it scrolls to the slot if the content
    /// can scroll, and otherwise shows the slot's data directly.
    /// </summary>
    public void SetFocusOnSlot(int SlotPos)
    {
        int PackageSlotCount = m_PackageView.GetPackageSlotCount();
        if (PackageSlotCount == 0) return;
        if (SlotPos > PackageSlotCount) SlotPos = 0;
        m_PackageView.GetScrollView().ResetPosition();
        if (m_PackageView.GetScrollView().shouldMoveVertically || m_PackageView.GetScrollView().shouldMoveHorizontally)
        {
            m_PackageView.SetFocusOnSlot(SlotPos);
        }
        else
            m_PackageView.ShowSlotData(SlotPos);
    }//public void SetFocusOnSlot(int SlotPos)

    /// <summary>
    /// A position with no slot is ignored without a warning.
    /// </summary>
    public void SetSlotVisible(int SlotPos, bool bValue)
    {
        cUIPackageSlot pSlot = m_PackageView.GetPackageSlot(SlotPos);
        if (pSlot == null) return;
        pSlot.SetVisible(bValue);
    }

    public void SetSortOption(List<cSelectOption> SortOptions)
    {
        m_TitleBar.SetSortOption(SortOptions);
    }

    public int GetPackageSlotCount()
    {
        return m_PackageView.GetPackageSlotCount();
    }

    public int GetNowShowSlotPos()
    {
        return m_NowShowSlotPos;
    }

    public cUIPackageSlot GetPackageSlot(int SlotPos)
    {
        return m_PackageView.GetPackageSlot(SlotPos);
    }

    public void SetAllDataNewFalse()
    {
        if (m_PackageView == null) return;
        m_PackageView.SetAllDataNewFalse();
    }

    /// <summary>
    /// Hidden slots count as empty and return default(T), the same as missing ones.
    /// </summary>
    public T GetPackageSlotGameData<T>(int SlotPos) where T : I_GameData
    {
        cUIPackageSlot pSlot = m_PackageView.GetPackageSlot(SlotPos);
        if (pSlot == null || pSlot.IsVisible() == false)
        {
            return default(T);
        }
        return pSlot.GetGameData<T>();
    }

    /// <summary>
    /// Unlike the getter, this logs a warning when the slot is hidden or missing, and then leaves
    /// it unchanged.
    /// </summary>
    public void SetSlotGameData(int SlotPos, I_GameData pGameData)
    {
        cUIPackageSlot pSlot = m_PackageView.GetPackageSlot(SlotPos);
        if (pSlot == null || pSlot.IsVisible() == false)
        {
            Debug.LogWarning("SetSlotGameData:無法取得SlotPos[" + SlotPos + "]上的PackageSlot");
            return;
        }
        pSlot.SetGameData(pGameData);
    }

    /// <summary>
    /// Visits positions 0 to count minus 1, skipping hidden or missing slots and logging slots that
    /// have no data; with a null callback the loop still runs and logs.
    /// </summary>
    public void ForEachSlot(ForEachPackageSlotCallBack pCB)
    {
        int cnt = GetPackageSlotCount();
        for (int i = 0; i < cnt; ++i)
        {
            cUIPackageSlot pSlot = GetPackageSlot(i);
            if (pSlot == null || pSlot.IsVisible() == false)
            {
                continue;
            }
            
            I_GameData pData = pSlot.GetGameData();
            if (pData == null)
            {
                Debug.LogWarning("UI_PackageBaseNew:ForEachSlot[" + i + "]中的GameData是空的");
                continue;
            }

            if (pCB != null)
            {
                pCB(i, pData);
            }
        }//for (int i = 0; i < cnt; ++i)
    }//public void ForEachSlot(ForEachPackageSlotCallBack pCB)

    /// <summary>
    /// Initializes on demand, so callers can get the persistent title copy before the screen is
    /// ever shown.
    /// </summary>
    public GameObject GetTitleGameObject()
    {
        if (!IsInitialize())
            Initialize();

        return m_TitleGameObject;
    }

    public cUIPackageTitle GetTitleBar()
    {
        return m_TitleBar;
    }

    public GameObject GetGameDataView_PackagetIconGameObject()
    {
        return m_GameDataView.GetTargetSlotIconGameObject();
    }

    public GameObject GetGameDataView_TargetSlotGameObject()
    {
        return m_GameDataView.GetTargetSlotGameObject();
    }

    /// <summary>
    /// Initializes on demand, because the package view's slot template only exists after
    /// Initialize.
    /// </summary>
    public GameObject ClonePacageSlotGameObject()
    {
        if (!IsInitialize())
            Initialize();
        return m_PackageView.CloneSlotGameObject();
    }//public GameObject ClonePacageSlotGameObject()

    /// <summary>
    /// Default selection handler from the package view; it does nothing unless the parameter
    /// enabled bAutoShowSelectedTarget. It shows the data (which notifies the caller), plays the
    /// slot effect, marks the selected frame, and handles data flagged as new.
    /// </summary>
    void OnGameDataOnSelected(int SlotPos, I_GameData pGameData)
    {
        if (m_bAutoShowSelectTarget)
        {
            ShowGameDataInfo(SlotPos, pGameData);

            PlaySelectedEffect_OnPackageSlot(SlotPos);

            m_PackageView.SetPackageSlotSelectedFrameVisible(SlotPos);

            //設定為舊資料
            if (pGameData != null && pGameData.CheckNewData())
            {
                cUIPackageSlot slot = GetPackageSlot(SlotPos);
                if (slot != null)
                {
                    // Check box visibility is saved before SetGameData and restored after it, so
                    // re-applying the data keeps the slot's check box state.
                    bool temp = slot.IsCheckedBoxVisible();
                    slot.SetGameData(pGameData);
                    slot.ShowCheckBox(temp);
                }
                UI_FunctionBar.Instance.CheckNewItem();
            }//if (pGameData != null && pGameData.CheckNewData())
        }//if (m_bAutoShowSelectTarget)
    }//void OnGameDataOnSelected(int SlotPos, I_GameData pGameData)

    /// <summary>
    /// Installed by SetPackageFuncByParam unless the caller provides its own slot-click callback.
    /// </summary>
    void OnPackageSlotOnSelected(cUIPackageSlot pSlot)
    {
        m_PackageView.ShowSlotData(pSlot.GetSlotPos());
    }

    public void SpritePackageSlotToCenter(int SlotPos)
    {
        m_PackageView.SpritePackageSlotToCenter(SlotPos);
    }

    //PackageSlot點下時的特效
    //此特效會加到被點選的PackageSlot下(PackageSlotRoot)
    void PlaySelectedEffect_OnPackageSlot(int SlotPos)
    {
        // A missing slot logs a warning and no effect is played.
        cUIPackageSlot pSlot = m_PackageView.GetPackageSlot(SlotPos);
        if (pSlot == null)
        {
            Debug.LogWarning("PlaySelectedEffect_OnPackageSlot:無取得SlotPos[" + SlotPos + "]");
            return;
        }

        PlaySlotSelectedEffect(pSlot.GetRootGameObject());
    }//void PlaySelectedEffect_OnPackageSlot(int SlotPos)

    /// <summary>
    /// The effect field is static, so only one slot-selection effect exists across all callers; the
    /// old one is destroyed before effect 3005 is created. On failure the field stays null, and on
    /// success the effect is parented under the target at offset (0, -9, 0).
    /// </summary>
    public static void PlaySlotSelectedEffect(GameObject TargetGameObject)
    {
        if (m_SlotSelectParticleEffect != null)
            GameObject.Destroy(m_SlotSelectParticleEffect);

        m_SlotSelectParticleEffect = C_EffectCreator.CreateEffect_Position(3005, Vector3.zero, false);
        if (m_SlotSelectParticleEffect == null)
        {
            Debug.LogWarning("OnGameDataOnSelected:建立選取特效[" + 3005 + "]失敗");
            return;
        }

        NGUICustomTools.AddGameObject(TargetGameObject, m_SlotSelectParticleEffect, new Vector3(0, -9, 0));
    }

    //PackageBase選中物品時的特效
    void PlaySelectedEffect_GameDataView()
    {
        if (m_GameViewParticleEffect != null)
            GameObject.Destroy(m_GameViewParticleEffect);

        m_GameViewParticleEffect = C_EffectCreator.CreateEffect_Position(3006, Vector3.zero, false);
        if (m_GameViewParticleEffect == null)
        {
            Debug.LogWarning("OnGameDataOnSelected:建立選取特效[" + 3006 + "]失敗");
            return;
        }

        Vector3 pos = m_GameDataView.GetTargetSlotPosition();
        pos.y = 1000.2f;
        m_GameViewParticleEffect.transform.position = pos;
    }//void PlaySelectedEffect_GameDataView()
    #endregion

    #region 建構子&變數
    /// <summary>
    /// Set from the parameter in SetPackageFuncByParam, called from ShowGameDataInfo, and cleared
    /// by ResetFunc.
    /// </summary>
    GameDataOnSelectedCallBack m_pGameDataOnSelectedCB;
    /// <summary>
    /// Reused by the single-rule ShowPackageView overload, which clears and refills it on each
    /// call.
    /// </summary>
    List<I_GameDataFilterRule> m_FilterRules = new List<I_GameDataFilterRule>();
    /// <summary>
    /// Null until SetPackageFuncByParam runs; ShowBackground, GetBtnSettingByType, ShowPackageView
    /// and Refresh_TitleBar all read it.
    /// </summary>
    UIPackageBaseParam m_PackageBaseParam;

    /// <summary>
    /// Static effect handles, kept so each new effect can destroy the previous one before replacing
    /// it.
    /// </summary>
    static GameObject m_SlotSelectParticleEffect;
    static GameObject m_GameViewParticleEffect;
    #endregion
}//UI_PackageBaseNew
