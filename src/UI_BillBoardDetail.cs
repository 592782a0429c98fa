/*
 * Singleton panel that shows one bulletin-board entry: its title in a label and its image, which
 * is loaded from a URL. SetShowBillBoardDetail stores the entry and asks the function bar to open
 * this panel. The overridden Show then hides the function bar and fills the label, and it starts
 * an asynchronous texture load whose callback applies the image and scrolls back to the top. The
 * back button and the device return key share one path, which shows the function bar again and
 * returns to UI_BillBoard.
 */
using System;

public class UI_BillBoardDetail : GameFramework.NGUIChild
{
    private const string GUI_PREFAB_PATH = "BillBoardDetailGUI";
    /// <summary>
    /// Created lazily by Instance; the constructor is private, so Instance is the only way to get
    /// the panel.
    /// </summary>
    private static UI_BillBoardDetail _instance;
    private NGUILabel m_DetailLab;
    private NGUITexture m_BillBoardTexture;
    private NGUIScrollView m_ScrollView;
    private Single m_PlaneHeight;
    private S_BillBoardInfo m_pBillBoardInfo;
    private cUIPackageTitle m_TitleBar = new cUIPackageTitle();

    private UI_BillBoardDetail() : base(GUI_PREFAB_PATH)
    {
    }

    public static UI_BillBoardDetail Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UI_BillBoardDetail();
            }
            return _instance;
        }
    }

    public override void Initialize()
    {
        // A second call returns here, so the children are looked up and TopBtn is bound only once.
        if (IsInitialize())
        {
            return;
        }
        base.Initialize();
        m_DetailLab = GameFramework.NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "DescLab");
        m_BillBoardTexture = GameFramework.NGUICustomTools.GetChild<NGUITexture>(m_BaseGUI, "BillBoardDetailTexture");
        GameFramework.NGUICustomTools.SetButton(m_BaseGUI, "TopBtn", new NGUIEventCallBack(OnTopBtn_Click), null, 735, "sound002");
        m_ScrollView = GameFramework.NGUICustomTools.GetChild<NGUIScrollView>(m_BaseGUI, "BillBoardDetail(ClippedView)");
        NGUIPanel panel = GameFramework.NGUICustomTools.GetChild<NGUIPanel>(m_BaseGUI, "BillBoardDetail(ClippedView)");
        // Visible height of the clipped panel, read once at initialization.
        m_PlaneHeight = panel.GetClippingSize().y;
        InitTitle();
    }

    private void InitTitle()
    {
        // The title bar is cloned under this panel's GUI, and its previous button goes through
        // OnBackBtn_Click to the same path as the device return key.
        m_TitleBar.Init_ByAutoClone(m_BaseGUI, 0);
        m_TitleBar.SetTitleVisible(false);
        m_TitleBar.SetPreBtn_CB(new NGUIEventCallBack(OnBackBtn_Click));
        m_TitleBar.SetBackgroundForButton_Visible(false);
    }

    public void SetShowBillBoardDetail(S_BillBoardInfo pBillBoardInfo)
    {
        // The entry is stored before the null check, so a null argument also clears the previous
        // entry. Nothing is drawn here; the content is filled later by Show.
        m_pBillBoardInfo = pBillBoardInfo;
        if (m_pBillBoardInfo == null)
        {
            UnityEngine.Debug.LogWarning("SetShowBillBoardDetail:設定的佈告欄內容是空的");
            return;
        }
        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction(), true);
    }

    private void ShowBillBoardDetail()
    {
        // The function bar is hidden before the null check, so it is hidden even when there is no
        // entry to show.
        UI_FunctionBar.Instance.Hide();
        if (m_pBillBoardInfo == null)
        {
            return;
        }
        m_DetailLab.Text = m_pBillBoardInfo.Title;
        // The title is shown at once, but the image arrives later through CB_LoadTextureDone.
        Project1App.instance.LoadTextureURL(m_pBillBoardInfo.ImageURL, new LoadTextureUrlDone(CB_LoadTextureDone));
    }

    private void CB_LoadTextureDone(Boolean bResult, UnityEngine.Texture pTexture)
    {
        // A failed load shows a notify box and leaves the old image in place. A successful load
        // that returns a null texture also returns without changing anything.
        if (!bResult)
        {
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(733), 50, null, null);
            return;
        }
        if (pTexture == null)
        {
            return;
        }
        m_BillBoardTexture.SetTexture(pTexture);
        // The widget is resized to the texture's own size, and then the scroll view is reset so
        // the new content starts at the top.
        m_BillBoardTexture.MakePixelPerfect();
        GoTop();
    }

    private void GoTop()
    {
        m_ScrollView.ResetPosition();
    }

    public override void Show()
    {
        base.Show();
        ShowBillBoardDetail();
    }

    protected override void ChangePackageTitleParentOnUI()
    {
        m_TitleBar.ChangeParentGameObject(true);
    }

    protected override void ChangePackageTitleParentOutUI()
    {
        m_TitleBar.ChangeParentGameObject(false);
    }

    public override bool OnDeviceReturnBtnPress()
    {
        // Shows the function bar again and returns to the board list before reporting true.
        UI_FunctionBar.Instance.Show();
        UI_BillBoard.Instance.Show_ForReturn();
        return true;
    }

    private void OnBackBtn_Click(NGUIElement Element, Object UserData)
    {
        OnDeviceReturnBtnPress();
    }

    private void OnTopBtn_Click(NGUIElement Element, Object UserData)
    {
        GoTop();
    }
}
