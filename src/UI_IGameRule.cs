/*
 * Runs a game-rules screen on top of NGUIChild. Initialize wires the OK button and a cloned title
 * bar, then hides the screen. SetShowGameRole stores a return target and an optional OK callback
 * before opening. Both opening and going back branch on whether that target is SystemMain. That
 * path opens through UI_FunctionBar and returns by re-showing UI_SystemMain and the bar, while any
 * other target simply shows and hides this screen.
 */
using System;
using UnityEngine;
using GameFramework;

/// <summary>
/// UI_IGameRule
/// 遊戲規則
/// 【小冊子-遊戲玩法】
/// </summary>
public  class UI_IGameRule:NGUIChild
{    
    protected NGUIEventCallBack m_pOkCB;
    protected cUIPackageTitle m_TitleBar = new cUIPackageTitle();
    protected ENUM_Function m_emReturn = ENUM_Function.Null;

    protected UI_IGameRule(string GUI_PREFAB_PATH) : base(GUI_PREFAB_PATH)
    {
    }

    public override void Initialize()
    {
        // Repeat calls return here, so the OK handler and title clone are set up only once.
        if(IsInitialize())
        {
            return;
        }

        base.Initialize();

        //按鈕
        NGUICustomTools.SetButton(m_BaseGUI, "OkBtn", OnOkBtn_Click, null, SOUND_TYPE.Button);

        //標題
        InitTitle();
  
        //由於有些GUI沒有PACKAGE_TITLE，不能force到0~1的EffectTime
        this.EnalbeFadeEffect(true);
    
        // The screen starts hidden and is opened only through SetShowGameRole.
        Hide();
    }

    private void InitTitle()
    {
        m_TitleBar.Init_ByAutoClone(m_BaseGUI, 713);
        // The title bar's previous button uses the same back logic that OK falls back to when no
        // callback is set.
        m_TitleBar.SetPreBtn_CB(OnBack_Click);
        m_TitleBar.SetBackgroundForButton_Visible(false);
    }

    /// <summary>
    /// 設定返回的界面與確認CallBack，並開啟遊戲規則.
    /// 1.如果是SystemMain，就經由UIFunctionBar開啟.
    /// 2.如果是其他，就直接顯示.
    /// </summary>
    public void SetShowGameRole(ENUM_Function emReturn, NGUIEventCallBack pOkCB)
    {
        m_pOkCB = pOkCB;

        m_emReturn = emReturn;
        // The target chosen here is kept in m_emReturn, so OnBack_Click later takes the matching
        // return path.
        if (m_emReturn == ENUM_Function.SystemMain)
        {
            UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction(), true);
            // The function bar is opened for this screen's function and then hidden straight away.
            UI_FunctionBar.Instance.Hide();
        }
        else
        {
            this.Show();
        }
    }

    protected override void ChangePackageTitleParentOnUI()
    {
        m_TitleBar.ChangeParentGameObject(true);
    }

    protected override void ChangePackageTitleParentOutUI()
    {
        m_TitleBar.ChangeParentGameObject(false);
    }

    void OnBack_Click(NGUIElement Element, System.Object UserData)
    {
        if (m_emReturn == ENUM_Function.SystemMain)
        {
            UI_SystemMain.Instance.Show_ForReturn();
            UI_FunctionBar.Instance.Show();
        }
        else
        {
            this.Hide();
        }

    }

    void OnOkBtn_Click(NGUIElement Element, System.Object UserData)
    {
        // Without a callback, OK acts exactly like back, so a SystemMain target returns to the
        // main screen instead of only hiding.
        if (m_pOkCB != null)
        {
            m_pOkCB(Element, UserData);
            this.Hide();
        }
        else
        {
            OnBack_Click(Element, UserData);
        }
    }
}
