/*
 * Pairs a dungeon ID with the magic object IDs registered under it.
 */
using System.Collections.Generic;
using UnityEngine;

public class S_MagicObjGroup
{
    public int ID;
    public List<int> MagicObjIDs = new List<int>();
}
