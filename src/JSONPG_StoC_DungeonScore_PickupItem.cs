/// <summary>
/// Carries the DropItemID, ItemScore and DungeonScore integers with PKID preset 442.
/// </summary>
public class JSONPG_StoC_DungeonScore_PickupItem
{
    public int DropItemID;
    public int ItemScore;
    public int DungeonScore;
    public int PKID = 442;
}
