/*
 * Coordinates the game, apply, Facebook, PVP NPC and stage-helper friend lists, plus the asserted,
 * sent-gift and received-gift lists, and is the entry point that the UI and network replies call.
 * Requests go out through JsonSlot_Friend and JsonSlot_PVP, often after showing UI_WaitRespone.
 * The matching Result, Add or Update method takes the reply, hides the wait indicator, updates a
 * list, and refreshes UI_FriendList or shows a notify box. Role PVP replies are routed to every
 * list that holds the account, and name lookups search the lists in a fixed order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 好友系統
/// 控制GameFriend, ApplyFriend, FacebookFriend, SocialFriend資料
/// 
/// 防止外掛不能修改好友,跟Server確認好友.
/// 好友搜尋只能搜尋好友
/// 要用也只能用Fb的好友
/// </summary>
public class FriendSystem
{
    private FacebookRole m_MySelf_FacebookRole; //自己的FB好友資訊

    /// <summary>
    /// Guards LoadFriendData_FromServer so that its batch of requests goes out only once until
    /// ResetData clears it.
    /// </summary>
    private bool m_bLoadDataFromServer = false;
    /// <summary>
    /// Set only once Facebook is logged in and loading starts, so a missing OpenID or a pending
    /// login leaves it false and a later call tries again.
    /// </summary>
    private bool m_bLoadOpenIDData = false;

    /// <summary>
    /// Each list owns its own dictionary and initial flag; this class routes calls between those
    /// lists and the UI.
    /// </summary>
    C_FriendList_Game m_FriendListGame = new C_FriendList_Game();
    C_FriendList_Apply m_FriendListApply = new C_FriendList_Apply();
    C_FriendList_Facebook m_FriendListFB = new C_FriendList_Facebook();
    C_FriendList_PvpNpc m_FriendListPvpNpc = new C_FriendList_PvpNpc();
    C_FriendList_HelpRole m_FriendListHelp = new C_FriendList_HelpRole();

    C_AssetedFriendList m_AssetedFriends = new C_AssetedFriendList();

    /// <summary>
    /// Accounts the player has already sent a gift to, filled from the server and after each
    /// successful send.
    /// </summary>
    C_HaveSendGiftList m_HaveSendFriens = new C_HaveSendGiftList();
    /// <summary>
    /// Accounts that have sent the player a gift; an entry leaves when its claim succeeds.
    /// </summary>
    C_MyGiftList m_MyGifts = new C_MyGiftList();

    public void initialize()
    {

    }

    /// <summary>
    /// Clears the game, apply, Facebook and asserted lists and both load flags, so the next
    /// LoadFriendData_FromServer and LoadOpenIDFriendData calls run again; the PVP NPC, helper and
    /// gift lists are left as they are.
    /// </summary>
    public void ResetData()
    {
        m_FriendListGame.Reset();
        m_FriendListApply.Reset();
        m_FriendListFB.Reset();
        m_AssetedFriends.Reset();

        m_MySelf_FacebookRole = null;
        m_bLoadDataFromServer = false;
        m_bLoadOpenIDData = false;
    }
    /// <summary>
    /// 刷新好友資料
    /// </summary>
    public void LoadFriendData_FromServer()
    {
        if (m_bLoadDataFromServer)
        {
            return;
        }
        m_bLoadDataFromServer = true;
        // The game list keeps its own initial flag, so this request is skipped if that list was
        // already requested.
        m_FriendListGame.GetFriendData_FromServer();
        m_FriendListApply.GetApplyData_FromServer();
        m_FriendListFB.GetFriendData_FromServer();
        m_AssetedFriends.GetAssetedFriendList_FromServer();
        QueryRolePVPData_ForMainPlayer();
    }
    /// <summary>
    /// 載入OpenID好友資料
    /// </summary>
    public void LoadOpenIDFriendData()
    {
        if (m_bLoadOpenIDData)
        {
            return;
        }

        Debug.Log("載入OpenID好友資料");
        string OpenID = Project1App.RoleSys().GetBindOpenID();
        // Without a bound OpenID nothing is loaded and the flag stays false.
        if (OpenID == null || OpenID.Length == 0)
        {
            Debug.Log("載入OpenID好友資料:尚未綁定有效的OpenID");
            return;
        }

        if (Project1App.instance.FacebookSys.IsLoggedIn() == false)
        {
            Debug.Log("載入OpenID好友資料:尚未登入Facebook,先登入");
            // On success CB_LoginFacebookSuccess calls this method again, which then passes the
            // login check and starts loading.
            Project1App.instance.FacebookSys.FBLoginFacebook(CB_LoginFacebookSuccess, null);
            return;
        }
        m_bLoadOpenIDData = true;
        Debug.Log("載入OpenID好友資料:開始載入FB好友");
        m_FriendListFB.GetFriendData_FromFacebook();
    }
    /// <summary>
    /// Facebook登入成功
    /// </summary>
    /// <param name="FacebookID"></param>
    /// <param name="FacebookName"></param>
    private void CB_LoginFacebookSuccess(string FacebookID, string FacebookName)
    {
        Debug.Log("登入Facebook帳號[" + FacebookID + "][" + FacebookName + "]成功");
        LoadOpenIDFriendData();
    }
    public void AddFriendList( ENUM_FriendType emFriendType, List<string> FriendAccountNames)
    {
        // Routes a server list by type. Game and Apply also refresh the UI, Facebook passes the
        // names only to the Facebook list, and any other type is logged and ignored.
        switch (emFriendType)
        {
            case ENUM_FriendType.Game:
                AddGameFriend(FriendAccountNames);
                break;
            case ENUM_FriendType.Apply:
                AddApplyFriend(FriendAccountNames);
                break;
            case ENUM_FriendType.Facebook:
                AddSocialFriend(FriendAccountNames);
                break;
            default:
                Debug.LogWarning("SocialSystem.AddFriendList:不支加入[" + emFriendType + "]類型的好友列表");
                break;
        }
    }

    public void UpdateRolePVPData(S_RolePVPQueryData pData)
    {
        UI_WaitRespone.Instance.Hide();
        bool bHasList = false;
        // Using |= rather than || makes all three checks run, so an account present in several
        // lists is updated in each of them.
        bHasList |= UpdateRolePVPData_CheckGameFriend( pData );
        bHasList |= UpdateRolePVPData_CheckApplyFriend( pData );
        bHasList |= UpdateRolePVPData_CheckFacebookFriend( pData );
        if (bHasList == false)
        {
            Debug.LogWarning("角色[" + pData.AccountName + "]的PVP資料沒有更新給任何一個列表");
        }
    }
    /// <summary>
    /// 現有的遊戲好友身上資訊
    /// </summary>
    /// <param name="pData"></param>
    /// <returns></returns>
    private bool UpdateRolePVPData_CheckGameFriend(S_RolePVPQueryData pData)
    {
        if (m_FriendListGame.UpdateFriendData(pData) == false)
        {
            return false;
        }
        CheckUpdateUI(ENUM_FriendListType.Game, m_FriendListGame, pData.AccountName);
        return true;
    }
    /// <summary>
    /// 申請名單
    /// </summary>
    /// <param name="pData"></param>
    /// <returns></returns>
    private bool UpdateRolePVPData_CheckApplyFriend(S_RolePVPQueryData pData)
    {
        if (m_FriendListApply.UpdateApplyData(pData) == false)
        {
            return false;
        }
        CheckUpdateUI(ENUM_FriendListType.ApplyToFriend, m_FriendListApply, pData.AccountName);
        return true;
    }
    /// <summary>
    /// 此遊戲的Facebook好友
    /// </summary>
    /// <param name="pData"></param>
    /// <returns></returns>
    private bool UpdateRolePVPData_CheckFacebookFriend(S_RolePVPQueryData pData)
    {
        if (m_FriendListFB.UpdateFriendData(pData) == false)
        {
            return false;
        }
        CheckUpdateUI(ENUM_FriendListType.SocialFriend, m_FriendListFB, pData.AccountName);
        return true;
    }
    private void CheckUpdateUI(ENUM_FriendListType emFriendListType, I_FriendList pFriendList, string AccontName)
    {
        // Pushes the single entry only when the friend list window reports that this tab needs an
        // update.
        if (UI_FriendList.Instance.CheckNeedUpdateUI(emFriendListType) == false)
        {
            return;
        }
        // If the entry cannot be found, the UI is left untouched and a warning is logged.
        S_FriendData pFriend = pFriendList.GetFrienData_ByAccountName(AccontName);
        if (pFriend == null)
        {
            Debug.LogWarning("SocialSystem.UpdateRolePVPData:無法取得好友AccountName[" + AccontName + "]的資訊");
            return;
        }
        UI_FriendList.Instance.UpdateFriendData(pFriend);
    }

    public bool IsGameFriendInitial()
    {
        return m_FriendListGame.IsInital();
    }
    public void GetGameFriend_FromServer()
    {
        // AddGameFriend hides the wait indicator again when the list arrives.
        UI_WaitRespone.Instance.Show();
        m_FriendListGame.GetFriendData_FromServer();
    }
    public void AddGameFriend(List<string> FriendAccountNames)
    {
        UI_WaitRespone.Instance.Hide();
        m_FriendListGame.AddFriendData(FriendAccountNames);
        UI_FriendList.Instance.RefreshUI();
    }
    public List<S_FriendData> GetGameFriendData()
    {
        return m_FriendListGame.GetFriendData();
    }
    public void RequestDelGameFriend(string AccountName, bool bAskPlayer)
    {
        string FriendName = m_FriendListGame.GetFriendName_ByAccountName(AccountName);
        if (bAskPlayer)
        {
            string strQuestion =  string.Format(GameDataDB.StrID(850), FriendName);
            // The account name is stored as the button's user data and read back in
            // CB_DelGameFriend.
            UI_OkCancelBox.Instance.SetOkCancelBox(strQuestion, 50, 51,
                CB_DelGameFriend, AccountName);
        }
        else
        {
            JsonSlot_Friend.DelGameFriend(AccountName);
        }
    }
    private void CB_DelGameFriend(NGUIButton btn)
    {
        // Holds the account name set in RequestDelGameFriend, not a display name.
        string FriendName = btn.GetUserData() as string;
        Debug.Log("刪除遊戲好友:" + FriendName);
        if (btn != null)
        {
            UI_WaitRespone.Instance.Show();
        }
        JsonSlot_Friend.DelGameFriend(FriendName);
    }
    public void DelGameFriendData(string FriendAccountName)
    {
        m_FriendListGame.DelFriendData_ByAccounName(FriendAccountName);
        UI_FriendList.Instance.RefreshUI();
    }
    public int GetGameFriendCount()
    {
        return m_FriendListGame.GetFriendCount();
    }
    public bool IsGameFriend(string FriendAccountName)
    {
        // A game friend is any account present in the game list; no other list is checked.
        return (m_FriendListGame.GetFrienData_ByAccountName(FriendAccountName) != null);
    }

    public bool IsApplyFriendInitial()
    {
        return m_FriendListApply.IsInital();
    }
    public void AddApplyFriend(List<string> FriendAccountNames)
    {
        m_FriendListApply.AddApplyData(FriendAccountNames);
        // The title bar notice appears only for a non-empty batch, while the UI refresh happens in
        // either case.
        if (FriendAccountNames.Count > 0)
        {
            string strInfo = string.Format(GameDataDB.StrID(953), FriendAccountNames.Count);
            UI_TitleBar.Instance.AddGameInfo(strInfo);
        }
        UI_FriendList.Instance.RefreshUI();
    }
    public void AddSocialFriend(List<string> FriendAccountNames)
    {
        m_FriendListFB.AddFriendData_FromServer(FriendAccountNames);
    }
    public void DelApplyFriendData(string FriendAccountName)
    {
        m_FriendListApply.DelFriendData_ByAccounName(FriendAccountName);
        UI_FriendList.Instance.RefreshUI();
    }
    public List<S_FriendData> GetApplyFriendData()
    {
        return m_FriendListApply.GetFriendData();
    }
    public void ApplyToBeAFriend(string AccountName)
    {
        Debug.Log("申請加入好友: AccountName[" + AccountName + "]");
        UI_WaitRespone.Instance.Show();
        JsonSlot_Friend.ApplyToBeAFriend(AccountName);
    }
    public void ApplyToBeAFriendResult(string AccountName, ENUM_ApplyFriend_Result Result)
    {
        UI_WaitRespone.Instance.Hide();
        string strNotify = string.Empty;
        string FriendName = string.Empty;
        if (Result == ENUM_ApplyFriend_Result.Success)
        {
            strNotify = string.Format(GameDataDB.StrID(870), FriendName);
            //移除申請者
            DelApplyFriendData(AccountName);
        }
        else
        {
            strNotify = string.Format(GameDataDB.StrID(871), FriendName);
            // The failure text is picked by an offset from the result value: a Result of 2 maps to
            // string 872, 3 maps to 873, and so on.
            strNotify += GameDataDB.StrID((int)Result - 2 + 872);
        }

        // Closing the box calls CB_ApplyBeAFriendNotify, which moves UI_FriendInfo on to its next
        // entry.
        UI_OkCancelBox.Instance.SetNotifyBox(strNotify, 50, CB_ApplyBeAFriendNotify, null);
    }
    private void CB_ApplyBeAFriendNotify(NGUIButton btn)
    {
        UI_FriendInfo.Instance.CheckNext();
    }

    public void AgreeToBeAFriend(string AccountName)
    {
        UI_WaitRespone.Instance.Show();
        JsonSlot_Friend.AggreeBeAFriend(AccountName);
    }
    public void AggreeToBeAFriendResult(string AccountName, ENUM_AddFriend_Result Result)
    {
        UI_WaitRespone.Instance.Hide();
        // The name is read before the success branch removes the account from the apply list.
        string FriendName = m_FriendListApply.GetFriendName_ByAccountName(AccountName);
        string strNotify = string.Empty;
        if (Result == ENUM_AddFriend_Result.Success)
        {
            strNotify = string.Format(GameDataDB.StrID(826), FriendName);
            //移除申請者
            DelApplyFriendData(AccountName);
        }
        else
        {
            strNotify = string.Format(GameDataDB.StrID(827), FriendName);
            // Same offset scheme as the apply result: a value of 2 gives string 828.
            strNotify += GameDataDB.StrID((int)Result-2+828);
        }
        UI_OkCancelBox.Instance.SetNotifyBox(strNotify, 50, null, null);
    }
    public void DelApplyToBeAFrien(string AccountName)
    {
        UI_WaitRespone.Instance.Show();
        JsonSlot_Friend.DelApplyToBeAFriend(AccountName);
    }
    public int GetApplyFriendCount()
    {
        return m_FriendListApply.GetFriendCount();
    }

    public bool IsFacebookFriendInitial()
    {
        return m_FriendListFB.IsInital();
    }
    public void GetFacebookFriend()
    {
        UI_WaitRespone.Instance.Show();
        // FacebookUpdate_AppInstalledFriendFinish hides the wait indicator once Facebook returns
        // the friends.
        m_FriendListFB.GetFriendData_FromFacebook();
    }
    public int GetFacebookFriendCount()
    {
        return m_FriendListFB.GetFriendCount();
    }
    public List<S_FriendData> GetFacebookFriendData()
    {
        return m_FriendListFB.GetFriendData();
    }

    public void FacebookUpdate_AppInstalledFriendFinish(Dictionary<string, FacebookRole> pFacebookRole)
    {
        UI_WaitRespone.Instance.Hide();
        m_FriendListFB.AddFriendData_FromFacebook(pFacebookRole);
        UI_FriendList.Instance.RefreshUI();
    }
    /// <summary>
    /// 更新Facebook的好友圖片
    /// </summary>
    /// <param name="FriendID"></param>
    public void FacebookUpdate_FriendPictureFinish(string FriendID)
    {
        // The picture is stored in the list even when the window does not need the update.
        m_FriendListFB.UpdateFriendData_FacebookPicture(FriendID);
        if (UI_FriendList.Instance.CheckNeedUpdateUI(ENUM_FriendListType.SocialFriend) == false)
        {
            return;
        }
        // The Facebook list is searched here by Facebook ID, not by account name.
        S_FriendData pFriend = m_FriendListFB.GetFrienData_ByFacebookID(FriendID);
        if (pFriend == null)
        {
            Debug.LogWarning("SocialSystem.FacebookUpdate_FriendPictureFinish:無法取得好友FriendID[" + FriendID + "]的資訊");
            return;
        }
        UI_FriendList.Instance.UpdateFriendData(pFriend);
    }
    /// <summary>
    /// 召喚獸被取用的玩家列表
    /// </summary>
    public bool IsAssertFriendPetListInitial()
    {
        return m_AssetedFriends.IsInital();
    }
    public void GetAssertedFriendPetList_FromServer()
    {
        UI_WaitRespone.Instance.Show();
        // SyncAssertFriendPetList hides the wait indicator again.
        m_AssetedFriends.GetAssetedFriendList_FromServer();
    }
    public void SyncAssertFriendPetList(string[] AccountNames)
    {
        UI_WaitRespone.Instance.Hide();
        // A null array returns before the NPC list is rebuilt, so the PVP NPC entries stay as they
        // were.
        if (AccountNames == null)
        {
            return;
        }
        foreach (string AccountName in AccountNames)
        {
            AddAssertFriendPet(AccountName);
        }
        // The NPC list is rebuilt after every non-null sync, because its size depends on how many
        // asserted names contain PVPNPC_.
        CreatePvpNPCFriendData();
    }
    public List<string> GetAssertedFriendList()
    {
        return m_AssetedFriends.GetAssertedFriendList();
    }
    public void AddAssertFriendPet(string AccountName)
    {
        m_AssetedFriends.AddAssertFriendPet(AccountName);
    }
    public bool FriendPetHasAssert(string AccountName)
    {
        return m_AssetedFriends.FriendPetHasAssert(AccountName);
    }

    /// <summary>
    /// 產生PVPNPC的好友資料
    /// </summary>
    private void CreatePvpNPCFriendData()
    {
        m_FriendListPvpNpc.CreatePvpNPCFriendData();
    }
    public void ResetPvpNpc_RolePVPData()
    {
        m_FriendListPvpNpc.ResetPvpNpc_RolePVPData();
    }
    public List<S_FriendData> GetPvpNpcFriendData()
    {
        return m_FriendListPvpNpc.GetFriendData();
    }

    public void GetHelpRoleData_FromServer()
    {
        m_FriendListHelp.GetHelpRoleData_FromServer();
    }
    public List<S_FriendData> GetHelpRoleData()
    {
        return m_FriendListHelp.GetFriendData();
    }
    public void AddHelpRoleData(int Pos, S_RolePVPQueryData pData)
    {
        m_FriendListHelp.AddHelpRoleData(Pos, pData);
    }

    public void RequestHaveSendFriendList_FromServer()
    {
        m_HaveSendFriens.GetList_FromServer();
    }
    public void UpdateHaveSendFrienList( string [] AccountNames )
    {
        m_HaveSendFriens.UpdateList_FromServer(AccountNames);
        UI_FriendList.Instance.RefreshUI();
    }
    /// <summary>
    /// Sending is allowed only to accounts not yet in the sent list, which SendGiftToFriendResult
    /// and RecevieMyGiftResult fill.
    /// </summary>
    public bool CheckCanSendGive(string AccountName)
    {
        //檢查是否可以贈與
        return !m_HaveSendFriens.FriendInList(AccountName);
    }
    public void SendGiftToFriend(string AccountName)
    {
        int iCount = Project1App.RoleSys().GetGameRefreshEventCount(ENUM_GameRefreshEvent.FriendAPGift);
        // At a FriendAPGift count of 30 or more a notice is shown and no request is sent; at 29
        // the request still goes through.
        if (iCount >= 30)
        {
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(847), 50, null, null);
            return;
        }

        UI_WaitRespone.Instance.Show();
        JsonSlot_Friend.SendGiftToFriend(AccountName);
    }
    public void SendGiftToFriendResult(string AccountName, ENUM_SendGiftResult emResult)
    {
        UI_WaitRespone.Instance.Hide();
        string strNotify = string.Empty;
        // Uses the combined lookup, so the name can come from the game, Facebook, PVP NPC or
        // helper list, or falls back to No Name.
        string FriendName = GetFriendName_ByAccountName(AccountName);
        if (emResult == ENUM_SendGiftResult.Success)
        {
            strNotify = string.Format(GameDataDB.StrID(798), FriendName);
            // Recording the account makes CheckCanSendGive refuse a second send.
            m_HaveSendFriens.AddAccountName(AccountName);
            UI_FriendList.Instance.RefreshUI();
        }
        else
        {
            strNotify = string.Format(GameDataDB.StrID(799), FriendName);
            // Same offset scheme: a value of 2 gives string 841.
            strNotify += GameDataDB.StrID((int)emResult - 2 + 841);
        }
        UI_OkCancelBox.Instance.SetNotifyBox(strNotify, 50, null, null);
    }

    /// <summary>
    /// 取得送出禮物的玩家列表
    /// </summary>
    public void RequestMyGiftList_FromServer()
    {
        m_MyGifts.GetList_FromServer();
    }
    public void UpdateMyGiftList( string [] AccountNames)
    {
        m_MyGifts.UpdateList_FromServer(AccountNames);
        UI_FriendList.Instance.RefreshUI();
        // A null or empty array still refreshes the UI but adds no notices; otherwise one total
        // notice is followed by one notice for each account found in the friend lists.
        if (AccountNames != null && AccountNames.Length > 0)
        {
            //顯示目前有多少人的贈與禮物給玩家
            string strInfo = string.Format(GameDataDB.StrID(951), AccountNames.Length);
            UI_TitleBar.Instance.AddGameInfo(strInfo);
            foreach (string AccountName in AccountNames)
            {
                S_FriendData pFriend = GetFriendData_ByAccountName(AccountName);
                if (pFriend == null)
                {
                    // Accounts that are not found are skipped, and the lookup has already logged a
                    // warning.
                    continue;
                }
                strInfo = string.Format(GameDataDB.StrID(952), pFriend.GetFriendName());
                UI_TitleBar.Instance.AddGameInfo(strInfo);
            }
        }
    }
    public bool CheckGiveMeGift(string AccountName)
    {
        //檢查此好友是否贈與領取禮物
        return m_MyGifts.FriendInList(AccountName);
    }
    /// <summary>
    /// 領取好友的禮物
    /// </summary>
    /// <param name="AccountName"></param>
    public void RecevieMyGift(string AccountName)
    {
        // Only accounts in the received-gift list can be claimed; any other account returns
        // without a request.
        if (CheckGiveMeGift(AccountName) == false)
        {
            return;
        }
        UI_WaitRespone.Instance.Show();
        int iCount = Project1App.RoleSys().GetGameRefreshEventCount(ENUM_GameRefreshEvent.FriendAPGift);
        // The current FriendAPGift count is sent along with the claim.
        JsonSlot_Friend.ReceiveGiftFromFriend(AccountName, iCount);
    }
    public void RecevieMyGiftResult(string AccountName, ENUM_GetGiftResult emResult, ENUM_SendGiftResult emSendBackResult)
    {
        UI_WaitRespone.Instance.Hide();
        string FriendName = GetFriendName_ByAccountName(AccountName);
        string strNotify = string.Empty;
        if (emResult == ENUM_GetGiftResult.Success)
        {
            strNotify = string.Format(GameDataDB.StrID(881), FriendName);
            //移除禮物名單
            m_MyGifts.RemoveAccountName(AccountName);

            // A send-back is reported only when the claim itself succeeded. It is then recorded,
            // so CheckCanSendGive blocks another gift to that account.
            if (emSendBackResult == ENUM_SendGiftResult.Success)
            {
                strNotify += GameDataDB.StrID(883);
                m_HaveSendFriens.AddAccountName(AccountName);
            }

            UI_FriendList.Instance.RefreshUI();
        }
        else
        {
            strNotify = string.Format(GameDataDB.StrID(882), FriendName);
            // Same offset scheme: a result value of 2 gives string 884.
            strNotify += GameDataDB.StrID((int)emResult-2 +884);
        }
        UI_OkCancelBox.Instance.SetNotifyBox(strNotify, 50, null, null);
    }

    public void QueryFriend_ByFriendID(int FriendID)
    {
        Debug.Log("向Server查詢好友:"+FriendID);
        JsonSlot_Friend.QueryFriendExist(FriendID);
    }
    public void QueryByFriendIDResult(bool bResult, S_RolePVPQueryData pRolePvpData)
    {
        // The query window is refreshed first, whether or not the friend was found.
        if (UI_FriendQuery.Instance.IsVisible())
        {
            UI_FriendQuery.Instance.ShowFriendQuery();
        }

        if (bResult == false)
        {
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(839), 50, null, null);
            return;
        }
        UI_FriendInfo.Instance.SetShowFriendInfo(pRolePvpData);
    }
    public S_FriendData GetFriendData_ByAccountName( string AccountName, bool bIncludeHelper = true )
    {
        // Search order is game, Facebook, PVP NPC, then helper when bIncludeHelper is true. The
        // first hit wins, and the apply list is never searched.
        S_FriendData pFriend = m_FriendListGame.GetFrienData_ByAccountName(AccountName);
        if (pFriend == null)
        {
            pFriend = m_FriendListFB.GetFrienData_ByAccountName(AccountName);
        }
        if (pFriend == null)
        {
            pFriend = m_FriendListPvpNpc.GetFrienData_ByAccountName(AccountName);
        }
        if (pFriend == null && bIncludeHelper)
        {
            pFriend = m_FriendListHelp.GetFrienData_ByAccountName(AccountName);
        }
        if (pFriend == null)
        {
            Debug.LogWarning("GetFriendData_ByAccountName:無法取得好友[" + AccountName + "]的記錄");
            return null;
        }
        return pFriend;
    }

    public string GetFriendName_ByAccountName(string AccountName)
    {
        S_FriendData pFriend = GetFriendData_ByAccountName(AccountName);
        if (pFriend != null)
        {
            return pFriend.GetFriendName();
        }
        // Unknown accounts return the text No Name, after the lookup has logged its warning.
        return "No Name";
    }

    public S_FriendData GetFriendData_ByRoleDBID(int RoleDBID)
    {
        // Same order as the account lookup, but the helper list is always searched here.
        S_FriendData pFriend = m_FriendListGame.GetFrienData_ByRoleDBID(RoleDBID);
        if (pFriend == null)
        {
            pFriend = m_FriendListFB.GetFrienData_ByRoleDBID(RoleDBID);
        }

        if (pFriend == null)
        {
            pFriend = m_FriendListPvpNpc.GetFrienData_ByRoleDBID(RoleDBID);
        }
        if (pFriend == null)
        {
            pFriend = m_FriendListHelp.GetFrienData_ByRoleDBID(RoleDBID);
        }

        if (pFriend == null)
        {
            Debug.LogWarning("GetFriendData_ByRoleDBID:無法取得好友[" + RoleDBID + "]的記錄");
            return null;
        }
        return pFriend;
    }

    /// <summary>
    /// 查詢自己的宣告列表(PVP使用)
    /// </summary>
    public void QueryRolePVPData_ForMainPlayer()
    {
        C_RoleDataEx pRoleDataEx = Project1App.RoleSys().GetRoleData();
        // Requests the main player's own PVP data by world and role ID; LoadFriendData_FromServer
        // calls this along with its other startup requests.
        JsonSlot_PVP.RequestRolePVPData(pRoleDataEx.BaseRoleData.WorldID, pRoleDataEx.BaseRoleData.RoleDBID);
    }

    public static void QueryRolePVPData(List<string> AccountNames)
    {
        //宣告一定要查詢
        int Count = AccountNames.Count;
        // An empty list sends nothing; otherwise the names are copied into an array in the same
        // order and sent as a single request.
        if (Count <= 0)
        {
            return;
        }
        string[] pQueryDataStr = new string[Count];
        for (int pos = 0; pos < Count; ++pos)
        {
            pQueryDataStr[pos] = AccountNames[pos];
        }
        JsonSlot_PVP.QueryRolePVPDataByAccountName(pQueryDataStr);
    }
}
