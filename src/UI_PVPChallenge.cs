/*
 * Drives the ranked player-versus-player challenge screen through a lazily created singleton. When
 * shown, it displays the player's own card if they are already rank 1; otherwise it shows a
 * challenge target with challenge and refresh counters. Targets are requested from the server with
 * a wait indicator shown. SetChallengeTarget is the public entry that receives a picked target,
 * hides the indicator and caches it in m_TargetRole until ReleaseUI clears it. Refresh asks for
 * confirmation, checks premium currency and then sends a spend request, while starting a fight
 * hands the cached target to the dungeon-entry screen.
 */
using UnityEngine;

public class UI_PVPChallenge : GameFramework.NGUIChild
{
    //========================================
    //    Singleton
    //========================================
    private const string GUI_PREFAB_PATH = "PVPChallengeGUI";
    //-----
    private static UI_PVPChallenge _instance;
    /// <summary>
    /// Created on first access with no locking, and the constructor is private, so every caller
    /// shares the same m_TargetRole and label references.
    /// </summary>
    public static UI_PVPChallenge Instance
    {
        get
        {
            if (_instance == null)
                _instance = new UI_PVPChallenge();
            return _instance;
        }
    }
    //========================================
    //    UI_PVPChallenge
    //========================================
    private const int CHANGE_PVP_TARGET_COST = 20;
    //-----
    private const int MAX_REFRESH_COUNT = 30;

    //-----
    private cUIPackageTitle m_TitleBar = new cUIPackageTitle();
    /// <summary>
    /// Opponent card whose GameObject is a clone of the UI_PVPTarget info panel made in
    /// InitTargetInfo, not a child found in this prefab.
    /// </summary>
    private cUIPVPTargetInfo m_UITargetInfo = new cUIPVPTargetInfo();
    /// <summary>
    /// Card for the player's own data, made visible only by the rank 1 branch of RefreshUI.
    /// </summary>
    private cUIPVPTargetInfo m_UIPlayerInfo = new cUIPVPTargetInfo();
    /// <summary>
    /// Holds the counters and refresh widgets and is hidden whenever the player is rank 1.
    /// </summary>
    private GameObject TargetObject;
    private GameObject No1Object;
    private NGUILabel m_ChallengeTimesLab;
    private NGUILabel m_RefreshTimesLab;
    private NGUILabel m_RefreshCostLab;
    private NGUILabel m_NoTargetLab;

    //-----
    private S_RolePVPQueryData m_TargetRole = null;
    private int[] m_RefreshCost;
    //========================================
    //    UI_PVPChallenge::override
    //========================================
    private UI_PVPChallenge() : base(GUI_PREFAB_PATH)
    {
    }

