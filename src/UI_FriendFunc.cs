/*
 * Drives a friend-list view through one handler object per mode: one mode picks a single friend
 * for dungeon entry and asks the lobby about that friend's pet, one accepts or deletes pending
 * applications, one sends and receives gifts and deletes friends, and one sends gifts to friends
 * who have the app and opens an app request. Each handler fills the shared static view with its
 * own title, empty-list hint and button set. It then reacts to row selection, slot clicks and
 * button clicks. A selected row is stored in m_FriendData by OnPackageBase_GameDataSelected, and
 * the later action handlers read that stored record, so a selection has to happen before an action
 * does anything. Base methods that a mode does not override only log a warning.
 */
using System.Collections.Generic;
using UnityEngine;

//界面控制方法基礎類
public class I_UIFriendFuncBase
{
    /// Essential data records
    protected S_FriendData m_FriendData;
    /// <summary>
    /// Static, so one view is shared by every handler instance; the overrides dereference it
    /// without a null check, so it must be assigned before any of them run.
    /// </summary>
    public static UI_PackageBaseNew m_PackageBase = null;

    public virtual void Reset() { Debug.LogWarning("沒實作Reset"); }
    public virtual void SetTitle() { Debug.LogWarning("沒實作SetTitle"); }
    public virtual void SetNoItemNotify() { Debug.LogWarning("SetNoItemNotify"); }
    public virtual void SetFuncBtn() { Debug.LogWarning("沒實作SetFuncBtn"); }

    public virtual void OnPackageBase_GameDataSelected(S_FriendData pFriendData) { Debug.LogWarning("沒有實作OnPackageBase_GameDataSelected"); }
    public virtual void OnPackageSlot_Click(cUIPackageSlot pSlot) { Debug.LogWarning("沒有實作OnPackageSlot_Click"); }
    public virtual void OnNextBtnUp_Click() { Debug.LogWarning("沒有實作OnPackageSlot_Click"); }

    public virtual void OnExecuteBtn_Click(){Debug.LogWarning("沒實作OnExecuteBtn_Click");}
    public virtual void OnExecute2Btn_Click(){Debug.LogWarning("沒實作OnExecute2Btn_Click");}
    public virtual void OnPackageViewBtnDown_Click(){Debug.LogWarning("沒實作OnPackageViewBtnDown_Click");}

    /// <summary>
    /// Returns true only when a friend is selected and that friend's account name is non-empty;
    /// otherwise it logs Msg with the reason and returns false. Action handlers call it first so
    /// they never pass a missing or empty account name onward.
    /// </summary>
    protected bool CheckFriendData(string Msg)
    {
        if (m_FriendData == null)
        {
            Debug.LogWarning(Msg + ":沒有選擇到任何角色");
            return false;
        }

        if (m_FriendData.GetAccountName().Length == 0)
        {
            Debug.LogWarning(Msg + ":選擇到的角色沒有帳號名稱");
            return false;
        }

        return true;
    }
}

//朋友管理功能
public class C_UIFriendFunc_All : I_UIFriendFuncBase
{
    /// <summary>
    /// Number of checked slots, read back from the view after each toggle; the click guard uses it
    /// to keep at most one friend checked.
    /// </summary>
    int m_SelectCount = 0;

    public override void Reset()
    {
        m_SelectCount = 0;
    }

    public override void SetTitle()
    {
        m_PackageBase.SetFuncBtn_Visible(ENUM_PGBtn.NextPageBtn, true);
        m_PackageBase.SetTitle(GameDataDB.StrID(353));

        UI_DungeonEnterBar.Instance.Show();

        m_PackageBase.SetFuncBtn_Visible(ENUM_PGBtn.NextPageBtn, false);
    }
    public override void SetNoItemNotify()
    {
        m_PackageBase.SetNoItemHint(GameDataDB.StrID(854));
    }

    public override void SetFuncBtn()
    {
        m_PackageBase.SetFuncBtn_Visible(ENUM_PGBtn.PackageViewBtnUp, false);
        m_PackageBase.SetFuncBtn_Visible(ENUM_PGBtn.PackageViewBtnDown, false);
        m_PackageBase.SetFuncBtn_Visible(ENUM_PGBtn.ExecuteBtn, false);
        m_PackageBase.SetFuncBtn_Visible(ENUM_PGBtn.Execute2Btn, false);
        m_PackageBase.SetFuncBtn_Visible(ENUM_PGBtn.Execute3Btn, false);
        m_PackageBase.SetFuncBtn_Visible(ENUM_PGBtn.Execute4Btn, false);
    }

