public enum ENUM_PushNotificationType
{
    /// <summary>
    /// AP满
    /// </summary>
	APFull = 0,

    /// <summary>
    /// AP恢复
    /// </summary>
    APAward,

    /// <summary>
    /// 限时活动开启
    /// </summary>
    LimitTimeCompaignOpen,

    /// <summary>
    /// 石头免费转蛋
    /// </summary>
    StoneFreeLotto,

    /// <summary>
    /// 宠物免费转蛋
    /// </summary>
    PetFreeLotto,

    /// <summary>
    /// 宠物训练完成
    /// </summary>
    PetTrainingFinish,

    /// <summary>
    /// MAX is six, the count of notification kinds.
    /// </summary>
    MAX
}
