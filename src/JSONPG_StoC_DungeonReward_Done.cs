/// <summary>
/// Contains only PKID, which the field initializer sets to 475.
/// </summary>
public class JSONPG_StoC_DungeonReward_Done
{
    public int PKID = 475;
}