    public override void OnPackageBase_GameDataSelected(S_FriendData pFriendData)
    {
        m_FriendData = pFriendData;
    }
    

    public override void OnPackageSlot_Click(cUIPackageSlot pSlot)
    {
        if (pSlot == null)
        {
            Debug.LogWarning("UIFriendFunc_All.OnPackageSlot_Click:傳入的Slot是空的");
            return;
        }

        //如果已經設定過一個, 其他都不能在設定
        if (pSlot.IsChecked() == false && m_SelectCount >= 1) return;


        // The slot is toggled first and the checked list is read back afterwards, so the count
        // reflects the new state. Example: with one friend checked, a click on another unchecked
        // slot returns at the guard above, while a click on the checked slot unchecks it and the
        // count becomes 0.
        pSlot.SetChecked(!pSlot.IsChecked());
        List<S_FriendData> pGameDataList = m_PackageBase.GetCheckedGameData<S_FriendData>();

        if (pGameDataList == null)
        {
            Debug.LogWarning("SetPackageSlot_CheckState:無法取得被選擇到的資料");
            return;
        }

        m_SelectCount = pGameDataList.Count;
        // The checkbox set is marked full as soon as one friend is checked.
        m_PackageBase.SetCheckBoxFull(m_SelectCount >= 1);
        // Zero checked means the earlier choice was just cleared, so the lobby's friend pet state
        // is reset and no request is made.
        if (m_SelectCount == 0)
        {
            Project1App.instance.LobbySystem.ResetFriendAssertPet();
            return;
        }

        //增加助手功能
        if (pGameDataList[0].GetFriendType() == ENUM_FriendType.Helper)
        {
            // Only the first checked entry is used, which the one-selection guard makes the only
            // one. Helper entries go straight to the result handler with 1 and the account name,
            // and other friends go through CheckFriendAssertPet instead.
            Project1App.instance.LobbySystem.OnChat_RequestFriendPetResult(1, pGameDataList[0].GetAccountName());
        }
        else
        {
            Project1App.instance.LobbySystem.CheckFriendAssertPet(pGameDataList[0].GetAccountName());
        }
    }

    public override void OnNextBtnUp_Click()
    {
        // In this mode the next-page button asks to enter the dungeon rather than turning a page.
        UI_DungeonEnter.Instance.AskEnterDungeon();
    }
}

//處理好友申請的功能
public class C_UIFriendFunc_Apply : I_UIFriendFuncBase
{
    public override void Reset()
    {

    }

    public override void SetTitle()
    {
        m_PackageBase.SetTitle(GameDataDB.StrID(816));

        cUIPackageTitle pTitleBar = m_PackageBase.GetTitleBar();
        pTitleBar.ShowFriendApplyCount();
    }

    public override void SetNoItemNotify()
    {
        m_PackageBase.SetNoItemHint(GameDataDB.StrID(853));
    }

    public override void SetFuncBtn()
    {
        m_PackageBase.SetFuncBtn_Visible(ENUM_PGBtn.PackageViewBtnUp, false);
        m_PackageBase.SetFuncBtn_Visible(ENUM_PGBtn.PackageViewBtnDown, false);
        m_PackageBase.SetFuncBtn_Visible(ENUM_PGBtn.ExecuteBtn, true);
        // Only ExecuteBtn and Execute3Btn are shown in this mode, each with its own label string.
        m_PackageBase.SetFuncBtn_Text(ENUM_PGBtn.ExecuteBtn, GameDataDB.StrID(821));
        m_PackageBase.SetFuncBtn_Visible(ENUM_PGBtn.Execute2Btn, false);
        m_PackageBase.SetFuncBtn_Visible(ENUM_PGBtn.Execute3Btn, true);
        m_PackageBase.SetFuncBtn_Text(ENUM_PGBtn.Execute3Btn, GameDataDB.StrID(822));
        m_PackageBase.SetFuncBtn_Visible(ENUM_PGBtn.Execute4Btn, false);
    }

    /// Essential Callback - end form packageBase
    public override void OnPackageBase_GameDataSelected(S_FriendData pFriendData)
    {
        m_FriendData = pFriendData;
    }

