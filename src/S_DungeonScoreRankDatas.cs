/*
 * Keeps a list of dungeon score rankings built from a record array, and stores the real time of
 * the last fill in UpdateTime. Each record becomes an S_DungeonScoreRank_Data. Friend data is
 * looked up for every role except the current player's own.
 */
using UnityEngine;
using System.Collections.Generic;


class S_DungeonScoreRankDatas
{
    

    public float UpdateTime;

    public List<S_DungeonScoreRank_Data> RandkDatas;

    public S_DungeonScoreRankDatas()
    {

    }

    public void SetDungeonScoreData(dungeonscorerank_record[] datas)
    {
        // Null or empty input returns early, leaving the previous list and UpdateTime untouched.
        if (datas == null || datas.Length == 0)
        {
            return;
        }

        UpdateTime = Time.realtimeSinceStartup;

        if (RandkDatas == null)
        {
            RandkDatas = new List<S_DungeonScoreRank_Data>();
        }
        else
        {
            this.RandkDatas.Clear();
        }

        foreach (var d in datas)
        {
            S_DungeonScoreRank_Data newData = new S_DungeonScoreRank_Data();

            newData.Rank = d.Rank;
            newData.RoleDBID = d.RoleID;
            newData.DungeonScore = d.DungeonScore;

            //自己的好友查找
            if (newData.RoleDBID != Project1App.RoleSys().GetRoleDBID())
            {
                newData.FrienData = Project1App.instance.FriendSys.GetFriendData_ByRoleDBID(d.RoleID);
            }
            
            RandkDatas.Add(newData);
        }
    }
}
