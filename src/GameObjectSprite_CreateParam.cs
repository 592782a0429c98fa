/*
 * Bundles what a new game object sprite needs: identity, player graph, placement, main-player
 * flag, delay and model generator.
 */
using UnityEngine;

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
