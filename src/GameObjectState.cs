/// <summary>
/// 游戏对象的状态
/// </summary>
public enum GameObjectState
{
    /// <summary>
    /// 出生
    /// </summary>
    BORN,
    /// <summary>
    /// 正常
    /// </summary>
    NORMAL,
    /// <summary>
    /// 死亡
    /// </summary>
    DEAD,
    /// <summary>
    /// 飞行器进入消失状态
    /// </summary>
    CAN_CLEAR,
}
