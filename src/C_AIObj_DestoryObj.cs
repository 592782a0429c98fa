/*
 * S_AIObjAdapter pairs a dungeon ID with an AI object. C_AIObj_DestoryObj is an AI object that
 * only takes a ground position and ignores updates, collisions, attacks and death.
 */
using UnityEngine;
using System.Collections.Generic;

public class S_AIObjAdapter
{
    public int DungeonID;
    public C_AIObj pAIObj;

    public S_AIObjAdapter()
    {
    }

    public void Reset()
    {
        pAIObj = null;
    }

    public void SetAIObj(C_AIObj pObj)
    {
        Reset();
        pAIObj = pObj;        
    }    
}

public class C_AIObj_DestoryObj : C_AIObj
{
    public C_AIObj_DestoryObj()
    {
        m_emType = ENUM_AIObjType.DestoryObj;
        m_GameObjID = -1;
    }

    public override bool Initial(float InitPos_X, float InitPos_Z)
    {
        // Y is always 0; only X and Z come from the caller.
        m_MovingObj.SetPosition(new Vector3(InitPos_X, 0.0f, InitPos_Z));        
        return true;
    }

    /// <summary>
    /// Because the base Update is not called, m_NowTime never advances for this type.
    /// </summary>
    public override void Update(int time_elapsed, List<C_AIObj> AIObjs)
    {
    }

    public override bool CheckCollision(C_AIObj pTarget)
    {
        return false;
    }

    public override void SetUnderAttack(int AttackterAIObjID)
    {

    }

    public override void SetAIObjDeath()
    {

    }
}
