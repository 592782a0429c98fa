/*
 * Runs the ranked pet PVP screen: the player's own pet card, an opponent card, challenge and
 * refresh counters, and enter, refresh and change buttons whose visibility depends on pet rank and
 * remaining challenges. As in the player version, opponents come from a pick request and are
 * delivered through SetChallengeTarget into m_TargetRole. Entering takes two steps. The enter
 * button sets m_IsOKDoPVPPetEnter and queries the target card, and the fight request is sent later
 * by CheckDoPVPPetEnter or DoPVPPetEnter, which clears the flag. ShowPVPTargetPet stores where the
 * back button returns before the screen opens.
 */
using UnityEngine;

public class UI_PVPTargetPet : GameFramework.NGUIChild
{
    //========================================
    //    Singleton
    //========================================
    private const string GUI_PREFAB_PATH = "PVPPetTargetGUI";
    //-----
    private static UI_PVPTargetPet _instance;
    public static UI_PVPTargetPet Instance
    {
        get
        {
            if (_instance == null)
                _instance = new UI_PVPTargetPet();
            return _instance;
        }
    }
    //========================================
    //    UI_PVPTargetPet
    //========================================
    private cUIPackageTitle m_TitleBar = new cUIPackageTitle();
    /// <summary>
    /// Filled from the player's own PVP data on every refresh.
    /// </summary>
    private cUIPVPTargetPetInfo m_PlayerInfo = new cUIPVPTargetPetInfo();
    /// <summary>
    /// Opponent card, hidden whenever the player is pet rank 1.
    /// </summary>
    private cUIPVPTargetPetInfo m_TargetInfo = new cUIPVPTargetPetInfo();
    private NGUILabel m_ChallengeTimesLab;
    private NGUILabel m_RefreshTimesLab;
    private NGUILabel m_RefreshCostLab;
    /// <summary>
    /// ShowButtom and RefreshUI set these buttons' visibility on every refresh, so any change made
    /// from outside lasts only until the next refresh.
    /// </summary>
    public NGUIButton m_EnterBtn;
    public NGUIButton m_RefreshBtn;
    public NGUIButton m_ChangeTargetBtn;
    private GameObject No1Object;
    private NGUILabel m_NoTargetLab;

    //-----
    private S_RolePVPQueryData m_TargetRole = null;
    private ENUM_Function m_ReturnUI = ENUM_Function.Null;
    /// <summary>
    /// True from an enter click until DoPVPPetEnter sends the request; CheckDoPVPPetEnter does
    /// nothing while it is false.
    /// </summary>
    private bool m_IsOKDoPVPPetEnter = false;
    //========================================
    //    UI_PVPTargetPet::override
    //========================================
    private UI_PVPTargetPet() : base(GUI_PREFAB_PATH)
    {
    }

