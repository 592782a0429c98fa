/*
 * Singleton modal wait overlay. Showing it locks buttons and restarts two timers. While visible,
 * Update adds a dot to the message on each tick of the one-second timer. When the server-wait
 * timer fires, the overlay hides itself and calls UI_PingCheck.ShowPingInfo. Update does nothing
 * until Initialize has run.
 */
using UnityEngine;

public class UI_WaitRespone : GameFramework.NGUIChild
{
    private const string GUI_PREFAB_PATH = "Characters/NGUI/WaitResponeGUI";
    private const float DEFAULT_WAIT_SERVER_TIME = 15.0f;
    private const float WAIT_SERVER_TIME_30 = 30.0f;

    private static UI_WaitRespone _instance = null;

    private NGUILabel m_MsgLab;
    private int m_WaitSecond;

    /// <summary>
    /// One-second tick that drives the dot animation.
    /// </summary>
    C_GameUpdateTimer m_UpdateTime = new C_GameUpdateTimer(1.0f);
    /// <summary>
    /// Server timeout; every Show resets its length to 15 seconds.
    /// </summary>
    C_GameUpdateTimer m_WaitServerTime = new C_GameUpdateTimer(DEFAULT_WAIT_SERVER_TIME);

    private UI_WaitRespone() : base(GUI_PREFAB_PATH) { }

    public static UI_WaitRespone Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UI_WaitRespone();
            }

            return _instance;
        }
    }

    public override void Initialize()
    {
        if (IsInitialize()) { return; }

        base.Initialize();

        m_MsgLab = GameFramework.NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "InfoLabel");

        Hide();
    }

    public override void Show()
    {
        base.Show();

        NGUIButton.SetLockButton(true);

        m_MsgLab.Text = GameDataDB.StrID(76);

        m_UpdateTime.Reset();
        m_WaitSecond = 0;
        
        m_WaitServerTime.InitTimer(DEFAULT_WAIT_SERVER_TIME);
        m_WaitServerTime.Reset();
    }

    public void ShowWithMsg(string Msg)
    {
        Show();
        // Set after Show, because Show writes the default string. Update restores StrID(76) on the
        // fifth tick.
        m_MsgLab.Text = Msg;
    }

    public void ShowWith30Seconds()
    {
        Show();

        // Must come after Show, which reinitialises this timer to 15 seconds.
        m_WaitServerTime.InitTimer(WAIT_SERVER_TIME_30);
        m_WaitServerTime.Reset();
    }

    public override void Hide()
    {
        // Only a visible overlay unlocks buttons, so repeated Hide calls do nothing.
        if (!IsVisible()) { return; }

        base.Hide();

        NGUIButton.SetLockButton(false);
    }

    public override bool OnDeviceReturnBtnPress()
    {
        return true;
    }

    public override void Update()
    {
        if (!IsInitialize()) { return; }

        if (!IsVisible()) { return; }

        base.Update();

        if(m_UpdateTime.UpdateTimer(Time.deltaTime))
        {
            m_WaitSecond += 1;
            // Ticks 1 to 4 give 1 to 4 dots; tick 5 resets the text and then adds one dot.
            if (m_WaitSecond >= 5)
            {
                m_MsgLab.Text = GameDataDB.StrID(76);
                m_WaitSecond = 0;
            }

            m_MsgLab.Text += ".";
        }

        if(m_WaitServerTime.UpdateTimer(Time.deltaTime))
        {
            Hide();
            UI_PingCheck.Instance.ShowPingInfo();
        }
    }
}
