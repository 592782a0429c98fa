/// <summary>
/// Packet 1054 payload of dungeon drop totals; only the item, stone and money counts are displayed.
/// </summary>
public class JSONPG_StoC_DungeonDropInfo
{
    public int PKID = 1054;
    public int ItemCount;
    public int StoneCount;
    public int MoneyCount;
    public int ExpCount;
    public int PetExpCount;
}
