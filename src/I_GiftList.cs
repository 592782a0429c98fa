/*
 * Base for account-name lists refreshed from the server. GetList_FromServer allows at most one
 * request per 3 seconds of real time and calls the virtual CallServerToGetList. The reply replaces
 * the list through UpdateList_FromServer.
 */
using System.Collections.Generic;
using UnityEngine;

public class I_GiftList
{
    protected float         m_LastUpdateTime;
    protected List<string>  m_AccountName       = new List<string>();
    protected string m_ListName = "I_GiftList";

    public I_GiftList()
	{
	}

    public void GetList_FromServer()
    {
        float TimeNow = Time.realtimeSinceStartup;
        // Because m_LastUpdateTime starts at 0, a first call within 3 seconds of startup is
        // dropped as well. A call at 5.0 after one at 3.5 is dropped too, since the gap is only
        // 1.5.
        if ( (TimeNow - m_LastUpdateTime) < 3.0f)
        {
            return;
        }

        m_LastUpdateTime = TimeNow;
        CallServerToGetList();
    }

    protected virtual void CallServerToGetList()
    {
        Debug.LogWarning("CallServerToGetList:子類別沒有實作");
    }

    public bool FriendInList(string AccountName)
    {
        string tempstr = m_AccountName.Find(delegate (string AccountNameOnList)
        {
            return AccountNameOnList == AccountName;
        });

        if (tempstr == null || tempstr.Length == 0)
        {
            return false;
        }

        return true;
    }

    public void UpdateList_FromServer(string[] AccountNames)
    {
        Debug.Log(m_ListName + "更新送禮列表");
        // The list is cleared first, so a null or empty reply leaves it empty.
        m_AccountName.Clear();
        if (AccountNames == null || AccountNames.Length == 0)
        {
            return;
        }

        for (int i = 0; i < AccountNames.Length; i++)
        {
            AddAccountName(AccountNames[i]);
        }
    }

    public void AddAccountName(string AccountName)
    {
        m_AccountName.Add(AccountName);
    }

    public void RemoveAccountName(string AccountName)
    {
        m_AccountName.Remove(AccountName);
    }


}
