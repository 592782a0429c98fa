/// <summary>
/// 世界聊天频道
/// </summary>
public enum ENUM_WorldChannelType
{
    /// <summary>
    /// 系统通知
    /// </summary>
    ENUM_WorldChannelType_Notify,

    /// <summary>
    /// 玩家聊天
    /// </summary>
    ENUM_WorldChannelType_Player,
}
