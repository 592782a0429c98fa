/// <summary>
/// Carries a single ENUM_DungeonRewardExpGainType field, emGainType, with PKID preset 477.
/// </summary>
public class JSONPG_StoC_DungeonRewardGainExpFirstTime
{
    public ENUM_DungeonRewardExpGainType emGainType;
    public int PKID = 477;
}
