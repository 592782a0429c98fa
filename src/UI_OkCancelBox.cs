/*
 * Initialize builds the controls once and caches both buttons' layout places. Every SetNotifyBox
 * or SetOkCancelBox call goes through SetBox, which resets the text, both callbacks, the button
 * params, the check box and the button places before the box is shown. SetCancelCallback,
 * SetCheckBox and SwitchButton therefore only hold when called after it. The box's own buttons are
 * made with SetButton_withIgnoreLock, so they still answer while Show's lock is on. A click, or
 * the device return key, clears both callbacks and hides the box before calling the chosen one.
 */
using GameFramework;
using UnityEngine;

//*****************************************************************************
// UI_OkCancelBox:
//*****************************************************************************
/// <summary>
/// Singleton message box: a notice with one OK button (SetNotifyBox) or a question with OK and
/// Cancel (SetOkCancelBox). The chosen button's callback gets that button, whose user data is the
/// param given with the callback. While it is shown, other buttons are locked.
/// </summary>
public class UI_OkCancelBox : NGUIChild
{
    private UI_OkCancelBox() : base(GUI_PREFAB_PATH) { }
    public static UI_OkCancelBox Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UI_OkCancelBox();
            }
            return _instance;
        }
    }

    public override void Initialize()
    {
        if (IsInitialize())
            return;

        base.Initialize();

        m_ContentLab    = NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "ContentLab");
        m_OkBtn         = NGUICustomTools.SetButton_withIgnoreLock(m_BaseGUI, "OkBtn", OnOkBtn_Click, null, 50);
        m_CancelBtn     = NGUICustomTools.SetButton_withIgnoreLock(m_BaseGUI, "CancelBtn", OnCancelBtn_Click, null, 51);
        m_CheckBox      = NGUICustomTools.GetChild<NGUICheckBox>(m_BaseGUI, "CheckBox");
        m_CheckBoxLab   = NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "CheckBoxLab");

        // Read once, from the prefab's layout; SetBox restores these places and SwitchButton swaps
        // them.
        m_OkBtnPos      = m_OkBtn.transform.localPosition;
        m_CancelBtnPos  = m_CancelBtn.transform.localPosition;

        EnalbeFadeEffect(true);
        SetFadeInType(ENUM_UIFadeType.ScaleIn);
        // Hide does nothing unless the box is visible, so this releases the button lock only if
        // the loaded GUI started visible.
        Hide();
    }

    /// <summary>
    /// 顯示只有確定按鈕的通知
    /// </summary>
    public void SetNotifyBox(string Msg, int OkStrID = 50, MouseEventCallbackDelegate OkCB = null, System.Object Param = null)
    {
        SetBox(Msg, OkStrID, OkCB, Param);
        // With Cancel hidden, the device return key acts as OK.
        m_CancelBtn.SetVisible(false);
        Show();
    }

    /// <summary>
    /// 顯示確定/取消的詢問; 取消的回呼由 SetCancelCallback 另外設定
    /// </summary>
    public void SetOkCancelBox(string Msg, int OkStrID, int CancelStrID, MouseEventCallbackDelegate OkCB = null, System.Object Param = null)
    {
        // Shown with no cancel callback: Cancel still hides the box and releases the lock, and
        // SetCancelCallback can add a callback afterwards.
        SetBox(Msg, OkStrID, OkCB, Param);
        m_CancelBtn.SetVisible(true);
        m_CancelBtn.Text = GameDataDB.StrID(CancelStrID);
        Show();
    }

    public void SetCancelCallback(MouseEventCallbackDelegate CancelCB, System.Object Param = null)
    {
        m_CancelCB = CancelCB;
        m_CancelBtn.SetUserData(Param);
    }

    /// <summary>
    /// 顯示勾選框, 用 GetCheckBox_Checked 在回呼中讀取
    /// </summary>
    public void SetCheckBox(bool bChecked, string Text)
    {
        m_CheckBox.SetVisible(true);
        m_CheckBox.SetChecked(bChecked);
        m_CheckBoxLab.Text = Text;
    }

    public bool GetCheckBox_Checked()
    {
        // False whenever the check box is hidden, and SetBox hides it for every new box. A box
        // shown without SetCheckBox therefore reports unchecked, whatever the control last held.
        return m_CheckBox.GetVisible() && m_CheckBox.IsChecked();
    }

    /// <summary>
    /// 交換確定和取消按鈕的位置, 到下一次設定訊息前有效
    /// </summary>
    public void SwitchButton()
    {
        // Swaps to the cached places, not the current ones, so a second call leaves the buttons
        // swapped rather than putting them back.
        m_OkBtn.transform.localPosition     = m_CancelBtnPos;
        m_CancelBtn.transform.localPosition = m_OkBtnPos;
    }

    /// <summary>
    /// 不播放淡入效果, 直接顯示
    /// </summary>
    public void DirectShowWithoutEffect()
    {
        // Once a Set call has shown the box with the fade, this hides and shows it again with the
        // fade off, then turns the fade back on for later boxes. base.Hide is used so the button
        // lock stays on in between.
        EnalbeFadeEffect(false);
        base.Hide();
        Show();
        EnalbeFadeEffect(true);
    }

    public override void Show()
    {
        base.Show();
        // Every call locks, including the second Show in DirectShowWithoutEffect; the one Hide
        // that follows releases the lock.
        NGUIButton.SetLockButton(true);
    }

    public override void Hide()
    {
        // Only hiding a visible box releases the lock, so hiding a box that is already hidden
        // leaves alone any lock set by other code.
        if (!IsVisible())
            return;

        base.Hide();
        NGUIButton.SetLockButton(false);
    }

    /// <summary>
    /// 返回鍵等同取消; 只有確定按鈕時等同確定
    /// </summary>
    public override bool OnDeviceReturnBtnPress()
    {
        // The handlers ignore the UserData passed here and give the callback the button itself, so
        // a param set on the button still reaches it.
        if (m_CancelBtn.GetVisible())
            OnCancelBtn_Click(m_CancelBtn, null);
        else
            OnOkBtn_Click(m_OkBtn, null);
        return true;
    }

    private void SetBox(string Msg, int OkStrID, MouseEventCallbackDelegate OkCB, System.Object Param)
    {
        // Initialised on demand, since a box may be requested before anything else has built it.
        if (!IsInitialize())
            Initialize();

        m_ContentLab.Text = Msg;
        m_OkBtn.Text = GameDataDB.StrID(OkStrID);
        m_OkBtn.SetUserData(Param);
        m_OkCB = OkCB;
        // Cleared on every box, so the cancel handler of an earlier box never fires for this one.
        m_CancelCB = null;
        m_CancelBtn.SetUserData(null);
        m_CheckBox.SetVisible(false);

        // Puts back any SwitchButton swap made for the previous box.
        m_OkBtn.transform.localPosition     = m_OkBtnPos;
        m_CancelBtn.transform.localPosition = m_CancelBtnPos;
    }

    // The box is hidden and the callback cleared before it runs, so the callback can open the box
    // again.
    private void OnOkBtn_Click(NGUIElement Element, System.Object UserData)
    {
        MouseEventCallbackDelegate pCB = m_OkCB;
        m_OkCB = null;
        m_CancelCB = null;
        Hide();
        if (pCB != null)
            pCB(m_OkBtn);
    }

    private void OnCancelBtn_Click(NGUIElement Element, System.Object UserData)
    {
        // Same order as OnOkBtn_Click, so the cancel callback may open a new box too.
        MouseEventCallbackDelegate pCB = m_CancelCB;
        m_OkCB = null;
        m_CancelCB = null;
        Hide();
        if (pCB != null)
            pCB(m_CancelBtn);
    }

    private const string GUI_PREFAB_PATH = "OkCancelBoxGUI";
    private static UI_OkCancelBox _instance = null;

    private NGUILabel                   m_ContentLab    = null;
    private NGUIButton                  m_OkBtn         = null;
    private NGUIButton                  m_CancelBtn     = null;
    private NGUICheckBox                m_CheckBox      = null;
    private NGUILabel                   m_CheckBoxLab   = null;
    private Vector3                     m_OkBtnPos      = Vector3.zero;
    private Vector3                     m_CancelBtnPos  = Vector3.zero;
    private MouseEventCallbackDelegate  m_OkCB          = null;
    private MouseEventCallbackDelegate  m_CancelCB      = null;
}
