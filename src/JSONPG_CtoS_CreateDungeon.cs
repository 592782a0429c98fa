/// <summary>
/// C->S 建立副本
/// </summary>
public class JSONPG_CtoS_CreateDungeon
{
    /// <summary>
    /// PKID 400.
    /// </summary>
    public int PKID = 400;

    public int DungeonDBFID;

    public int[] BuffItemIDs;
}
