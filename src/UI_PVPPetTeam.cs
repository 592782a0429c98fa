/*
 * Singleton screen that lists pet PVP teams: the player's own teams, switchable between attack and
 * defense, or another role's defense teams. SetShowPVPPetTeam loads the player's own team from the
 * role system. QueryRole instead requests a remote role's data, and then SyncPetData and
 * SyncPetPVPData fill two buffers until SyncRoleDataFinish turns them into a DungeonPVPTeam. Show
 * and RefreshUI redraw the slot list from that team, and the team buttons change which type is
 * listed. The title bar's back button and the device return key both go back to the screen stored
 * in m_ReturnUI.
 */
using System.Collections.Generic;
using UnityEngine;
using GameFramework;


/// <summary>
/// 型別
/// </summary>

public class UI_PVPPetTeam : NGUIChild
{
    private const string GUI_PREFAB_PATH = "PVPPetTeamGUI";
    /// <summary>
    /// Singletion
    /// </summary>
    private static UI_PVPPetTeam _instance = null;

    private UI_PVPPetTeam() : base(GUI_PREFAB_PATH) { }

    private cUIPackageTitle m_TitleBar = new cUIPackageTitle();

    private T_UISlotContainer<cUIPVPPetTeamSlot> m_PVPPetContainer = new T_UISlotContainer<cUIPVPPetTeamSlot>();

    private NGUIButton m_AttackTeamBtn;
    private NGUIButton m_DefenseTeamBtn;

    /// <summary>
    /// Show resets this to -1, and RefreshUI focuses the first slot only when the value is zero or
    /// more.
    /// </summary>
    private int m_GetPetTeamSlotPos = -1;


    /// <summary>
    /// These buffers are cleared by QueryRole, filled by the Sync calls and read by
    /// SyncRoleDataFinish.
    /// </summary>
    private List<S_PetData> m_PetDatas = new List<S_PetData>();
    private List<S_PetPVPData> m_PetPVPDatas = new List<S_PetPVPData>();
    /// <summary>
    /// When this is null, the list is drawn empty.
    /// </summary>
    private DungeonPVPTeam m_DungeonPVPTeam;

    /// <summary>
    /// Picks the screen that the return action reopens; values with no matching case fall back to
    /// the dungeon map's function bar.
    /// </summary>
    private ENUM_Function m_ReturnUI = ENUM_Function.Null;
    public ENUM_TargetType m_emTargetType;
    /// <summary>
    /// Matches the Attack button, which Initialize selects first; this value is only used when the
    /// target is Self.
    /// </summary>
    private ENUM_PetPVPTeamType m_ShowTeamType = ENUM_PetPVPTeamType.Attack;

    /// <summary>
    /// Holds realtimeSinceStartup from the last accepted query, and 0 means no query has been
    /// accepted yet.
    /// </summary>
    private float m_LastQueryTime = 0;

