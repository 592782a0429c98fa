/// <summary>
/// Pairs the CardDBFID and CardLv integer arrays, both null until assigned, with PKID 474.
/// </summary>
public class JSONPG_StoC_DungeonReward_WeaponCard
{
    public int[] CardDBFID;
    public int[] CardLv;
    public int PKID = 474;
}
