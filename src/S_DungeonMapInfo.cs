/*
 * Value struct wrapping a single dungeon DBFID integer.
 */
using UnityEngine;

public struct S_DungeonMapInfo
{
    public int DungeonDBFID;
}
