/*
 * Keeps the stage helper roles sent by the server, one role per call to AddHelpRoleData, each
 * stored together with its PVP data.
 */
using UnityEngine;

/// <summary>
/// 關卡幫助好友
/// 每次進關卡需要向伺服器取回
/// </summary>
public class C_FriendList_HelpRole : I_FriendList 
{
    public void GetHelpRoleData_FromServer()
    {
        JsonSlot_PVP.GetHelpRoleList();
    }
    public void AddHelpRoleData(int Pos, S_RolePVPQueryData pData)
    {
        // Position 0 starts a new batch, so the previous helpers are dropped; later positions add
        // to the current batch.
        if (Pos == 0)
        {
            m_FriendDatas.Clear();
        }
        string AccountName = pData.AccountName;
        if (m_FriendDatas.ContainsKey(AccountName))
        {
            Debug.LogWarning("有重覆的資料存在 Name[" + AccountName + "]");
            return;
        }
        Debug.Log("更新關卡協助角色:" + AccountName);
        S_FriendData pTmp = new S_FriendData();
        pTmp.SetHelpFriend(AccountName);
        pTmp.SetRolePVPQueryData(pData);
        m_FriendDatas.Add(AccountName, pTmp);
    }
}
