/*
 * A singleton NGUI panel that lists the quests of one ENUM_QuestType. SetShowQuest records the
 * type and the return target, then opens the panel through the function bar. Show then calls
 * ShowQuestPackage, which sets the title, filters quest data through the shared FilterRule_Quest
 * and hides every paging control. It then pages the list (Main, Achievement, Active), lists all of
 * it with the extension count (Extension), or lists it and focuses a claimable login quest
 * (Login). Initialize must run before Show, since it binds the buttons and labels that
 * ShowQuestPackage touches.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using GameFramework;

public class UI_QuestPackage : NGUIChild
{
    const string GUI_PREFAB_PATH = "QuestGUI";
    /// <summary>
    /// Records per page, used for the page count, for slicing a page out of the filtered list and
    /// for turning a list index into a page and slot.
    /// </summary>
    const int MAX_PAGE_RECORD = 5;
    private static UI_QuestPackage _instance;
    //UIElement
    //任務用
    ENUM_QuestType m_emNowQuestType;
    /// <summary>
    /// Decides which screen OnDeviceReturnBtnPress opens, so the back button returns to whatever
    /// opened this panel.
    /// </summary>
    ENUM_Function m_emReturn;
    T_UISlotContainer<cUIQuestPackageSlot> m_QuestContainer = new T_UISlotContainer<cUIQuestPackageSlot>();
    NGUILabel m_ExtensionCountLab;
    NGUILabel m_HintLab;
    NGUIButton m_PrePageBtn;
    NGUIButton m_NextPageBtn;
    NGUILabel m_PageInfoLab;
    /// <summary>
    /// Recomputed on every paged show, so it always reflects the last list that was paged.
    /// </summary>
    int m_MaxPage;
    /// <summary>
    /// Zero-based page indices kept per type for as long as the singleton lives, so switching types
    /// and back restores the last page viewed.
    /// </summary>
    int m_AchievementPageIndex;
    int m_MainPageIndex;
    int m_ActivePageIndex;
    cUIPackageTitle m_TitleBar = new cUIPackageTitle();

    //Data
    List<int> m_NewFinishQuest = new List<int>();
    /// <summary>
    /// Set by SetShowQuest and cleared by GetMainPageNoAndSlotPos, so the main list jumps to a
    /// claimable quest only once per opening.
    /// </summary>
    bool m_MainFirstShow = true;
    FilterRule_Quest m_QuestFilter = new FilterRule_Quest();
    /// <summary>
    /// Stamped with server time when the singleton is constructed; CheckLoginQuestState compares
    /// against it to detect a new day.
    /// </summary>
    private System.DateTime m_LoginQuestUpdateTime = Project1App.instance.GetServerTimeNow();

    /// <summary>
    /// Private, so the panel is only ever created through Instance; the base class receives the
    /// prefab path.
    /// </summary>
    private UI_QuestPackage() :
        base(GUI_PREFAB_PATH)
    {
    }

    public static UI_QuestPackage Instance
    {
        get
        {
            // Created lazily on first access; later calls return the same panel and its saved page
            // indices.
            if (_instance == null)
            {
                _instance = new UI_QuestPackage();
            }

            return _instance;
        }
    }

    public override void Initialize()
    {
        // Guard makes repeated calls no-ops, so controls are bound only once.
        if (IsInitialize())
            return;

        base.Initialize();
        m_QuestContainer.InitContainer(m_BaseGUI, "QuestPackagePlane(ClippedView)", "QuestPackageGrid", "QuestSlot", 3);
        m_PrePageBtn = NGUICustomTools.SetButton(m_BaseGUI, "PrePageBtn", OnPrePageBtn_Click, null, 583, "sound002");
        m_NextPageBtn = NGUICustomTools.SetButton(m_BaseGUI, "NextPageBtn", OnNextPageBtn_Click, null, 584, "sound002");
        m_PageInfoLab = m_BaseGUI.GetChild<NGUILabel>("PageInfoLab");
        m_HintLab = m_BaseGUI.GetChild<NGUILabel>("QuestHintLab");
        m_ExtensionCountLab = m_BaseGUI.GetChild<NGUILabel>("ExtensionCountLab");
        InitTitle();
        EnalbeFadeEffect(true);
        // The panel ends hidden and appears only through Show.
        Hide();
    }

    public override void ReleaseUI()
    {
        // The slot container is released before the base class tears down the GUI it was bound to.
        m_QuestContainer.Release();
        base.ReleaseUI();
    }

    void InitTitle()
    {
        m_TitleBar.Init_ByAutoClone(m_BaseGUI);
        m_TitleBar.SetPreBtn_CB(OnBackBtn_Click);
    }

    public void SetShowQuest(ENUM_QuestType emQuestType, ENUM_Function emReturn)
    {
        // Must run before the panel opens, because Show, the title and the paging all read these
        // fields.
        m_emReturn = emReturn;
        m_emNowQuestType = emQuestType;
        // Resetting the flag lets the main list jump to a claimable quest again on this opening.
        m_MainFirstShow = true;
        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction());
    }

    public override void Show()
    {
        base.Show();
        ShowQuestPackage();
    }

    public override string UIName()
    {
        // Only Login gets a distinct name, made by appending the enum's name to the base name;
        // every other type shares the base name.
        if (m_emNowQuestType == ENUM_QuestType.Login)
            return base.UIName() + this.m_emNowQuestType;

        return base.UIName();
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
        // Every branch returns true, so the device return press is always reported as handled.
        switch (m_emReturn)
        {
            case ENUM_Function.QuestMain:
                UI_QuestMain.Instance.Show_ForReturn();
                break;
            case ENUM_Function.Map:
                UI_DungeonMap.Instance.SetShowDungeonMap();
                break;
            case ENUM_Function.Reward_Main:
                UI_RewardMain.Instance.Show_ForReturn();
                break;
            default:
                Debug.LogWarning("沒有針對[" + m_emReturn + "]設定返回方式");
                // Unknown return targets log a warning and fall back to opening the dungeon map's
                // function.
                UI_FunctionBar.Instance.OpenFunctionBarUI(UI_DungeonMap.Instance.GetFunction());
                break;
        }

        return true;
    }

    public bool CheckShowNewIcon()
    {
        // Checks Main, Extension and Achievement in that order and stops at the first type with a
        // claimable or new quest; Login and Active are not checked. The flags are reset before
        // each type because CheckQuestState fills them through ref.
        bool bCanFinish = false;
        bool bNew = false;
        CheckQuestState(ENUM_QuestType.Main, ref bCanFinish, ref bNew);
        if (bCanFinish || bNew)
            return true;

        bCanFinish = false;
        bNew = false;
        CheckQuestState(ENUM_QuestType.Extension, ref bCanFinish, ref bNew);
        if (bCanFinish || bNew)
            return true;

        bCanFinish = false;
        bNew = false;
        CheckQuestState(ENUM_QuestType.Achievement, ref bCanFinish, ref bNew);
        if (bCanFinish || bNew)
            return true;

        return false;
    }

    public void CheckQuestState(ENUM_QuestType emQuestType, ref bool bCanFinish, ref bool bNew)
    {
        // Overwrites the shared filter's type; ShowQuestPackage reassigns it before each display,
        // so this does not affect the list on screen.
        m_QuestFilter.emQuestType = emQuestType;
        m_QuestFilter.CheckQuestState(ref bCanFinish, ref bNew);
    }

    public void RefreshUI()
    {
        ShowQuestPackage();
    }

    void ShowQuestPackage()
    {
        ShowTitle();

        m_QuestFilter.emQuestType = m_emNowQuestType;

        // Only Achievement gets a sort rule; for every other type it is cleared so an earlier
        // achievement sort does not carry over.
        if (m_QuestFilter.emQuestType == ENUM_QuestType.Achievement)
            m_QuestFilter.SortRule = new SortRule_QuestData_Achievement();
        else
            m_QuestFilter.SortRule = null;

        List<I_GameData> pGameDatas = new List<I_GameData>();
        m_QuestFilter.DoFilter(pGameDatas);

        // Everything optional is hidden first, and each branch below turns back on only the
        // controls it needs.
        m_PrePageBtn.SetVisible(false);
        m_NextPageBtn.SetVisible(false);
        m_PageInfoLab.SetVisible(false);
        m_ExtensionCountLab.SetVisible(false);
        m_HintLab.SetVisible(false);

        switch (m_emNowQuestType)
        {
            case ENUM_QuestType.Main:
                ShowDataByPage(pGameDatas);
                break;
            case ENUM_QuestType.Extension:
                m_QuestContainer.ShowGameList(pGameDatas);
                m_QuestContainer.FocusOnSlot_ByVerical(pGameDatas.Count, 1, 3);
                // An empty extension list shows hint string 587 instead of blank slots.
                if (pGameDatas.Count == 0)
                {
                    m_HintLab.SetVisible(true);
                    m_HintLab.Text = GameDataDB.StrID(587);
                }
                ENUM_VIPType emType = ENUM_VIPType.ExtensionCount;
                m_ExtensionCountLab.SetVisible(true);
                // When the VIP extension count can be used, the role system supplies the count
                // text; otherwise string 1063 is formatted with 0 and the VIP maximum.
                if (Project1App.RoleSys().CheckVIPCanUsed(emType))
                {
                    m_ExtensionCountLab.Text = Project1App.RoleSys().GetVIPInfo_NowCountString(emType);
                }
                else
                {
                    int iMax = Project1App.RoleSys().GetVIPInfo_MaxCount(emType);
                    m_ExtensionCountLab.Text = string.Format(GameDataDB.StrID(1063), 0, iMax);
                }
                break;
            case ENUM_QuestType.Achievement:
            case ENUM_QuestType.Active:
                ShowDataByPage(pGameDatas);
                break;
            case ENUM_QuestType.Login:
                m_QuestContainer.ShowGameList(pGameDatas);
                FocusOnCanGetRewardQuest_Login();
                // The result is ignored here; the call only refreshes the stamp and requests a
                // refresh when the day has changed.
                CheckLoginQuestState();
                break;
            default:
                Debug.LogWarning("ShowQuestPackage:針對[" + m_emNowQuestType + "]沒有設定要顯示的資料方式 ");
                break;
        }

    }

    bool CheckLoginQuestState()
    {
        System.DateTime nowTime = Project1App.instance.GetServerTimeNow();
        // Only the Day component is compared, so the stamp counts as current whenever the day of
        // the month matches.
        if(m_LoginQuestUpdateTime.Day == nowTime.Day)
            return true;

        //check and clear
        m_LoginQuestUpdateTime = nowTime;
        // On a new day the stamp moves to now and a game refresh event is requested before
        // returning false.
        JsonSlot_RoleSync.GetGameRefreshEvent(2);

        return false;
    }

    void ShowDataByPage(List<I_GameData> pGameDatas)
    {
        m_PrePageBtn.SetVisible(true);
        m_NextPageBtn.SetVisible(true);
        m_PageInfoLab.SetVisible(true);

        // For example, 12 items give CeilToInt(2.4) = 3 pages, and 0 items give 0.
        m_MaxPage = Mathf.CeilToInt((float)pGameDatas.Count / MAX_PAGE_RECORD);

        int PageNo = 0;
        int SlotPos = 0;
        switch (m_emNowQuestType)
        {
            case ENUM_QuestType.Main:
                GetMainPageNoAndSlotPos(pGameDatas, ref PageNo, ref SlotPos);
                break;
            case ENUM_QuestType.Achievement:
                PageNo = m_AchievementPageIndex;
                break;
            case ENUM_QuestType.Active:
                PageNo = m_ActivePageIndex;
                break;
            default:
                Debug.LogWarning("ShowDataByPage:類型[" + m_emNowQuestType + "]沒有支援分頁顯示");
                break;
        }

        m_PageInfoLab.Text = string.Format(GameDataDB.StrID(585), PageNo+1, m_MaxPage);
        const int PageDataCount = MAX_PAGE_RECORD;
        int DataCount = pGameDatas.Count;
        // With 12 items on page 2, nBeginPos is 10 and nEndPos becomes min(15, 12) - 1 = 11, so
        // items 10 and 11 are shown. A start outside the list falls back to the first page's
        // slice.
        int nBeginPos = PageNo * PageDataCount;
        if (nBeginPos < 0 || nBeginPos >= DataCount)
            nBeginPos = 0;
        int nEndPos = nBeginPos + PageDataCount;
        nEndPos = Mathf.Min(nEndPos, DataCount);
        nEndPos -= 1;
        // The previous and next buttons are hidden on the first and last page respectively.
        if (PageNo == 0)
            m_PrePageBtn.SetVisible(false);
        if (PageNo == m_MaxPage - 1)
            m_NextPageBtn.SetVisible(false);

        List<I_GameData> pShowDatas = new List<I_GameData>();
        // Inclusive loop because nEndPos was already decremented to the last index.
        for (int Pos = nBeginPos; Pos <= nEndPos; Pos++)
        {
            pShowDatas.Add(pGameDatas[Pos]);
        }

        m_QuestContainer.ShowGameList(pShowDatas);
        // SlotPos is non-zero only when the main list has just jumped to a claimable quest.
        m_QuestContainer.FocusOnSlot_ByVerical(MAX_PAGE_RECORD, SlotPos, 3);
    }

    /// <summary>
    /// 第一次秀出資料時回傳正確頁數
    /// </summary>
    /// <param name="PageNo"></param>
    /// <param name="SlotPos"></param>
    void GetMainPageNoAndSlotPos(List<I_GameData> pGameDatas, ref int PageNo, ref int SlotPos)
    {
        // Outside the first show, the stored page is returned with slot 0. On the first show, the
        // first S_QuestSlotInfo that can claim a reward picks the page: index 7 gives page 1, slot
        // 2, and that page is saved. If none qualify, the stored page stays and the flag is still
        // cleared.
        PageNo = m_MainPageIndex;
        SlotPos = 0;
        if (m_MainFirstShow == false)
            return;

        m_MainFirstShow = false;

        int DataCount = pGameDatas.Count;
        for (int i = 0; i < DataCount; i++)
        {
            S_QuestSlotInfo pInfo = pGameDatas[i] as S_QuestSlotInfo;
            if (pInfo == null)
                continue;

            if (pInfo.bCanGetReweard == true)
            {
                PageNo = i / MAX_PAGE_RECORD;
                SlotPos = i % MAX_PAGE_RECORD;
                m_MainPageIndex = PageNo;
                return;
            }
        }
    }

    void ChangePage(int DiffPage)
    {
        // The chosen type's index moves by DiffPage and is clamped between 0 and m_MaxPage. An
        // unchanged index returns without redrawing; otherwise ShowQuestPackage re-filters and
        // redraws.
        int Page = 0;
        switch (m_emNowQuestType)
        {
            case ENUM_QuestType.Main:
                Page = m_MainPageIndex + DiffPage;
                Page = Mathf.Max(0, Page);
                Page = Mathf.Min(m_MaxPage, Page);
                if (Page == m_MainPageIndex)
                    return;
                m_MainPageIndex = Page;
                break;
            case ENUM_QuestType.Achievement:
                Page = m_AchievementPageIndex + DiffPage;
                Page = Mathf.Max(0, Page);
                Page = Mathf.Min(m_MaxPage, Page);
                if (Page == m_AchievementPageIndex)
                    return;
                m_AchievementPageIndex = Page;
                break;
            case ENUM_QuestType.Active:
                Page = m_ActivePageIndex + DiffPage;
                Page = Mathf.Max(0, Page);
                Page = Mathf.Min(m_MaxPage, Page);
                if (Page == m_ActivePageIndex)
                    return;
                m_ActivePageIndex = Page;
                break;
            default:
                // Unsupported types log a warning and still fall through to a redraw.
                Debug.LogWarning("ShowPage:類型[" + m_emNowQuestType + "]沒有支援分頁顯示");
                break;
        }
        
        ShowQuestPackage();
    }

    void ShowTitle()
    {
        // Zero means no string ID was found and selects the literal fallback title below.
        int StrID = 0;
        switch (m_emNowQuestType)
        {
            case ENUM_QuestType.Main:
                StrID = 550;
                break;
            case ENUM_QuestType.Extension:
                StrID = 551;
                break;
            case ENUM_QuestType.Story:
                StrID = 564;
                break;
            case ENUM_QuestType.Login:
                StrID = 575;
                break;
            case ENUM_QuestType.Achievement:
                StrID = 578;
                break;
            case ENUM_QuestType.Active:
                StrID = 668;
                break;
            default:
                Debug.LogWarning("沒有針對[" + m_emNowQuestType + "]設計Title顯示方式");
                break;
        }
        if (StrID == 0)
            m_TitleBar.SetTitle("沒有對應的名稱");
        else
            m_TitleBar.SetTitle(GameDataDB.StrID(StrID));
    }

    public void AddNewFinishQuest(int QuestID)
    {
        m_NewFinishQuest.Add(QuestID);
    }

    void FocusOnCanGetRewardQuest_Login()
    {
        // Scans only the slots currently shown and focuses the first one that can claim a reward
        // and is not finished; if none match, focus is left as it is.
        int ShowCount = m_QuestContainer.GetShowCount();
        for (int i = 0; i < ShowCount; i++)
        {
            cUIQuestPackageSlot pSlot = m_QuestContainer.GetSlot(i);

            if (pSlot == null)
                continue;

            S_QuestSlotInfo pInfo = pSlot.GetQuestSlotInfo();

            if (pInfo == null)
                continue;

            if (pInfo.bCanGetReweard == true && pInfo.bFinish == false)
            {
                m_QuestContainer.FocusOnSlot_Verical(i);
                return;
            }
        }
    }
        
    void OnBackBtn_Click(NGUIElement Element, object UserData)
    {
        // The on-screen back button shares the device return routing.
        OnDeviceReturnBtnPress();
    }

    void OnPrePageBtn_Click(NGUIElement Element, object UserData)
    {
        // Moves one page back through ChangePage's clamping.
        ChangePage(-1);
    }

    void OnNextPageBtn_Click(NGUIElement Element, object UserData)
    {
        // Moves one page forward through ChangePage's clamping.
        ChangePage(1);
    }
}
