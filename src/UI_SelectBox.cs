/*
 * Shows a list of cSelectOption entries in a slot container and reports the option the player
 * confirms through a callback. ShowOption does the setup: it fills the slots, stores the callback,
 * remembers the name of the first option flagged DefaultOption and focuses slot 0. The OK handler
 * hides the box and takes the first visible checked slot. It then invokes the callback unless that
 * option's name equals the remembered default name. Show turns the shared NGUIButton lock on and
 * Hide turns it off, which is why the OK button is registered through the ignore-lock variant.
 */
using System;
using System.Collections.Generic;
using GameFramework;
using UnityEngine;

//*****************************************************************************
// UI_SelectBox:
//*****************************************************************************
/// <summary>
/// 提供用於選取選項的UI
/// </summary>
public delegate void OnSelectedOptionCallback(cSelectOption SelectedOption);
public class UI_SelectBox : NGUIChild
{
    private UI_SelectBox() : base(GUI_PREFAB_PATH) { }
    /// <summary>
    /// Lazily creates the single instance on first access; the private constructor hands the prefab
    /// path to the base class.
    /// </summary>
    public static UI_SelectBox Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UI_SelectBox();
            }
            return _instance;
        }
    }

    /// -----
    /// public
    /// -----

    /// <summary>
    /// 初始化
    /// </summary>
    public override void Initialize()
    {
        // Repeated calls return at once, so the container and the OK handler are set up only once.
        if (IsInitialize())
            return;

        base.Initialize();

        m_SelectBoxContainer.InitContainer(m_BaseGUI,
                                            "SelectBoxPlane(ClippedView)",
                                            "SelectBoxGrid",
                                            "SelectBoxSlot",
                                            3);
        
        NGUICustomTools.SetLabel(m_BaseGUI, "TitleLab", 133);
        NGUICustomTools.SetButton_withIgnoreLock(m_BaseGUI, "OkBtn", OnOkBtn_Click, null, 50);

        EnalbeFadeEffect(true);
        SetFadeInType(ENUM_UIFadeType.ScaleIn);
    }//public override void Initialize()
    //--------------------------------------------------
    /// <summary>
    /// 釋放UI
    /// </summary>
    public override void ReleaseUI()
    {
        m_SelectBoxContainer.Release();
        base.ReleaseUI();
    }
    //--------------------------------------------------
    /// <summary>
    /// 秀出提供的選項供使用者選取
    /// </summary>
    public void ShowOption(List<cSelectOption> Options, OnSelectedOptionCallback SelectCB)
    {
        // With no options the stored callback is cleared and the box is not shown, so no stale
        // callback is kept.
        if (Options == null ||
            Options.Count == 0)
        {
            m_SelectCB = null;
            Debug.LogWarning(
                "UI_SelectBox.ShowOption:沒有提供任何選項");
            return;
        }

        this.Show();

        m_SelectBoxContainer.ShowGameListT(Options, true);
        m_SelectCB  = SelectCB;

        // 找出象徵性的Option
        m_OrgSelectName = string.Empty;
        // Only the first option flagged DefaultOption counts; if none is flagged the remembered
        // name stays empty.
        foreach (cSelectOption opt in Options)
        {
            if (opt.DefaultOption)
            {
                m_OrgSelectName = opt.Name;
                break;
            }
        }

        if (Options.Count > 0)
            m_SelectBoxContainer.FocusOnSlot(0);
    }
    //--------------------------------------------------
    public        override void Show()
    {
        base.Show();
        NGUIButton.SetLockButton(true);
    }
    public        override void Hide()
    {
        base.Hide();
        NGUIButton.SetLockButton(false);
    }

    /// <summary>
    /// 當Device的返回建觸發時
    /// </summary>
    public override bool OnDeviceReturnBtnPress()
    {
        // The return key only hides the box, so the callback is not called.
        this.Hide();
        return true;
    }//public override bool OnDeviceReturnBtnPress()
    //--------------------------------------------------
    private void OnOkBtn_Click(NGUIElement Element, System.Object UserData)
    {
        // The box hides before the slots are read; the slots are still inspected afterwards.
        this.Hide();
        List<cUISlotBase> slots = m_SelectBoxContainer.GetSlots();
        foreach (cUISelectBoxSlot slot in slots)
        {
            if (!slot.IsVisible())
                continue;

            if (slot.IsChecked())
            {
                // 如果選項有顯示Default而且為原始Select
                cSelectOption Select = slot.GetSelectedOption();
                // Confirming the option whose name matches the remembered default just closes the
                // box. For example, with options A (default) and B, checking A and pressing OK
                // hides the box without calling the callback.
                if (Select != null && Select.Name == this.m_OrgSelectName)
                    return;

                if (m_SelectCB != null)
                    m_SelectCB(slot.GetSelectedOption());

                return;
            }
        }

        // Reached only when no visible slot is checked; the callback is not called.
        Debug.LogWarning(
            "UI_SelectBox.OnOkBtn_Click:沒有任何選項被選取");
    }

    /// -----
    /// private
    /// -----

    private const string GUI_PREFAB_PATH = "SelectBoxGUI";
    private static      UI_SelectBox _instance                  = null;


    /// <summary>
    /// Set by ShowOption and cleared when ShowOption gets no options.
    /// </summary>
    private             OnSelectedOptionCallback                m_SelectCB          = null;
    private             T_UISlotContainer<cUISelectBoxSlot>     m_SelectBoxContainer    = new T_UISlotContainer<cUISelectBoxSlot>();
    private             string                                  m_OrgSelectName     = string.Empty;
}//public class UI_SelectBox : NGUIChild
