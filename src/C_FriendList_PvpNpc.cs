/*
 * Builds a random list of PVP NPC entries from the NPC template table whenever the asserted friend
 * list is synced. CreatePvpNPCFriendData clears the list, works out how many NPCs are still
 * allowed, shuffles the template IDs and keeps the first ones that resolve to a template.
 * ResetPvpNpc_RolePVPData then gives each entry a generated pet.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 產生PVP NPC資料
/// 每次有更新PVPNPC資料時產生
/// </summary>
public class C_FriendList_PvpNpc : I_FriendList 
{
    public void CreatePvpNPCFriendData()
    {
        Reset();
        m_bInitial = true;
        // Example: with two asserted names containing PVPNPC_, 3 - 2 leaves room for 1 NPC.
        int npc_count = GetNpcCount();
        if (npc_count <= 0)
        {
            if (npc_count < 0)
            {
                Debug.LogWarning("CreatePvpNPCFriendData:有羅輯上的問題,npc_count[" + npc_count + "]不該小於0");
            }
            return;
        }
        List<int> PvpNpcIDs = new List<int>();
        GetRandNpcList(PvpNpcIDs);
        // Caps the count at the number of templates found; with 5 templates and a count of 3,
        // shuffled positions 0 to 2 are used.
        npc_count = Mathf.Min(npc_count, PvpNpcIDs.Count);
        for (int iPos = 0; iPos < npc_count; ++iPos )
        {
            int iPvpID = PvpNpcIDs[iPos];
            S_PvpNpc_Tmp pPvpNpc = GameDataDB.PvpNpcDB.GetData(iPvpID);
            // A missing template skips its slot without picking a replacement, so the list can end
            // up with fewer entries than npc_count.
            if (pPvpNpc == null)
            {
                Debug.LogWarning("無法取得PVPNPC[" + iPvpID + "]的樣版");
                continue;
            }
            S_FriendData pTmp = new S_FriendData();
            pTmp.SetPvpNpcFriend(iPvpID, pPvpNpc.Name);
            m_FriendDatas.Add(pTmp.GetAccountName(), pTmp);
        }
    }
    public List<S_FriendData> GetFriendData()
    {
        return new List<S_FriendData>(m_FriendDatas.Values);
    }
    private int GetNpcCount()
    {
        // Three is the upper limit. Each asserted account whose name contains PVPNPC_ uses one
        // slot, and more than three such names gives a negative count.
        int npc_count = 3;
        List<string> Accounts = Project1App.instance.FriendSys.GetAssertedFriendList();
        foreach(string acc_name in Accounts)
        {
            if ( acc_name.IndexOf("PVPNPC_") >= 0 )
            {
                npc_count--;
            }
        }
        return npc_count;
    }
    private void GetRandNpcList(List<int> PvpNpcIDs)
    {
        int Count = GameDataDB.PvpNpcDB.GetDataSize();
        GameDataDB.PvpNpcDB.ResetByOrder();
        for (int i = 0; i < Count; ++i)
        {
            S_PvpNpc_Tmp pTmp = GameDataDB.PvpNpcDB.GetDataByOrder();
            if (pTmp != null)
            {
                PvpNpcIDs.Add(pTmp.GUID);
            }
        }

        Count = PvpNpcIDs.Count;
        // Swaps each position with a random one; Random.Range with ints excludes its upper bound,
        // so trg_pos lies in 0..Count-1.
        for (int src_pos = 0; src_pos < Count; ++src_pos)
        {
            int trg_pos = Random.Range(0, Count);
            //交換
            int iTmp = PvpNpcIDs[src_pos];
            PvpNpcIDs[src_pos] = PvpNpcIDs[trg_pos];
            PvpNpcIDs[trg_pos] = iTmp;
        }
    }
    public void ResetPvpNpc_RolePVPData()
    {
        int Level = Project1App.RoleSys().GetHero_AvgLevel();
        foreach (S_FriendData pDest in m_FriendDatas.Values)
        {
            if (pDest.GetFriendType() != ENUM_FriendType.Npc)
            {
                Debug.LogWarning("ResetPvpNpc_RolePVPData:列表內有非Npc好友資料[" + pDest.GetAccountName() + "]");
                continue;
            }
            S_RolePVPQueryData pUpdate = new S_RolePVPQueryData();
            pUpdate.pPetData = new S_PetData();

            pUpdate.pPetData.iPetID = S_Pet_Tmp.GetRandPet();
            pUpdate.pPetData.bLocked = 0;
            pUpdate.pPetData.iExp = 0;

            // Pet level follows the player's hero average level, while experience and every stat
            // total start at zero.
            pUpdate.pPetData.iExpLv = Level;
            pUpdate.pPetData.iStoneExp = 0;
            pUpdate.pPetData.iStoneLv = 1;

            pUpdate.pPetData.iAttack_Sum = 0;
            pUpdate.pPetData.iAttack_Last = 0;

            pUpdate.pPetData.iFocus_Sum = 0;
            pUpdate.pPetData.iFocus_Last = 0;

            pUpdate.pPetData.iExplosive_Sum = 0;
            pUpdate.pPetData.iExplosive_Last = 0;


            pUpdate.pPetData.iMaxAP_Sum = 0;
            pUpdate.pPetData.iDefine_Sum = 0;
            pUpdate.pPetData.iAgility_Sum = 0;
            pUpdate.pPetData.iStamina_Sum = 0;


            pDest.SetRolePVPQueryData(pUpdate);
        }
    }
}
