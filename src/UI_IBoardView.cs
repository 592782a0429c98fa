/*
 * Base page that shows a list of board slots through the shared UI_BoardView singleton rather than
 * a view of its own. Show initializes both itself and the board view when needed, registers the
 * back-button handler, clears m_SlotDatas, lets the subclass refill it through
 * CreateBoardSlotData, then passes the list to ShowBoardView. Each CreateSlotData overload builds
 * one cBoardSlotData and appends it, so they are meant to be called from inside
 * CreateBoardSlotData. The on-screen back button and the device return button both go to
 * ReturnPrevPage, which subclasses can override.
 */
using UnityEngine;
using System.Collections.Generic;
using GameFramework;
using System;

/// <summary>
/// Holds one slot's display data. TitleStr, TitleIcon, emCostType and Cost keep their defaults
/// unless an overload that takes them is used.
/// </summary>
public class cBoardSlotData : I_GameData
{
    public string Name;
    public string Desc;
    public ENUM_MoneyType emCostType;
    public string Icon;
    public string Cost;
    public NGUIEventCallBack CallBack;
    public System.Object UserData;

    public string TitleStr;
    public string TitleIcon;

    public bool bLightBG;
    public string EndTime;
}

public class UI_IBoardView :NGUIChild
{
    /// <summary>
    /// ReleaseUI, GetGameObject, Hide and the fade setters forward to this view, so Initialize must
    /// have run first, because this field is only assigned there.
    /// </summary>
    protected UI_BoardView m_BoardView;

    private bool m_bInit = false;

    /// <summary>
    /// Rebuilt on every Show: it is cleared and then refilled by CreateBoardSlotData.
    /// </summary>
    protected List<cBoardSlotData> m_SlotDatas = new List<cBoardSlotData>();

    public UI_IBoardView(string UIPrefabName) : base(UIPrefabName)
    {
    }

    public override void Initialize()
    {
        m_bInit = true;
        m_BoardView = UI_BoardView.Instance;  
    }

    public override void ReleaseUI()
    {
        // Clearing the flag after releasing the board view makes the next Show call Initialize
        // again and fetch the instance anew.
        m_BoardView.ReleaseUI();
        m_bInit = false;

        base.ReleaseUI();
    }

    public override bool IsInitialize()
    {
        return m_bInit;
    }

    public override GameObject GetGameObject()
    {
        return m_BoardView.GetGameObject();
    }

    /// <summary>
    /// Subclasses override this to call CreateSlotData once per slot. The base only logs a warning,
    /// so the board is shown with no slots.
    /// </summary>
    protected virtual void CreateBoardSlotData()
    {
        Debug.LogWarning("UI_IBoardView的子類別沒有實作CreateBoardSlotData");
    }

    /// <summary>
    /// Looks up the name and description text by string-table ID through GameDataDB.StrID. The cost
    /// fields are left unset.
    /// </summary>
    protected void CreateSlotData(int NameStrID, int DescStrID, string Icon, NGUIEventCallBack pCallBack, System.Object UserData = null, bool bLightBG = false, string EndTime = "")
    {
        cBoardSlotData Data = new cBoardSlotData();
        Data.Name = GameDataDB.StrID(NameStrID);
        Data.Desc = GameDataDB.StrID(DescStrID);
        Data.Icon = Icon;
        Data.CallBack = pCallBack;
        Data.UserData = UserData;
        Data.bLightBG = bLightBG;
        Data.EndTime = EndTime;
        m_SlotDatas.Add(Data);
    }

    /// <summary>
    /// Despite the parameter names, both strings are stored as display text as they are, with no
    /// lookup.
    /// </summary>
    protected void CreateSlotData(string NameStrID, string DescStrID, string Icon, NGUIEventCallBack pCallBack, System.Object UserData, bool bLightBG = false, string EndTime = "")
    {
        cBoardSlotData Data = new cBoardSlotData();
        Data.Name = NameStrID;
        Data.Desc = DescStrID;
        Data.Icon = Icon;
        Data.CallBack = pCallBack;
        Data.UserData = UserData;
        Data.bLightBG = bLightBG;
        Data.EndTime = EndTime;
        m_SlotDatas.Add(Data);
    }