    public override void OnPackageSlot_Click(cUIPackageSlot pSlot)
    {
        //不做事
    }

    /// Essential Callback - executed by UI_FriendList.cs
    public override void OnExecuteBtn_Click()
    {
        // Accepts the stored application, identified by its account name.
        if (CheckFriendData("C_UIFriendFunc_Apply.OnExecuteBtn_Click") == false) return;

        Project1App.instance.FriendSys.AgreeToBeAFriend(m_FriendData.GetAccountName());
    }

    /// Essential Callback - executed by UI_FriendList.cs
    public override void OnPackageViewBtnDown_Click()
    {
        // The down button rejects the stored application by deleting it through the friend system.
        if (CheckFriendData("C_UIFriendFunc_Apply.OnPackageViewBtnDown_Click") == false) return;

        Project1App.instance.FriendSys.DelApplyToBeAFrien(m_FriendData.GetAccountName());
    }
}

//管理遊戲好友的功能
public class C_UIFriendFunc_Game : I_UIFriendFuncBase
{
    public override void Reset()
    {

    }

    public override void SetTitle()
    {
        m_PackageBase.SetTitle(GameDataDB.StrID(814));

        cUIPackageTitle pTitleBar = m_PackageBase.GetTitleBar();
        pTitleBar.ShowFriendCount();
    }

    public override void SetNoItemNotify()
    {
        m_PackageBase.SetNoItemHint(GameDataDB.StrID(852));
    }

    public override void SetFuncBtn()
    {
        m_PackageBase.SetFuncBtn_Visible(ENUM_PGBtn.PackageViewBtnUp, false);
        m_PackageBase.SetFuncBtn_Visible(ENUM_PGBtn.PackageViewBtnDown, false);
        m_PackageBase.SetFuncBtn_Visible(ENUM_PGBtn.ExecuteBtn, true);
        m_PackageBase.SetFuncBtn_Text(ENUM_PGBtn.ExecuteBtn, GameDataDB.StrID(824));
        m_PackageBase.SetFuncBtn_Visible(ENUM_PGBtn.Execute2Btn, false);
        m_PackageBase.SetFuncBtn_Visible(ENUM_PGBtn.Execute3Btn, true);
        m_PackageBase.SetFuncBtn_Text(ENUM_PGBtn.Execute3Btn, GameDataDB.StrID(823));
        m_PackageBase.SetFuncBtn_Visible(ENUM_PGBtn.Execute4Btn, false);
    }


    /// Essential Callback - end form packageBase
    public override void OnPackageBase_GameDataSelected(S_FriendData pFriendData)
    {
        // The selection is stored before it is checked, so a null or nameless pick still replaces
        // the previous one, and in that case ExecuteBtn keeps whatever enabled state it had.
        m_FriendData = pFriendData;
        if (CheckFriendData("C_UIFriendFunc_Game.OnPackageBase_GameDataSelected") == false) return;


        //看是否可一贈送
        bool isCanSend = Project1App.instance.FriendSys.CheckCanSendGive(m_FriendData.GetAccountName());
        // ExecuteBtn sends gifts in this mode, so it is enabled only when the friend system says a
        // gift can go to this account; it follows each newly selected row.
        m_PackageBase.SetFuncBtn_Enable(ENUM_PGBtn.ExecuteBtn, isCanSend);
    }

    /// Essential Callback - executed by UI_FriendList.cs
    public override void OnPackageSlot_Click(cUIPackageSlot pSlot)
    {
        // Clicking a slot collects the gift from the stored friend, not from the clicked slot's
        // own data.
        if (CheckFriendData("C_UIFriendFunc_Game.OnPackageSlot_Click") == false) return;


        //領取好友的禮品
        Project1App.instance.FriendSys.RecevieMyGift(m_FriendData.GetAccountName());
    }

    /// Essential Callback - executed by UI_FriendList.cs
    public override void OnExecuteBtn_Click()
    {
        if (CheckFriendData("C_UIFriendFunc_Game.OnExecuteBtn_Click") == false) return;


        //發送禮品給好友
        Project1App.instance.FriendSys.SendGiftToFriend(m_FriendData.GetAccountName());
    }

