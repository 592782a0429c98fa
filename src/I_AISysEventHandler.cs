using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Bridge through which the AI system reaches game roles and navigation agents. AI code calls these
/// methods; the game side implements them.
/// </summary>
public abstract class I_AISysEventHandler
{
    //===============================//
    // AI佒／埃э
    public abstract void OnEvent_CreateAIObj(int AIObjID);

    public abstract void OnEvent_DeleteAIObj(int AIObjID);

    /// <summary>
    /// The two flags ask the receiver to apply position and direction even when it would otherwise
    /// skip them.
    /// </summary>
    public abstract void OnEvent_UpdateAIObj_Position(int AIObjID, bool ForceSetPos, bool ForceSetDir);

    //===============================//
    // 眔程计match
    public abstract void OnEvent_GetRoleData(int GameObjID, ref S_AIRoleInfo RoleInfo);

    //==================================================//
    public abstract bool OnEvent_CheckRoleCanMove(int GameObjID);

    public abstract bool OnEvent_CheckRoleCanCastMagic(int GameObjID);

    //==================================================//
    // NavMeshAgent call down core
    public abstract void OnEvent_SetMoveSpeed(int GameObjID, float MoveSpeed);

    // NavMeshAgent call down core
    public abstract bool OnEvent_StartPathSearchByNavAgent(int GameObjID, Vector3 Target);

    // 眔NavMeshAgent contr isPosAndDir
    public abstract void OnEvent_GetNavAgentPosAndDir(int GameObjID, ref Vector3 Position, ref Vector3 Direction);

    // 眔NavMeshAgent contr is the path finding off
    public abstract void OnEvent_StopNavAgentMove(int GameObjID);

    // 眔NavMeshAgent and docking terminal the remaining distance
    public abstract float OnEvent_GetNavAgent_RemainingDistance(int GameObjID);

    // 眔NavMeshAgent is already docking / arrived at end
    public abstract bool OnEvent_IsNavAgent_ReachTargetPos(int GameObjID);

    //===============================//
    // AI Ч
    public abstract void OnEvent_AttackInfo(int Attacker_AIObjID, List<S_AISys_AttackInfo> AttackInfo);
}
