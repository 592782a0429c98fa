//
// 摘要:
//     PVP對戰類型，角色或寵物
public enum ENUM_PVPType
{
    Role = 0,
    Pet = 1,
    /// <summary>
    /// None sits at -1, so a default value of 0 reads as Role, not as none.
    /// </summary>
    ENUM_PVPType_None = -1
}


//
// 摘要:
//     為了區分資料是該劇場主角側(My)資料還是對手側(Target)資料，而設的enum
public enum ENUM_PVPIdentification
{
    ENUM_PVPIdentification_Owner = 0,
    ENUM_PVPIdentification_Target = 1,
}

//
// 摘要:
//     勝負標記，該局的戰鬥是否結束及勝負的判斷
public enum ENUM_PVPFightResult
{
    /// <summary>
    /// Fight, at 0, means the round is still running and is the default value.
    /// </summary>
    ENUM_PVPFightResult_Fight = 0,
    ENUM_PVPFightResult_Win = 1,
    ENUM_PVPFightResult_Lose = 2,
}

//
// 摘要:
//     物品是否被抑制標記，需要區分地下城主角的物品是否被抑制才能正確計算傷害
public enum ENUM_PVPItemSuppressResult
{
    /// <summary>
    /// Suppress is 0, so a default value counts as suppressed, not safe.
    /// </summary>
    ENUM_PVPItemSuppressResult_Suppress = 0,
    ENUM_PVPItemSuppressResult_Safe = 1,
}

//
// 摘要:
//     PVP戰報錄影帶通知的枚舉類型，目前只有攻擊、防守兩種通報
public enum ENUM_PVPReportType
{
    ENUM_PVPReport_Attack = 0,
    ENUM_PVPReport_Defend = 1,
}
