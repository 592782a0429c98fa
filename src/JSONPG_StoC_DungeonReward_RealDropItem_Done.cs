/// <summary>
/// Holds no field other than PKID, initialized to 478 for each instance.
/// </summary>
public class JSONPG_StoC_DungeonReward_RealDropItem_Done
{
    public int PKID = 478;
}
