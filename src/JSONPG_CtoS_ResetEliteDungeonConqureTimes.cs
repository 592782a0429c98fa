/// <summary>
/// Carries one DungeonDBFID integer together with a PKID preset to 421.
/// </summary>
public class JSONPG_CtoS_ResetEliteDungeonConqureTimes
{
    public int DungeonDBFID;
    public int PKID = 421;
}
