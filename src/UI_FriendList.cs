/*
 * Drives one shared friend-list screen that shows one of several list types inside an inherited
 * package (slot scroller) view. Initialize wires the view's buttons and selection callbacks to
 * this class and registers one handler object per list type. After that, clicks, title, empty-list
 * text and extra button setup are forwarded to the handler for the current m_emFriendListType.
 * Callers choose the type and the return screen through SetShowFrienList, which opens the function
 * bar. Show then rebuilds the list and refocuses the slot last clicked for that type, and outside
 * friend updates patch a single slot in place, matched by account name.
 */
using UnityEngine;
using System.Collections.Generic;


public class UI_FriendList : UI_IPackagebaseNew
{
    private const string GUI_PREFAB_PATH = "";
    private static UI_FriendList _instance = null;
    /// <summary>
    /// Friend in the slot last selected. It is set by OnPackageBase_GameDataSelected, cleared
    /// whenever a new list type is requested, and read by ShowMoreInfoOnNowTargetFriend.
    /// </summary>
    private S_FriendData m_NowFriendData = null;

    /// <summary>
    /// Current list type. It selects the handler in m_FriendFuncs, the filter in ShowFriendList and
    /// the m_LastSlotPos entry, and it is appended to UIName.
    /// </summary>
    private ENUM_FriendListType
        m_emFriendListType = ENUM_FriendListType.Game;

    /// <summary>
    /// Screen to go back to when the previous-page button is pressed. It is set by
    /// SetShowFrienList.
    /// </summary>
    private ENUM_Function m_emReturnUI;

    /// <summary>
    /// Last clicked slot per list type, so Show can refocus where the user left off. It holds six
    /// entries, indexed by the enum's integer value, and each entry starts at 0.
    /// </summary>
    private int[]
        m_LastSlotPos = new int[6];
    private SortRule_StoneData
        m_DefaultSortRule = new SortRule_StoneData(ENUM_StoneSort.CardAttr);
    private List<cSelectOption> m_SortOptions = new List<cSelectOption>();
    /// <summary>
    /// One handler per supported list type. A type missing here is rejected by SetShowFrienList and
    /// skipped by every forwarding call.
    /// </summary>
    private Dictionary<ENUM_FriendListType, I_UIFriendFuncBase>
        m_FriendFuncs = new Dictionary<ENUM_FriendListType, I_UIFriendFuncBase>();

    private UI_FriendList()
        : base(string.Empty)
    {
    }

    public static UI_FriendList Instance
    {
        get
        {
            if (_instance == null)
                _instance = new UI_FriendList();
            return _instance;
        }
    }

    public override void Initialize()
    {
        // Repeat calls return early, so handlers and callbacks are registered once.
        if (IsInitialize())
            return;

        base.Initialize();

        SetPackageBaseParam();
        // The view created by base.Initialize is stored in a static field of the handler base
        // type, so all handlers drive the same package view.
        I_UIFriendFuncBase.m_PackageBase = m_PackageBase;

        // The count check keeps Add from throwing on a duplicate key if this block is reached
        // again.
        if (m_FriendFuncs.Count == 0)
        {
            m_FriendFuncs.Add(ENUM_FriendListType.All,
                new C_UIFriendFunc_All());
            m_FriendFuncs.Add(ENUM_FriendListType.Game,
                new C_UIFriendFunc_Game());
            m_FriendFuncs.Add(ENUM_FriendListType.ApplyToFriend,
                new C_UIFriendFunc_Apply());
            m_FriendFuncs.Add(ENUM_FriendListType.SocialFriend,
                new C_UIFriendFunc_Social());
        }
    }

