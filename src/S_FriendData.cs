/*
 * One friend entry whose kind, set by one of four setters, decides its account name, display name
 * and install status. The account name is the key the friend lists use and is matched against
 * AccountName on server PVP replies, which SetRolePVPQueryData attaches later. Name, role DB ID,
 * talk and pet then come from that reply where it is present.
 */
using UnityEngine;

//--------------------------------------------------
// Desc	: 好友資料
//--------------------------------------------------
public class S_FriendData : I_GameData
{
    ENUM_FriendType             m_emFriedType;
    FacebookRole                m_pFacebookRole;
    S_RolePVPQueryData          m_RolePVPQueryData;
    /// <summary>
    /// Each setter overwrites both the type and this name, so a later setter replaces an earlier
    /// one.
    /// </summary>
    string                      m_AccountName       = string.Empty;
    int                         m_PvpNpcDBFID       = -1;
    string                      m_PvpNpcName        = string.Empty;
    public bool                 bForceShowPictureBG;
    public bool                 bShowOnFriendQueryUI;
    public bool                 bShowOnEnterDungeon;
    public bool                 bHideOnFinishDungeon;

	public S_FriendData()
    {
    }

    public override bool CheckNewData()
    {
        return false;
    }

    public ENUM_FriendType GetFriendType()
    {
        return m_emFriedType;
    }

    public void SetGameFriend(string AccountName)
    {
        m_emFriedType = ENUM_FriendType.Game;
        m_AccountName = AccountName;
    }

    //設定Facebook資訊
    public void SetFacebookRole(FacebookRole pFacebookRole)
    {
        m_emFriedType = ENUM_FriendType.Facebook;
        m_pFacebookRole = pFacebookRole;
        // pFacebookRole must not be null, since it is read here. Debug roles keep the raw Id;
        // others become "FB_" + Id, so Id 123 gives FB_123, the same form the Facebook list
        // uploads to the server.
        if(pFacebookRole.bDebugData == true)
        {
            m_AccountName = pFacebookRole.Id;
        }
        else
        {
            m_AccountName = "FB_" + pFacebookRole.Id;
        }
    }

    //UI : DungeonNPCPVPList - Call
    //設立 NPC 類型
    public void SetPvpNpcFriend(int PvpNpcDBFID, string NPCName)
    {
        m_emFriedType = ENUM_FriendType.Npc;
        m_PvpNpcDBFID = PvpNpcDBFID;
        m_PvpNpcName = NPCName;

        //Account Name
        m_AccountName = "PVPNPC_" + PvpNpcDBFID.ToString();
    }

    public void SetHelpFriend(string AccountName)
    {
        m_emFriedType = ENUM_FriendType.Helper;
        m_AccountName = AccountName;
    }

    //取得Facebook資訊
    public FacebookRole GetFacebookRole()
    {
        return m_pFacebookRole;
    }
    //取得Server帳號(Account)
    public string GetAccountName()
    {
        return m_AccountName;
    }
    //取得好友名稱
    public string GetFriendName()
    {
        string Name = string.Empty;
        // Each kind has its own fallback text for when its source data is missing, while NPC names
        // come from the value stored when the entry was set.
        switch (m_emFriedType)
        {
            case ENUM_FriendType.Null:
                Name = "NoName";
                break;
            case ENUM_FriendType.Game:
                if (m_RolePVPQueryData != null)
                {
                    Name = m_RolePVPQueryData.RoleName;
                }
                else
                {
                    Name = "No Name";
                }
                break;

            case ENUM_FriendType.Facebook:
                if (m_pFacebookRole != null)
                {
                    Name = m_pFacebookRole.Name;
                }
                else
                {
                    Name = "FB_NameError";
                }
                break;

            case ENUM_FriendType.Npc:
                //後端沒有資料, 所以建NPC就建自己這邊的LIST吧
                Name = m_PvpNpcName;
                break;

            case ENUM_FriendType.Helper:
                if (m_RolePVPQueryData != null)
                {
                    Name = m_RolePVPQueryData.RoleName;
                }
                else
                {
                    Name = "NoData";
                }
                break;
            default:
                Name = "無法取得名稱";
                break;
        }

        return Name;
    }

    public int GetPvpNpcDBFID()
    {
        return m_PvpNpcDBFID;
    }

    public int GetRoleDBID()
    {
        if(m_RolePVPQueryData == null)
        {
            // Returns 0 when no reply is attached.
            return 0;
        }
        return m_RolePVPQueryData.RoleDBID;
    }

    public override bool IsEmpty()
    {
        // Only the Null type counts as empty, and each setter assigns a non-Null type.
        return (m_emFriedType == ENUM_FriendType.Null);
    }

    public void SetRolePVPQueryData(S_RolePVPQueryData pRolePVPQueryData)
    {
        // Changes neither the type nor the account name; the callers match the entry by account
        // name first.
        m_RolePVPQueryData = pRolePVPQueryData;
    }
    //查詢好友詳細資料
    public S_RolePVPQueryData GetRolePVPQueryData()
    {
        return m_RolePVPQueryData;
    }

    public string GetFriendTalk()
    {
        if(m_RolePVPQueryData != null)
        {
            return m_RolePVPQueryData.Talk;
        }

        return null;
    }

    public bool RolePVPDataIsEmpty()
    {
        if (m_RolePVPQueryData == null)
            return true;

        // A reply with a RoleDBID of 0 or less counts as empty, so the Facebook list queries it
        // again.
        if (m_RolePVPQueryData.RoleDBID <= 0)
            return true;

        return false;
    }

    //取得 好友 PVP Pet Data
    public S_PetData GetPVPPetData()
    {
        if (m_RolePVPQueryData == null)
        {
            return null;
        }
        return m_RolePVPQueryData.pPetData;   
    }

    public bool AppInstalled()
    {
        // NPC entries report installed, as do Facebook friends whose role says so; game, helper
        // and null entries return false.
        switch (m_emFriedType)
        {
            case ENUM_FriendType.Null:
                return false;
            case ENUM_FriendType.Game:
                return false;
            case ENUM_FriendType.Facebook:
                if (m_pFacebookRole != null)
                {
                    return m_pFacebookRole.AppInstalled;
                }
                return false;
            case ENUM_FriendType.Npc:
                return true;
            case ENUM_FriendType.Helper:
                return false;
            default:
                return false;
        }
    }
}