    public override void Initialize()
    {
        // Makes Initialize idempotent; without it a second call would clone the target panel again
        // and rebind the buttons.
        if (IsInitialize()) return;
        //=====
        base.Initialize();
        //-----
        m_ChallengeTimesLab = GameFramework.NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "ChallengeTimesLab");
        m_RefreshTimesLab = GameFramework.NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "RefreshTimesLab");
        m_RefreshCostLab = GameFramework.NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "RefreshCostLab");

        TargetObject = GameFramework.NGUICustomTools.GetGameObject(m_BaseGUI, "TargetObject", false);

        GameFramework.NGUICustomTools.SetButton(m_BaseGUI, "RefreshBtn", OnRefreshBtn_Click, null, 641);
        GameFramework.NGUICustomTools.SetButton(m_BaseGUI, "ChangeTargetBtn", OnChangeBtn_Click, null, 642);

        GameFramework.NGUICustomTools.SetButton(m_BaseGUI, "FuncBtn", OnStartChallenge_Click, null, 630);

        No1Object = GameFramework.NGUICustomTools.GetGameObject(m_BaseGUI, "No1Object", false);
        m_NoTargetLab = GameFramework.NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "NoTargetLab");
        m_NoTargetLab.Text = GameDataDB.StrID(597);

        GameObject PlayerInfo = GameFramework.NGUICustomTools.GetGameObject(m_BaseGUI, "PlayerInfo", false);
        // The player card comes from this prefab's own PlayerInfo child, with its detail button
        // hidden and the object inactive until RefreshUI decides on rank 1.
        m_UIPlayerInfo.Init(PlayerInfo, 648, false, GetFunction());
        m_UIPlayerInfo.SetDetailBtnVisible(false);
        m_UIPlayerInfo.GetGameObject().SetActive(false);

        InitTitle();

        // InitTargetInfo calls into UI_PVPTarget, which initializes itself first if needed, so
        // setting up this screen can also set up that one.
        InitTargetInfo();

        EnalbeFadeEffect(true);

        // Setup ends hidden; Show, which calls RefreshUI, makes the content appear later.
        Hide();
    }

    public override void ReleaseUI()
    {
        // Dropping the cached target means the next Show at any rank other than 1 will request a
        // fresh opponent through ShowTarget.
        m_UITargetInfo.Release();
        m_TargetRole = null;
        //----
        base.ReleaseUI();
    }

    private void InitTitle()
    {
        m_TitleBar.Init_ByAutoClone(m_BaseGUI, 601);
        m_TitleBar.SetPreBtn_CB(OnPreBtn_Click);
    }

    private void InitTargetInfo()
    {
        // Both screens share one layout because the panel is cloned from UI_PVPTarget; the clone
        // is placed at a fixed local offset under this GUI and left inactive.
        GameObject Obj = UI_PVPTarget.Instance.ClonePVPTargetInfo();
        GameFramework.NGUICustomTools.SetActiveAll(Obj, true);
        GameFramework.NGUICustomTools.AddGameObject(m_BaseGUI, Obj, new UnityEngine.Vector3(-118.1f, -13.56f, 0.0f));
        m_UITargetInfo.Init(Obj, 609, true, GetFunction());
        m_UITargetInfo.GetGameObject().SetActive(false);
    }
    //========================================
    //    UI_PVPChallenge::open_close_show_hide
    //========================================
    public void SetShowPVPChallenge()
    {
        //-----
        SetFadeInType_NextPage();

        //-----
        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction());
    }

    public override void Show()
    {
        base.Show();
        // RefreshUI runs after base.Show because it does nothing while IsVisible reports false.
        RefreshUI();
    }

    public void RefreshUI()
    {
        // RefreshUI is public, so it may be called while the screen is hidden; in that case it
        // returns at once, and the next Show repeats the refresh anyway.
        if( IsVisible() == false )
        {
            return;
        }

        UI_WaitRespone.Instance.Hide();

        // Everything is hidden first, then exactly one branch re-enables either the No1 view with
        // the player card or the target card with the counters.
        m_UITargetInfo.GetGameObject().SetActive(false);
        m_UIPlayerInfo.GetGameObject().SetActive(false);
        TargetObject.SetActive(false);
        No1Object.SetActive(false);

        // Rank 1 has no one above to challenge, so only the player's own card is shown; every
        // other rank value, including 0, takes the target branch.
        int Rank = Project1App.RoleSys().GetRolePVPQueryData().Rank;
        if (Rank == 1)
        {
            //-----已經是第一名
            No1Object.SetActive(true);
            ShowPlayerInfo();
        }
        else
        {            
            ShowTarget();
            ShowChallengeInfo();
        }
    }
    //-----
    public void Show_ForReturn()
    {
        //-----
        SetFadeInType_PrevPage();

        //-----
        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction());
    }
    //========================================
    //    UI_PVPChallenge::override
    //========================================
    protected override void ChangePackageTitleParentOnUI()
    {
        m_TitleBar.ChangeParentGameObject(true);
    }

    protected override void ChangePackageTitleParentOutUI()
    {
        m_TitleBar.ChangeParentGameObject(false);
    }

    /// <summary>
    /// Always reopens the role board view in return mode and reports the press as handled; the
    /// title bar's back button routes here as well.
    /// </summary>
    public override bool OnDeviceReturnBtnPress()
    {
        //-----
        //-----
        //  為了解決地圖跳場景的問題，資料存在Singleton裡
        //-----
        UI_PVPRoleBoardView.Instance.Show_ForReturn();        
       
        return true;
    }
    //========================================
    //    UI_PVPChallenge::Function_Refresh
    //========================================
    private void ShowTarget()
    {
        m_UITargetInfo.GetGameObject().SetActive(true);
        // A null cache shows an empty card and fires a pick request; SetChallengeTarget fills the
        // card later if the screen is still visible.
        if( m_TargetRole == null )
        {
            m_UITargetInfo.ShowTargetInfo(null);
            GetChallengeTarget();
        }
        else
        {
            m_UITargetInfo.ShowTargetInfo(m_TargetRole);
        }
    }

    private void ShowPlayerInfo()
    {
        m_UIPlayerInfo.GetGameObject().SetActive(true);
        m_UIPlayerInfo.ShowTargetInfo(Project1App.RoleSys().GetRolePVPQueryData());
        m_UIPlayerInfo.SetDetailBtnVisible(false);
    }

    private void ShowChallengeInfo()
    {
        TargetObject.SetActive(true);
        // The challenge line formats the current count against the literal 5, while the refresh
        // line uses the VIP maximum for PVP refreshes.
        m_ChallengeTimesLab.Text =    string.Format( GameDataDB.StrID(639), Project1App.RoleSys().GetPVPChallengeCount(), 5);
        m_RefreshTimesLab.Text =      string.Format( GameDataDB.StrID(640), Project1App.RoleSys().GetPVPRefreshCount(), Project1App.RoleSys().GetVIPInfo_MaxCount( ENUM_VIPType.PVPRefreshCount ) );
        int Cost = GetRefreshCost();
        // A cost of 0 or less is shown as a dash instead of a number, so a VIP cost of 0 displays
        // "-".
        if( Cost > 0 )
        {
            m_RefreshCostLab.Text = Cost.ToString();
        }
        else
        {
            m_RefreshCostLab.Text = "-";
        }
    }

    /// <summary>
    /// The cost comes only from the VIP table for PVP refreshes, so the same value is shown in
    /// ShowChallengeInfo, quoted in the confirm box and checked in CB_RefreshOK.
    /// </summary>
    private int GetRefreshCost()
    {
        //-----只要能刷新就要收錢，錢由VIP狀態決定
        return Project1App.RoleSys().GetVIPInfo_CostCount( ENUM_VIPType.PVPRefreshCount );
    }
    //========================================
    //    Function
    //========================================
    private void GetChallengeTarget()
    {
        // SetChallengeTarget or RefreshUI hides the indicator shown here; the second argument is
        // false, whereas OnChangeBtn_Click passes true.
        UI_WaitRespone.Instance.Show();
        JsonSlot_PVP.PickupPVPTarget(ENUM_PVPType.Role, false);
    }
    public void SetChallengeTarget(S_RolePVPQueryData pTargetRole)
    {
        UI_WaitRespone.Instance.Hide();
        // A null reply hides the wait indicator but keeps any earlier target.
        if (pTargetRole == null)
        {
            UnityEngine.Debug.LogWarning("設定的目標是空的");
            return;
        }
        m_TargetRole = pTargetRole;
        // The target is cached even while the screen is hidden, so the next Show displays it
        // without another request.
        if (IsVisible())
        {
            m_UITargetInfo.ShowTargetInfo(m_TargetRole);
        }
    }
    //========================================
    //    Function_Refresh
    //========================================
    private void OnRefreshBtn_Click(NGUIElement Element, object UserData)
    {
        // Refreshing is refused while any challenge remains and again when no refreshes are left;
        // only after both checks pass is the confirm box built with the cost.
        if (Project1App.RoleSys().GetPVPChallengeCount() > 0)
        {
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(645), 50);
            return;
        }

        if (Project1App.RoleSys().GetPVPRefreshCount() <= 0 )
        {
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(647), 50);
            return;
        }

        int Cost = GetRefreshCost();
        string Context = string.Format( GameDataDB.StrID(646), Cost );
        // CB_RefreshOK is the confirm callback, and no cancel callback is passed.
        UI_OkCancelBox.Instance.SetOkCancelBox(Context, 50, 51, CB_RefreshOK, null);       
    }

    public void CB_RefreshOK(NGUIButton btn)
    {
        int Cost = GetRefreshCost();
        // If the currency check fails, nothing is sent and nothing is logged.
        if (Project1App.instance.StoreSys.CheckItemMallMoneyEnoughAndShowBuy(Cost) == false)
        {
            return;
        }

        UI_WaitRespone.Instance.Show();
        // The spend request and the log entry are issued together, and the log records the cost
        // computed on the client.
        JsonSlot_UseItemMallMoney.UseItemMallMoney(ENUM_UseMoney.RefreshPVPChallengeCount, 0, 0, 0 );
        GameLog.ItemMallMoneyUse(ENUM_ItemMallUse.PVPRefresh, 0, Cost);
    }

    private void OnChangeBtn_Click(NGUIElement Element, object UserData)
    {
        // Asks for a different target with the flag set to true; no cost or count check happens on
        // the client first.
        UI_WaitRespone.Instance.Show();
        JsonSlot_PVP.PickupPVPTarget(ENUM_PVPType.Role, true);
    }

    private void OnStartChallenge_Click(NGUIElement Element, object UserData)
    {
        // Guards against a missing target, such as while a pick request is pending, and against
        // zero remaining challenges before the target goes to the dungeon-entry screen.
        if (m_TargetRole == null)
        {
            UnityEngine.Debug.LogWarning("目前沒有挑戰目標");
            return;
        }
        //-----檢查有無挑戰次數
        if (Project1App.RoleSys().GetPVPChallengeCount() <= 0)
        {
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(643), 50);
            return;
        }

        //-----
        UI_DungeonEnter.Instance.SetShowPVPDungeon( m_TargetRole );
    }

    private void OnPreBtn_Click(NGUIElement Element, object UserData)
    {
        OnDeviceReturnBtnPress();
    }
}
