/*
 * Answers the AI system's callbacks using the game's client systems reached through
 * Project1App.instance. AI object and role queries go to ClientMagicSys, and movement calls go to
 * GameObjSystem, which looks up the sprite that owns the NavMeshAgent. Each callback looks up its
 * object by ID first; when the lookup fails, it usually logs a warning and returns a neutral value
 * such as false, 0.0f or unchanged ref arguments. The creation, deletion and attack callbacks have
 * empty bodies.
 */
using System.Collections.Generic;
using UnityEngine;

public class C_AISysEventHandler : I_AISysEventHandler
{
    public override void OnEvent_CreateAIObj(int AIObjID)
    {
        
    }

    public override void OnEvent_DeleteAIObj(int AIObjID)
    {

    }

    public override void OnEvent_UpdateAIObj_Position(int AIObjID, bool ForceSetPos, bool ForceSetDir)
    {
        //GameClientApp 家戈穦
        //1. 眔AIObjID摸AIObj 
        //2. 眔计 => 狦₯钮AI => do i => client Ptclient Render and Collision 
        C_AIObj pObj = Project1App.instance.ClientMagicSys.GetAIObj(AIObjID);
        // The lookup goes through ClientMagicSys, not the AI system, so the ID must also be known
        // there or the update is dropped with a warning.
        if (pObj == null)
        {
            Debug.LogWarning("OnEvent_UpdateAIObj_Position,無法取得C_AIObj[" + AIObjID + "]的元件");
            return;
        }

        int         GameObjID   = pObj.GetGameObjID();          // AIObjID眔GameObjID
        Vector3     Pos         = pObj.GetPosition();
        Vector3     Dir         = pObj.GetDirection();

        // The position and direction just read from the AI object are pushed back to
        // ClientMagicSys for that AI object ID.
        Project1App.instance.ClientMagicSys.UpdateAIObj_Position(AIObjID, Pos, Dir);
    }
    


    //===============================//
    // 眔程计match(O CampMatch, 糤IDぃ┪╤⊿伐)
    public override void OnEvent_GetRoleData(int GameObjID, ref S_AIRoleInfo RoleInfo)
    {
        //O勇箇Θ
        RoleInfo.iHP        = 100;
        // Defaults of 100 HP, 100 MP and level 0 are written before the lookup, so a failed lookup
        // still leaves the caller with these values.
        RoleInfo.iMP        = 100;
        RoleInfo.iLv        = 0;

        C_GameObjData pData  = Project1App.instance.ClientMagicSys.GetRoleExByGameObjID(GameObjID);
        if (pData == null)
        {
            Debug.LogWarning("OnEvent_GetRoleData無法取得 GameObjID[" + GameObjID + "]的 C_RoleDataEx");
            return;
        }

        RoleInfo.iHP        = pData.GetHP();
        RoleInfo.iMP        = pData.GetMP();
        RoleInfo.iLv        = pData.GetLevel();
    }

    //==================================================//
    public override bool OnEvent_CheckRoleCanMove(int GameObjID)
    {
        C_GameObjData pData  = Project1App.instance.ClientMagicSys.GetRoleExByGameObjID(GameObjID);
        if (pData == null)
        {
            // An ID of -1 is expected to have no role data, so it returns false without a warning.
            if(GameObjID != -1)
                Debug.LogWarning("OnEvent_CheckRoleCanMove 無法取得 GameObjID[" + GameObjID + "]的 C_RoleDataEx");
            return false;
        }

        // A dead role cannot move, whatever its buff state says.
        if (pData.IsDead() == true)
            return false;

        return pData.GetBuffState().CheckCanMove();
    }

    public override bool OnEvent_CheckRoleCanCastMagic(int GameObjID)
    {
        C_GameObjData pData = Project1App.instance.ClientMagicSys.GetRoleExByGameObjID(GameObjID);
        if (pData == null)
        {
            Debug.LogWarning("OnEvent_CheckRoleCanMove 無法取得 GameObjID[" + GameObjID + "]的 C_RoleDataEx");
            return false;
        }

        return pData.GetBuffState().CheckCanCastMagic();
    }

    //==================================================//
    // O NavMeshAgent contr is path
    public override bool OnEvent_StartPathSearchByNavAgent(int GameObjID, Vector3 Target)
    {
        GameObjectSprite pObj = Project1App.instance.GameObjSystem.GetGameObjectSpriteByID(GameObjID);
        if (pObj == null)
        {
            Debug.LogWarning("OnEvent_StartPathSearchByNavAgent無法取得 GameObjID[" + GameObjID + "]的 GameObjectSprite");
            return false;
        }

        // The result comes straight from the sprite's NavMeshAgent path request.
        return pObj.StartPathcSearch_ByNavAgent(Target);
    }

    public override void OnEvent_GetNavAgentPosAndDir(int GameObjID, ref Vector3 Position, ref Vector3 Direction)
    {
        GameObjectSprite pObj = Project1App.instance.GameObjSystem.GetGameObjectSpriteByID(GameObjID);
        if (pObj == null)
        {
            // On a failed lookup, both ref arguments keep the values the caller passed in, and no
            // warning is logged.
            return;
        }

        Position    = pObj.GetNavAgent_Position();
        Direction   = pObj.GetNavAgent_Direction();
    }

    public override void OnEvent_SetMoveSpeed(int GameObjID, float MoveSpeed)
    {
        GameObjectSprite pObj = Project1App.instance.GameObjSystem.GetGameObjectSpriteByID(GameObjID);
        if (pObj == null)
        {
            Debug.LogWarning("OnEvent_SetNavAgentParam無法取得 GameObjID[" + GameObjID + "]的 GameObjectSprite");
            return;
        }

        pObj.SetGameObjectMoveSpeed(MoveSpeed);
    }

    public override void OnEvent_StopNavAgentMove(int GameObjID)
    {
        GameObjectSprite pObj = Project1App.instance.GameObjSystem.GetGameObjectSpriteByID(GameObjID);
        if (pObj == null)
        {
            Debug.LogWarning("OnEvent_StopNavAgentMove無法取得 GameObjID[" + GameObjID + "]的 GameObjectSprite");
            return;
        }

        pObj.StopNavAgentMove();
    }

    public override float OnEvent_GetNavAgent_RemainingDistance(int GameObjID)
    {
        GameObjectSprite pObj = Project1App.instance.GameObjSystem.GetGameObjectSpriteByID(GameObjID);
        if (pObj == null)
        {
            Debug.LogWarning("OnEvent_StopNavAgentMove無法取得 GameObjID[" + GameObjID + "]的 GameObjectSprite");
            // A missing sprite reports 0.0f, which a caller cannot tell apart from a real zero
            // remaining distance.
            return 0.0f;
        }

        return pObj.GetNavAgent_RemainingDistance();
    }

    public override bool OnEvent_IsNavAgent_ReachTargetPos(int GameObjID)
    {
        GameObjectSprite pObj = Project1App.instance.GameObjSystem.GetGameObjectSpriteByID(GameObjID);
        if (pObj == null)
        {
            Debug.LogWarning("OnEvent_StopNavAgentMove無法取得 GameObjID[" + GameObjID + "]的 GameObjectSprite");
            return false;
        }

        // A missing sprite reports false, so the caller treats it as not yet arrived.
        return pObj.IsNavAgent_ReachTargetPos();
    }

    //===============================//
    // AI Ч

    public override void OnEvent_AttackInfo(int Attacker_AIObjID, List<S_AISys_AttackInfo> AttackInfo)
    {

    }
}
