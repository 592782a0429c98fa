/*
 * Plain data record of a player graph, object ID, main-player flag, and born position and
 * direction.
 */
using UnityEngine;

public class ClientGameObjData
{
    public S_PlayerGraph PlayerGraph;
    public int iGameObjID;
    public bool isMainPlayer;

    public Vector3 BornPosition;
    public Vector3 BornDirection;
}