    /// <summary>
    /// Hides the two package-view buttons and Execute4Btn and enables the rest. Each enabled button
    /// is routed to a local method that forwards to the current type's handler; note that
    /// Execute3Btn goes to OnPackageViewBtnDown_Click.
    /// </summary>
    private void SetPackageBaseParam()
    {
        m_PackageBaseParam = new UIPackageBaseParam();
        m_PackageBaseParam.strTitle = string.Empty;
        m_PackageBaseParam.strNoItemLabText = string.Empty;
        m_PackageBaseParam.GameDataOnSelectedCB = OnPackageBase_GameDataSelected;
        m_PackageBaseParam.PackageSlotOnClickCB = OnPackageSlot_Click;
        m_PackageBaseParam.SortChangeCB = OnPackageBase_SortBtnSelected;

        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.PackageViewBtnUp, false, null);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.PackageViewBtnDown, false, null);

        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.PrevPageBtn, true,
            OnPrevBtnUp_Click, 72);

        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.NextPageBtn, true,
            OnNextBtnUp_Click, 349);

        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.ExecuteBtn, true,
            OnExecuteBtn_Click);

        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.Execute2Btn, true,
            OnExecute2Btn_Click);

        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.Execute3Btn, true,
            OnPackageViewBtnDown_Click);

        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.Execute4Btn, false,
            null);
    }

    public override string UIName()
    {
        // The enum name is appended so each list type gets a distinct UI name, for example the
        // base name followed by "Game".
        return base.UIName() + m_emFriendListType;
    }

    public override void Show()
    {
        base.Show();

        // The shared view and every handler are reset, not just the current one, before the
        // current type rebuilds its title, checkboxes, list and buttons.
        m_PackageBase.ResetPackageView();
        foreach (I_UIFriendFuncBase funcBase in m_FriendFuncs.Values)
        {
            funcBase.Reset();
        }

        SetTitle();
        SetCheckbox();
        // The list must be filled before SetFuncBtn, because SetFuncBtn counts the slots to decide
        // which buttons to show.
        ShowFriendList();
        SetFuncBtn();

        m_PackageBase.SetFocusOnSlot(m_LastSlotPos[((int)m_emFriendListType)]);
    }

    public void RefreshUI()
    {
        // Skips the rebuild while the screen is hidden; Show rebuilds the list anyway.
        if (!IsVisible())
            return;

        ShowFriendList();
    }

    /// <summary>
    /// 顯示現在選中的好友資料
    /// </summary>
    public void ShowMoreInfoOnNowTargetFriend()
    {
        if (m_NowFriendData == null)
        {
            Debug.LogWarning("ShowMoreInfoOnNowTargetFriend:目前沒有選到任何角色");
            return;
        }

        // Every type except All opens the PVP target view for the selected friend, passing this
        // screen's function as the return point.
        switch (m_emFriendListType)
        {
            case ENUM_FriendListType.Game:
            case ENUM_FriendListType.ApplyToFriend:
            case ENUM_FriendListType.SocialFriend:
                UI_PVPTarget.Instance.SetShowPVPTarget(
                    m_NowFriendData.GetRolePVPQueryData(), GetFunction());
                break;

            default: Debug.LogWarning("ShowMoreInfoOnNowTargetFriend:沒有針對[" + m_emFriendListType + "]設計顯示方式"); break;
        }
    }

    public void SetShowFrienList(ENUM_FriendListType emFriendListType, ENUM_Function ReturnUI)
    {
        // The fade style is set before the type check, so it changes even when the request is
        // rejected below.
        SetFadeInType_NextPage();

        // An unsupported type leaves the current type, return screen and selection untouched.
        if (!m_FriendFuncs.ContainsKey(emFriendListType))
        {
            Debug.LogWarning("UI_FriendList.SetShowFrienList:目前不支援[" + emFriendListType + "]的顯示");
            return;
        }

        m_NowFriendData = null;
        m_emFriendListType = emFriendListType;
        m_emReturnUI = ReturnUI;

        // Game and social lists also ask the server for the sent-friend list and the gift list.
        // ApplyToFriend and All request nothing here.
        switch (m_emFriendListType)
        {
            case ENUM_FriendListType.Game:
            case ENUM_FriendListType.SocialFriend:
                Project1App.instance.FriendSys.RequestHaveSendFriendList_FromServer();
                Project1App.instance.FriendSys.RequestMyGiftList_FromServer();
                break;
        }

        // The list is not rebuilt here; only the function bar is opened with this screen's
        // function.
        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction(), true);
    }

    public void Show_ForReturn()
    {
        // Returning from another screen uses the previous-page fade and keeps the current type,
        // return screen and selection.
        SetFadeInType_PrevPage();
        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction(), true);
    }

    private void ShowFriendList()
    {
        // The filter carries only the list type, so the view decides which friends each type
        // contains.
        FilterRule_FriendList pFilter = new FilterRule_FriendList();
        pFilter.emFriendListType = m_emFriendListType;

        m_PackageBase.ShowPackageView(pFilter,
            false, true);

        // Passing an empty list clears every checkbox after the view is refilled.
        m_PackageBase.SetSlotChecked(new List<int>());
    }

    private void SetTitle()
    {
        // Hides the next-page button and sets a placeholder title. The type's handler can then set
        // its own title and empty-list notice.
        m_PackageBase.SetFuncBtn_Visible(ENUM_PGBtn.NextPageBtn, false);

        m_PackageBase.SetTitle("ErrorTitle");

        if (m_FriendFuncs.ContainsKey(m_emFriendListType))
        {
            m_FriendFuncs[m_emFriendListType].SetTitle();
            m_FriendFuncs[m_emFriendListType].SetNoItemNotify();
        }
    }

    private void SetCheckbox()
    {
        switch (m_emFriendListType)
        {
            case ENUM_FriendListType.All:
                m_PackageBase.SetSlotCheckBoxVisible(true);
                m_PackageBase.SetAllSlotChecked(false);
                m_PackageBase.SetHint(GameDataDB.StrID(339));
                break;
        }
    }

    private void SetFuncBtn()
    {
        // With an empty list, Execute, Execute2 and Execute3 are hidden and the method returns
        // before the handler is consulted. With slots present, Execute and Execute3 are shown and
        // the handler may adjust them further.
        bool HaveGameData = m_PackageBase.GetPackageSlotCount() > 0;

        m_PackageBase.SetMoneyLab(string.Empty, string.Empty);
        m_PackageBase.SetFuncBtn_Visible(ENUM_PGBtn.ExecuteBtn, HaveGameData);
        m_PackageBase.SetFuncBtn_Visible(ENUM_PGBtn.Execute2Btn, false);
        m_PackageBase.SetFuncBtn_Visible(ENUM_PGBtn.Execute3Btn, HaveGameData);

        if (!HaveGameData)
            return;

        m_PackageBase.SetExecuteBtnExtPart_CostIcon(0);

        if (m_FriendFuncs.ContainsKey(m_emFriendListType))
            m_FriendFuncs[m_emFriendListType].SetFuncBtn();
    }

    public static void CreateSortOption(List<cSelectOption> SortOptions,
        SortRule_StoneData DefaultSortRule)
    {
    }

    /// <summary>
    /// Tells outside callers whether a change to a given list type should refresh this screen. It
    /// never does while hidden, always does while showing All, and otherwise only on a matching
    /// type.
    /// </summary>
    public bool CheckNeedUpdateUI(ENUM_FriendListType emFriendListType)
    {
        //驗證是否要更新界面
        if (!IsVisible())
            return false;

        //全部類型都要更新       
        if (m_emFriendListType == ENUM_FriendListType.All)
            return true;

        return m_emFriendListType == emFriendListType;
    }

    /// <summary>
    /// 更新好友資料
    /// </summary>
    public void UpdateFriendData(S_FriendData pFriendData)
    {
        //驗證是否要更新界面
        if (!IsVisible())
            return;

        if (pFriendData == null)
        {
            Debug.LogWarning("UI_FriendList.UpdateFriendData:傳入的FriendData是空的");
            return;
        }

        // Only the first slot with the same account name is replaced. The detail panel is redrawn
        // only when that slot is the one currently shown.
        int Pos = UpdateFriendPackageSlot(pFriendData);

        if (Pos > -1)
        {
            if (Pos == m_PackageBase.GetNowShowSlotPos())
            {
                m_PackageBase.ShowGameDataInfo(Pos, pFriendData, false);
            }
        }
    }

    /// <summary>
    /// 更新滑動界面中的某個FriendData
    /// </summary>
    /// <returns>傳回Pos小於0表示沒有在移動界面中</returns>
    private int UpdateFriendPackageSlot(S_FriendData pFriendData)
    {
        // Slots whose data is not S_FriendData are warned about and skipped rather than ending the
        // search.
        int SlotCount = m_PackageBase.GetPackageSlotCount();

        for (int s = 0; s < SlotCount; s++)
        {
            S_FriendData pCompareFriendData =
                m_PackageBase.GetPackageSlotGameData<S_FriendData>(s);

            if (pCompareFriendData == null)
            {
                Debug.LogWarning(
                    "UpdateFriendData:PackageSlot[" + s + "]中的GameData無法轉成S_FriendData");
                continue;
            }

            // Friends are matched by account name alone, so the incoming object replaces the
            // stored one even if other fields differ.
            if (pCompareFriendData.GetAccountName() != pFriendData.GetAccountName())
                continue;

            //找到對應好友,更新它
            m_PackageBase.SetSlotGameData(s, pFriendData);
            return s;
        }

        return -1;
    }

    /// <summary>
    /// 要求載入現在的好友的Facebook照片
    /// </summary>
    public void LoadFacebookFriendPicture()
    {
        //要求載入目前可能看見的好友照片

        int SlotCount = m_PackageBase.GetPackageSlotCount();
        int NowPos = m_PackageBase.GetNowShowSlotPos();

        // Covers a window of up to five slots around the current one, inclusive. For example,
        // NowPos 5 with 20 slots gives 3 to 7, and NowPos 0 gives 0 to 2; the loop bound keeps
        // indices below SlotCount.
        int iStart = Mathf.Max(0, NowPos - 2);
        int iEnd = Mathf.Min(SlotCount, NowPos + 2);

        for (int s = 0; s < SlotCount; s++)
        {
            if (s >= iStart && s <= iEnd)
            {
                S_FriendData pFriendData =
                    m_PackageBase.GetPackageSlotGameData<S_FriendData>(s);

                if (pFriendData == null)
                {
                    Debug.LogWarning(
                        "UpdateFriendData:PackageSlot[" + s + "]中的GameData無法轉成S_FriendData");
                    continue;
                }

                FacebookRole pFacebookRole =
                    pFriendData.GetFacebookRole();

                // A request is made only for friends whose picture is still null.
                if (pFacebookRole.Picture == null)
                {
                    LoadFacebookPicture(pFacebookRole);
                }
            }
        }
    }

    /// <summary>
    /// 自動要求載入目前指定的好友Facebook照片
    /// </summary>
    private void LoadFacebookPicture(FacebookRole pFaceboolRole)
    {
        if (pFaceboolRole == null)
        {
            Debug.LogWarning("LoadFacebookPicture:傳入的FacebookRole是空的");
            return;
        }

        // When not logged in, the request is dropped without a warning; a later call to
        // LoadFacebookFriendPicture tries again.
        if (Project1App.instance.FacebookSys.IsLoggedIn())
        {
            //要求載入FBImage
            Debug.Log("要求載入Facebook照片:FacebookID[" + pFaceboolRole.Id + "]");
            Project1App.instance.FacebookSys.FBFriendPicture(pFaceboolRole.Id);
        }
    }

    private void OnPrevBtnUp_Click(NGUIElement Element, object UserData)
    {
        // Returns to the screen recorded by SetShowFrienList. Unknown targets log a warning and
        // fall back to opening the dungeon map's function bar.
        switch (m_emReturnUI)
        {
            case ENUM_Function.FriendMain:
                UI_FriendMain.Instance.Show_ForReturn();
                break;

            case ENUM_Function.DungeonItemPickup:
                // This target is shown through SetShowPickupItem, so its fade style is set first.
                UI_DungeonItemPickup.Instance.SetFadeInType_PrevPage();
                UI_DungeonItemPickup.Instance.SetShowPickupItem();
                break;

            case ENUM_Function.DungeonEenter:
                UI_DungeonEnter.Instance.Show_ForReturn();
                break;

            default:
                Debug.LogWarning("UI_FriendList.OnPrevBtnUp_Click:沒有支援返回界面[" + m_emReturnUI + "]的實作");
                UI_FunctionBar.Instance.OpenFunctionBarUI(UI_DungeonMap.Instance.GetFunction(), true);
                break;
        }
    }

    private void OnNextBtnUp_Click(NGUIElement Element, object UserData)
    {
        // This and the next three handlers only forward to the current type's handler; a type
        // without a handler makes the click a no-op.
        if (m_FriendFuncs.ContainsKey(m_emFriendListType))
            m_FriendFuncs[m_emFriendListType].OnNextBtnUp_Click();
    }

    private void OnExecuteBtn_Click(NGUIElement Element, object UserData)
    {
        if (m_FriendFuncs.ContainsKey(m_emFriendListType))
            m_FriendFuncs[m_emFriendListType].OnExecuteBtn_Click();
    }

    private void OnExecute2Btn_Click(NGUIElement Element, object UserData)
    {
        if (m_FriendFuncs.ContainsKey(m_emFriendListType))
            m_FriendFuncs[m_emFriendListType].OnExecute2Btn_Click();
    }

    private void OnPackageViewBtnDown_Click(NGUIElement Element, object UserData)
    {
        if (m_FriendFuncs.ContainsKey(m_emFriendListType))
            m_FriendFuncs[m_emFriendListType].OnPackageViewBtnDown_Click();
    }

    private void OnPackageBase_GameDataSelected(int SlotPos, I_GameData pGameData)
    {
        // The slot is read again as S_FriendData instead of using pGameData. The result may be
        // null and is still stored and passed to the handler.
        S_FriendData pFriendData =
            m_PackageBase.GetPackageSlotGameData<S_FriendData>(SlotPos);

        m_NowFriendData = pFriendData;

        if (m_FriendFuncs.ContainsKey(m_emFriendListType))
            m_FriendFuncs[m_emFriendListType].OnPackageBase_GameDataSelected(pFriendData);
    }

    public void OnPackageSlot_Click(cUIPackageSlot pSlot)
    {
        if (m_FriendFuncs.ContainsKey(m_emFriendListType))
            m_FriendFuncs[m_emFriendListType].OnPackageSlot_Click(pSlot);

        // After forwarding, the slot is centred and recorded so Show can refocus it the next time
        // this type is opened.
        m_PackageBase.SpritePackageSlotToCenter(pSlot.GetSlotPos());
        m_LastSlotPos[((int)m_emFriendListType)] = pSlot.GetSlotPos();
    }

    private void OnPackageBase_SortBtnSelected(cSelectOption pSlot)
    {
        Debug.Log("OnPackageBase_SortBtnSelected");
    }
}
