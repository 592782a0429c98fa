/// <summary>
/// Holds a result enum plus the current and next gain types, with PKID 479.
/// </summary>
public class JSONPG_StoC_DungeonRewardGainExpResult
{
    public ENUM_DungeonRewardGainExpResult Result;
    public ENUM_DungeonRewardExpGainType emGainType;
    public ENUM_DungeonRewardExpGainType emNextGainType;
    public int PKID = 479;
}
