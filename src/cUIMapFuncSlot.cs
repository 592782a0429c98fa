/*
 * Buttons in the map's function bar. Init binds a button's label, click handler and lock/new icons
 * to a named game function. A click checks whether that function is open and either shows the
 * disabled notice or runs the subclass's DoFunc. CheckNew lets each subclass drive the new icon.
 * The lock icon is visible exactly when the function is closed, and the Active and PetTraining
 * subclasses read it, so CheckFuncEnable has to run before their CheckNew for the result to be
 * current.
 */
using System;
using UnityEngine;
using GameFramework;

/// <summary>
/// 用來處理地圖下面FunctionBar的Slot
/// </summary>
public class cUIMapFuncSlot
{
    protected string m_FunctionName = string.Empty;

    protected GameObject m_RootObj = null;
    protected NGUIButton m_Btn = null;
    protected NGUISprite m_LockIcon = null;
    protected NGUISprite m_NewIcon = null;

    public cUIMapFuncSlot()
    {

    }

    public void Init(GameObject RootObj, int StrID, string FunctionName)
    {
        m_Btn = NGUICustomTools.GetChild<NGUIButton>(RootObj);
        m_Btn.OnClickCallBack = OnBtn_Click;
        m_Btn.SetClickSound("sound002");
        m_Btn.Text = GameDataDB.StrID(StrID);
        m_Btn.MakePixelPerfect();

        m_LockIcon = NGUICustomTools.GetChild<NGUISprite>(RootObj, "OnLock");
        m_NewIcon = NGUICustomTools.GetChild<NGUISprite>(RootObj, "NewIcon");
        // Both icons start hidden; after this only CheckFuncEnable sets the lock icon.
        m_LockIcon.SetVisible(false);
        m_NewIcon.SetVisible(false);
        m_FunctionName = FunctionName;
    }

    void OnBtn_Click(NGUIElement element, System.Object obj)
    {
        // Passing false asks for no user guide on a click; the call also refreshes the lock icon.
        if (CheckFuncEnable(false) == false)
        {
            UI_FunctionBarNotify.Instance.SetShowDisableNotify(m_FunctionName);
            return;
        }
        DoFunc();
    }

    /// <summary>
    /// 檢查功能是否開啟，有的話更新介面
    /// </summary>
    /// <param name="bShowUserGuide"></param>
    public bool CheckFuncEnable(bool bShowUserGuide)
    {
        bool Visible = UI_FunctionBar.CheckGameFunctionOpen(m_FunctionName, bShowUserGuide);
        m_LockIcon.SetVisible(!Visible);
        return Visible;
    }

    /// <summary>
    /// The base versions only log a warning, and each subclass shown overrides both.
    /// </summary>
    protected virtual void DoFunc()
    {
        Debug.LogWarning("cUIMapFuncSlot的子類別沒有實作DoFunc");
    }

    public virtual void CheckNew()
    {
        Debug.LogWarning("cUIMapFuncSlot的子類別沒有實作CheckNew");
    }
}

public class cUIMapFuncSlot_PVP : cUIMapFuncSlot
{
    public cUIMapFuncSlot_PVP()
    {

    }

    protected override void DoFunc()
    {
        UI_FunctionBar.Instance.OpenFunctionBarUI(UI_PVPMain.Instance.GetFunction(), true);
    }
    /// <summary>
    /// This override always hides the new icon.
    /// </summary>
    public override void CheckNew()
    {
        m_NewIcon.SetVisible(false);
    }
}

public class cUIMapFuncSlot_Active : cUIMapFuncSlot
{
    public cUIMapFuncSlot_Active()
    {
    }

    protected override void DoFunc()
    {
        UI_FunctionBar.Instance.OpenFunctionBarUI(UI_CompaignMain.Instance.GetFunction(), true);
    }

    public override void CheckNew()
    {
        //只在功能開啟的時候判斷是否有新活動
        if (m_LockIcon.GetVisible() == false)
        {//顯示Icon
            // The new icon follows whether a new-day campaign exists.
            bool bNewDay = UI_CompaignLimitTime.Instance.CheckHasNewDayCompaign();
            m_NewIcon.SetVisible(bNewDay);
        }
    }
}

public class cUIMapFuncSlot_PetTraining : cUIMapFuncSlot
{
    public cUIMapFuncSlot_PetTraining()
    {
    }

    protected override void DoFunc()
    {
        UI_PetTraining.Instance.SetShowPetTraining();
    }

    public override void CheckNew()
    {
        //只在功能開啟的時候判斷是否可領取獎勵
        if (m_LockIcon.GetVisible() == false)
        {
            bool bNewDay = UI_PetTraining.Instance.CheckCanGetReward();
            m_NewIcon.SetVisible(bNewDay);
        }
    }
}
