/*
 * Plain data holders for a role's server ID, player graphic and placement, and for a client
 * position, direction and rotation.
 */
using UnityEngine;

public class S_RoleServerData
{
    public int GameObjID;
    public S_PlayerGraph PlayerGraph;
    public Vector3 Pos;
    public Vector3 Dir;
}

public class C_RolePosInfo
{
    public Vector3 Position;
    public Vector3 Dir;
    public Quaternion Rotation;
}