    public static UI_PVPPetTeam Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UI_PVPPetTeam();
            }
            return _instance;
        }
    }

    public override void Initialize()
    {
        // Guards against building the buttons and container twice.
        if (IsInitialize()) {
            return;
        }
        base.Initialize();
        InitTitle();

        // Each button's user data is its team type, and OnTeamBtn_Click casts it back to set
        // m_ShowTeamType.
        m_AttackTeamBtn = NGUICustomTools.SetButton(m_BaseGUI, "AttackTeamBtn", OnTeamBtn_Click,
            ENUM_PetPVPTeamType.Attack, 1312, "sound002");

        m_AttackTeamBtn.SetOnSelectedLabDefaultText(GameDataDB.StrID(1312));
        m_AttackTeamBtn.OnSelected(true);

        m_DefenseTeamBtn = NGUICustomTools.SetButton(m_BaseGUI, "DeffenseTeamBtn", OnTeamBtn_Click,
            ENUM_PetPVPTeamType.Defend, 1313, "sound002");
        
        m_DefenseTeamBtn.SetOnSelectedLabDefaultText(GameDataDB.StrID(1313));
        m_DefenseTeamBtn.OnSelected(false);
        m_PVPPetContainer.InitContainer(m_BaseGUI, 
            "PVPPetPackagePlane(ClippedView)", 
            "PVPPetPackageGrid", 
            "PVPPetSlot", 3);

        m_PVPPetContainer.GetSlots();
            
        // The screen starts hidden until one of the show paths opens it.
        EnalbeFadeEffect(true);
        Hide();
    }
    public override void ReleaseUI() {
        // The slot container is released before the base tears down the GUI that owns it.
        m_PVPPetContainer.Release();
        base.ReleaseUI();
    }
    private void InitTitle()
    {
        m_TitleBar.Init_ByAutoClone(m_BaseGUI, 1311);
        m_TitleBar.SetPreBtn_CB(OnPreBtn_Click);
    }

    /// <summary>
    /// For example, Friend gives the base name followed by "_Friend", while target types other than
    /// Self and Friend return the base name unchanged.
    /// </summary>
    public override string UIName() {
        string szUIName = string.Empty;

        switch (m_emTargetType) {
            case ENUM_TargetType.Self:
                szUIName = "_Self";
                break;
            case ENUM_TargetType.Friend:
                szUIName = "_Friend";
                break;
            default:
                return base.UIName();
        }

        return base.UIName() + szUIName;
    }

    public void SetShowPVPPetTeam(ENUM_TargetType TargetType, ENUM_Function ReturnUI)
    {
        m_emTargetType = TargetType;
        m_ReturnUI = ReturnUI;

        // For other targets, the team already stored (for example by SyncRoleDataFinish) is kept
        // as it is.
        if (m_emTargetType == ENUM_TargetType.Self)
        {
            UpdateDungeonPVPTeam(Project1App.RoleSys().GetPetPVPTeam());
        }

        SetFadeInType_NextPage();
        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction(), true);
    }

    public void UpdateDungeonPVPTeam(DungeonPVPTeam pDungeonPVPTeam) {
        m_DungeonPVPTeam = pDungeonPVPTeam;
    }

    public DungeonPVPTeam GetDungeonPVPTeam() {
        return m_DungeonPVPTeam;
    }


    public void Show_ForReturn()
    {
        // Same as the forward path, but it uses the previous-page fade when coming back from
        // another screen.
        SetFadeInType_PrevPage();
        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction(), true);
    }

    public override void Show()
    {
        base.Show();
        m_GetPetTeamSlotPos = -1;
        RefreshUI();
    }

    public void RefreshUI()
    {
        ShowPetPVPTeamList();

        // Only the player's own view can switch between attack and defense teams.
        if(m_emTargetType == ENUM_TargetType.Self)
        {
            m_AttackTeamBtn.SetVisible(true);
            m_DefenseTeamBtn.SetVisible(true);
        }
        else
        {
            m_AttackTeamBtn.SetVisible(false);
            m_DefenseTeamBtn.SetVisible(false);
        }

        int ShowCount = m_PVPPetContainer.GetShowCount();
        if (m_GetPetTeamSlotPos >= 0 && ShowCount > 0)
        {
            m_PVPPetContainer.FocusOnSlot(0, true);
        }
    }


    private void ShowPetPVPTeamList() {

        if (m_DungeonPVPTeam == null) {
            m_PVPPetContainer.ShowGameListT(new List<PetPVPTeam>(), true);
            return;
        }

        if (m_emTargetType == ENUM_TargetType.Self) {
            m_PVPPetContainer.ShowGameListT(m_DungeonPVPTeam.GetPetPVPTeamByTeamType(m_ShowTeamType), true);
        } else {
            // Other roles always show their defense teams, whatever m_ShowTeamType holds.
            m_PVPPetContainer.ShowGameListT(m_DungeonPVPTeam.GetPetPVPTeamByTeamType(ENUM_PetPVPTeamType.Defend), true);
        }
    }

    public ENUM_PetPVPTeamType GetPetPVPTeamType() {
        return m_ShowTeamType;
    }

    /// <summary>
    /// 取得PVP小隊的戰力
    /// </summary>
    /// <param name="PetDatas"></param>
    /// <returns></returns>
    public static int GetPVPPetTeamPower(List<S_PetData> PetDatas)
    {
        int Power = 0;
        foreach (S_PetData Pet in PetDatas)
        {
            S_RoleAttr RoleAttr = new S_RoleAttr();
            RoleAttr.ResetTable();

            C_RoleValueCal.CalAttr_PetWeapon(Pet, null, ref RoleAttr, true);

            Power += (int)RoleAttr.sFinial.fAttack;
        }

        return Power;
    }

    /// <summary>
    /// Adds up the per-team power of every team of the given type.
    /// </summary>
    public static int GetPVPPetTeamPower(DungeonPVPTeam pDungeonPVPTeam, ENUM_PetPVPTeamType emType) {
        var PetTeams = pDungeonPVPTeam.GetPetPVPTeamByTeamType(emType);
        int Power = 0;
        foreach (PetPVPTeam Team in PetTeams) {
            Power += GetPVPPetTeamPower(Team.Pets);
        }

        return Power;
    }

    public void AllTeamBtnSetSelect(bool bSelect)
    {
        m_AttackTeamBtn.OnSelected(bSelect);
        m_DefenseTeamBtn.OnSelected(bSelect);
    }

    protected override void ChangePackageTitleParentOnUI()
    {
        m_TitleBar.ChangeParentGameObject(true);
    }

    protected override void ChangePackageTitleParentOutUI()
    {
        m_TitleBar.ChangeParentGameObject(false);
    }

    /// <summary>
    /// Always returns true; cases with no matching screen log a warning before opening the dungeon
    /// map's function bar.
    /// </summary>
    public override bool OnDeviceReturnBtnPress()
    {
        switch (m_ReturnUI)
        {
            case ENUM_Function.PVP_TargetPet:
                UI_PVPTargetPet.Instance.Show_ForReturn();
                break;
            case ENUM_Function.PVP_PetRank:
                UI_PVPPetRank.Instance.Show_ForReturn();
                break;
            case ENUM_Function.PVP_PetReward:
                UI_PVPPetReward.Instance.Show_ForReturn();
                break;
            default:
                Debug.LogWarning("返回功能沒有針對[" + m_ReturnUI + "]實作");
                UI_FunctionBar.Instance.OpenFunctionBarUI(UI_DungeonMap.Instance.GetFunction(), true);
                break;

        }

        return true;
    }

    public void QueryRole(ENUM_TargetType TargetType, int WorldID, int RoleDBID, ENUM_Function emReturn, bool IsDoPVPPetEnter = false)
    {
        // This is set before the throttle check, so a rejected query still changes the target
        // type.
        m_emTargetType = TargetType;

        var NowTime = Time.realtimeSinceStartup;

        // Unless IsDoPVPPetEnter is set, a query less than 5 seconds after the last one is refused
        // with a notice. With the last query at 100.0, a call at 103.2 is refused, and a call at
        // 105.0 goes through.
        if (IsDoPVPPetEnter == false && m_LastQueryTime != 0 && ((NowTime - m_LastQueryTime) < 5))
        {
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(612), 50, null, (null));
            return;
        }

        m_LastQueryTime = NowTime;
        m_ReturnUI = emReturn;

        // The PVP-enter path skips both the page transition and the function bar.
        if (IsDoPVPPetEnter == false)
        {
            SetFadeInType_NextPage();
            UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction(), true);
        }
        // This wait dialog is hidden again in SyncRoleDataFinish.
        UI_WaitRespone.Instance.Show();
        // Clearing here keeps pets from an earlier response out of this request's result.
        m_PetDatas.Clear();
        m_PetPVPDatas.Clear();
        JsonSlot_PVP.GetRoleFullData(WorldID, RoleDBID);
    }

    public void SyncPetData(S_PetData pPetData)
    {
        m_PetDatas.Add(pPetData);
    }

    public void SyncPetPVPData(S_PetPVPData pPetData)
    {
        m_PetPVPDatas.Add(pPetData);
    }

    public void SyncRoleDataFinish(bool bRefreshUI) {
        UI_WaitRespone.Instance.Hide();

        // The team is built from both buffers as they stand when the response ends.
        var PetPVPTeam = Project1App.RoleSys().GetPetPVPTeamByPetData(m_PetDatas, m_PetPVPDatas);
        UpdateDungeonPVPTeam(PetPVPTeam);
        if (bRefreshUI)
        {
            RefreshUI();
        }
    }

    private void OnPreBtn_Click(NGUIElement Element, object UserData)
    {
        OnDeviceReturnBtnPress();
    }

    private void OnTeamBtn_Click(NGUIElement Element, object UserData)
    {
        NGUIButton Btn = Element as NGUIButton;

        // Clicking the button that is already selected does nothing.
        if (Btn.OnSelected())
        {
            return;
        }

        AllTeamBtnSetSelect(false);
        Btn.OnSelected(true);
        m_ShowTeamType = (ENUM_PetPVPTeamType)UserData;
        // Only the list is redrawn; button visibility and slot focus stay unchanged.
        ShowPetPVPTeamList();
    }
}
