using UnityEngine;

/// <summary>
/// Per-sprite spawn data; isMainPlayer decides whether the camera and hero setup are built.
/// </summary>
public class ClientGameObjData
{
    public S_PlayerGraph PlayerGraph;
    public int iGameObjID;
    public bool isMainPlayer;

    public Vector3 BornPosition;
    public Vector3 BornDirection;
}

/// <summary>
/// Filled in by GameObjectSystem; the name and generator are chosen from the object type.
/// </summary>
public class GameObjectSprite_CreateParam
{
    public string GameObjectName;
    public int GameObjID;
    public S_PlayerGraph PlayerGraph;
    public Vector3 Position;
    public Vector3 Direction;
    public bool IsMainPlayer;
    public float DelayCreateTimer;
    public IResourceCenerator ModelGenerator;
}
