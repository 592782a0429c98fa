/*
 * Base screen for a PVP ranking page. Initialize binds the reward button, the title labels and the
 * title bar's back callback. SetShowPVPRank fades the page in, opens the function bar and requests
 * role rankings. Rank requests are throttled by a timer that ReleaseUI zeroes. The title bar's
 * back button and the device back button both lead to the PVP main screen, and subclasses override
 * the virtual hooks to fill in player info, lists and reward handling.
 */
using System;
using System.Collections.Generic;
using GameFramework;
using UnityEngine;

public class UI_PVPRankBase : GameFramework.NGUIChild
{
    //
    // Public Field
    //
    public cUIPackageTitle m_TitleBar = new cUIPackageTitle();

    //
    // Protected Field
    //
    protected Dictionary<int, S_RolePVPQueryData > m_PVPRankData = new Dictionary<int, S_RolePVPQueryData>();

    //
    // Private Field
    //
    float m_MyRankUpdateTimer;
    int m_NowShowSlot;

    //
    // Constructor
    //
    public UI_PVPRankBase(string UIPrefabName) : base(UIPrefabName) { }

    //
    // Override Function
    //
    public override void Initialize()
    {
        // Guard so that repeated Initialize calls don't bind the buttons again or rerun the base
        // setup.
        if (IsInitialize())
        {
            return;
        }
        base.Initialize();

        NGUICustomTools.SetButton_withIgnoreLock(m_BaseGUI, "GetRewardBtn", OnGetRewardBtn_Click, null, 610, "sound002");
        NGUICustomTools.SetLabel(m_BaseGUI, "RankSortDescLab", string.Empty);

        //設定Title區塊資訊
        GameObject TitleObj = NGUICustomTools.GetGameObject(m_BaseGUI, "RankTitleLabels");
        NGUICustomTools.SetLabel(TitleObj, "RankLab" , 619);
        NGUICustomTools.SetLabel(TitleObj, "NameLab", 617);

        

        // InitTitle is virtual, and the back callback is only registered here, so an override that
        // skips base.InitTitle leaves the title bar's back button with no action.
        InitTitle();
        EnalbeFadeEffect(true);
    }

    public override void ReleaseUI()
    {
        base.ReleaseUI();

        // Zeroing the timer lets the next GetRankData call send its request at once instead of
        // waiting out the ten-minute window.
        m_MyRankUpdateTimer = 0;
    }

    public virtual void InitTitle()
    {
        m_TitleBar.SetPreBtn_CB(OnPreBtn_Click);
    }

    public virtual void SetShowPVPRank()
    {
        SetFadeInType_NextPage();
        UI_FunctionBar.Instance.OpenFunctionBarUI( GetFunction(), true);
        GetRankData(ENUM_PVPType.Role);
    }

	/// <summary>
	/// Used when coming back from a deeper page: it fades in as a previous page and sends no new
	/// rank request, so the rows already held in m_PVPRankData stay.
	/// </summary>
	public void Show_ForReturn()
    {
        SetFadeInType_PrevPage();
        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction(), true);
    }

    protected override void ChangePackageTitleParentOnUI()
    {
        m_TitleBar.ChangeParentGameObject(true);
    }

    protected override void ChangePackageTitleParentOutUI()
    {
        m_TitleBar.ChangeParentGameObject(false);
    }

    //
    // Public Function
    //
    public override bool OnDeviceReturnBtnPress()
    {
        // Back always goes to the PVP main screen, and returning true marks the press as handled.
        UI_PVPMain.Instance.Show_ForReturn();
        return true;
    }

    public override void Show()
    {
        base.Show();

        // Runs on every Show, so the player info is refreshed each time the screen appears.
        ShowPlayerInfo();
    }

    public virtual void ShowPlayerInfo()
    {
        GameDebug.Log(UIName() + ".ShowPlayerInfo()尚未實作 顯示玩家身本的資訊");
    }

    void ShowRankContainer()
    {
        GameDebug.Log(UIName() + ".ShowRankContainer()尚未實作 顯示所有排名");
    }

    public virtual void ContainerShowGameList(List<I_GameData> datas)
    {
        GameDebug.Log(UIName() + ".ContainerShowGameList()尚未實作 Container顯示遊戲資料");
    }

    //
    // Network Function
    //
    public void GetRankData( ENUM_PVPType emPVPType )
    {
        // realtimeSinceStartup ignores Time.timeScale, so slowing or pausing game time doesn't
        // stretch the throttle window.
        float CurTime = Time.realtimeSinceStartup;

        //十分鐘內不能要求兩次
        if ( m_MyRankUpdateTimer != 0 &&  (CurTime - m_MyRankUpdateTimer) < 600f )
        {
            return;
        }

        // The timer is set before the request goes out, so the window also applies when the
        // response fails.
        m_MyRankUpdateTimer = CurTime;

        UI_WaitRespone.Instance.Show();
        // Resets the slot cursor and clears the cached rows, so the response fills an empty table
        // starting from page 0.
        m_NowShowSlot = 0;
        m_PVPRankData.Clear();
        JsonSlot_PVP.GetPVPRank(emPVPType , 0);
    }

    public void UpdateRankData(S_RolePVPQueryData pRoleData)
    {
        GameDebug.Log(UIName() + ".UpdateRankData()尚未實作 更新排行資料");
    }

    void ShowRankGameMessage(S_RolePVPQueryData pRoleData)
    {
        GameDebug.Log(UIName() + ".ShowRankGameMessage()尚未實作 顯示排行等級的資訊");
    }

    void OnPreBtn_Click(NGUIElement Element, System.Object UserData)
    {
        // Sends the title bar's back button down the same path as the device back button.
        OnDeviceReturnBtnPress();
    }

    public virtual void OnGetRewardBtn_Click(NGUIElement Element, System.Object UserData)
    {
        GameFramework.GameDebug.Log(UIName() + ".OnGetRewardBtn_Click()尚未實作 領獎處理");
    }
}
