/*
 * Keeps watch on the server link through a state machine that ForceUpdate advances once per frame.
 * After StartPingCheck, PingServer counts 30 seconds and sends a ping stamped with realtime,
 * WaitServerBack1 waits 20 seconds, then a warning banner slides in and WaitServerBack2 waits 30
 * more. With no reply, the disconnect prompt opens 30 + 20 + 30 = 80 seconds after the start, and
 * it also pauses the dungeon if that state is running. ServerPingBack restarts the cycle from any
 * state and, after a disconnect, closes the pause and prompt.
 */
using UnityEngine;
using GameFramework;

public class UI_PingCheck : NGUIChild
{
    const string GUI_PREFAB_PATH = "PingCheckGUI";
    const float PING_SERVER_TIME = 30f;    //30秒一次send ping
    const float WAIT_SERVER_BACKTIME1 = 20f;    //20秒後等回應
    const float WAIT_SERVER_BACKTIME2 = 30f;    //第二次等回應

    static UI_PingCheck _instance = null;

    /// <summary>
    /// Null and Disconnect have no branch in ForceUpdate, so the countdown stands still in them.
    /// </summary>
    public enum ENUM_PinServerState : int
    {
        Null = 0,
        PingServer = 1,
        WaitServerBack1 = 2,
        WaitServerBack2 = 3,
        Disconnect,
    }

    ENUM_PinServerState m_emState = ENUM_PinServerState.Null;
    /// <summary>
    /// Seconds left in the current state, reloaded on every transition.
    /// </summary>
    float m_WaitTimer = 0;
    /// <summary>
    /// Realtime stamp of the last ping sent, handed to PingServer; restarting resets it to 0.
    /// </summary>
    float m_SendPingTime = 0;
    GameObject m_PingInfo = null;
    NGUILabel m_ShowMsg = null;
    /// <summary>
    /// Copied from the TweenPosition's ends so the banner can slide between them; both stay zero
    /// when the component is missing.
    /// </summary>
    Vector3 m_TweenFrom = Vector3.zero;
    Vector3 m_TweenTo = Vector3.zero;

    private UI_PingCheck() : base(GUI_PREFAB_PATH) { }

    public static UI_PingCheck Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UI_PingCheck();
            }
            return _instance;
        }
    }

    public override void Initialize()
    {
        if (IsInitialize())
            return;

        base.Initialize();

        m_PingInfo = NGUICustomTools.GetGameObject(m_BaseGUI, "PingInfo");
        m_ShowMsg = NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "PingInfoLab");

        TweenPosition TW = m_PingInfo.GetComponent<TweenPosition>();
        if (TW == null)
        {
            Debug.LogWarning("GameObject[PingInfo]中沒有加入TweenPosition元件");
        }
        else
        {
            m_TweenFrom = TW.from;
            m_TweenTo = TW.to;
        }
    }

    public void StartPingCheck()
    {
        if (!IsInitialize())
        {
            Initialize();
        }

        // Every restart begins at PingServer with the full 30 seconds, whatever the previous
        // state.
        m_emState = ENUM_PinServerState.PingServer;
        m_WaitTimer = PING_SERVER_TIME;
        m_SendPingTime = 0;
        // Slides the banner out, if it is showing, through the hide branch.
        this.ShowPingInfo(false, string.Empty);
    }

    public void StopPingCheck()
    {
        m_emState = ENUM_PinServerState.Null;
    }

    public override bool OnDeviceReturnBtnPress()
    {
        return false;
    }

    public override void ForceUpdate()
    {
        base.ForceUpdate();
        switch (m_emState)
        {
            case ENUM_PinServerState.PingServer:
                this.ForceUpdate_PingServer();
                break;
            case ENUM_PinServerState.WaitServerBack1:
                this.ForceUpdate_WaitServerPingBack1();
                break;
            case ENUM_PinServerState.WaitServerBack2:
                this.ForceUpdate_WaitServerPingBack2();
                break;
        }    
    }

    void ForceUpdate_PingServer()
    {
        m_WaitTimer -= Time.deltaTime;
        if(m_WaitTimer > 0)
        {
            return;
        }

        m_SendPingTime = Time.realtimeSinceStartup;
        JsonSlot_PingCheck.PingServer(m_SendPingTime);


        // Only one ping is sent per cycle; the next goes out after a reply restarts the cycle.
        m_emState = ENUM_PinServerState.WaitServerBack1;
        m_WaitTimer = WAIT_SERVER_BACKTIME1;
    }

    void ForceUpdate_WaitServerPingBack1()
    {
        m_WaitTimer -= Time.deltaTime;
        if (m_WaitTimer > 0)
        {
            return;
        }

        this.ShowPingInfo();
        m_emState = ENUM_PinServerState.WaitServerBack2;
        m_WaitTimer = WAIT_SERVER_BACKTIME2;

    }

    void ForceUpdate_WaitServerPingBack2()
    {
        m_WaitTimer -= Time.deltaTime;
        if (m_WaitTimer > 0)
        {
            return;
        }


        // Pauses the dungeon only when the current game state's name is DungeonState.
        if(Project1App.instance.GetCurrentGameState().name == "DungeonState")
        {
            UI_DungeonPause.Instance.Show();
        }

        // The prompt's callback disconnects only when its button is pressed.
        UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(706), 50, CB_DisconnectToServer);

        // Disconnect has no update branch, so the prompt is opened only once.
        m_emState = ENUM_PinServerState.Disconnect;
        
  
    }

    void CB_DisconnectToServer(NGUIButton btn)
    {
        Debug.Log("無法連線Server執行斷線");
        LoginState.DisconnectFormGameServer();
    }
    public void ShowPingInfo()
    {
        this.ShowPingInfo(true, GameDataDB.StrID(705));
    }
    private void ShowPingInfo(bool bValue, string Msg)
    {
        // Show runs for both branches, so the GUI is made visible even while the banner hides.
        Show();
              
        TweenPosition TW = m_PingInfo.GetComponent<TweenPosition>();

        // True slides the banner from From to To over 0.5 seconds and sets the text; false slides
        // it back, returning early when it already sits at From.
        if (bValue)
        {
            m_PingInfo.transform.localPosition = m_TweenFrom;
            TweenPosition.Begin(m_PingInfo, 0.5f, m_TweenTo);
            
            m_ShowMsg.Text = Msg;
        }
        else
        {         
            if(m_PingInfo.transform.localPosition == m_TweenFrom)
            {
                return;
            }

            m_PingInfo.transform.localPosition = m_TweenTo;
            TweenPosition.Begin(m_PingInfo, 0.5f, m_TweenFrom);

        }

    }

    public void ServerPingBack(float PingTime)
    {
        // Read before StartPingCheck, which sets the state to PingServer.
        bool bWasDisconnect = (m_emState == ENUM_PinServerState.Disconnect);

        this.StartPingCheck();

        if(bWasDisconnect)
        {
            //-如果有開死掉的UI，也關起來
            if(UI_DungeonPause.Instance.IsVisible())
            {
                UI_DungeonPause.Instance.Hide();
            }

            if(UI_OkCancelBox.Instance.IsVisible())
            {
                UI_OkCancelBox.Instance.Hide();
            }
             
        }

    }

    void OnHelloBtn_Click(NGUIElement Element, object UserData)
    {
        Debug.Log("我被按下");
    }

}
