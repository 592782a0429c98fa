/*
 * Runs the search-by-ID panel: it shows the player's own friend ID, reads a typed ID and sends a
 * query to the friend system. SetPlayerFriendID supplies the displayed ID, and ShowFriendQuery
 * copies it into the label. Queries are limited to one attempt per ten seconds of real time. Once
 * a query is sent, the input is swapped for a searching indicator until ShowFriendQuery restores
 * it.
 */
using UnityEngine;

public class UI_FriendQuery : GameFramework.NGUIChild
{
    private const string GUI_PREFAB_PATH = "FriendQueryBoxGUI";
    private static UI_FriendQuery _instance = null;
    private NGUILabel m_PlayerIDLab = null;
    private NGUIInput m_FriendIDInput = null;
    private GameObject m_OnSearching = null;

    /// <summary>
    /// Formatted ID shown in PlayerIDLab; it stays null until SetPlayerFriendID is called.
    /// </summary>
    private string m_PlayerFriendID = null;
    /// <summary>
    /// Real-time seconds of the last accepted attempt. Because it starts at 0, attempts within the
    /// first ten seconds after startup are also refused.
    /// </summary>
    private float m_LastQueryTimer = 0f;
    private cUIPackageTitle m_TitleBar = new cUIPackageTitle(); //標題列

    private UI_FriendQuery()
        : base(GUI_PREFAB_PATH)
    { }

    public static UI_FriendQuery Instance
    {
        get
        {
            if (_instance == null)
                _instance = new UI_FriendQuery();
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

        m_PlayerIDLab = GameFramework.NGUICustomTools.GetChild
            <NGUILabel>(
            m_BaseGUI, "PlayerIDLab");
        m_FriendIDInput = GameFramework.NGUICustomTools.GetChild
            <NGUIInput>(
            m_BaseGUI, "FriendIDInput");
        m_OnSearching = GameFramework.NGUICustomTools.GetGameObject(
            m_BaseGUI, "OnSearching", true);

        GameFramework.NGUICustomTools.SetLabel(m_BaseGUI, "PlayerDescLab",
            834);
        GameFramework.NGUICustomTools.SetLabel(m_BaseGUI, "InputFriendDescLab",
            835);
        GameFramework.NGUICustomTools.SetLabel(m_BaseGUI, "OnSearchingLab",
            836);

        GameFramework.NGUICustomTools.SetButton(m_BaseGUI, "OkBtn",
            OnOkBtn_Click);

        InitTitle();
        EnalbeFadeEffect(true);
    }

    /// <summary>
    /// 初始UI標題欄位資料
    /// </summary>
    private void InitTitle()
    {
        //設定標題列
        m_TitleBar.Init_ByAutoClone(m_BaseGUI, 815);
        m_TitleBar.SetPreBtn_CB(OnPreBtn_Click);
    }

    public void SetShowFriendQuery()
    {
        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction(), true);

        ShowFriendQuery();
    }

    public void ShowFriendQuery()
    {
        //顯示UI
        m_PlayerIDLab.Text = m_PlayerFriendID;
        m_FriendIDInput.SetVisible(true);
        m_OnSearching.SetActive(false);
    }

    public void SetPlayerFriendID(string FriendID)
    {
        // IDs shorter than nine characters are kept as given. Longer ones keep only their first
        // nine characters, split into groups of three; for example, "123456789" becomes "123 456
        // 789".
        if (FriendID.Length < 9)
        {
            Debug.LogWarning("FriendID長度不足:FriendID[" + FriendID + "]");
            m_PlayerFriendID = FriendID;
            return;
        }

        m_PlayerFriendID = string.Empty;

        // i takes the values 0, 3 and 6, and no space is added after the last group.
        for (int i = 0; i <= 6; i += 3)
        {
            m_PlayerFriendID += FriendID.Substring(i, 3);

            if (i != 6)
                m_PlayerFriendID += " ";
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

    private void OnOkBtn_Click(NGUIElement Element, object UserData)
    {
        float fTotalSecs = Time.realtimeSinceStartup;

        // If less than ten seconds have passed since the last attempt, only a notice is shown and
        // nothing is sent.
        if (fTotalSecs - m_LastQueryTimer < 10f)
        {
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(849), 50,
                null, null);
            return;
        }

        // The timer is updated before parsing, so an entry that fails to parse still starts the
        // ten-second wait.
        m_LastQueryTimer = fTotalSecs;

        string InputText = m_FriendIDInput.Text;
        int QueryFriendID = 0;

        // Only text that parses as an int is sent; anything else shows a notice and keeps the
        // input visible.
        if (!int.TryParse(InputText, out QueryFriendID))
        {
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(838), 50,
                null, null);
            return;
        }

        // The input stays hidden until ShowFriendQuery runs again.
        m_FriendIDInput.SetVisible(false);
        m_OnSearching.SetActive(true);

        Project1App.instance.FriendSys.QueryFriend_ByFriendID(QueryFriendID);
    }

    private void OnPreBtn_Click(NGUIElement Element, object UserData)
    {
        // The back button returns to the friend menu board.
        UI_FriendMain.Instance.Show_ForReturn();
    }
}
