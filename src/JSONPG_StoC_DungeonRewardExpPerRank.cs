/// <summary>
/// Carries one ENUM_DungeonRewardExpGainType value, emGainType, with PKID preset 476.
/// </summary>
public class JSONPG_StoC_DungeonRewardExpPerRank
{
    public ENUM_DungeonRewardExpGainType emGainType;
    public int PKID = 476;
}