    /// Essential Callback - executed by UI_FriendList.cs
    public override void OnPackageViewBtnDown_Click()
    {
        // The true flag is passed through to RequestDelGameFriend unchanged.
        if (CheckFriendData("C_UIFriendFunc_Game.OnPackageViewBtnDown_Click") == false) return;

        //刪除遊戲中的好友
        Project1App.instance.FriendSys.RequestDelGameFriend(m_FriendData.GetAccountName(), true);
    }
}

//管理Facebook好友的功能
public class C_UIFriendFunc_Social : I_UIFriendFuncBase
{
    public override void Reset()
    {

    }

    public override void SetTitle()
    {
        m_PackageBase.SetTitle(GameDataDB.StrID(813));
    }

    public override void SetNoItemNotify()
    {
        m_PackageBase.SetNoItemHint(GameDataDB.StrID(851));
    }

    public override void SetFuncBtn()
    {
        m_PackageBase.SetFuncBtn_Visible(ENUM_PGBtn.PackageViewBtnUp, false);
        m_PackageBase.SetFuncBtn_Visible(ENUM_PGBtn.PackageViewBtnDown, false);
        m_PackageBase.SetFuncBtn_Visible(ENUM_PGBtn.ExecuteBtn, false);
        m_PackageBase.SetFuncBtn_Visible(ENUM_PGBtn.Execute2Btn, true);
        m_PackageBase.SetFuncBtn_Text(ENUM_PGBtn.Execute2Btn, GameDataDB.StrID(727));
        m_PackageBase.SetFuncBtn_Visible(ENUM_PGBtn.Execute3Btn, false);
        m_PackageBase.SetFuncBtn_Visible(ENUM_PGBtn.Execute4Btn, false);
    }

    /// Essential Callback - end form packageBase
    public override void OnPackageBase_GameDataSelected(S_FriendData pFriendData)
    {
        //刷新好友圖片
        UI_FriendList.Instance.LoadFacebookFriendPicture();

        // The picture reload above runs before this null check, so it also happens when the
        // selection is cleared.
        m_FriendData = pFriendData;
        if (m_FriendData == null) return;


        //移除額外布局
        m_PackageBase.SetExecuteBtnExtPartVisible(false);
        
        m_PackageBase.SetFuncBtn_Enable(ENUM_PGBtn.ExecuteBtn, true);
        // The ExecuteBtn label is changed only for friends who have the app installed; for other
        // friends it keeps the text it already had.
        if(m_FriendData.AppInstalled() == true)
        {
            m_PackageBase.SetFuncBtn_Text(ENUM_PGBtn.ExecuteBtn, GameDataDB.StrID(824));
        }

        // Execute2Btn is shown and labelled again on every selection, matching SetFuncBtn.
        m_PackageBase.SetFuncBtn_Visible(ENUM_PGBtn.Execute2Btn, true);
        m_PackageBase.SetFuncBtn_Text(ENUM_PGBtn.Execute2Btn, GameDataDB.StrID(727));
    }

    /// Essential Callback - executed by UI_FriendList.cs
    public override void OnPackageSlot_Click(cUIPackageSlot pSlot)
    {
        if (CheckFriendData("C_UIFriendFunc_Game.OnPackageSlot_Click") == false) return;


        //領取好友的禮品
        Project1App.instance.FriendSys.RecevieMyGift(m_FriendData.GetAccountName());
    }

    /// Essential Callback - executed by UI_FriendList.cs
    public override void OnExecuteBtn_Click()
    {
        if (CheckFriendData("C_UIFriendFunc_Game.OnExecuteBtn_Click") == false) return;

        //發送禮品給好友(條件需有安裝)
        if(m_FriendData.AppInstalled() == true)
        {
            // For friends without the app this click does nothing and logs nothing.
            Project1App.instance.FriendSys.SendGiftToFriend(m_FriendData.GetAccountName());
        }
    }
    

    /// <summary>
    /// The function bar and friend list are hidden before the request is opened. The same string is
    /// passed as both of the first two arguments, with an empty third argument.
    /// </summary>
    public override void OnExecute2Btn_Click()
    {
        UI_FunctionBar.Instance.Hide();
        UI_FriendList.Instance.Hide();

        //加入到遊戲中的Friend列表(app-request)
        Project1App.instance.FacebookSys.FBAppRequest(GameDataDB.StrID(726), GameDataDB.StrID(726), string.Empty);
    }

    public override void OnPackageViewBtnDown_Click()
    {
        //NOP
    }
}
