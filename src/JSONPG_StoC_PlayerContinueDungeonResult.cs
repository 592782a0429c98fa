/// <summary>
/// Carries a single integer iResult together with a PKID preset to 414.
/// </summary>
public class JSONPG_StoC_PlayerContinueDungeonResult
{
    public int iResult;
    public int PKID = 414;
}
