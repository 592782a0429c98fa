using System.Collections.Generic;

/// <summary>
/// Handler for magic system events; the callers are named in each method's comments.
/// </summary>
public interface I_MagicSysEventHandler
{
    #region MagicObj 对象事件
    //----------------------------------------------------
    /// <summary>
    /// 创建一个魔法对象 (由 Sys_MagicObjEmitter 调用)
    /// </summary>
    /// <param name="MagicObjID">魔法对象的 ID</param>
    void OnEvent_CreateMagicObj(int MagicObjID);

    /// <summary>
    /// 删除一个魔法对象 (由 Sys_MagicObjEmitter 调用)
    /// </summary>
    /// <param name="MagicObjID">魔法对象的 ID</param>
    void OnEvent_DeleteMagicObj(int MagicObjID);

    /// <summary>
    /// 获得魔法对象的拥有者的属性 (由 Sys_MagicObjEmitter 调用)
    /// </summary>
    /// <param name="GameObjID">拥有者的 ID</param>
    void OnEvent_GetCreatorAttr(int GameObjID, S_MagicObj_CreatorAttr CreatorAttr);

    /// <summary>
    /// 更新一个魔法对象的位置 (由 RangeComponent_Projectile 调用)
    /// </summary>
    /// <param name="MagicObjID">魔法对象的 ID</param>
    void OnEvent_UpdateMagicObj_Position(int MagicObjID);


    /// <summary>
    /// 更新一个魔法对象的力场 (由 RangeComponent_Gface 调用)
    /// </summary>
    /// <param name="MagicObjID">魔法对象的 ID</param>
    void OnEvent_UpdateMagicObj_EffectForce(int MagicObjID);

    /// <summary>
    /// 更新一个魔法对象的爆炸特征 (由 RangeComponent_Explode 调用)
    /// </summary>
    /// <param name="MagicObjID">魔法对象的 ID</param>
    void OnEvent_UpdateMagicObj_Explode(int MagicObjID);

    /// <summary>
    /// 更新一个魔法对象的月亮特征 (由 RangeComponent_Gface 调用)
    /// </summary>
    /// <param name="MagicObjID">魔法对象的 ID</param>
    void OnEvent_UpdateMagicObj_Moon(int MagicObjID);

    /// <summary>
    /// 更新一个魔法对象的计时器特征 (由 RangeComponent_Timer 调用)
    /// </summary>
    /// <param name="MagicObjID">魔法对象的 ID</param>
    void OnEvent_UpdateMagicObj_Timer(int MagicObjID);
    #endregion

    #region 魔法管理 Module_MagicMgr 的事件
    //----------------------------------------------------
    /// <summary>
    /// 方法 ContinueCastMagic 已经执行成功（由方法 Module_MagicMgr.ContinueCastMagic 调用）
    /// </summary>
    void OnEvent_ContinueMagic_CastSuccess(int MagicObjID, int MP_Cost);
    #endregion


    #region 攻击结果 Hit 的事件 (都是由 Module_MagicMgr 调用)
    //----------------------------------------------------
    /// <summary>
    /// 击中目标前的数据
    /// </summary>
    /// <param name="AttackInfo"></param>
    void OnEvent_PreAttackInfo(int Attacker_MagicObjID, List<S_MagicSys_AttackInfo> AttackInfo);

    /// <summary>
    /// 最终击中目标的数据
    /// </summary>
    /// <param name="AttackInfo"></param>
    void OnEvent_AttackInfo(int Attacker_MagicObjID, List<S_MagicSys_AttackInfo> AttackInfo);

    /// <summary>
    /// 魔法对象对怪物的攻击全部 miss 了
    /// </summary>
    void OnEvent_AttackMiss(int Attacker_MagicObjID);
    #endregion
}
