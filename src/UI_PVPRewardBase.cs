/*
 * Base screen for the PVP reward pages, meant to be subclassed. Initialize runs once: it sets the
 * labels and the claim button, builds the title bar and turns on the fade effect. SetShowPVPReward
 * and Show_ForReturn differ only in fade direction, and both open the function bar. Show calls
 * base.Show, then ShowPlayerInfo, then ShowPVPRewardInfo, which builds the reward list through
 * CrateRankData only while m_pRewardDatas is null. The virtual hooks only log here, so subclasses
 * fill in player info, data building and claiming.
 */
#region

using System.Collections.Generic;
using GameFramework;
using UnityEngine;

#endregion

/// <summary>
///     PVP的獎勵基底
/// </summary>
public class UI_PVPRewardBase : NGUIChild
{
    /// <summary>
    /// Set only through SetRewardState; nothing in this class reads it, so subclasses decide what
    /// it gates.
    /// </summary>
    protected bool m_bPVPRewardState;
    /// <summary>
    /// Stays null until a subclass's CrateRankData assigns it; while null, every reward-info
    /// refresh tries to build it again.
    /// </summary>
    protected List<I_GameData> m_pRewardDatas;
    /// <summary>
    /// Created with the page, set up once in InitTitle and moved between parents by the two title
    /// overrides below.
    /// </summary>
    private readonly cUIPackageTitle m_TitleBar = new cUIPackageTitle();

    public UI_PVPRewardBase(string UIPrefabName)
        : base(UIPrefabName)
    {
    }

    #region 基本Function

    #region 設定Controller相關

    //-----------------------------/
    //設定Controller相關------------
    //-----------------------------/

    public override void Initialize()
    {
        // Makes repeat calls harmless, so the button callback is not bound twice and the title is
        // not cloned a second time.
        if (IsInitialize()) return;

        base.Initialize();

        GameObject Labels = NGUICustomTools.GetGameObject(m_BaseGUI, "Labels", true);

        NGUICustomTools.SetLabel(Labels, "RankLab", 619);
        NGUICustomTools.SetLabel(Labels, "RewardContentLab", 626);
        // The claim button: the subclass claims the reward of the role's place.
        NGUICustomTools.SetButton_withIgnoreLock(m_BaseGUI, "GetRewardBtn", OnGetRewardBtn_Click, null, 554, "sound002");

        InitTitle();

        EnalbeFadeEffect(true);
    }

    /// <summary>
    ///     建立上方返回Title
    /// </summary>
    private void InitTitle()
    {
        // 封裝初始化(自動複製)
        m_TitleBar.Init_ByAutoClone(m_BaseGUI, UI_Title.TitleText.REWARD);
        // 設定按鈕輸入事件
        m_TitleBar.SetPreBtn_CB(OnPreBtn_Click);
    }

    /// <summary>
    ///     從Home進來
    /// </summary>
    public void SetShowPVPReward()
    {
        // The fade type must be set before the page fades in: entry from Home uses the next-page
        // fade, while Show_ForReturn uses the previous-page fade.
        SetFadeInType_NextPage();
        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction(), true);
    }

    /// <summary>
    ///     從內頁退回的顯示
    /// </summary>
    public void Show_ForReturn()
    {
        SetFadeInType_PrevPage();
        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction(), true);
    }

    /// <summary>
    ///     一般的顯示
    ///導入，其它子類別直接呼叫這一個
    /// </summary>
    public override void Show()
    {
        base.Show();
        ShowPlayerInfo();
        // This runs after the player info. With the default CrateRankData, which only logs,
        // m_pRewardDatas stays null and each Show retries the build.
        ShowPVPRewardInfo();
    }

    /// <summary>
    ///     顯示玩家資訊
    /// </summary>
    public virtual void ShowPlayerInfo()
    {
        Debug.Log(UIName() + ".ShowPlayerInfo()尚未實作 顯示玩家身本的資訊");
    }

    /// <summary>
    ///     顯示PVP 獎堨資料，導入要在子類別實作
    /// </summary>
    public virtual void ShowPVPRewardInfo()
    {
        // 如果還沒有獎勵資料，則建立資料
        if (m_pRewardDatas == null) CrateRankData();
    }

    /// <summary>
    ///     建立獎勵資料，導入要在子類別實作
    /// </summary>
    public virtual void CrateRankData()
    {
        // An override should assign m_pRewardDatas; otherwise this runs again on every Show.
        Debug.Log(UIName() + ".CrateRankData()尚未實作 建立獎勵資料");
    }

    /// <summary>
    ///     設定領取PVP排行狀態
    /// </summary>
    /// <param name="bValue"></param>
    public void SetRewardState(bool bValue)
    {
        Debug.Log("領取PVP排行獎勵狀態:" + bValue);
        // Only stores the flag and logs it; no display is refreshed here.
        m_bPVPRewardState = bValue;
    }

    #endregion

    #region 改變Title的父物件至外面

    //------------------------------------/
    //改變Title的父物件至外面---------------
    //------------------------------------/

    /// <summary>
    ///     改變父物件至背景元件上
    /// </summary>
    protected override void ChangePackageTitleParentOnUI()
    {
        // Passes true when the title goes onto the background element and false when it moves
        // outside; the two overrides differ only in this argument.
        m_TitleBar.ChangeParentGameObject(true);
    }

    /// <summary>
    ///     改變父物件至元件外
    /// </summary>
    protected override void ChangePackageTitleParentOutUI()
    {
        m_TitleBar.ChangeParentGameObject(false);
    }

    #endregion

    #region 按鈕事件

    //------------------------------------/
    //按鈕事件-------------------------------
    //------------------------------------/

    /// <summary>
    ///     按下上一步時
    /// </summary>
    /// <param name="Element"></param>
    /// <param name="UserData"></param>
    private void OnPreBtn_Click(NGUIElement Element, object UserData)
    {
        // The title's back button shares the device return-key path, so both leave the page the
        // same way.
        OnDeviceReturnBtnPress();
    }

    /// <summary>
    ///     領獎按鈕按下，導入要在子類別實作
    /// </summary>
    /// <param name="Element"></param>
    /// <param name="UserData"></param>
    public virtual void OnGetRewardBtn_Click(NGUIElement Element, object UserData)
    {
        // The claim button is bound to this in Initialize, so without an override a press only
        // logs.
        Debug.Log(UIName() + ".OnGetRewardBtn_Click()尚未實作 領獎");
    }

    #endregion

    #endregion
}