    protected void CreateSlotData(string NameStr, string DescStr, ENUM_MoneyType CostIconType, int Cost, string Icon, NGUIEventCallBack pCallBack, System.Object UserData, bool bLightBG = false, string EndTime = "")
    {
        cBoardSlotData Data = new cBoardSlotData();
        Data.Name = NameStr;
        Data.Desc = DescStr;
        Data.Icon = Icon;
        Data.emCostType = CostIconType;
        // Stored as text, so a cost of 150 becomes "150".
        Data.Cost = Cost.ToString();
        Data.CallBack = pCallBack;
        Data.UserData = UserData;
        Data.bLightBG = bLightBG;
        Data.EndTime = EndTime;

        m_SlotDatas.Add(Data);
    }

    /// <summary>
    /// Same as the previous overload, plus a title string and title icon.
    /// </summary>
    protected void CreateSlotData(string NameStr, string TitleStr, string TitleIcon, string DescStr, ENUM_MoneyType CostIconType, int Cost, string Icon, NGUIEventCallBack pCallBack, System.Object UserData, bool bLightBG = false, string EndTime = "")
    {
        cBoardSlotData Data = new cBoardSlotData();
        Data.Name = NameStr;
        Data.TitleStr = TitleStr;
        Data.TitleIcon = TitleIcon;
        Data.Desc = DescStr;
        Data.Icon = Icon;
        Data.emCostType = CostIconType;
        Data.Cost = Cost.ToString();
        Data.CallBack = pCallBack;
        Data.UserData = UserData;
        Data.bLightBG = bLightBG;
        Data.EndTime = EndTime;

        m_SlotDatas.Add(Data);
    }

    public override void Show()
    {
        if (!IsInitialize())
            Initialize();

        m_bActive = true;
        if (!m_BoardView.IsInitialize())
            m_BoardView.Initialize();

        // Set again on each Show because the board view is a shared singleton, so its back button
        // must call this page.
        m_BoardView.SetBackBtnCallBack(OnBackBtn_Click);

        // Without clearing, slots from an earlier Show would be added again.
        m_SlotDatas.Clear();
        CreateBoardSlotData();
        m_BoardView.ShowBoardView(m_SlotDatas);
    }

    public virtual void Show_ForReturn()
    {
        SetFadeInType_PrevPage();
        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction(), true);
    }

    public virtual void ReturnPrevPage()
    {
        // By default, returns to the dungeon map's function. Override it to go back somewhere
        // else.
        UI_FunctionBar.Instance.OpenFunctionBarUI(UI_DungeonMap.Instance.GetFunction(), true); 
    }

    void OnBackBtn_Click(NGUIElement Element, System.Object UserData)
    {
        ReturnPrevPage();
    }

    public override bool OnDeviceReturnBtnPress()
    {
        ReturnPrevPage();
        // Returning true reports that the device back press was handled.
        return true;
    }

    public override void Hide()
    {
        // Initializes first so that m_BoardView is set even if this page was never shown.
        if (!IsInitialize())
            Initialize();

        m_bActive = false;
        m_BoardView.Hide();
    }

    public override void SetFadeInType(ENUM_UIFadeType emFadeInType)
    {
        m_BoardView.SetFadeInType(emFadeInType);
    }

    public override void SetFadeInType_NextPage()
    {
        // Going to the next page slides in from right to left, and going back slides in from left
        // to right.
        m_BoardView.SetFadeInType(ENUM_UIFadeType.RightToLeft); 
    }

    public override void SetFadeInType_PrevPage()
    {
        m_BoardView.SetFadeInType(ENUM_UIFadeType.LeftToRight); 
    }

}
