/*
 * Base class for the friend lists: a dictionary keyed by account name plus an initial flag that
 * subclasses set once their data has been requested or built. Lookups return null, or a fallback
 * name, when the account is absent.
 */
using System.Collections.Generic;
using UnityEngine;

public class I_FriendList
{
    protected bool m_bInitial = false;
    protected Dictionary<string, S_FriendData> m_FriendDatas = new Dictionary<string,S_FriendData>();

    public void Reset()
    {
        m_FriendDatas.Clear();
        m_bInitial = false;
    }
    public bool IsInital()
    {
        return m_bInitial;
    }

    public List<S_FriendData> GetFriendData()
    {
        // Returns a new list on each call, so callers may change it without touching the
        // dictionary; the S_FriendData objects themselves are shared.
        return new List<S_FriendData>(m_FriendDatas.Values);
    }
    public int GetFriendCount()
    {
        return m_FriendDatas.Count;
    }
    public S_FriendData GetFrienData_ByAccountName(string AccountName)
    {
        if (m_FriendDatas.ContainsKey(AccountName) == false)
        {
            return null;
        }
        return m_FriendDatas[AccountName];
    }
    public S_FriendData GetFrienData_ByRoleDBID(int RoleDBID)
    {
        // Linear scan; the first entry with that RoleDBID in the dictionary's enumeration order is
        // returned.
        foreach (S_FriendData pTmp in m_FriendDatas.Values)
        {
            if (pTmp.GetRoleDBID() == RoleDBID)
            {
                return pTmp;
            }
        }
        return null;
    }
    public string GetFriendName_ByAccountName(string AccountName)
    {
        S_FriendData pFriend = GetFrienData_ByAccountName(AccountName);
        if (pFriend == null)
        {
            return "NoName";
        }
        return pFriend.GetFriendName();
    }
    public void DelFriendData_ByAccounName(string AccountName)
    {
        if (m_FriendDatas.ContainsKey(AccountName))
        {
            m_FriendDatas.Remove(AccountName);
        }
    }
}
