/*
 * Edits a short friend message in a modal box and hands the result to a callback. Showing the box
 * locks all buttons, but OK and Cancel are registered to ignore that lock so they stay usable, and
 * Hide releases it. OK accepts up to 60 characters and passes the new text; Cancel passes back the
 * original text.
 */
using UnityEngine;

public class UI_FriendTalk : GameFramework.NGUIChild
{
    private const string GUI_PREFAB_PATH = "FriendTalkGUI";
    private static UI_FriendTalk _instance = null;
    private NGUIInput m_Input;
    /// <summary>
    /// Text the box opened with, returned to the callback on cancel.
    /// </summary>
    private string m_OrgTalk;
    private FriendTalkCallbackDelegate m_FriendTalkCB;
    private NGUILabel m_WarrningLab;

    private UI_FriendTalk()
        : base(GUI_PREFAB_PATH)
    { }

    public static UI_FriendTalk Instance
    {
        get
        {
            if (_instance == null)
                _instance = new UI_FriendTalk();
            return _instance;
        }
    }

    /// <summary>
    /// 初始一次
    /// </summary>
    public override void Initialize()
    {
        if (IsInitialize())
            return;

        base.Initialize();

        GameFramework.NGUICustomTools.SetLabel(
            m_BaseGUI, "TitleLab", 636);
        GameFramework.NGUICustomTools.SetButton_withIgnoreLock(
            m_BaseGUI, "OkBtn", OnOkBtn_Click);
        GameFramework.NGUICustomTools.SetButton_withIgnoreLock(
            m_BaseGUI, "CancelBtn", OnCancelBtn_Click, null, 51, "sound002");

        m_Input = GameFramework.NGUICustomTools.GetChild<NGUIInput>(
            m_BaseGUI, "Input");

        m_WarrningLab = GameFramework.NGUICustomTools.GetChild<NGUILabel>(
            m_BaseGUI, "WarrningLab");
    }

    public override void Show()
    {
        base.Show();
        NGUIButton.SetLockButton(true);
    }

    public override void Hide()
    {
        base.Hide();
        NGUIButton.SetLockButton(false);
    }

    public void EditFriendTalk(string OrgTalk, FriendTalkCallbackDelegate pFriendTalkCB)
    {
        // Show runs first so the button lock is in place. The input is then focused and filled,
        // and the warning from any earlier use is hidden.
        Show();
        m_OrgTalk = OrgTalk;
        m_Input.SetFocus(true);
        m_Input.Text = OrgTalk;
        m_FriendTalkCB = pFriendTalkCB;
        m_WarrningLab.SetVisible(false);
    }

    private void OnOkBtn_Click(NGUIElement Element, object UserData)
    {
        // More than 60 characters shows a warning formatted with the current length, refocuses the
        // input and keeps the box open without calling the callback.
        if (m_Input.Text.Length > 60)
        {
            m_WarrningLab.SetVisible(true);
            m_WarrningLab.Text = string.Format(GameDataDB.StrID(637), m_Input.Text.Length);
            m_Input.SetFocus(true);
            return;
        }

        // The callback is stored per edit; with a null callback, the box simply closes.
        if (m_FriendTalkCB != null)
            m_FriendTalkCB(m_Input.Text);

        Hide();
    }

    private void OnCancelBtn_Click(NGUIElement Element, object UserData)
    {
        if (m_FriendTalkCB != null)
            m_FriendTalkCB(m_OrgTalk);

        Hide();
    }
}
