/*
 * One ranking entry with position, role id, score and friend data.
 */
using UnityEngine;


class S_DungeonScoreRank_Data: I_GameData
{
    public int Rank;
    public int RoleDBID;

    //积分
    public int DungeonScore;

    //玩家本人加载FriendData不是通过DBID得到的，而是重新加载的角色信息
    public S_FriendData FrienData;

    public S_DungeonScoreRank_Data()
    {

    }

    public override bool IsEmpty()
    {
        // Role ids of zero or below mark an empty entry.
        return this.RoleDBID <= 0;
    }

   
}
