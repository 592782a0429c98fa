/*
 * Keeps an in-memory list of account names whose pets the player has assisted, filled from the
 * game server. GetAssetedFriendList_FromServer sends one request, guarded by m_bInitial. The reply
 * is fed back through AddAssertFriendPet, and FriendPetHasAssert answers lookups by exact name
 * match. Reset empties the list and clears the flag, so the next call requests again.
 */
using System.Collections.Generic;
using UnityEngine;

//--------------------------------------------------
// Desc	: 被協助的好友列表 Copy From KResourceLoader
//--------------------------------------------------

//協助好界
public class C_AssetedFriendList
{
    /// <summary>
    /// Set before the request goes out, so further calls do nothing until Reset, even if no reply
    /// has arrived yet.
    /// </summary>
    bool                    m_bInitial;                     //是否初始化

    List<string>            m_AssetedFriendPet = new List<string>();//記錄被協助好友們的寵物資料

	public C_AssetedFriendList()
    {
    }

    public void Reset()
    {
        m_AssetedFriendPet.Clear();

        m_bInitial              = false;
    }

    //是否取得遊戲伺服器上好友列表
    public bool IsInital()
    {
        return m_bInitial;
    }

    // 從 游戲伺服器 上取得最新的 助戰好友 的 Pet 清單 (轉跳之後Callback -> FriendSystem.GetAssertFriendPet())
    public void GetAssetedFriendList_FromServer()
    {
        //如果已經向伺服器要求過，則直接返回
        if (m_bInitial == true)
        {
            return;
        }

        m_bInitial = true;

        // 呼叫伺服器端資料庫
        JsonSlot_PVP.RequestAssertFriendPetList();
    }
    
    //取得被助戰好友們的Account清單
    public List<string> GetAssertedFriendList()
    {
        return m_AssetedFriendPet;
    }

    //增加被助戰好友 pet 的 Account
    public void AddAssertFriendPet(string AccountName)
    {
        // Duplicates are not checked, so the same name can be stored twice.
        m_AssetedFriendPet.Add(AccountName);
    }

    //該 姓名=AccountName 的寵物有被玩家協助過
    public bool FriendPetHasAssert(string AccountName)
    {
        string Tempstr = m_AssetedFriendPet.Find(delegate (string AccountNameOnList)
        {
            return AccountNameOnList == AccountName;
        });

        // Find returns null when no entry matches, so a missing name and a stored empty string
        // both give false.
        if (Tempstr == null || Tempstr.Length == 0)
        {
            return false;
        }

        return true;
    }

    private void CreateDebugData()
    {
        List<string> tempAccountName = new List<string>();
        tempAccountName.Add("Bot_1");
        tempAccountName.Add("Bot_3");
        tempAccountName.Add("Bot_4");
        tempAccountName.Add("Bot_101");

        Project1App.instance.FriendSys.SyncAssertFriendPetList(tempAccountName.ToArray());
    }

}
