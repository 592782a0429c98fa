/*
 * A singleton title bar that shows role info, two scrolling message bars, a server game message
 * and the server clock. Once initialized, Update ticks all four parts each frame. Show refreshes
 * the role info and starts a repeating timer on the app object, which Hide cancels. Messages reach
 * the left and right bars through AddSystemMessage and AddGameInfo.
 */
using UnityEngine;
using GameFramework;

public class UI_TitleBar : NGUIChild
{
    #region NGUI物件
    //prefab路徑
    private const string GUI_PREFAB_PATH = "TitleBarGUI";

    private static UI_TitleBar _instance;
    private NGUILabel m_TimeLab;

    private cUITitleBar_RoleInfo m_RoleInfo = new cUITitleBar_RoleInfo(); //RoleInfo+體力
    private cUITitleBar_ServerGameMessage m_ServerGameMessage = new cUITitleBar_ServerGameMessage();

    private cUINotifyBar m_SystemNotify = new cUINotifyBar(); //左走馬燈
    private cUINotifyBar m_GameInfo = new cUINotifyBar(); //右走馬燈
    #endregion

    private UI_TitleBar() : base(GUI_PREFAB_PATH) { }

    #region 取得唯一實體
    public static UI_TitleBar Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UI_TitleBar();
            }
            return _instance;
        }
    }
    #endregion

    public override void Initialize()
    {
        if (IsInitialize())
        {
            return;
        }
        base.Initialize();

        m_RoleInfo.Init(m_BaseGUI);

        #region 走馬燈
        GameObject pLeftBar = NGUICustomTools.GetGameObject(m_BaseGUI, "SystemMsgL", true);
        GameObject pRightBar = NGUICustomTools.GetGameObject(m_BaseGUI, "SystemMsgR", true);

        //走馬燈 Notify-----        

        m_SystemNotify.Init(pLeftBar);
        m_GameInfo.Init(pRightBar);
        #endregion

        m_TimeLab = NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "TimeLab");
    }
    #region 顯示
    public override void Show()
    {
        base.Show();
        Refresh();

        // The repeating timer runs only while the bar is shown; Hide cancels it.
        Project1App.instance.InvokeRepeatingTime();
    }
    public override void Hide()
    {
        base.Hide();

        Project1App.instance.CancelInvokeTime();
    }
    #endregion

    #region 更新
    public override void Update()
    {
        // Update can run before Initialize; it does nothing until the parts are set up.
        if (!IsInitialize())
        {
            return;
        }

        m_SystemNotify.Update();
        m_GameInfo.Update();
        m_RoleInfo.UpdateApCount();

        m_ServerGameMessage.Update();
    }
    public void UpdateTime()
    {
        //時間
        System.DateTime ServerTime = Project1App.instance.GetServerTimeNow();
        // Hours and minutes are zero-padded to two digits, so a server time of 9:05 shows as
        // 09:05.
        m_TimeLab.Text = string.Format("{0:00}:{1:00}", ServerTime.Hour, ServerTime.Minute);
    }
    #endregion

    #region OnDeviceReturnBtnPress
    public override bool OnDeviceReturnBtnPress()
    {
        // Returning false leaves the back press unhandled by this bar.
        return false;
    }
    #endregion



    #region 清除
    public override void ReleaseUI()
    {
        base.ReleaseUI();
        // Role info is cleared after the base release.
        m_RoleInfo.Clear();
    }
    #endregion

    #region 更新
    public void Refresh()
    {
        // Skipped while hidden or before Initialize; Show calls it again after base.Show.
        if (!IsInitialize() || !IsVisible()) return;
        m_RoleInfo.Refresh();
    }
    public void SetApCountDown(int ApCountDown)
    {
        m_RoleInfo.SetApCountDown(ApCountDown);
    }
    public void AddSystemMessage(string Msg)
    {
        m_SystemNotify.AddMessage(Msg);
    }
    public void AddGameInfo(string Msg)
    {
        m_GameInfo.AddMessage(Msg);
    }
    #endregion
}
