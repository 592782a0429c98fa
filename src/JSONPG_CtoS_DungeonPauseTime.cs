/// <summary>
/// Carries a single integer PauseTime field, with PKID preset to 410.
/// </summary>
public class JSONPG_CtoS_DungeonPauseTime
{
    public int PauseTime;
    public int PKID = 410;
}
