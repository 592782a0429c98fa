/*
 * Value struct holding a rank, a role ID and that role's dungeon score.
 */
using UnityEngine;

public struct dungeonscorerank_record
{
    public int Rank;
    public int RoleID;
    public int DungeonScore;
}
