/*
 * Holds the game-friend list. A one-time server request fills it through AddFriendData, which then
 * asks for each friend's PVP data. UpdateFriendData attaches each PVP reply to the matching entry.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 遊戲好友,在伺服器都有記錄的玩家
/// 每次進遊戲需要向伺服器取回
/// </summary>
public class C_FriendList_Game : I_FriendList 
{
    public void GetFriendData_FromServer()
    {
        if (m_bInitial)
        {
            return;
        }
        // The flag is set before the request goes out, so later calls do nothing until Reset
        // clears it.
        m_bInitial = true;
        JsonSlot_Friend.RequestGameFriendData(0);
    }

    public void AddFriendData(List<string> FriendAccountNames)
    {
        Debug.Log("增加遊戲好友:Count[" + FriendAccountNames.Count + "]");
        foreach (string AccountName in FriendAccountNames)
        {
            if (m_FriendDatas.ContainsKey(AccountName))
            {
                Debug.LogWarning("有重覆的資料存在 Name[" + AccountName + "]");
                continue;
            }
            S_FriendData pTmp = new S_FriendData();
            pTmp.SetGameFriend(AccountName);
            m_FriendDatas.Add(AccountName, pTmp);
        }
        FriendSystem.QueryRolePVPData(FriendAccountNames);
    }
    public bool UpdateFriendData(S_RolePVPQueryData pData)
    {
        // False tells FriendSystem that this account is not a game friend, so it goes on to check
        // its other lists.
        if (m_FriendDatas.ContainsKey(pData.AccountName) == false)
        {
            return false;
        }
        m_FriendDatas[pData.AccountName].SetRolePVPQueryData(pData);
        return true;
    }
}
