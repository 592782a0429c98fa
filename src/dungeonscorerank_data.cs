/*
 * Groups the score rank records for one dungeon with its id.
 */
using UnityEngine;


public class dungeonscorerank_data
{
    public dungeonscorerank_record[] data;
    public int DungeonDBFID;
}
