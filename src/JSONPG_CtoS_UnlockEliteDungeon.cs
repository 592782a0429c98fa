/// <summary>
/// Carries a single DungeonDBFID integer and a PKID preset to 420.
/// </summary>
public class JSONPG_CtoS_UnlockEliteDungeon
{
    public int DungeonDBFID;
    public int PKID = 420;
}
