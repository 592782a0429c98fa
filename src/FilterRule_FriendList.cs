/*
 * Picks a friend list by emFriendListType and appends its entries to the output. The list is
 * either one list from the friend system or, for All, help roles, game friends and social friends
 * joined in that order. When bCanAsstedFriend is set, a friend is kept only if FriendPetHasAssert
 * is false and it has a non-empty PVP pet; Facebook friends also need the app installed. At most
 * three Facebook and three game friends are added, and other types are not capped. The All case
 * sets bCanAsstedFriend to true, and the field stays true after the call.
 */
using System.Collections.Generic;
using GameFramework;
using UnityEngine;

public class FilterRule_FriendList : I_GameDataFilterRule
{
    public ENUM_FriendListType emFriendListType;
    public bool bCanAsstedFriend;// 可以出戰的的朋友

    public override void DoFilter(List<I_GameData> pGameDatas)
    {
        List<S_FriendData> pFriendList = null;

        switch (emFriendListType) {
            case ENUM_FriendListType.All:
                pFriendList = GetAllFriendData();
                bCanAsstedFriend = true;
                break;
            case ENUM_FriendListType.SocialFriend:
                pFriendList = Project1App.instance.FriendSys.GetFacebookFriendData();
                break;
            case ENUM_FriendListType.Game:
                pFriendList = Project1App.instance.FriendSys.GetGameFriendData();
                break;
            case ENUM_FriendListType.ApplyToFriend:
                pFriendList = Project1App.instance.FriendSys.GetApplyFriendData();
                break;
            default:
                Debug.LogWarning("FilterRule_FriendList:未實作[" + emFriendListType + "]分類下取得FriendData的方式");
                return;
        }

        if (null == pFriendList) {
            Debug.LogWarning("FilterRule_FriendList:在[" + emFriendListType + "]分類下無法取得FriendData");
            return;
        }

        AddToGameData(pGameDatas, pFriendList);
    }

    private List<S_FriendData> GetAllFriendData()
    {
        List<S_FriendData> pFriendList = new List<S_FriendData>();
        pFriendList.AddRange(Project1App.instance.FriendSys.GetHelpRoleData());
        pFriendList.AddRange(Project1App.instance.FriendSys.GetGameFriendData());
        pFriendList.AddRange(Project1App.instance.FriendSys.GetFacebookFriendData());

        return pFriendList;
    }

    private void AddToGameData(List<I_GameData> pGameDatas, List<S_FriendData> pFriendList)
    {
        if (null == pFriendList || pFriendList.Count == 0)
            return;

        // The caps are locals, so each DoFilter call starts fresh; for example, with five eligible
        // Facebook friends the first three are added and the last two are skipped.
        int iGameHelperCount = 3;
        int iFBHelperCount = 3;

        foreach (var pFriendData in pFriendList) {
            // Every friend's flag is overwritten: false outside assist mode, and true in it, even
            // for friends that are skipped further down.
            pFriendData.bShowOnEnterDungeon = false;
            if (bCanAsstedFriend) {
                pFriendData.bShowOnEnterDungeon = true;
                if (Project1App.instance.FriendSys.FriendPetHasAssert(pFriendData.GetAccountName()))
                    continue;

                S_PetData pPetData = pFriendData.GetPVPPetData();
                if (null == pPetData)
                    continue;
                if (pPetData.IsEmpty())
                    continue;

                var pFriendType = pFriendData.GetFriendType();
                switch (pFriendType) {
                    case ENUM_FriendType.Facebook:
                        FacebookRole pFBFriend = pFriendData.GetFacebookRole();
                        if (null == pFBFriend || !pFBFriend.AppInstalled)
                            continue;
                        if (iFBHelperCount <= 0)
                            continue;
                        iFBHelperCount--;
                        break;
                    case ENUM_FriendType.Game:
                        if (iGameHelperCount <= 0)
                            continue;
                        iGameHelperCount--;
                        break;
                }
            }

            pGameDatas.Add(pFriendData);
        }
    }
}
