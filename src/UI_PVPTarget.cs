/*
 * Shows a single PVP opponent card for practice fights, against either the player's own data or
 * someone else's. SetShowPVPTarget stores the target and a return function before the screen
 * opens. Show then fills the card and sets the title and mode by comparing the target's account
 * name with the player's. The start button picks the matching practice dungeon entry, and the back
 * path uses the stored return function to decide which screen to reopen. Its info panel also acts
 * as the template that UI_PVPChallenge clones.
 */
using UnityEngine;

public class UI_PVPTarget : GameFramework.NGUIChild
{
    //========================================
    //    Singleton
    //========================================
    private const string GUI_PREFAB_PATH = "PVPTargetGUI";
    //-----
    private static UI_PVPTarget _instance;
    public static UI_PVPTarget Instance
    {
        get
        {
            if (_instance == null)
                _instance = new UI_PVPTarget();
            return _instance;
        }
    }
    //========================================
    //    UI_PVPTarget
    //========================================
    private enum ENUM_TargetType
    {
        /// <summary>
        /// Null is the mode until ShowPVPTarget sets Self or Friend, and only UIName reads the
        /// mode.
        /// </summary>
        Null,
        Self,
        Friend,
    }
    //-----
    private cUIPackageTitle m_TitleBar = new cUIPackageTitle();
    /// <summary>
    /// Card filled from m_pTargetRole; its GameObject is also the template copied by
    /// ClonePVPTargetInfo.
    /// </summary>
    private cUIPVPTargetInfo m_TargetInfo = new cUIPVPTargetInfo();

    //-----
    private S_RolePVPQueryData m_pTargetRole;
    //-----
    ENUM_TargetType m_emTargetType;
    
    //-----
    ENUM_Function m_ReturnUI = ENUM_Function.Null;
    //========================================
    //    UI_PVPTarget::override
    //========================================
    private UI_PVPTarget()
        : base(GUI_PREFAB_PATH)
    {
    }

    public override void Initialize()
    {
        if (IsInitialize()) return;
        //=====
        base.Initialize();

        GameFramework.NGUICustomTools.SetButton(m_BaseGUI, "FuncBtn", OnStartBtn_Click, null, 629);

        InitTitle();
        GameObject TargetInfo = GameFramework.NGUICustomTools.GetGameObject(m_BaseGUI, "TargetInfo", true);
        m_TargetInfo.Init(TargetInfo, 606, true, GetFunction() );
        Hide();
        EnalbeFadeEffect(true);
    }

    public override void ReleaseUI()
    {
        m_TargetInfo.Release();
        m_pTargetRole = null;
        //----
        base.ReleaseUI();
    }

    private void InitTitle()
    {
        m_TitleBar.Init_ByAutoClone(m_BaseGUI, 0);
        m_TitleBar.SetPreBtn_CB(OnPreBtn_Click);
    }

    public override string UIName()
    {
        string Addon = string.Empty;

        // Null mode returns the base name unchanged, while Self or Friend appends a suffix, so a
        // base name X becomes X_Self or X_Friend.
        switch (m_emTargetType)
        {
            case ENUM_TargetType.Self:
                Addon = "_Self";
            break;
            case ENUM_TargetType.Friend:
                Addon = "_Friend";
            break;
            default:
            return base.UIName();
        }

        return base.UIName() + Addon;
    }
   
    //========================================
    //    UI_PVPTarget::Show
    //========================================
    public void SetShowPVPTarget(S_RolePVPQueryData pTargetRole, ENUM_Function ReturnUI )
    {
        // Only stores state; the card is filled later when Show runs, so this must be called
        // before the screen opens.
        m_pTargetRole = pTargetRole;
        m_ReturnUI = ReturnUI;

        //-----
        SetFadeInType_NextPage();

        //-----
        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction());
    }

    public override void Show()
    {
        base.Show();
        // Redraws from the stored target each time, so a return through Show_ForReturn shows the
        // last target again.
        ShowPVPTarget(m_pTargetRole);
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
    //    Function
    //========================================
    private void ShowPVPTarget(S_RolePVPQueryData pTargetRole)
    {
        m_pTargetRole = m_pTargetRole;
        // When the stored target is null, the screen hides itself again and the title and mode are
        // left unchanged.
        if (m_pTargetRole == null)
        {
            UnityEngine.Debug.LogWarning("傳入的顯示目標是空的");
            Hide();
            return;
        }

        m_TargetInfo.ShowTargetInfo(pTargetRole);        
        // The mode is reset before the comparison, and since both branches set it, it always ends
        // as Self or Friend here.
        m_emTargetType = ENUM_TargetType.Null;

        // Own data gets the practice title and no detail button; anyone else is treated as a
        // friend, with details available.
        if (m_pTargetRole.AccountName == Project1App.RoleSys().GetAccountName())
        {
            m_TitleBar.SetTitle(GameDataDB.StrID(600));
            m_TargetInfo.SetDetailBtnVisible(false);
            m_emTargetType = ENUM_TargetType.Self;
        }
        else
        {
            m_TitleBar.SetTitle(GameDataDB.StrID(607));
            m_TargetInfo.SetDetailBtnVisible(true);
            m_emTargetType = ENUM_TargetType.Friend;
        }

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
        //-----
        //-----
        //  為了解決地圖跳場景的問題，資料存在Singleton裡
        //-----
        switch (m_ReturnUI)
        {
            // Each known return function reopens its screen in return mode and the map is opened
            // directly; any other value logs a warning and falls back to the dungeon map's
            // function.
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

            case ENUM_Function.Map:
            UI_FunctionBar.Instance.OpenFunctionBarUI(ENUM_Function.Map);
            break;

            default:
            UnityEngine.Debug.LogWarning("返回功能沒有針對[" + m_ReturnUI + "]實作");
            UI_FunctionBar.Instance.OpenFunctionBarUI(UI_DungeonMap.Instance.GetFunction());
            break;
        }
        return true;
    }

    public GameObject ClonePVPTargetInfo()
    {
        // Initializes this screen on demand so a caller can clone the panel even if this screen
        // was never opened; Instantiate returns a separate copy of the card object.
        if (IsInitialize() == false)
        {
            Initialize();
        }
        return UnityEngine.GameObject.Instantiate(m_TargetInfo.GetGameObject()) as UnityEngine.GameObject;
    }
    //========================================
    //    UI_PVPTarget_Function_Click
    //========================================
    private void OnStartBtn_Click(NGUIElement Element, object UserData)
    {
        //-----和自己校正
        if (m_pTargetRole.AccountName == Project1App.RoleSys().GetAccountName())
        {
            //-----
            UI_DungeonEnter.Instance.SetShowPracticeDungeon_MySelf(m_pTargetRole);
        }
        else
        {
            //-----
            UI_DungeonEnter.Instance.SetShowPracticeDungeon_WithFriend(m_pTargetRole);
        }
    }

    private void OnPreBtn_Click(NGUIElement Element, object UserData)
    {
        OnDeviceReturnBtnPress();
    }
}
