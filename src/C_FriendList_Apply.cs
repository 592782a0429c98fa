/*
 * Holds the players who have sent this player a game-friend request, keyed by account name in the
 * inherited m_FriendDatas. The list is requested through GetApplyData_FromServer, guarded by
 * m_bInitial. AddApplyData creates entries from the returned names and asks for their PVP data,
 * and the replies land in UpdateApplyData.
 */
using System.Collections.Generic;
using UnityEngine;

//--------------------------------------------------
// Desc	: 好友清單 : 被遊戲內好友加入的清單;
//--------------------------------------------------
public class C_FriendList_Apply : I_FriendList
{

	public C_FriendList_Apply() : base()
    {
    }
    //被申請好友清單
    public void GetApplyData_FromServer()
    {
        if (m_bInitial == true)
        {
            return;
        }

        m_bInitial = true;
        //Server 上取回 被申請好友清單
        JsonSlot_Friend.RequestGameFriendApplyData(0);
    }

    public void AddApplyData(List<string> ApplyAccountNames)
    {
        Debug.Log("增加申請成為遊戲好友:Count[" + ApplyAccountNames.Count + "]");
        foreach (var item in ApplyAccountNames)
        {
            // A name already present is logged and skipped, but the full input list, duplicates
            // included, is still passed to QueryRolePVPData below.
            if (m_FriendDatas.ContainsKey(item) == true)
            {
                Debug.LogWarning("有重覆的資料存在 Name[" + item + "]");
            }
            else
            {
                S_FriendData temp = new S_FriendData();
                temp.SetGameFriend(item);
                m_FriendDatas.Add(item, temp);
            }
        }

        //透過Server 取回 PVP相關 資料
        FriendSystem.QueryRolePVPData(ApplyAccountNames);
    }

    //被申請者 Account 取回 資料
    public bool UpdateApplyData(S_RolePVPQueryData pData)
    {
        // Returns false and changes nothing when the account has no entry here.
        if (m_FriendDatas.ContainsKey(pData.AccountName) == false)
        {
            return false;
        }

        m_FriendDatas[pData.AccountName].SetRolePVPQueryData(pData);

        return true;
    }
}