    public override void Initialize()
    {
        if (IsInitialize()) return;
        //=====
        base.Initialize();
        //-----
        m_ChallengeTimesLab = GameFramework.NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "ChallengeTimesLab");
        m_RefreshTimesLab = GameFramework.NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "RefreshTimesLab");
        m_RefreshCostLab = GameFramework.NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "RefreshCostLab");

        m_EnterBtn = GameFramework.NGUICustomTools.SetButton(m_BaseGUI, "EnterBtn", OnEnterBtn_Click, null, 1316);
        // All three buttons start hidden, and RefreshUI decides which of them to show.
        m_EnterBtn.SetVisible(false);
        m_RefreshBtn = GameFramework.NGUICustomTools.SetButton(m_BaseGUI, "RefreshBtn", OnRefreshBtn_Click, null, 641);
        m_RefreshBtn.SetVisible(false);
        m_ChangeTargetBtn = GameFramework.NGUICustomTools.SetButton(m_BaseGUI, "ChangeTargetBtn", OnChangeBtn_Click, null, 642);
        m_ChangeTargetBtn.SetVisible(false);
        
        InitTitle();

        GameObject PlayerInfo = GameFramework.NGUICustomTools.GetGameObject(m_BaseGUI, "PlayerInfo", true);
        m_PlayerInfo.Init(PlayerInfo, 1309, true, GetFunction());
        
        GameObject TargetInfo = GameFramework.NGUICustomTools.GetGameObject(m_BaseGUI, "TargetInfo", true);
        m_TargetInfo.Init(TargetInfo, 1310, false, GetFunction());

        No1Object = GameFramework.NGUICustomTools.GetGameObject(m_BaseGUI, "No1Object", false);
        m_NoTargetLab = GameFramework.NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "NoTargetLab");
        m_NoTargetLab.Text = GameDataDB.StrID(597);

        Hide();
        EnalbeFadeEffect(true);
    }

    public override void ReleaseUI()
    {
        m_PlayerInfo.Release();
        m_TargetInfo.Release();
        m_TargetRole = null;
        //----
        base.ReleaseUI();
    }

    private void InitTitle()
    {
        m_TitleBar.Init_ByAutoClone(m_BaseGUI, 0);
        m_TitleBar.SetPreBtn_CB(OnPreBtn_Click);
        // The title is fixed for this screen, unlike UI_PVPTarget, which sets it per target.
        m_TitleBar.SetTitle(GameDataDB.StrID(1308));
    }
    //========================================
    //    UI_PVPTargetPet::Show
    //========================================
    public void ShowPVPTargetPet(ENUM_Function ReturnUI)
    {
        // Only stores the return function; the data is drawn when Show calls RefreshUI.
        m_ReturnUI = ReturnUI;

        //-----
        SetFadeInType_NextPage();

        //-----
        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction());
    }

    public override void Show()
    {
        base.Show();
        RefreshUI();
    }

    public void RefreshUI()
    {
        if (IsVisible() == false) return;

        UI_WaitRespone.Instance.Hide();

        // At pet rank 1 this leaves only the player card, the counters and the No1 marker; at any
        // other rank the target card, the change button and either enter or refresh also appear.
        ShowPlayerInfo();
        ShowTarget();
        ShowChallengeInfo();
        ShowButtom();
        // The change button is hidden first and shown again below only when the rank is not 1.
        m_ChangeTargetBtn.SetVisible(false);

        int Rank = Project1App.RoleSys().GetRolePVPQueryData().PetPVPRank;
        No1Object.SetActive(false);
        if (Rank == 1)
        {
            //-----已經是第一名
            No1Object.SetActive(true);
        }
        else
        {
            m_ChangeTargetBtn.SetVisible(true);
        }
    }

    //-----
    public void QueryRolePVPData_ForMainPlayer()
    {
        // Requests the player's own PVP data by world ID and role ID; nothing in this class shows
        // a wait indicator for it or waits on the reply.
        C_RoleDataEx Role = Project1App.RoleSys().GetRoleData();
        JsonSlot_PVP.RequestRolePVPData(Role.BaseRoleData.WorldID, Role.BaseRoleData.RoleDBID);
    }

    private void ShowPlayerInfo()
    {
        m_PlayerInfo.GetGameObject().SetActive(true);
        m_PlayerInfo.ShowTargetInfo(Project1App.RoleSys().GetRolePVPQueryData());
    }

    private void ShowTarget()
    {
        m_TargetInfo.GetGameObject().SetActive(false);

        // Same rank 1 rule as RefreshUI; the card was hidden just above, so at rank 1 it stays
        // hidden.
        int Rank = Project1App.RoleSys().GetRolePVPQueryData().PetPVPRank;
        if (Rank == 1)
        {
            //-----自己已是第一名
            return;
        }
        m_TargetInfo.GetGameObject().SetActive(true);
        // A missing target shows an empty card and requests one, and later refreshes reuse the
        // cached target.
        if( m_TargetRole == null )
        {
            m_TargetInfo.ShowTargetInfo(null);
            GetChallengeTarget();
        }
        else
        {
            m_TargetInfo.ShowTargetInfo(m_TargetRole);
        }
    }

    private void ShowChallengeInfo()
    {
        // Uses the pet getters, the literal 5 as the challenge maximum and the VIP maximum for pet
        // refreshes; a cost of 0 or less appears as a dash.
        m_ChallengeTimesLab.Text = string.Format(GameDataDB.StrID(639), Project1App.RoleSys().GetPetPVPChallengeCount(), 5);
        m_RefreshTimesLab.Text = string.Format(GameDataDB.StrID(640), Project1App.RoleSys().GetPetPVPRefreshCount(), Project1App.RoleSys().GetVIPInfo_MaxCount(ENUM_VIPType.PetPVPRefreshCount));
        int Cost = GetRefreshCost();
        if (Cost > 0)
        {
            m_RefreshCostLab.Text = Cost.ToString();
        }
        else
        {
            m_RefreshCostLab.Text = "-";
        }
    }

    private void ShowButtom()
    {
        m_EnterBtn.SetVisible(false);
        m_RefreshBtn.SetVisible(false);

        int Rank = Project1App.RoleSys().GetRolePVPQueryData().PetPVPRank;
        if (Rank == 1)
        {
            //-----自己已是第一名
            return;
        }

        // With challenges left, the player gets Enter; with none, Refresh takes its place, so a
        // count of 2 shows Enter and a count of 0 shows Refresh.
        if (Project1App.RoleSys().GetPetPVPChallengeCount() > 0)
        {
            m_EnterBtn.SetVisible(true);
        }
        else
        {
            m_RefreshBtn.SetVisible(true);
        }
    }

    //========================================
    //    Function
    //========================================
    private void GetChallengeTarget()
    {
        UI_WaitRespone.Instance.Show();
        // Requests a pet opponent with false, whereas the change button passes true.
        JsonSlot_PVP.PickupPVPTarget(ENUM_PVPType.Pet, false );
    }
    public void SetChallengeTarget(S_RolePVPQueryData pTargetRole)
    {
        UI_WaitRespone.Instance.Hide();
        // A null reply keeps any previous target.
        if (pTargetRole == null)
        {
            UnityEngine.Debug.LogWarning("設定的目標是空的");
            return;
        }
        m_TargetRole = pTargetRole;
        // The card is updated without a visibility check, so this also happens while the screen is
        // hidden.
        m_TargetInfo.ShowTargetInfo(m_TargetRole);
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
    //    UI_PVPTarget_Function_Init
    //========================================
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
        // Routing matches UI_PVPTarget but has no map case; unknown or Null values log a warning
        // and open the dungeon map's function.
        switch (m_ReturnUI)
        {
            case ENUM_Function.PVP_Main:
            UI_PVPMain.Instance.Show_ForReturn();
            break;

            case ENUM_Function.PVP_RoleBoardView:
            UI_PVPRoleBoardView.Instance.Show_ForReturn();
            break;

            case ENUM_Function.PVP_Rank:
            UI_PVPRank.Instance.Show_ForReturn();
            break;

            case ENUM_Function.FriendList:
            UI_FriendList.Instance.Show_ForReturn();
            break;

            default:
            UnityEngine.Debug.LogWarning("返回功能沒有針對[" + m_ReturnUI + "]實作");
            UI_FunctionBar.Instance.OpenFunctionBarUI(UI_DungeonMap.Instance.GetFunction());
            break;
        }
       
        return true;
    }

    //-----
    public bool IsOKDoPVPPetEnter()
    {
        return m_IsOKDoPVPPetEnter;
    }

    public void CheckDoPVPPetEnter()
    {
        // Does nothing unless an enter click has set the flag.
        if( m_IsOKDoPVPPetEnter == false )
        {
            return;
        }
        DoPVPPetEnter();
    }

    public void DoPVPPetEnter()
    {
        //-----
        //-----檢查有無設定目標
        if (m_TargetRole == null)
        {
            // Without a target the flag stays set, so a later CheckDoPVPPetEnter would try again.
            UnityEngine.Debug.LogWarning("目前沒有挑戰目標");
            return;
        }
        UI_WaitRespone.Instance.Show();
        // Starts the pet fight using the cached target's world ID and role ID plus a one-element
        // int array, and the flag is cleared only after the request is issued.
        JsonSlot_PVP.StartPVP(m_TargetRole.WorldID, m_TargetRole.RoleDBID, false, new int[1], ENUM_PVPType.Pet );
        m_IsOKDoPVPPetEnter = false;
    }
    //========================================
    //    UI_PVPTargetPet_Function_Click
    //========================================
    private void OnPreBtn_Click(NGUIElement Element, object UserData)
    {
        OnDeviceReturnBtnPress();
    }

    private void OnEnterBtn_Click(NGUIElement Element, object UserData)
    {
        //-----
        //-----檢查有無設定目標
        if (m_TargetRole == null)
        {
            // With no target, the click does nothing and logs nothing.
            return;
        }

        // No fight starts here: the flag is set and the card is queried, and the request is sent
        // only when CheckDoPVPPetEnter or DoPVPPetEnter is called afterwards.
        m_IsOKDoPVPPetEnter = true;
        m_TargetInfo.QueryTarget(m_TargetRole, true);
    }
    //-----
    private int GetRefreshCost()
    {
        //-----只要能刷新就要收錢，錢由VIP狀態決定
        return Project1App.RoleSys().GetVIPInfo_CostCount(ENUM_VIPType.PetPVPRefreshCount);
    }

    private void OnRefreshBtn_Click(NGUIElement Element, object UserData)
    {
        UnityEngine.Debug.Log("OnRefreshBtn_Click()");
        // Same checks as the player version but against pet counts: refused while pet challenges
        // remain or when pet refreshes are used up.
        if (Project1App.RoleSys().GetPetPVPChallengeCount() > 0)
        {
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(645), 50);
            return;
        }

        if (Project1App.RoleSys().GetPetPVPRefreshCount() <= 0)
        {
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(647), 50);
            return;
        }

        int Cost = GetRefreshCost();
        string Context = string.Format(GameDataDB.StrID(646), Cost);
        UI_OkCancelBox.Instance.SetOkCancelBox(Context, 50, 51, CB_RefreshOK, null);
    }

    public void CB_RefreshOK(NGUIButton btn)
    {
        int Cost = GetRefreshCost();
        // Checks the pet VIP cost, and if the check fails nothing is sent.
        if (Project1App.instance.StoreSys.CheckItemMallMoneyEnoughAndShowBuy(Cost) == false)
        {
            return;
        }

        UI_WaitRespone.Instance.Show();
        // Spend type and log category are the pet variants, and the logged cost is the one
        // computed on the client.
        JsonSlot_UseItemMallMoney.UseItemMallMoney(ENUM_UseMoney.RefreshPetPVPChallengeCount, 0, 0, 0);
        GameLog.ItemMallMoneyUse(ENUM_ItemMallUse.PetPVPRefresh, 0, Cost);
    }

    private void OnChangeBtn_Click(NGUIElement Element, object UserData)
    {
        // No cost or count check happens on the client before asking for a different pet opponent.
        UI_WaitRespone.Instance.Show();
        JsonSlot_PVP.PickupPVPTarget(ENUM_PVPType.Pet, true);
    }
}
