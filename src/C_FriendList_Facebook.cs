/*
 * Builds the Facebook friend list from two sources and reconciles it with the game server.
 * GetFriendData_FromServer fetches the Facebook IDs the server already records into
 * m_ServerFBData, and GetFriendData_FromFacebook asks the SDK for friends.
 * AddFriendData_FromFacebook turns the SDK reply into entries in m_FriendDatas keyed by account
 * name, requests PVP data for installed friends that lack it, and uploads the IDs the server
 * lacks. Replies to the PVP query come back through UpdateFriendData. Each fetch sets its own flag
 * before sending, so repeated calls send nothing further.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//--------------------------------------------------
// Desc	: Facebook好友
//--------------------------------------------------
public class C_FriendList_Facebook : I_FriendList
{
    

    /// <summary>
    /// Guards the server fetch separately from the inherited m_bInitial, which guards the SDK
    /// fetch.
    /// </summary>
    bool                            m_bServerDataInitial;
    /// <summary>
    /// Compared by exact string match in UpdateSocialFriendDataToServer, so only entries in the
    /// same "FB_" + Id form as the upload list count as already recorded.
    /// </summary>
    List<string>                    m_ServerFBData              = new List<string>();

    public C_FriendList_Facebook() : base()
    {
    }

    public void GetFriendData_FromServer()
    {
        if (m_bServerDataInitial == true)
        {
            return;
        }

        m_bServerDataInitial = true;

        JsonSlot_Friend.RequestFBFriendData(0);
    }

    //設立Server上的Facebook之Id
    public void AddFriendData_FromServer(List<string> FriendIDs)
    {
        if (FriendIDs == null || FriendIDs.Count == 0)
        {
            return;
        }
        Debug.Log("增加Server上的社群好友清單 count:" + FriendIDs.Count);

        foreach (var item in FriendIDs)
        {
            m_ServerFBData.Add(item);
        }
    }

    public void GetFriendData_FromFacebook()
    {
        if (m_bInitial == true)
            return;

        // The flag is set before the login check, so a call made while logged out still counts as
        // done and this method does not ask the SDK later.
        m_bInitial = true;
        if (Project1App.instance.FacebookSys.IsLoggedIn() == true)
        {
            // 這邊Call sdk取回最多200筆有安裝遊戲的好友
            Project1App.instance.FacebookSys.FBAppInstalledFriend(200);
        }
    }

    public void AddFriendData_FromFacebook(Dictionary<string, FacebookRole> FackbookFriends)
    {
        if (FackbookFriends == null)
        {
            return;
        }
        Debug.Log("增加Facebook好友:Count[" + FackbookFriends.Count + "]");
        //先掃一遍有安裝過遊戲的好友
        int InstallFacebookNumber = 0;//其中包含有安裝遊戲的好友ID數值

        //需要傳回伺服器記錄的好友
        List<string> tempInstallFriendDatas = new List<string>();

        foreach (var item in FackbookFriends.Values)
        {
            //先增加有安裝遊戲的好友及前幾筆facebook的好友
            if (item.AppInstalled == true || InstallFacebookNumber <= 10) 
            {
                AddFriendData_ForFacebookRole(item);
                InstallFacebookNumber++;

                //需要補回伺服器的數值" (append FB_XXX (FBID))
                tempInstallFriendDatas.Add("FB_" + item.Id);
            }
        }

        //把沒有安裝的好友增加進去,
        foreach (var item in FackbookFriends.Values)
        {
            if (item.AppInstalled == false)
            {
                //增加非安裝 [遊戲好友]
                AddFriendData_ForFacebookRole(item);
            }
        }

        //檢查這次拉出來的資料是否PVP相關資料是空的
        List<string> tempInstallFriendNames = new List<string>();//其中為前處理過程序ID("FB_ + FBID")

        // This scan covers the whole of m_FriendDatas, not just this batch, so installed entries
        // from earlier calls that still lack PVP data are queried again.
        foreach (var item in m_FriendDatas.Values)
        {
            if (item.AppInstalled() == true && item.RolePVPDataIsEmpty() == true)
            {
                tempInstallFriendNames.Add(item.GetAccountName());
            }
        }

        Debug.Log("有安裝好友的數值:" + InstallFacebookNumber);

        //透過Server 取回 PVP相關 資料
        FriendSystem.QueryRolePVPData(tempInstallFriendNames);

        //把安裝的好友傳輸到Server上記錄
        UpdateSocialFriendDataToServer(tempInstallFriendDatas);
    }

    //將FaceBookRole轉為S_FriendData
    private void AddFriendData_ForFacebookRole(FacebookRole pFacebookRole)
    {
        if (pFacebookRole == null)
        {
            return;
        }
        S_FriendData tempData = new S_FriendData();
        tempData.SetFacebookRole(pFacebookRole);
        // The key is the account name built by SetFacebookRole, so a friend already present, for
        // example from the first pass, is left as it was.
        if (m_FriendDatas.ContainsKey(tempData.GetAccountName()) == false)
        {
            m_FriendDatas.Add(tempData.GetAccountName(), tempData);
        }
    }

    //只把Server上尚未記錄的好友傳到Server
    private void UpdateSocialFriendDataToServer(List<string> InstallFriendDatas)
    {
        List<string> tempList = new List<string>();

        bool IsNew = true;
        //不是存在的 Data List
        foreach (var APIData in InstallFriendDatas)
        {
            // An ID is queued for upload only when no string in m_ServerFBData equals it exactly.
            IsNew = true;
            foreach (var ServerSideData in m_ServerFBData)
            {
                if (ServerSideData == APIData)
                {
                    IsNew = false;
                }
            }
            //if the Data is not save on Server side
            if(IsNew == true){ tempList.Add(APIData); }
        }

        //增加Facebook篩選過的ID轉入Server，登錄為遊戲內輔助好友
        JsonSlot_Friend.AddFBFriendData(tempList);
    }

    /*Server 回傳的資料
    "Account" : AccountName
    "Talk" : roleInfo.getTalk(),
    "DungeonLayer" : roleInfo.getDungeonLayer(),
    "RoleLevel" : roleInfo.getRoleLevel(),
    "PetInfo" : petInfo   */
    public bool UpdateFriendData(S_RolePVPQueryData pData)
    {
        if (m_FriendDatas.ContainsKey(pData.AccountName) == false)
        {
            return false;
        }
        
        m_FriendDatas[pData.AccountName].SetRolePVPQueryData(pData);
        // When an account found here is also held by the friend system as a game friend, a delete
        // request is sent for it there, with false as the second argument.
        if (Project1App.instance.FriendSys.IsGameFriend(pData.AccountName) ==true)
        {
            Project1App.instance.FriendSys.RequestDelGameFriend(pData.AccountName, false);
        }
        return true;
    }
    //update friend detail data for facebookID pSrc
    public void UpdateFriendData_FacebookPicture(string FacebookID)
    {
        // The profile is fetched again by ID and replaces the stored role, and SetFacebookRole
        // rebuilds the account name from it.
        FacebookRole pRole = FacebookLogin.GetFriendProfileByID(FacebookID);
        if (pRole == null)
        {
            Debug.LogWarning("FriendList_Facebook.GetFrienData_ByFriendID:無法取得Facebook好友[" + FacebookID + "]的Profile");
            return;
        }
        S_FriendData pFriend = GetFrienData_ByFacebookID(FacebookID);
        if (pFriend == null)
        {
            return;
        }
        else
        {
            pFriend.SetFacebookRole(pRole);
        }
    }

    public S_FriendData GetFrienData_ByFacebookID(string FacebookID)
    {
        // A linear search that compares the raw Facebook Id, not the "FB_" account name. Entries
        // without a Facebook role are skipped, and a miss logs a warning and returns null.
        foreach (var item in m_FriendDatas.Values)
        {
            if (item.GetFacebookRole() == null)
            {
                continue;
            }

            if (item.GetFacebookRole().Id != FacebookID)
            {
                continue;
            }

            return item;
        }


        Debug.LogWarning("FriendList_Facebook.GetFrienData_ByFacebookID:沒有好友記錄FacebookID[" + FacebookID + "]存在");


        return null;
    }

}
